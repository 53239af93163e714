using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CyvaRix.Config.Driver;
using ozSMSServer;
using Xunit;

/// <summary>
/// A server of its own (temp config dir, free ports) with its admin pages on ListenGUI, and a browser's
/// requests to them with basic auth.
/// </summary>
public static class AdminPages
{

    public static SmsServer Start(string conf)
    {
        string dir = Path.Combine(Path.GetTempPath(), "ozAdmin" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, SmsServer.SettingsFileName),
            "APIPort=" + ConnectionServer.FreePort() + "\nListenGUI=" + ConnectionServer.FreePort() + "\nAdminUsername=admin\nAdminPassword=secret\n" + conf);
        SmsServer server = new SmsServer(dir);
        server.Start();
        return server;
    }

    public static void Stop(SmsServer server)
    {
        server.Stop();
        try { Directory.Delete(server.ConfigDir, true); } catch (Exception) { }
    }

    /// <summary>
    /// GETs the path, or POSTs the form fields when given; returns the status, content type and body.
    /// </summary>
    public static string Open(SmsServer server, string path, string account, string post, out int status, out string contentType)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(server.ProductUrl + path.TrimStart('/'));
        if (account != null)
        {
            request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(account));
        }
        if (post != null)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] body = Encoding.UTF8.GetBytes(post);
            request.GetRequestStream().Write(body, 0, body.Length);
        }
        HttpWebResponse response;
        try
        {
            response = (HttpWebResponse)request.GetResponse();
        }
        catch (WebException e) when (e.Response != null)
        {
            response = (HttpWebResponse)e.Response;
        }
        using (response)
        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
        {
            status = (int)response.StatusCode;
            contentType = response.ContentType;
            return reader.ReadToEnd();
        }
    }

    public static string Open(SmsServer server, string path, string post = null, string account = "admin:secret")
    {
        int status;
        string contentType;
        string page = Open(server, path, account, post, out status, out contentType);
        Assert.True(status == 200, status + " " + page);
        return page;
    }
}

[Collection("ozSMSServer")]
public class OzSMSServerAdminTests
{
    /// <summary>
    /// The index links a user's menu item; the item shows the plugin's form with its settings, and the
    /// form's post reaches the plugin, which saves it. No page opens without an account, and a user's
    /// account does not open another user's settings.
    /// </summary>
    [Fact]
    public void UserMenuPageShowsFormAndPostReachesPlugin()
    {
        SmsServer server = AdminPages.Start("[user query]\nType=SnmpQuery\n[user bob]\nType=Standard\nUsername=bob\nPassword=pw\n");
        try
        {
            string item = "/default?CONTENT=CUSTOMMENU&target=query&editMenuItem=SNMP%20Query%20settings";
            Assert.Contains(item.Replace("&", "&amp;"), AdminPages.Open(server, "/"));
            Assert.Contains("NAME=\"OZFORM_tbSnmpAgentPort\" value=\"161\"", AdminPages.Open(server, item));

            string page = AdminPages.Open(server, "/default", "CONTENT=CUSTOMFORM&target=query&editMenuItem=SNMP+Query+settings"
                + "&OZFORM_tbSnmpAgentHost=127.0.0.1&OZFORM_tbSnmpAgentPort=" + ConnectionServer.FreePort() + "&OZFORM_tbQueryInterval=3600"
                + "&OZFORM_chbSendSms1=off&OZFORM_chbSendSms1=on&OZFORM_chbSendSms2=off&OZFORM_BUTTON=Ok");
            Assert.Contains("NAME=\"OZFORM_tbQueryInterval\" value=\"3600\"", page);
            Assert.Contains("NAME=\"OZFORM_chbSendSms1\" CHECKED", page);
            Assert.Contains("TBQUERYINTERVAL=3600", File.ReadAllText(Path.Combine(server.Users["query"].GetConfigDir(), "snmpquery.txt")));

            int status;
            string contentType;
            AdminPages.Open(server, "/", null, null, out status, out contentType);
            Assert.Equal(401, status);
            AdminPages.Open(server, "/", "admin:wrong", null, out status, out contentType);
            Assert.Equal(401, status);
            AdminPages.Open(server, item, "bob:pw", null, out status, out contentType);
            Assert.Equal(404, status);
        }
        finally
        {
            AdminPages.Stop(server);
        }
    }

    /// <summary>
    /// A plugin that answers with its own form (024) finds the posted values in it when its OnFormPost saves it.
    /// </summary>
    [Fact]
    public void PluginFormGetsPostedValuesBeforeFormPost()
    {
        SmsServer server = AdminPages.Start("[user asp]\nType=Asp\n");
        try
        {
            Assert.Contains("NAME=\"OZFORM_DateFormatString\" value=\"yyyy-MM-dd HH:mm:ss\"", AdminPages.Open(server, "/default?CONTENT=CUSTOMMENU&target=asp&editMenuItem=Script%20setup"));
            string page = AdminPages.Open(server, "/default", "CONTENT=CUSTOMFORM&target=asp&editMenuItem=Script+setup&OZFORM_DateFormatString=dd.MM.yyyy&OZFORM_BUTTON=Ok");
            Assert.Contains("NAME=\"OZFORM_DateFormatString\" value=\"dd.MM.yyyy\"", page);
            Assert.Contains("dd.MM.yyyy", File.ReadAllText(Path.Combine(server.Users["asp"].GetConfigDir(), "config.txt")));
        }
        finally
        {
            AdminPages.Stop(server);
        }
    }

    /// <summary>
    /// The driver's settings form shows its settings; a post changes them through the plugin, and a value
    /// the plugin rejects is marked on the form.
    /// </summary>
    [Fact]
    public void DriverConfigFormPostChangesSettingsOrShowsError()
    {
        SmsServer server = AdminPages.Start("[driver http1]\nProtocol=HTTPClient\nAutoconnect=off\nTargetURL=http://127.0.0.1:1/a?to=$recipient\n");
        try
        {
            Assert.Contains("<A HREF=\"/driver?name=http1\">", AdminPages.Open(server, "/"));
            Assert.Contains("NAME=\"OZFORM_TargetURL\" value=\"http://127.0.0.1:1/a?to=$recipient\"", AdminPages.Open(server, "/driver?name=http1"));

            string page = AdminPages.Open(server, "/driver", "name=http1&OZFORM_TargetURL=" + Uri.EscapeDataString("http://127.0.0.1:2/b?text=$messagedata")
                + "&OZFORM_cbSegment=off&OZFORM_cbSegment=on&OZFORM_BUTTON=Ok");
            Assert.DoesNotContain("alert(", page);
            ConfigDriverHttpClient config = (ConfigDriverHttpClient)server.Drivers["http1"].GetConfig();
            Assert.Equal("http://127.0.0.1:2/b?text=$messagedata", config.TargetURL);
            Assert.True(config.Segment);

            page = AdminPages.Open(server, "/driver", "name=http1&OZFORM_TargetURL=no+url+here");
            Assert.Contains("CLASS=\"label_error\" STYLE=\"position:absolute;top:15px;left:12px;", page);
            Assert.Contains("ID=\"OZFORM_TargetURL_LABEL\"", page);
            Assert.Contains("alert('There were some errors in your configuration!", page);
            Assert.Contains("Invalid value &#39;no url here&#39; for mandatory parameter &#39;TargetURL&#39;", page);
        }
        finally
        {
            AdminPages.Stop(server);
        }
    }
}
