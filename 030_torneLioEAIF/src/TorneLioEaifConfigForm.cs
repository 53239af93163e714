/*
 * Builds a fixed-size settings dialog: four labelled text boxes inside one group box, with OK and
 * Cancel buttons below it that close the dialog with the matching result. AddRow places each label
 * and box pair and adds both to the group box, so the boxes are reached by name under that group
 * box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace torneLioEAIF
{
    /// <summary>
    /// Settings dialog for the EAIF connection. The text box names are the setting keys read in
    /// OnConfigure.
    /// </summary>
    public class TorneLioEaifConfigForm : Form
    {
        private GroupBox groupBox1;
        private Label tbListeningAddress_LABEL;
        private TextBox tbListeningAddress;
        private Label TbTerminatingAA_LABEL;
        private TextBox TbTerminatingAA;
        private Label HTTPUserName_LABEL;
        private TextBox HTTPUserName;
        private Label PasswordHTTP_LABEL;
        private TextBox PasswordHTTP;
        private Button bOk;
        private Button bCancel;

        public TorneLioEaifConfigForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            tbListeningAddress_LABEL = new Label();
            tbListeningAddress = new TextBox();
            TbTerminatingAA_LABEL = new Label();
            TbTerminatingAA = new TextBox();
            HTTPUserName_LABEL = new Label();
            HTTPUserName = new TextBox();
            PasswordHTTP_LABEL = new Label();
            PasswordHTTP = new TextBox();
            bOk = new Button();
            bCancel = new Button();
            groupBox1.SuspendLayout();
            SuspendLayout();

            AddRow(tbListeningAddress_LABEL, "tbListeningAddress_LABEL", "Listening address (incoming MMS and reports):", tbListeningAddress, "tbListeningAddress", "http://+:8189/", 0);
            AddRow(TbTerminatingAA_LABEL, "TbTerminatingAA_LABEL", "MMSC URL (outgoing MMS):", TbTerminatingAA, "TbTerminatingAA", "http://127.0.0.1:8189/", 1);
            AddRow(HTTPUserName_LABEL, "HTTPUserName_LABEL", "HTTP user name:", HTTPUserName, "HTTPUserName", "", 2);
            AddRow(PasswordHTTP_LABEL, "PasswordHTTP_LABEL", "HTTP password:", PasswordHTTP, "PasswordHTTP", "", 3);
            PasswordHTTP.PasswordChar = '*';

            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(460, 140);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "EAIF settings";

            bOk.DialogResult = DialogResult.OK;
            bOk.Location = new Point(316, 164);
            bOk.Name = "bOk";
            bOk.Size = new Size(75, 23);
            bOk.TabIndex = 1;
            bOk.Text = "OK";

            bCancel.DialogResult = DialogResult.Cancel;
            bCancel.Location = new Point(397, 164);
            bCancel.Name = "bCancel";
            bCancel.Size = new Size(75, 23);
            bCancel.TabIndex = 2;
            bCancel.Text = "Cancel";

            AcceptButton = bOk;
            CancelButton = bCancel;
            ClientSize = new Size(484, 199);
            Controls.Add(groupBox1);
            Controls.Add(bOk);
            Controls.Add(bCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "torneLioEAIF_ConfigForm";
            Text = "torneLioEAIF_ConfigForm";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Each row sits 28 pixels below the last, and the box's tab index is its row. For row 3
        /// the label is at y 109 and the box at y 106, which still fits inside the 140-pixel-high
        /// group box.
        /// </summary>
        private void AddRow(Label label, string labelName, string labelText, TextBox box, string boxName, string value, int row)
        {
            label.AutoSize = true;
            label.Location = new Point(10, 25 + row * 28);
            label.Name = labelName;
            label.Text = labelText;
            box.Location = new Point(250, 22 + row * 28);
            box.Name = boxName;
            box.Size = new Size(200, 20);
            box.TabIndex = row;
            box.Text = value;
            groupBox1.Controls.Add(label);
            groupBox1.Controls.Add(box);
        }
    }
}
