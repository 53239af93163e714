using System.Drawing;
using System.Windows.Forms;

namespace torneLioValrezaWS
{
    /// <summary>
    /// Settings form of the web service connection. Each input is named after the setting key that
    /// Main.OnConfigure reads, so the host binds controls to settings by name.
    /// </summary>
    public class TorneLioValrezaWs_ConfigForm : Form
    {
        public TorneLioValrezaWs_ConfigForm()
        {
            this.Name = "torneLioValrezaWS_ConfigForm";
            this.Text = "Valreza Web Service Connection";
            this.ClientSize = new Size(560, 100);
            AddTextBox("TargetURL", "Web service URL");
            AddTextBox("Username", "Username");
            AddTextBox("Password", "Password").PasswordChar = '*';
        }

        private TextBox AddTextBox(string name, string label)
        {
            int top = 12 + this.Controls.Count / 2 * 26;
            TextBox textBox = new TextBox { Name = name, Location = new Point(200, top), Size = new Size(340, 20), TabIndex = this.Controls.Count };
            this.Controls.Add(new Label { Name = name + "_LABEL", Text = label, Location = new Point(12, top + 3), Size = new Size(185, 16) });
            this.Controls.Add(textBox);
            return textBox;
        }
    }
}
