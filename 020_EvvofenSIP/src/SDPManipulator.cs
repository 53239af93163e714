using System;
using System.Text;

namespace Evvofen.SIP
{
    /// <summary>
    /// Provides SDP manipulation.
    /// </summary>
    public class SDPManipulator : Ozeki.VoIP.SIP.ISDPMessageManipulator
    {
        /// <summary>
        /// SDP lines are separated by CRLF, so this is the exact separator used both for splitting
        /// and for rebuilding the message.
        /// </summary>
        private static string SdpNewLine = '\r' + "" + '\n';
        /// <summary>
        /// Set once by the constructor, then written into every outgoing session-name line.
        /// </summary>
        private string SessionName;

        public SDPManipulator(string sessionName)
        {
            SessionName = sessionName;
        }

        /// <summary>
        /// Modify SDP message which you receive from a remote SIP node.
        /// </summary>
        /// <param name="incomingMessageInfo">MessageModifierInfo object containing the received message</param>
        /// <returns>The modified SDP message in string format</returns>
        public string ModifyIncomingMessage(Ozeki.VoIP.SIP.MessageModifierInfo incomingMessageInfo)
        {
            //In this example no modification is required, thus, the returned message is unchanged
            return incomingMessageInfo.Message;
        }

        /// <summary>
        /// Modify SDP message which you send to a remote SIP node.
        /// </summary>
        /// <param name="outgoingMessageInfo">MessageModifierInfo object containing the outgoing SDP message</param>
        /// <returns>The modified SDP message in string format</returns>
        public string ModifyOutgoingMessage(Ozeki.VoIP.SIP.MessageModifierInfo outgoingMessageInfo)
        {
            // Splitting only on CRLF keeps each line's content untouched; a line ending in a bare
            // LF would stay joined to the next one.
            string[] messageLines = outgoingMessageInfo.Message.Split(new string[] { SdpNewLine }, StringSplitOptions.None);
            StringBuilder modifiedMessage = new StringBuilder();

            for (int i = 0; i < messageLines.Length; i++)
            {
                // Only the session-name line is replaced, and every line starting with "s=" gets
                // the same value. All other lines are copied through unchanged and in their
                // original order.
                if (messageLines[i].StartsWith("s="))
                {
                    modifiedMessage.Append("s=" + SessionName);
                }
                else
                {
                    modifiedMessage.Append(messageLines[i]);
                }
                // A CRLF goes between the pieces, so the message keeps its own line endings
                // (for example "v=0\r\ns=x\r\n" becomes "v=0\r\ns=name\r\n").
                if (i < messageLines.Length - 1)
                    modifiedMessage.Append(SdpNewLine);
            }

            return modifiedMessage.ToString();
        }
    }
}
