/*
 * Starts aiosmtpd on a free local port with a Maildir handler, sends one SMS through a server
 * whose SMTP driver points at it, and checks the headers and body of the single stored mail. A
 * second test builds the driver's configuration form and finds a label text that comes from its
 * resources.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using CyvaRix;
using Xunit;

/// <summary>
/// The SMTP driver in the server against Debian's aiosmtpd (python3-aiosmtpd) on 127.0.0.1, which
/// stores each mail it accepts in a Maildir.
/// </summary>
public class BraveZaTests
{
    [Fact]
    public void MessageIsSentAsMailThroughSmtpServer()
    {
        int port = ConnectionServer.FreePort();
        string maildir = Path.Combine(Path.GetTempPath(), "braveZaTests" + Guid.NewGuid().ToString("N"));
        using (StandIn smtp = new StandIn("-m aiosmtpd -n -l 127.0.0.1:" + port + " -c aiosmtpd.handlers.Mailbox " + maildir))
        {
            // Polls until a TCP connect succeeds, so nothing is sent before aiosmtpd listens.
            ConnectionServer.WaitFor(() => { try { new TcpClient("127.0.0.1", port).Close(); return true; } catch (SocketException) { return false; } }, up => up);
            using (ConnectionServer s = new ConnectionServer("mail", "Protocol=SMTP\nSMTPServer=127.0.0.1\nSMTPPort=" + port +
                "\nMailFrom=gateway@example.test\nMailTo=$recipient@sms.example.test\nMailSubject=SMS to $recipient\n"))
            {
                s.Send("+3620111", "Grüße", Folder.Sent);
                // Maildir stores delivered mail under new/; Single fails if zero or several mails
                // arrived.
                string mail = File.ReadAllText(Directory.GetFiles(Path.Combine(maildir, "new")).Single());
                Assert.Contains("From: gateway@example.test", mail);
                Assert.Contains("To: +3620111@sms.example.test", mail);
                Assert.Contains("SMS to +3620111", mail);
                // The body starts after the first blank line and is base64 of the UTF-8 text, so ü
                // and ß have to come back intact.
                string body = mail.Substring(mail.IndexOf("\n\n") + 2).Trim();
                Assert.Equal("Grüße", Encoding.UTF8.GetString(Convert.FromBase64String(body)));
            }
            Directory.Delete(maildir, true);
        }
    }

    [Fact]
    public void ConfigFormOpensWithItsResource()
    {
        using (System.Windows.Forms.Form form = new braveZa.Main().OnGetConfigformControl())
        {
            Assert.Contains("SMTP server", form.Controls.Find("label6", true).Single().Text);
        }
    }
}
