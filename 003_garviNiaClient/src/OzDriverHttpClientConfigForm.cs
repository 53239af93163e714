/*
 * Builds the settings window in code. InitializeComponent creates one input per setting through a
 * helper, which places it, gives it a tab index and adds a label for it. Row position and tab
 * order both come from the running count of Controls, so the order of the helper calls fixes the
 * layout. Password inputs are masked after they are created.
 */
using System.Drawing;
using System.Windows.Forms;

namespace garviNiaClient
{
    /// <summary>
    /// Settings form of the HTTP client connection. Each input is named after the setting key that
    /// OnConfigure reads, so the host binds controls to settings by name.
    /// </summary>
    public class OzDriverHttpClientConfigForm : Form
    {
        private TextBox TargetURL;
        private TextBox TargetURLBIN;
        private ComboBox RequestMethod;
        private TextBox PostDataContentType;
        private TextBox Proxy;
        private TextBox ProxyPort;
        private TextBox ProxyUser;
        private TextBox ProxyPassword;
        private ComboBox HTTPAuthorizationMethod;
        private TextBox HTTPAuthorizationUser;
        private TextBox HTTPAuthorizationPassword;
        private TextBox UserAgent;
        private TextBox RespSuccess;
        private TextBox RespFailed;
        private TextBox PollInterval;
        private ComboBox EncodingCharset;
        private TextBox SubmitTimeout;
        private TextBox CertFile;
        private TextBox PasswordCert;
        private CheckBox cbTextAsBin;
        private CheckBox cbMultipartAsBin;
        private CheckBox cbUnicodeAsBin;
        private CheckBox cbSegment;
        private CheckBox UseCert;
        private CheckBox noURLEncoding;
        private CheckBox useXMLEncoding;
        private CheckBox cbUseHTTP10;

        public OzDriverHttpClientConfigForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "ozDriverHTTPClient_ConfigForm";
            this.Text = "HTTP Client Connection";
            this.ClientSize = new Size(560, 740);

            this.TargetURL = AddTextBox("TargetURL", "Target URL (text)");
            this.TargetURLBIN = AddTextBox("TargetURLBIN", "Target URL (binary)");
            this.RequestMethod = AddComboBox("RequestMethod", "Request method", "Get", "Post");
            this.PostDataContentType = AddTextBox("PostDataContentType", "POST content type");
            this.Proxy = AddTextBox("Proxy", "Proxy");
            this.ProxyPort = AddTextBox("ProxyPort", "Proxy port");
            this.ProxyUser = AddTextBox("ProxyUser", "Proxy user");
            this.ProxyPassword = AddTextBox("ProxyPassword", "Proxy password");
            this.HTTPAuthorizationMethod = AddComboBox("HTTPAuthorizationMethod", "HTTP authorization", "", "Basic", "Digest");
            this.HTTPAuthorizationUser = AddTextBox("HTTPAuthorizationUser", "Authorization user");
            this.HTTPAuthorizationPassword = AddTextBox("HTTPAuthorizationPassword", "Authorization password");
            this.UserAgent = AddTextBox("UserAgent", "User agent");
            this.RespSuccess = AddTextBox("RespSuccess", "Success keyword in response");
            this.RespFailed = AddTextBox("RespFailed", "Failure keyword in response");
            this.PollInterval = AddTextBox("PollInterval", "Poll interval (s)");
            this.EncodingCharset = AddComboBox("EncodingCharset", "Encoding charset", "utf-8", "iso-8859-1", "iso-8859-2");
            this.SubmitTimeout = AddTextBox("SubmitTimeout", "Submit timeout (s)");
            this.CertFile = AddTextBox("CertFile", "Client certificate file");
            this.PasswordCert = AddTextBox("PasswordCert", "Certificate password");
            this.cbTextAsBin = AddCheckBox("cbTextAsBin", "Send text as binary");
            this.cbMultipartAsBin = AddCheckBox("cbMultipartAsBin", "Send multipart text as binary");
            this.cbUnicodeAsBin = AddCheckBox("cbUnicodeAsBin", "Send unicode text as binary");
            this.cbSegment = AddCheckBox("cbSegment", "Split long messages");
            this.UseCert = AddCheckBox("UseCert", "Use client certificate");
            this.noURLEncoding = AddCheckBox("noURLEncoding", "No URL encoding");
            this.useXMLEncoding = AddCheckBox("useXMLEncoding", "XML encoding (without URL encoding)");
            this.cbUseHTTP10 = AddCheckBox("cbUseHTTP10", "Use HTTP/1.0");

            this.PasswordCert.PasswordChar = '*';
            this.ProxyPassword.PasswordChar = '*';
            this.HTTPAuthorizationPassword.PasswordChar = '*';
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Each row adds exactly two controls, a label and an input, so Controls.Count / 2 is the
        /// index of the next row; rows are 26 pixels apart from a top of 12. Example: after three
        /// rows Count is 6, giving 12 + 3 * 26 = 90. A control added outside AddLabeled shifts
        /// every later row.
        /// </summary>
        private int NextTop()
        {
            return 12 + this.Controls.Count / 2 * 26;
        }

        private TextBox AddTextBox(string name, string label)
        {
            // TabIndex is read before this row's two controls are added, so inputs get 0, 2, 4 and
            // so on in creation order.
            TextBox textBox = new TextBox { Name = name, Location = new Point(200, NextTop()), Size = new Size(340, 20), TabIndex = this.Controls.Count };
            AddLabeled(textBox, label);
            return textBox;
        }

        private ComboBox AddComboBox(string name, string label, params string[] items)
        {
            // The items only suggest values; the default drop-down style still accepts typed text.
            ComboBox comboBox = new ComboBox { Name = name, Location = new Point(200, NextTop()), Size = new Size(200, 21), TabIndex = this.Controls.Count };
            comboBox.Items.AddRange(items);
            AddLabeled(comboBox, label);
            return comboBox;
        }

        private CheckBox AddCheckBox(string name, string text)
        {
            // A check box shows its own text, but an empty label is still added to keep the
            // two-controls-per-row count.
            CheckBox checkBox = new CheckBox { Name = name, Text = text, Location = new Point(200, NextTop()), Size = new Size(340, 20), TabIndex = this.Controls.Count };
            AddLabeled(checkBox, "");
            return checkBox;
        }

        private void AddLabeled(Control control, string label)
        {
            // The label copies the input's row and sits 3 pixels lower to line up with its text.
            this.Controls.Add(new Label { Name = control.Name + "_LABEL", Text = label, Location = new Point(12, control.Top + 3), Size = new Size(185, 16) });
            this.Controls.Add(control);
        }
    }
}
