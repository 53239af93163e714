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

            AddRow(this.URLSender = new TextBox(), "URLSender", "Sender URL (incoming)");
            AddRow(this.URLReceiver = new TextBox(), "URLReceiver", "Receiver URL (outgoing)");
            AddRow(this.URLConfirm = new TextBox(), "URLConfirm", "Confirm URL");
            AddRow(this.CertPath = new TextBox(), "CertPath", "Client certificate (.p12)");
            AddRow(this.PasswordCert = new TextBox { PasswordChar = '*' }, "PasswordCert", "Certificate password");
            AddRow(this.Username = new TextBox(), "Username", "Client id");
            AddRow(this.PasswordUser = new TextBox { PasswordChar = '*' }, "PasswordUser", "Signing password");
            AddRow(this.Authmethod = new ComboBox(), "Authmethod", "Authentication");
            this.Authmethod.Items.Add("Hash");
            AddRow(this.ReportLevel = new ComboBox(), "ReportLevel", "Delivery reports");
            this.ReportLevel.Items.AddRange(new object[] { "final", "failures", "none" });
            AddRow(this.AcceptInvalidCertCN = new CheckBox { Text = "Accept a server certificate of another name" }, "AcceptInvalidCertCN", "");
            AddRow(this.AcceptInvalidCertCA = new CheckBox { Text = "Accept a server certificate of an unknown issuer" }, "AcceptInvalidCertCA", "");
            AddRow(this.AcceptInvalidCertDate = new CheckBox { Text = "Accept an expired server certificate" }, "AcceptInvalidCertDate", "");
            AddRow(this.CheckUniqueFromID = new CheckBox { Text = "Check unique from-id" }, "CheckUniqueFromID", "");
            AddRow(this.UseAggregation = new CheckBox { Text = "Send in batches (aggregation)" }, "UseAggregation", "");
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The caller may preset properties such as PasswordChar or Text. Name, Location and Size
        /// are overwritten here, though.
        /// </summary>
        private void AddRow(Control control, string name, string label)
        {
            // Each row adds a label and a control, so Count / 2 is the row index. The fourth row
            // gets 12 + 3 * 26 = 90.
            int top = 12 + this.Controls.Count / 2 * 26;
            control.Name = name;
            control.Location = new Point(200, top);
            control.Size = new Size(340, 20);
            control.TabIndex = this.Controls.Count;
            // Check boxes get an empty label so every row keeps two controls and the row math
            // stays right.
            this.Controls.Add(new Label { Name = name + "_LABEL", Text = label, Location = new Point(12, top + 3), Size = new Size(185, 16) });
            this.Controls.Add(control);
        }
    }
}
