using System;
using System.Text;
using CyneTra;
using System.Threading;
using System.Net;
using System.Net.Sockets;

namespace quareZo
{
    /// <summary>
    /// This class encapsulates the WDP Service.
    /// </summary>
    public class WDP
    {
        private OzLogger fLogger;
        private MMSError error;
        private String setWAPGatewayIP = "";
        private int setWAPGatewayPort = 9201;
        private int timeOutMiliSec = 15000; // Default is 15 secs
        private System.Net.Sockets.UdpClient udp = new System.Net.Sockets.UdpClient();


        /// <summary>
        /// Takes the gateway address as text; it is parsed on every send and receive, so a
        /// malformed address shows up there as a reported error rather than here.
        /// </summary>
        public WDP(OzLogger logger, String WAPGatewayIP, int WAPGatewayPort)
        {
            setWAPGatewayIP = WAPGatewayIP;
            setWAPGatewayPort = WAPGatewayPort;
            fLogger = logger;
            error = new MMSError(fLogger);
        }

        public bool sendOnly(String pdu, out String errorMessage)
        {
            String response;
            // The response from send is always empty here because waitforresp is false.
            return send(pdu, false, out response, out errorMessage);
        }

        public bool sendAndReceive(String pdu, out String resp, out String errorMessage)
        {
            return send(pdu, true, out resp, out errorMessage);
        }

        /// <summary>
        /// send the WDP PDU to the Wapgateway IP and wait for the response if "waitforresp" is true.
        /// </summary>
        /// <param name="pdu">
        /// Wap/Wsp PDU
        /// </param>
        /// <param name="waitforresp">
        /// If true wait for the response.
        /// If false don't wait for the response eg GET notify
        /// </param>
        /// <param name="resp">
        /// if waitforresp this is the response
        /// </param>
        /// <param name="errorMessage">If not blank then an error was encountered</param>
        public bool send(String pdu, bool waitforresp, out String resp, out String errorMessage)
        {
            // Converted before the try block, so a failure in this conversion is not turned into a
            // 4303 report and reaches the caller as an exception.
            byte[] sdata = CyneTraStrings.StringToByteArray(pdu);
            try
            {
                IPEndPoint iPEndPoint = new IPEndPoint(IPAddress.Parse(setWAPGatewayIP), setWAPGatewayPort);
                fLogger.Log("<--" + CyneTraStrings.ToHexString(pdu));
                // Sends pdu.Length bytes, so the count assumes the conversion yields one byte per
                // character of pdu.
                udp.Send(sdata, pdu.Length, iPEndPoint);
            }
            catch (System.Exception e)
            {
                resp = "";
                // Any failure while parsing the address or sending is returned as the 4303 "MSG"
                // report with an empty response.
                errorMessage = error.Report(4303, "MSG", e.Message);
                return false;
            }
            if (waitforresp)
            {
               // Uses the same UdpClient as the send, so the reply arrives on the local port that
               // the send bound.
               return receive(out resp, out errorMessage);
            }
            else
            {
                // no need to wait for response, so return now.
                errorMessage = "";
                resp = "";
                return true;
            }
        }


        /// <summary>
        /// Wait for the response from the Wap gateway
        /// </summary>
        /// <param name="resp">The received WDP pdu</param>
        /// <param name="errorMessage">If not blank then an error was encountered</param>
        /// <returns>
        /// true if no error.
        /// false otherwise
        /// </returns>
        public bool receive(out String resp, out String errorMessage)
        {
            // Stays empty if the deadline passes with no datagram, so a timeout returns true with
            // an empty response; callers must check the length.
            resp = "";
            try
            {
                // Deadline of timeOutMiliSec from now, 15000 ms by default, measured on the local
                // wall clock.
                DateTime endTime = DateTime.Now.AddMilliseconds(timeOutMiliSec);
                // Only a starting value; Receive overwrites it with the sender of the datagram,
                // and packets are not filtered by sender.
                IPEndPoint iPEndPoint = new IPEndPoint(IPAddress.Parse(setWAPGatewayIP), setWAPGatewayPort);
                //Have to wait for the response until timed out
                while ((resp.Length == 0) && (endTime > DateTime.Now))
                {
                    // Polling Available keeps Receive from blocking past the deadline.
                    if (udp.Available > 0)
                    {
                        // Reads one datagram only, so the loop ends after the first non-empty
                        // reply.
                        Byte[] data = udp.Receive(ref iPEndPoint);
                        resp = CyneTraStrings.ByteArrayToString(data);
                        fLogger.Log("-->" + CyneTraStrings.ToHexString(resp));
                    }
                    if (resp.Length == 0)
                    {
                        // Polls every 100 ms, so a 15000 ms timeout makes up to about 150 checks.
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception e)
            {
                resp = "";
                // Receive or parse failures return the 4304 "MSG" report with an empty response.
                errorMessage = error.Report(4304, "MSG", e.Message);
                return false;
            }
            errorMessage = "";
            return true;
            
        }

        /// <summary>
        /// Decode a hex encoded string using the keyword and offset.
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="keyword"></param>
        /// <param name="todec">hex encoded string to decode</param>
        /// <returns>the decoded string</returns>
        public static String decodeName(int offset, String keyword, String todec)
        {
            StringBuilder sb = new StringBuilder();
            String ss;
            // Transfer to ascii characters from HEX representation for computation...
            ss = CyneTraStrings.FromHexString(todec);
            // Reduces offset to -11..11; a negative offset stays negative under C#'s %.
            offset %= 12;
            int ss_length = ss.Length;
            for (int i = 0; i < ss_length; i++)
            {
                // Repeats the keyword cyclically, and an empty keyword throws
                // DivideByZeroException.
                char key = keyword[i % keyword.Length];
                char code = ss[i];
                // Each character is code minus key minus offset plus 30, wrapping in 16 bits.
                // Example: code 100, key 50, offset 14 (becomes 2) gives 100-50-2+30 = 78.
                char resch = ((char)(code - key - offset + 30));
                sb.Append(resch);
            }
            return sb.ToString();
        }


    }
}
