using System;
using CyneTra;

namespace torneLioEAIF
{
    /// <summary>
    /// Binary MMS PDUs for EAIF, the counterpart of EaifDecoder.
    /// </summary>
    class EaifEncoder
    {
        /// <summary>
        /// M-Send.req of the message, as MMSMessage encodes it (a SMIL presentation is added when
        /// the message has none).
        /// </summary>
        internal static byte[] EncodeMessage(quareZo.MMSMessage mms)
        {
            string pdu;
            string errorMessage;
            if (!mms.encode(out pdu, out errorMessage))
            {
                throw new Exception(errorMessage);
            }
            return CyneTraStrings.StringToByteArray(pdu);
        }

        /// <summary>
        /// M-Delivery.ind telling that the message was rejected, with the fields DecodeReport
        /// reads: Message-ID, To, Date and Status.
        /// </summary>
        internal static byte[] EncodeReport(quareZo.MMSMessage mms)
        {
            string pdu = "\u008C\u0086\u008D\u0090\u008B" + mms.hMessageId + '\0';
            foreach (string to in mms.hTo)
            {
                pdu += "\u0097" + to + '\0';
            }
            string date = quareZo.MMSMessage.encodeMultiByteNumber(CyneTraDate.UnixNow());
            pdu += "\u0085" + (char)date.Length + date + "\u0095" + quareZo.MMSConstants.MESSAGE_STATUS_REJECTED;
            return CyneTraStrings.StringToByteArray(pdu);
        }
    }
}
