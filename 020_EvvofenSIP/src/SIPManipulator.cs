using System;
using System.Text;
using System.Collections.Generic;

using Ozeki.VoIP.SIP;

namespace Evvofen.SIP
{
    /// <summary>
    /// Provides SIP manipulation.
    /// </summary>
    internal class SIPManipulator : ISIPMessageManipulator
    {
        /// <summary>
        /// Serialises the logging variant so that the original and modified dumps from concurrent
        /// messages do not interleave on the console.
        /// </summary>
        object consoleLock = new object();
        /// <summary>
        /// SIP header lines end with CRLF, and this is reused to split the message and to rejoin
        /// the rebuilt lines.
        /// </summary>
        string sipLineEnd = '\r' + "" + '\n';
        private string userAgent;

        /// <summary>
        /// Creates new instance of SIPManipulator type
        /// </summary>
        /// <param name="userAgent">string - userAgent name</param>
        public SIPManipulator(string userAgent)
        {
            this.userAgent = userAgent;
        }

        /// <summary>
        /// Modifies incoming SIP messages
        /// </summary>
        /// <param name="incomingMessageInfo">MessageModifierInfo - incoming SIP message</param>
        /// <returns>modified incoming SIP message</returns>
        public string ModifyIncomingMessage(MessageModifierInfo incomingMessageInfo)
        {
            //In this example no modification is required, thus, the returned message is unchanged
            return incomingMessageInfo.Message;
        }

        /// <summary>
        /// Modifies outgoing SIP messages
        /// </summary>
        /// <param name="outgoingMessageInfo">MessageModifierInfo - outgoing SIP message</param>
        /// <returns>modified outgoing SIP message</returns>
        public string ModifyOutgoingMessage(MessageModifierInfo outgoingMessageInfo)
        {
            //In this example we replace the User-Agent value of the outgoing messages.

            StringBuilder modifiedMessage = new StringBuilder();
            // The split keeps empty entries, so the blank line that separates the headers from the
            // body survives and is rejoined in place.
            string[] messageLines = outgoingMessageInfo.Message.Split(new String[] { sipLineEnd }, StringSplitOptions.None);

            for (int i = 0; i < messageLines.Length; i++)
            {
                // This is a prefix match: any line beginning with these characters is rewritten,
                // whatever follows them. A message without such a line passes through unchanged
                // apart from the line joining.
                if (messageLines[i].StartsWith("User-Agent"))
                {
                    modifiedMessage.Append("User-Agent: " + userAgent);
                }
                else
                {
                    modifiedMessage.Append(messageLines[i]);
                }

                // CRLF goes between the pieces, so the rebuilt text ends as the original did.
                if (i < messageLines.Length - 1)
                    modifiedMessage.Append(sipLineEnd);
            }


            return modifiedMessage.ToString();
        }

        /// <summary>
        /// Modifies outgoing SIP messages for Logging
        /// </summary>
        /// <param name="outgoingMessageInfo">MessageModifierInfo - outgoing SIP message</param>
        /// <returns>modified outgoing SIP message</returns>
        public string ModifyOutgoingMessageLog(MessageModifierInfo outgoingMessageInfo)
        {
            // The whole rewrite runs inside the lock, so messages passing through this method are
            // processed one at a time.
            lock (consoleLock)
            {
                StringBuilder modifiedMessage = new StringBuilder();
                Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
                Console.WriteLine("Original Outgoing SIP Message:");
                Console.WriteLine(outgoingMessageInfo.Message);

                //In this example we replace the User-Agent value of the outgoing messages.

                string[] messageLines = outgoingMessageInfo.Message.Split(new String[] { sipLineEnd }, StringSplitOptions.None);

                // This applies the same rewrite rule as ModifyOutgoingMessage, so both methods
                // give identical output for the same input.
                for (int i = 0; i < messageLines.Length; i++)
                {
                    if (messageLines[i].StartsWith("User-Agent"))
                    {
                        modifiedMessage.Append("User-Agent: " + userAgent);
                    }
                    else
                    {
                        modifiedMessage.Append(messageLines[i]);
                    }

                    if (i < messageLines.Length - 1)
                        modifiedMessage.Append(sipLineEnd);
                }

                Console.WriteLine("Modified Outgoing SIP Message:");
                Console.WriteLine(modifiedMessage.ToString());
                Console.WriteLine("~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~~");
                return modifiedMessage.ToString();
            }
        }

        /// <summary>
        /// No extra headers are supplied for outgoing messages.
        /// </summary>
        public IEnumerable<PreparedExtensionHeader> PrepareAdditionalHeaders(MessageModifierInfo outgoingMessageInfo)
        {
            return null;
        }
    }
}
