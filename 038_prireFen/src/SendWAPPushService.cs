using System;
using System.Net;
using System.Text;
using System.ServiceModel;
using System.Xml.Serialization;

namespace prireFen
{
    public class SendMessageServiceAuthenticated : SendWAPPushService.SendMessageService
    {
        public Main HostApplication;

        protected override WebRequest GetWebRequest(Uri uri)
        {
            HttpWebRequest request = (HttpWebRequest)base.GetWebRequest(uri);
            if (PreAuthenticate)
            {
                NetworkCredential credMyCred = Credentials.GetCredential(uri, "Basic");
                if (credMyCred != null)
                {
                    byte[] credentialBuffer = new UTF8Encoding().GetBytes(credMyCred.UserName + ":" + credMyCred.Password);
                    request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(credentialBuffer);
                }
                else
                {
                    throw new ApplicationException("No network credentials");
                }

            }
            return request;
        }
    }

    public static class ParlayXImplSendBinarySms
    {
        public static bool SendBinaryMessage(Main host, String url, String username, String password, String sender, String receiver, String messageText, String charging, out String messageReference, out String errorMessage)
        {
            errorMessage = "";
            messageReference = "";
            try
            {
                SendMessageServiceAuthenticated SMSS = new SendMessageServiceAuthenticated();
                SMSS.HostApplication = host;
                SMSS.Url = url;
                SMSS.PreAuthenticate = true;
                NetworkCredential myCred = new NetworkCredential();

                myCred.UserName = username;
                myCred.Password = password;
                Uri uri = new Uri(SMSS.Url);
                SMSS.Credentials = myCred;
                SendWAPPushService.EndUserIdentifier der = new SendWAPPushService.EndUserIdentifier();
                der.value = receiver;
                messageReference = SMSS.SendMessage(receiver, sender, messageText);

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
