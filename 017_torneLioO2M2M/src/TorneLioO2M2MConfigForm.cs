using System.Drawing;
using System.Windows.Forms;

namespace torneLioO2M2M
{
    /// <summary>
    /// Settings form of the O2 M2M connection. Each input is named after the setting key that
    /// OnConfigure reads, so the host binds controls to settings by name.
    /// </summary>
    public class TorneLioO2M2MConfigForm : Form
    {
        private TextBox URLSender;
        private TextBox URLReceiver;
        private TextBox URLConfirm;
        private TextBox CertPath;
        private TextBox PasswordCert;
        private TextBox Username;
        private TextBox PasswordUser;
        private ComboBox Authmethod;
        private ComboBox ReportLevel;
        private CheckBox AcceptInvalidCertCN;
        private CheckBox AcceptInvalidCertCA;
        private CheckBox AcceptInvalidCertDate;
        private CheckBox CheckUniqueFromID;
        private CheckBox UseAggregation;

        public TorneLioO2M2MConfigForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "torneLioO2M2M_ConfigForm";
            this.Text = "O2 M2M Connection";
            this.ClientSize = new Size(560, 390);

            this.URLSender = AddTextBox("URLSender", "Sender URL (incoming)");
            this.URLReceiver = AddTextBox("URLReceiver", "Receiver URL (outgoing)");
            this.URLConfirm = AddTextBox("URLConfirm", "Confirm URL");
            this.CertPath = AddTextBox("CertPath", "Client certificate (.p12)");
            this.PasswordCert = AddTextBox("PasswordCert", "Certificate password");
            this.Username = AddTextBox("Username", "Client id");
            this.PasswordUser = AddTextBox("PasswordUser", "Signing password");
            this.Authmethod = AddComboBox("Authmethod", "Authentication", "Hash");
            this.ReportLevel = AddComboBox("ReportLevel", "Delivery reports", "final", "failures", "none");
            this.AcceptInvalidCertCN = AddCheckBox("AcceptInvalidCertCN", "Accept a server certificate of another name");
            this.AcceptInvalidCertCA = AddCheckBox("AcceptInvalidCertCA", "Accept a server certificate of an unknown issuer");
            this.AcceptInvalidCertDate = AddCheckBox("AcceptInvalidCertDate", "Accept an expired server certificate");
            this.CheckUniqueFromID = AddCheckBox("CheckUniqueFromID", "Check unique from-id");
            this.UseAggregation = AddCheckBox("UseAggregation", "Send in batches (aggregation)");

            this.PasswordCert.PasswordChar = '*';
            this.PasswordUser.PasswordChar = '*';
            this.ResumeLayout(false);
        }

        private int NextTop()
        {
            return 12 + this.Controls.Count / 2 * 26;
        }

        private TextBox AddTextBox(string name, string label)
        {
            TextBox textBox = new TextBox { Name = name, Location = new Point(200, NextTop()), Size = new Size(340, 20), TabIndex = this.Controls.Count };
            AddLabeled(textBox, label);
            return textBox;
        }

        private ComboBox AddComboBox(string name, string label, params string[] items)
        {
            ComboBox comboBox = new ComboBox { Name = name, Location = new Point(200, NextTop()), Size = new Size(200, 21), TabIndex = this.Controls.Count };
            comboBox.Items.AddRange(items);
            AddLabeled(comboBox, label);
            return comboBox;
        }

        private CheckBox AddCheckBox(string name, string text)
        {
            CheckBox checkBox = new CheckBox { Name = name, Text = text, Location = new Point(200, NextTop()), Size = new Size(340, 20), TabIndex = this.Controls.Count };
            AddLabeled(checkBox, "");
            return checkBox;
        }

        private void AddLabeled(Control control, string label)
        {
            this.Controls.Add(new Label { Name = control.Name + "_LABEL", Text = label, Location = new Point(12, control.Top + 3), Size = new Size(185, 16) });
            this.Controls.Add(control);
        }
    }
}
