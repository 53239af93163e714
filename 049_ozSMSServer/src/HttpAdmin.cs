using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using CyneTra;
using ozForm;

namespace ozSMSServer
{
    /// <summary>
    /// The admin pages on http://127.0.0.1:ListenGUI/, behind HTTP basic auth with the accounts Login admits.
    /// "/" lists the users, drivers and the menu items the plugins registered. "/default" (or any other path,
    /// such as 012's export action "reporting.csv") opens the menu item editMenuItem of target, a user or
    /// "reporting"; a post with CONTENT=CUSTOMFORM is the item's form coming back. "/driver?name=X" is the
    /// driver's config form. A plugin answers with HTML, with its form, or with a Hashtable naming its form
    /// ("formName") and the values to show in it; forms are rendered by 039 and post their fields as OZFORM_name.
    /// The admin sees everything; a user's account only the reporting items that are not admin only.
    /// Requests are served one at a time, as the forms are WinForms controls.
    /// </summary>
    public class HttpAdmin
    {
        public const string ReportingTarget = "reporting";
        private const string FieldPrefix = "OZFORM_";
        private readonly SmsServer server;
        private readonly HttpListener listener = new HttpListener();
        // the form a plugin answered with (024), by user and menu item: its post is set into it before OnFormPost
        private readonly Dictionary<string, Form> shownForms = new Dictionary<string, Form>();

