/*
 * Moves MMS PDUs between the program and an MMSC through a WAP gateway. send encodes the
 * MMSMessage, enforces a size cap, connects a new WSP session and posts the PDU to the MMSC URL.
 * receive connects a new WSP session, fetches a URL, stores the raw PDU and a hex dump in
 * attachmentDir, decodes it into an MMSMessage and acknowledges it when a transaction id is
 * present. Every call builds its own WSP and hands it the current onGatewayChanged, so a callback
 * assigned between calls applies to the next call.
 */
using System;
using System.IO;
using CyneTra;

namespace quareZo
{
    public class MMSTransport
    {
        string      fMMSC;
        string      fWAPGateway;
        int         fWAPGatewayPort;

        OzLogger    fLogger;

        public onNewGatewayType   onGatewayChanged;

        public MMSTransport(OzLogger logger,string MMSC,string WAPGateway, int WAPGatewayPort)
        {
            fMMSC           = MMSC;
            fWAPGateway     = WAPGateway;
            fLogger         = logger;
            fWAPGatewayPort = WAPGatewayPort;
        }

        public bool send(MMSMessage mms,out string errorMessage)
        {
            errorMessage    = "";
            WSP     wsp     =  new WSP(fLogger, fWAPGateway,fWAPGatewayPort);
            wsp.onGatewayChanged  = onGatewayChanged;
            string  pdu;

            if (!mms.encode(out pdu,out errorMessage))
                return false;

            // The limit applies to the characters of the encoded PDU string; for example, a length
            // of 340001 fails here before any connection is opened.
            if (pdu.Length > 340000)
            {
                errorMessage = "Maximum MMS message size is 340000 bytes";
                return false;
            }
            
            if (!wsp.connect(out errorMessage))
                return false;

            string   pduResponse;
            // The MMSC reply in pduResponse is not inspected; success depends only on post
            // returning true.
            if (!wsp.post(fMMSC,"application/vnd.wap.mms-message",pdu,out pduResponse,out errorMessage))
                return false;
            
            return true;
        }

        /// <summary>
        /// Receives an MMS and parses it to MMSMessage object.
        /// All attachments are saved to attachmentDir.
        /// </summary>
        public bool receive(string url,string attachmentDir, out MMSMessage mms, out string errorMessage)
        {
            errorMessage = "";
            mms = null;

            string data = "";
            
            WSP    wsp    = new WSP(fLogger, fWAPGateway, fWAPGatewayPort);
            wsp.onGatewayChanged  = onGatewayChanged;
            if (!wsp.connect(out errorMessage))
                return false;

            if (!wsp.get(url, out data, out errorMessage))
                return false;
            
            try
            {
                // Success is detected by errorMessage staying empty, not by a return value.
                CyneTraWindows.OzCreateDirIfNe(attachmentDir,out errorMessage);
                if (errorMessage.Length == 0)
                {
                    // The file name is appended directly, so attachmentDir needs a trailing path
                    // separator. FileMode.CreateNew throws if mmspdu.raw already exists, and the
                    // catch below turns that into a false return.
                    FileStream f = new FileStream(attachmentDir + "mmspdu.raw", FileMode.CreateNew);
                    byte[] b = CyneTraStrings.StringToByteArray(data);
                    f.Write(b, 0, b.Length);
                    f.Close();

                    f = new FileStream(attachmentDir + "mmspdu.hex", FileMode.CreateNew);
                    StreamWriter s = new StreamWriter(f);
                    s.Write(CyneTraStrings.ToHexString(data));
                    s.Close();
                    f.Close();
                }
                else
                {
                    errorMessage = "Cannot create Directory " + attachmentDir + ": " + errorMessage + ".";
                    return false;
                }

            }
            catch(Exception e)
            {
                errorMessage = "Cannot save MMS PDU to " + attachmentDir + ": " + e.Message + ".";
                return false;
            }
            
            mms = new MMSMessage(attachmentDir);
            mms.decode(data);
           
            if (mms.hTransactionId != null && mms.hTransactionId.Length > 0)
            {
                // The outcome of the ack does not change the return value, and its response
                // overwrites data, which is no longer read after decode.
                wsp.ack(fMMSC, mms.hTransactionId, out data, out errorMessage);
            }
            
            return true;
        }
    }
}
