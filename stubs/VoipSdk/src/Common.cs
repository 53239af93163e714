// Stand-in for the SIP/PBX SDK that 020_EvvofenSIP and 043_SIPServer import: the types both use,
// licence and message-manipulator parts. Plain, in-process; nothing goes on the network.
using System;
using System.Collections.Generic;

namespace Ozeki.Common.Exceptions
{
    public class VoIPException : Exception
    {
        public VoIPException(string message) : base(message) { }
    }
}

namespace Ozeki.VoIP.SDK.Protection
{
    /// <summary>
    /// Takes no key: the stand-in always stays unlicensed.
    /// </summary>
    public class LicenseManager
    {
        public static LicenseManager Instance { get; } = new LicenseManager();

        public bool IsLicensed { get { return false; } }

        public void SetLicense(string licenseId, string licenseKey) { }
    }
}

namespace Ozeki.VoIP.SIP
{
    public class MessageModifierInfo
    {
        public string Message { get; set; }
    }

    public class PreparedExtensionHeader
    {
    }

    public interface ISDPMessageManipulator
    {
        string ModifyIncomingMessage(MessageModifierInfo incomingMessageInfo);
        string ModifyOutgoingMessage(MessageModifierInfo outgoingMessageInfo);
    }

    public interface ISIPMessageManipulator : ISDPMessageManipulator
    {
        IEnumerable<PreparedExtensionHeader> PrepareAdditionalHeaders(MessageModifierInfo outgoingMessageInfo);
    }
}

namespace Ozeki.VoIP
{
    public class VoIPEventArgs<T> : EventArgs
    {
        public T Item { get; private set; }
        public VoIPEventArgs(T item) { Item = item; }
    }
}