        public HttpAdmin(SmsServer server, int port)
        {
            this.server = server;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "HTTP admin" }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    server.Logger.Log("HTTP admin " + context.Request.RawUrl + ": " + e);
                    Reply(context, 500, "text/plain", e.Message);
                }
            }
        }

        private void Handle(HttpListenerContext context)
        {
            bool isAdmin;
            string account = Account(context.Request, out isAdmin);
            if (account == null)
            {
                context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"" + SmsServer.ProductName + "\"");
                Reply(context, 401, "text/plain", "Log in with the admin account or a user's account.");
                return;
            }
            bool post = context.Request.HttpMethod == "POST";
            ozHashtable fields = new ozHashtable();
            fields.FromUnparsedParams(context.Request.Url.Query);
            using (StreamReader body = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                fields.FromUnparsedParams(body.ReadToEnd());
            }
            string path = context.Request.Url.AbsolutePath;
            if (path == "/")
            {
                Reply(context, 200, "text/html", Page(SmsServer.ProductName, Index(account, isAdmin)));
                return;
            }
            string html = path == "/driver" ? (isAdmin ? DriverForm(fields.GetString("name"), fields, post) : null) : MenuItem(fields, account, isAdmin, post);
            if (html == null)
            {
                Reply(context, 404, "text/plain", "No such page.");
            }
            else if (path.EndsWith(".csv") || path.EndsWith(".xml"))
            {
                Reply(context, 200, path.EndsWith(".csv") ? "text/csv" : "text/xml", html);
            }
            else
            {
                Reply(context, 200, "text/html", Page(path == "/driver" ? "Driver " + fields.GetString("name") : fields.GetString("editMenuItem"), html));
            }
        }

        private string Account(HttpListenerRequest request, out bool isAdmin)
        {
            isAdmin = false;
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string[] pair;
            try
            {
                pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())).Split(new[] { ':' }, 2);
            }
            catch (FormatException)
            {
                return null;
            }
            return pair.Length == 2 ? server.Authenticate(pair[0], pair[1], out isAdmin) : null;
        }

        private string Index(string account, bool isAdmin)
        {
            StringBuilder html = new StringBuilder();
            lock (server.Lock)
            {
                if (isAdmin)
                {
                    html.Append("<H2>Users</H2><TABLE>");
                    foreach (UserHost user in server.Users.Values)
                    {
                        html.Append("<TR><TD>" + Encode(user.Name) + "</TD><TD>" + user.Type + (user.Started ? ", started" : ", stopped") + "</TD><TD>");
                        html.Append(string.Join(" | ", user.MenuItems.Select(item => MenuLink(user.Name, item))) + "</TD></TR>");
                    }
                    html.Append("</TABLE><H2>Drivers</H2><TABLE>");
                    foreach (DriverHost driver in server.Drivers.Values)
                    {
                        html.Append("<TR><TD><A HREF=\"/driver?name=" + Uri.EscapeDataString(driver.Name) + "\">" + Encode(driver.Name) + "</A></TD><TD>"
                            + Encode(driver.Protocol) + (driver.ConnectionStateConnnected() ? ", connected" : ", not connected") + "</TD></TR>");
                    }
                    html.Append("</TABLE>");
                }
            }
            html.Append("<H2>Reporting</H2><P>");
            foreach (ReportingHost reporting in server.Reporting)
            {
                html.Append(string.Join(" | ", reporting.MenuItems.Where(item => isAdmin || !item.Value).Select(item => MenuLink(ReportingTarget, item.Key))));
            }
            return html.Append("</P><P>Logged in as " + Encode(account) + ".</P>").ToString();
        }

        private static string MenuLink(string target, string item)
        {
            return "<A HREF=\"/default?CONTENT=CUSTOMMENU&amp;target=" + Uri.EscapeDataString(target) + "&amp;editMenuItem=" + Uri.EscapeDataString(item) + "\">" + Encode(item) + "</A>";
        }

        /// <summary>
        /// A reporting plugin gets all the request's fields (with GUIUSERNAME) both on a click and on its own
        /// form's posts, which 012 sends back as menu clicks; a user's plugin gets the fields of its form.
        /// Null when the item is not there for this account.
        /// </summary>
        private string MenuItem(ozHashtable fields, string account, bool isAdmin, bool post)
        {
            string target = fields.GetString("target"), item = fields.GetString("editMenuItem");
            bool formPost = post && fields.GetString("CONTENT") == "CUSTOMFORM";
            if (target == ReportingTarget)
            {
                ReportingHost reporting = server.Reporting.FirstOrDefault(r => r.MenuItems.ContainsKey(item) && (isAdmin || !r.MenuItems[item]));
                if (reporting == null)
                {
                    return null;
                }
                // 012 knows the admin by this name.
                fields["GUIUSERNAME"] = isAdmin ? "admin" : account;
                object page = formPost ? reporting.Plugin.OnFormPost(fields, item) : reporting.Plugin.OnMenuItemClick(fields, item);
                return page == null ? "" : page.ToString();
            }
            UserHost user;
            lock (server.Lock)
            {
                server.Users.TryGetValue(target, out user);
            }
            if (!isAdmin || user == null || user.Plugin == null || !user.MenuItems.Contains(item))
            {
                return null;
            }
            Form form;
            ozHashtable posted = FormFields(fields);
            if (formPost && shownForms.TryGetValue(target + "\n" + item, out form))
            {
                UserHost.SetControls(form, posted);
            }
            object result = formPost ? user.Plugin.OnFormPost(posted, item) : user.Plugin.OnMenuItemClick(item);
            Hashtable values = result as Hashtable;
            form = result as Form;
            if (form != null)
            {
                shownForms[target + "\n" + item] = form;
            }
            else if (values != null && values["formName"] != null)
            {
                string formName = values["formName"].ToString();
                form = user.CachedForms.FirstOrDefault(f => f.GetType().FullName == formName)
                    ?? (Form)Activator.CreateInstance(user.Plugin.GetType().Assembly.GetType(formName, true));
                ozHashtable settings = new ozHashtable();
                foreach (DictionaryEntry entry in values)
                {
                    settings[entry.Key] = entry.Value;
                }
                UserHost.SetControls(form, settings);
            }
            else
            {
                return result == null ? "" : result.ToString();
            }
            return FormHtml(form, null, "/default", Hidden("CONTENT", "CUSTOMFORM") + Hidden("target", target) + Hidden("editMenuItem", item));
        }

        /// <summary>
        /// A post's OZFORM_ fields become the driver's settings, which the plugin checks in OnConfigure; the
        /// values it rejects are marked on the form (and listed above it).
        /// </summary>
        private string DriverForm(string name, ozHashtable fields, bool post)
        {
            DriverHost driver;
            lock (server.Lock)
            {
                if (!server.Drivers.TryGetValue(name, out driver))
                {
                    return null;
                }
            }
            string rejected = "";
            if (post)
            {
                foreach (DictionaryEntry entry in FormFields(fields))
                {
                    if ((string)entry.Key != "BUTTON")
                    {
                        driver.Settings[entry.Key] = entry.Value;
                    }
                }
                rejected = driver.Configure(null);
                server.Logger.Log("Driver " + name + " configured from the admin pages." + (rejected.Length > 0 ? " " + rejected : ""));
            }
            Form form = driver.Plugin.OnGetConfigformControl();
            if (form == null)
            {
                return "<P>The driver has no settings form.</P>";
            }
            UserHost.SetControls(form, driver.Settings);
            Dictionary<string, KeyValuePair<int, string>> errors = new Dictionary<string, KeyValuePair<int, string>>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in rejected.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                Match m = Regex.Match(line, @"^\w+ (\d+):.*?parameter '([^']+)'");
                if (m.Success)
                {
                    // 039 marks a label by its own error and shows the texts of the other controls.
                    errors[m.Groups[2].Value] = errors[m.Groups[2].Value + "_LABEL"] = new KeyValuePair<int, string>(int.Parse(m.Groups[1].Value), line + Environment.NewLine);
                }
            }
            return (rejected.Length > 0 ? "<PRE CLASS=\"label_error\">" + Encode(rejected) + "</PRE>" : "")
                + FormHtml(form, errors, "/driver", Hidden("name", name));
        }

        private static string FormHtml(Form form, IDictionary<string, KeyValuePair<int, string>> errors, string action, string extra)
        {
            return ozGUIForm2HTML.ConvertFormToHTML(ozGUIForm.FromControl(form, "", errors), true).Replace("$OZFORMACTION", action).Replace("$OZFORMEXTRA", extra);
        }

        /// <summary>
        /// The OZFORM_ fields under their control names (a check box posts "off" before "on": the last counts).
        /// </summary>
        private static ozHashtable FormFields(ozHashtable fields)
        {
            ozHashtable posted = new ozHashtable();
            foreach (DictionaryEntry entry in fields)
            {
                string key = (string)entry.Key;
                if (key.StartsWith(FieldPrefix, StringComparison.OrdinalIgnoreCase))
                {
                    posted[key.Substring(FieldPrefix.Length)] = entry.Value;
                }
            }
            return posted;
        }

        private static string Hidden(string name, string value)
        {
            return "<INPUT TYPE=\"HIDDEN\" NAME=\"" + Encode(name) + "\" VALUE=\"" + Encode(value) + "\">";
        }

        private static string Encode(string text)
        {
            return WebUtility.HtmlEncode(text ?? "");
        }

        private static string Page(string title, string body)
        {
            return "<HTML><HEAD><META CHARSET=\"utf-8\"><TITLE>" + Encode(title) + "</TITLE><STYLE>" + ozGUIForm2HTML.getFormCSS() + "</STYLE></HEAD>"
                + "<BODY CLASS=\"formBackground\"><P><A HREF=\"/\">" + SmsServer.ProductName + "</A></P><H1>" + Encode(title) + "</H1>" + body + "</BODY></HTML>";
        }

        private static void Reply(HttpListenerContext context, int status, string contentType, string text)
        {
            byte[] body = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType + "; charset=utf-8";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
