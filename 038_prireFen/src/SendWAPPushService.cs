/*
 * Sends one message to a single receiver through the SendMessage web service client at the given
 * URL, with the given user and password. It returns true with the service's reference, or false
 * with the exception's message on any failure.
 */
using System;
using System.Net;
using System.Text;
using System.ServiceModel;
using System.Xml.Serialization;

namespace prireFen
{
    public static class ParlayXImplSendBinarySms
    {
        public static bool SendBinaryMessage(Main host, String url, String username, String password, String sender, String receiver, String messageText, String charging, out String messageReference, out String errorMessage)
        {
            // Both outputs start empty, so a failed send leaves messageReference as an empty
            // string.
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
