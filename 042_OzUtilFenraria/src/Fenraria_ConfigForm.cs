using System.Drawing;
using System.Windows.Forms;

namespace OzUtilFenraria
{
    /// <summary>
    /// Settings form of the Fenraria connection. Each input is named after the setting key that
    /// Main.OnConfigure reads, so the host binds controls to settings by name.
    /// </summary>
    public class Fenraria_ConfigForm : Form
    {
        public Fenraria_ConfigForm()
        {
            this.Name = "Fenraria_ConfigForm";
            this.Text = "Brazil, Fenraria Connection";
            this.ClientSize = new Size(560, 126);
            AddTextBox("ServiceURL", "Web services URL");
            AddTextBox("Login", "Login");
            AddTextBox("Password", "Password").PasswordChar = '*';
            AddTextBox("PollInterval", "Poll interval (minutes)");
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
