/*
 * Sends an SMS through the ParlayX SendSms web service with HTTP Basic authentication and turns
 * server errors into exceptions with readable text. SendSmsMessage builds a
 * SendSmsServiceAuthenticated client for the given URL and credentials and calls sendSms for one
 * receiver. The client's GetWebRequest adds the Authorization header, and its GetWebResponse
 * inspects HTTP 500 replies. Any exception along the way ends as false, with its message in
 * errorMessage.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Text.RegularExpressions;


namespace prireFen
{
    public class SendSmsServiceAuthenticated : SendSmsService.SendSmsService
    {
        public Main HostApplication;
        public String Attachment;

        protected override WebRequest GetWebRequest(Uri uri)
        {
            HttpWebRequest webRequest = (HttpWebRequest)base.GetWebRequest(uri);
            // With PreAuthenticate set, the header is written here on each request rather than
            // after a challenge; a missing Basic credential for the URI aborts the send.
            if (PreAuthenticate)
            {
                NetworkCredential credMyCred = Credentials.GetCredential(uri, "Basic");
                if (credMyCred != null)
                {
                    byte[] credentialBuffer = new UTF8Encoding().GetBytes(credMyCred.UserName + ":" + credMyCred.Password);
                    // User "a" with password "b" gives "a:b", sent as "Basic YTpi".
                    webRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(credentialBuffer);
                }
                else
                {
                    throw new ApplicationException("No network credentials");
                }

            }
            return webRequest;
        }

        protected override WebResponse GetWebResponse(WebRequest request)
        {
            WebResponse rt = base.GetWebResponse(request);
            if (rt is HttpWebResponse)
            {
                HttpWebResponse hwr = (HttpWebResponse)rt;
                if (hwr.StatusCode== HttpStatusCode.InternalServerError)
                {
                    //take out status
                    Stream ds = hwr.GetResponseStream();
                    StreamReader r = new StreamReader(ds);
                    String m = r.ReadToEnd();
                    r.Close();
                    // Takes the text just before a closing tag whose name ends in
                    // ServiceException, or else PolicyException: ">No
                    // credit</ns:ServiceException>" yields "No credit".
                    System.Text.RegularExpressions.Match mm = System.Text.RegularExpressions.Regex.Match(m, @">([^<]*)</[^>]*ServiceException>");
                    if (!mm.Success)
                    {
                        mm = System.Text.RegularExpressions.Regex.Match(m, @">([^<]*)</[^>]*PolicyException>");
                    }
                    if (mm.Success)
                    {
                        var mg = mm.Groups;
                        String errMsg = mg[1].ToString();
                        throw new Exception("SMSC returned the following error: " +  errMsg);
                    }
                    else
                    {
                        // When no such element is found, the whole body is logged if a host is
                        // known, and a generic exception is thrown.
                        if (HostApplication != null)
                        {
                            HostApplication.MyError.Report(OzError.WARN_TMO_SMSCERROR, "MSG", m);
                        }
                        throw new Exception("Internal Server Error returned by SMSC");
                    }
                }
            }
            // Responses other than HTTP 500 pass through unchanged.
            return rt;
        }
    }

    public static class ParlayXImplSendSms
    {
        public static bool SendSmsMessage(Main host, String url, String username, String password, String sender, String receiver, String messageText, String charging, out String messageReference, out String errorMessage)
        {
            // Both outputs start empty, so a failure leaves messageReference empty.
            errorMessage = "";
            messageReference = "";
            try
            {
                SendSmsServiceAuthenticated SMSS = new SendSmsServiceAuthenticated();
                SMSS.HostApplication = host;
                SMSS.Url = url;
                SMSS.PreAuthenticate = true;
                NetworkCredential myCred = new NetworkCredential();

                myCred.UserName = username;
                myCred.Password = password;
                Uri uri = new Uri(SMSS.Url);
                // NetworkCredential.GetCredential returns the credential itself, so the client
                // gets the given user and password.
                ICredentials credCache = myCred.GetCredential(uri, "Basic");
                SMSS.Credentials = credCache;
                SendSmsService.EndUserIdentifier der = new SendSmsService.EndUserIdentifier();
                der.value = receiver;
                SendSmsService.EndUserIdentifier[] destinationAddressSet = { der };
                // The receiver goes in a one-element address set, and the returned string is the
                // service's reference for the message.
                messageReference = SMSS.sendSms(destinationAddressSet, sender, charging,messageText);

                return true;
            }
            catch (Exception e)
            {
                errorMessage = e.Message;
                return false;
            }
        }
    }

}
