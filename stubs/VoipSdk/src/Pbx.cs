// Stand-in for the PBX part of the SIP/PBX SDK used by 043_SIPServer: extensions register, calls
// between registered extensions become connected sessions, and sessions can be hung up. The
// phones' side (Register, Unregister, Call) is driven in process; nothing goes on the network.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Ozeki.VoIP.PBX.Services;
using Ozeki.VoIP.PBX.Session;

namespace Ozeki.VoIP.PBX.Session
{
    public enum SessionState { Connecting, Connected, Completed }

    public class SIPAddress
    {
        public string UserName { get; private set; }
        public SIPAddress(string userName) { UserName = userName; }
        public override string ToString() { return UserName; }
    }

    public class DialInfo
    {
        public SIPAddress SIPCallerID { get; internal set; }
        public SIPAddress SIPDialed { get; internal set; }
    }

    public class PartyInfo
    {
        public DialInfo DialInfo { get; internal set; }
    }

    public interface ISession
    {
        string SessionID { get; }
        PartyInfo CallerInfo { get; }
        PartyInfo CalleeInfo { get; }
        SessionState SessionState { get; }
        DateTime StartTime { get; }
        TimeSpan TalkDuration { get; }
        void CloseWithHangUp();
    }
}

namespace Ozeki.VoIP.PBX.Services
{
    public interface IExtension
    {
        string ExtensionID { get; }
    }

    /// <summary>The extensions registered now.</summary>
    public interface IExtensionContainer
    {
        IEnumerable<IExtension> GetExtensions();
    }

    public interface IExtensionFactory
    {
    }

    public class Binding
    {
        public IPEndPoint RemoteEndpoint { get; internal set; }
        public string Protocol { get; internal set; }
    }

    /// <summary>Where each registered extension can be reached.</summary>
    public interface IBindingsContainer
    {
        Binding GetBinding(string extensionId);
    }

    public interface ICallManager
    {
        IEnumerable<ISession> ActiveSessions { get; }
    }
}

namespace Ozeki.VoIP.PBX
{
    public class RegistrationEventArgs : EventArgs
    {
        public string ExtensionID { get; private set; }
        public Binding Binding { get; private set; }
        public RegistrationEventArgs(string extensionId, Binding binding) { ExtensionID = extensionId; Binding = binding; }
    }

    public abstract class PBXBase : IExtensionContainer, IExtensionFactory, IBindingsContainer, ICallManager
    {
        private class Extension : IExtension
        {
            public string ExtensionID { get; set; }
        }

        private class CallSession : ISession
        {
            public PBXBase Pbx;
            public string SessionID { get; set; }
            public PartyInfo CallerInfo { get; set; }
            public PartyInfo CalleeInfo { get; set; }
            public SessionState SessionState { get; set; }
            public DateTime StartTime { get; set; }
            public TimeSpan TalkDuration { get { return DateTime.Now - StartTime; } }

            public void CloseWithHangUp()
            {
                SessionState = SessionState.Completed;
                lock (Pbx.sessions) Pbx.sessions.Remove(this);
            }
        }

        private readonly Dictionary<string, Binding> bindings = new Dictionary<string, Binding>();
        private readonly List<CallSession> sessions = new List<CallSession>();
        private int sessionCount;

        public IPAddress LocalAddress { get; private set; }
        public int SipPort { get; private set; }
        public bool Running { get; private set; }

        public event EventHandler<RegistrationEventArgs> Registration;
        public event EventHandler<RegistrationEventArgs> UnRegistration;

        protected PBXBase(IPAddress localAddress, int sipPort)
        {
            LocalAddress = localAddress;
            SipPort = sipPort;
        }

        protected ICallManager CallManager { get { return this; } }
        protected IExtensionContainer ExtensionContainer { get { return this; } }
        protected IExtensionFactory ExtensionFactory { get { return this; } }
        protected IBindingsContainer BindingsContainer { get { return this; } }

        /// <summary>Whether the extension may register with this password; nobody may by default.</summary>
        protected virtual bool IsAuthorized(string extensionId, string password) { return false; }

        public void Start() { Running = true; }

        public void Stop()
        {
            Running = false;
            foreach (var session in ((ICallManager)this).ActiveSessions.ToList()) session.CloseWithHangUp();
        }

        /// <summary>A phone registers the extension from the given endpoint.</summary>
        public bool Register(string extensionId, string password, IPEndPoint remoteEndpoint, string protocol)
        {
            if (!Running || !IsAuthorized(extensionId, password)) return false;
            var binding = new Binding { RemoteEndpoint = remoteEndpoint, Protocol = protocol };
            lock (bindings) bindings[extensionId] = binding;
            var handler = Registration;
            if (handler != null) handler(this, new RegistrationEventArgs(extensionId, binding));
            return true;
        }

        public void Unregister(string extensionId)
        {
            Binding binding;
            lock (bindings)
            {
                if (!bindings.TryGetValue(extensionId, out binding)) return;
                bindings.Remove(extensionId);
            }
            var handler = UnRegistration;
            if (handler != null) handler(this, new RegistrationEventArgs(extensionId, binding));
        }

        /// <summary>A registered extension dials another; null when either is not registered.</summary>
        public ISession Call(string callerId, string dialed)
        {
            lock (bindings)
                if (!Running || !bindings.ContainsKey(callerId) || !bindings.ContainsKey(dialed)) return null;
            var session = new CallSession
            {
                Pbx = this,
                SessionID = (++sessionCount).ToString(),
                CallerInfo = new PartyInfo { DialInfo = new DialInfo { SIPCallerID = new SIPAddress(callerId) } },
                CalleeInfo = new PartyInfo { DialInfo = new DialInfo { SIPDialed = new SIPAddress(dialed) } },
                SessionState = SessionState.Connected,
                StartTime = DateTime.Now
            };
            lock (sessions) sessions.Add(session);
            return session;
        }

        IEnumerable<IExtension> IExtensionContainer.GetExtensions()
        {
            lock (bindings) return bindings.Keys.Select(id => (IExtension)new Extension { ExtensionID = id }).ToList();
        }

        Binding IBindingsContainer.GetBinding(string extensionId)
        {
            Binding binding;
            lock (bindings) return bindings.TryGetValue(extensionId, out binding) ? binding : null;
        }

        IEnumerable<ISession> ICallManager.ActiveSessions
        {
            get { lock (sessions) return sessions.ToList(); }
        }
    }
}
