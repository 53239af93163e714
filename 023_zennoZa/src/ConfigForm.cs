/*
 * Builds the SQL address book's settings form in code, one labelled input per entry of keys inside
 * a group box; ConnectionType is a drop-down list of the names ozSQL.availableTypes returns, and
 * every other key gets a text box.
 */
using System.Drawing;
using System.Windows.Forms;
using ozDatabase;

namespace zennoZa
{
    /// <summary>
    /// Settings form of the SQL address book. Each input is named after the settings key Main
    /// reads in OnConfigure, and its label is the same name with _LABEL.
    /// </summary>
    public class ConfigForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        // Settings keys in the order they are shown; the SQL templates get wide boxes.
        private static readonly string[] keys = {
            "ConnectionType", "ConnectionString", "DateFormatString",
            "SQLCLoad", "SQLCCreate", "SQLCDelete", "SQLCUpdate",
            "SQLGLoad", "SQLGCreate", "SQLGDelete", "SQLGUpdate",
            "SQLMLoad", "SQLMAdd", "SQLMRemove" };

        public ConfigForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Row i sits at y = 24 + i * 28; with 14 keys the group box is 424 high and the client
        /// area 448, so adding a key grows both.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            for (int i = 0; i < keys.Length; i++)
            {
                Control input;
                if (keys[i] == "ConnectionType")
                {
                    ComboBox combo = new ComboBox();
                    combo.DropDownStyle = ComboBoxStyle.DropDownList;
                    combo.Items.AddRange(ozSQL.availableTypes().ToArray());
                    input = combo;
                }
                else
                {
                    input = new TextBox();
                }
                input.Name = keys[i];
                input.Location = new Point(150, 24 + i * 28);
                input.Size = new Size(keys[i].StartsWith("SQL") ? 600 : 300, 22);
                input.TabIndex = i;

                Label label = new Label();
                label.AutoSize = true;
                label.Name = keys[i] + "_LABEL";
                label.Location = new Point(8, 27 + i * 28);
                label.Text = keys[i] + ":";

                this.groupBox1.Controls.Add(input);
                this.groupBox1.Controls.Add(label);
            }
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(770, 32 + keys.Length * 28);
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "SQL Addressbook configuration";
            // 
            // ConfigForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(794, 56 + keys.Length * 28);
            this.Controls.Add(this.groupBox1);
            this.Name = "ConfigForm";
            this.Text = "ConfigForm";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
    }
}
