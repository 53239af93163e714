using System.Drawing;
using System.Windows.Forms;

namespace torneLioTwilio
{
    /// <summary>
    /// Settings form of the Twilio connection. Each input is named after the setting key that
    /// TwilioConfig.Configure reads, so the host binds controls to settings by name.
    /// </summary>
    public class ozDriverTwilioConfigForm : Form
    {
        private TextBox AccountSID;
        private TextBox AuthToken;
        private TextBox WSURL;

        public ozDriverTwilioConfigForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "ozDriverTwilioConfigForm";
            this.Text = "Twilio Connection";
            this.ClientSize = new Size(560, 100);

            this.AccountSID = AddTextBox("AccountSID", "Account SID");
            this.AuthToken = AddTextBox("AuthToken", "Auth token");
            this.WSURL = AddTextBox("WSURL", "Listen URL (incoming SMS)");

            this.AuthToken.PasswordChar = '*';
            this.WSURL.Text = "http://+:8089/";
            this.ResumeLayout(false);
        }

        private TextBox AddTextBox(string name, string label)
        {
            // Label plus box make two controls per row, so Count / 2 is the row index. The third
            // row gets 12 + 2 * 26 = 64.
            int top = 12 + this.Controls.Count / 2 * 26;
            // Taken before the pair is added, so the boxes get tab indexes 0, 2, 4.
            TextBox textBox = new TextBox { Name = name, Location = new Point(200, top), Size = new Size(340, 20), TabIndex = this.Controls.Count };
            this.Controls.Add(new Label { Name = name + "_LABEL", Text = label, Location = new Point(12, top + 3), Size = new Size(185, 16) });
            this.Controls.Add(textBox);
            return textBox;
        }
    }
}
