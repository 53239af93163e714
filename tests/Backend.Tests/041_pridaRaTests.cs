/*
 * Runs an SmsServer with .NET remoting and an HTTPClient driver, and plays a remote client against
 * it end to end. A minimal HttpListener acts as the operator, recording each request's raw URL and
 * answering OK from a background thread. The client gets an SMSClient from the remoted factory, is
 * checked for refused login and send, then sends and waits for the delivered-to-network event. The
 * xUnit collection attribute keeps this class from running in parallel with other tests in the
 * ozSMSServer collection.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading;
using ozSMSServer;
using pridaRa;
using Xunit;

[Collection("ozSMSServer")]
public class pridaRaTests
{
    /// <summary>
    /// A remote client gets its SMSClient from the server's factory over tcp://127.0.0.1, is refused with a
    /// wrong password, logs in as a user, sends through the user's route to an HTTP operator, and hears of
    /// the delivery through the handler it wrapped in a ServerEventSink.
    /// </summary>
    [Fact]
    public void RemoteClientLogsInSendsAndGetsDeliveryEvent()
    {
        HttpListener operatorSite = new HttpListener();
        string operatorUrl = "http://127.0.0.1:" + ConnectionServer.FreePort() + "/";
        operatorSite.Prefixes.Add(operatorUrl);
        operatorSite.Start();
        ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
        new Thread(() =>
        {
            // Once Stop is called IsListening turns false, ending the loop; the catch keeps a
            // failed GetContext or response from ending the thread.
            while (operatorSite.IsListening)
            {
                try
                {
                    HttpListenerContext context = operatorSite.GetContext();
                    requests.Enqueue(context.Request.RawUrl);
                    context.Response.Close(new byte[] { (byte)'O', (byte)'K' }, false);
                }
                catch (Exception) { }
            }
        }) { IsBackground = true }.Start();
        int port = ConnectionServer.FreePort();
        SmsServer server = AdminPages.Start("RemotingPort=" + port + "\n[driver op]\nProtocol=HTTPClient\nTargetURL=" + operatorUrl + "send?to=$recipient&text=$messagedata\nRequestMethod=Get\n"
            + "[user bob]\nType=Standard\nUsername=bob\nPassword=pw\n[route out]\nDirection=Outbund\nUsername=bob\nOperator=op\n");
        try
        {
            SMSClientFactory factory = (SMSClientFactory)Activator.GetObject(typeof(SMSClientFactory), "tcp://127.0.0.1:" + port + "/" + RemoteSMSClientFactory.Uri);
            SMSClient client = factory.CreateSMSClient();
            Assert.False(client.login("bob", "wrong"));
            // Before a successful login, sendMessage returns null.
            Assert.Null(client.sendMessage("+3620111", "refused"));
            Assert.True(client.login("bob", "pw"));

            BlockingCollection<string> delivered = new BlockingCollection<string>();
            // The handler is wrapped in a ServerEventSink before being added, and the id it
            // receives is queued for the comparison below.
            client.onMessageDeliveredToNetwork += ServerEventSink.wrap(new DeliveryEventHandler((id, time) => delivered.Add(id)));
            string messageId = client.sendMessage("+3620999", "+3620111", "remote hello");
            Assert.False(string.IsNullOrEmpty(messageId));
            string deliveredId;
            // Waits up to 20 seconds for the event.
            Assert.True(delivered.TryTake(out deliveredId, 20000));
            Assert.Equal(messageId, deliveredId);
            // The TargetURL template fills $recipient and $messagedata with the URL-encoded second
            // address and text, so the recipient's plus shows as %2b.
            Assert.Contains("/send?to=%2b3620111&text=remote+hello", requests);
            client.logout();
        }
        finally
        {
            AdminPages.Stop(server);
            operatorSite.Stop();
        }
    }
}
