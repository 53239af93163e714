/*
 * Designer-built settings window that Main returns to the host. It has a General tab with server,
 * port and keepalive boxes, a Logging tab with log options, an auto-connect check box, and OK and
 * Cancel buttons. The connection text boxes share their names with the setting keys that
 * Main.OnConfigure reads.
 */
using System.Drawing;
using System.Windows.Forms;
using CyneTra;

namespace telveRix
{
    public class TelveRixConfigForm : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private GroupBox groupBox1;
        private Label label3;
        private Label label2;
        private Label SNPPKeepAlive_LABEL;
        private TextBox SNPPKeepAlive;
        private Label SNPPPort_LABEL;
        private TextBox SNPPPort;
        private Label SNPPServer_LABEL;
        private TextBox SNPPServer;
        private TabPage tabPage3;
        private GroupBox groupBox4;
        /// <summary>
        /// Read-only, so the directory is shown but cannot be typed into.
        /// </summary>
        private TextBox LOGDIRECTORY;
        private Label LOGDIRECTORY_LABEL;
        private TextBox LOGHISTORYCOUNT;
        private Label LOGMAXFILESIZE_LABEL;
        private Label LOGHISTORYCOUNT_LABEL;
        private Label label11;
        private TextBox LOGMAXFILESIZE;
        private GroupBox groupBox3;
        private Label label9;
        private CheckBox LOGMESSAGES;
        private CheckBox LOGCOMMUNICATION;
        private CheckBox AUTOCONNECT;
        private Button bCancel;
        private Button bOk;
        private CheckBox ZipRotatedFiles;

        public TelveRixConfigForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit Dispose, not when called from a
            // finalizer.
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
        /// Layout is suspended while the controls are created and placed, then resumed at the end
        /// so it is computed once.
        /// </summary>
        private void InitializeComponent()
        {
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            groupBox1 = new GroupBox();
            label3 = new Label();
            label2 = new Label();
            SNPPKeepAlive_LABEL = new Label();
            SNPPKeepAlive = new TextBox();
            SNPPPort_LABEL = new Label();
            SNPPPort = new TextBox();
            SNPPServer_LABEL = new Label();
            SNPPServer = new TextBox();
            tabPage3 = new TabPage();
            groupBox4 = new GroupBox();
            ZipRotatedFiles = new CheckBox();
            LOGDIRECTORY = new TextBox();
            LOGDIRECTORY_LABEL = new Label();
            LOGHISTORYCOUNT = new TextBox();
            LOGMAXFILESIZE_LABEL = new Label();
            LOGHISTORYCOUNT_LABEL = new Label();
            label11 = new Label();
            LOGMAXFILESIZE = new TextBox();
            groupBox3 = new GroupBox();
            label9 = new Label();
            LOGMESSAGES = new CheckBox();
            LOGCOMMUNICATION = new CheckBox();
            AUTOCONNECT = new CheckBox();
            bCancel = new Button();
            bOk = new Button();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            groupBox1.SuspendLayout();
            tabPage3.SuspendLayout();
            groupBox4.SuspendLayout();
            groupBox3.SuspendLayout();
            SuspendLayout();
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage3);
            tabControl1.Location = new Point(3, 3);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new Size(452, 223);
            tabControl1.TabIndex = 49;
            // 
            // tabPage1
            // 
            tabPage1.Controls.Add(groupBox1);
            tabPage1.Location = new Point(4, 22);
            tabPage1.Name = "tabPage1";
            tabPage1.Padding = new Padding(3);
            tabPage1.Size = new Size(444, 197);
            tabPage1.TabIndex = 0;
            tabPage1.Text = "General";
            tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(SNPPKeepAlive_LABEL);
            groupBox1.Controls.Add(SNPPKeepAlive);
            groupBox1.Controls.Add(SNPPPort_LABEL);
            groupBox1.Controls.Add(SNPPPort);
            groupBox1.Controls.Add(SNPPServer_LABEL);
            groupBox1.Controls.Add(SNPPServer);
            groupBox1.Location = new Point(6, 7);
            groupBox1.Margin = new Padding(3, 2, 3, 2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(3, 2, 3, 2);
            groupBox1.Size = new Size(428, 185);
            groupBox1.TabIndex = 3;
            groupBox1.TabStop = false;
            groupBox1.Text = "Connection information";
            // 
            // label3
            // 
            label3.Location = new Point(28, 32);
            label3.Name = "label3";
            label3.Size = new Size(374, 46);
            label3.TabIndex = 23;
            label3.Text = "Please specify the address and the port of the SNPP (Simple Network Paging Protocol) Gateway.";
            // 
            // label2
            // 
            label2.Location = new Point(370, 135);
            label2.Name = "label2";
            label2.Size = new Size(36, 18);
            label2.TabIndex = 22;
            label2.Text = "secs.";
            label2.TextAlign = ContentAlignment.TopRight;
            // 
            // SNPPKeepAlive_LABEL
            // 
            SNPPKeepAlive_LABEL.Location = new Point(5, 135);
            SNPPKeepAlive_LABEL.Name = "SNPPKeepAlive_LABEL";
            SNPPKeepAlive_LABEL.Size = new Size(180, 18);
            SNPPKeepAlive_LABEL.TabIndex = 21;
            SNPPKeepAlive_LABEL.Text = "Keepalive period:";
            SNPPKeepAlive_LABEL.TextAlign = ContentAlignment.TopRight;
            // 
            // SNPPKeepAlive
            // 
            SNPPKeepAlive.Location = new Point(191, 132);
            SNPPKeepAlive.Name = "SNPPKeepAlive";
            SNPPKeepAlive.Size = new Size(173, 20);
            SNPPKeepAlive.TabIndex = 20;
            // 
            // SNPPPort_LABEL
            // 
            SNPPPort_LABEL.Location = new Point(5, 109);
            SNPPPort_LABEL.Name = "SNPPPort_LABEL";
            SNPPPort_LABEL.Size = new Size(180, 18);
            SNPPPort_LABEL.TabIndex = 19;
            SNPPPort_LABEL.Text = "Port:";
            SNPPPort_LABEL.TextAlign = ContentAlignment.TopRight;
            // 
            // SNPPPort
            // 
            SNPPPort.Location = new Point(191, 106);
            SNPPPort.Name = "SNPPPort";
            SNPPPort.Size = new Size(173, 20);
            SNPPPort.TabIndex = 6;
            // 
            // SNPPServer_LABEL
            // 
            SNPPServer_LABEL.Location = new Point(5, 82);
            SNPPServer_LABEL.Name = "SNPPServer_LABEL";
            SNPPServer_LABEL.Size = new Size(180, 18);
            SNPPServer_LABEL.TabIndex = 9;
            SNPPServer_LABEL.Text = "Server:";
            SNPPServer_LABEL.TextAlign = ContentAlignment.TopRight;
            // 
            // SNPPServer
            // 
            SNPPServer.Location = new Point(191, 80);
            SNPPServer.Margin = new Padding(3, 2, 3, 2);
            SNPPServer.Name = "SNPPServer";
            SNPPServer.Size = new Size(173, 20);
            SNPPServer.TabIndex = 5;
            // 
            // tabPage3
            // 
            tabPage3.Controls.Add(groupBox4);
            tabPage3.Controls.Add(groupBox3);
            tabPage3.Location = new Point(4, 22);
            tabPage3.Name = "tabPage3";
            tabPage3.Padding = new Padding(3);
            tabPage3.Size = new Size(444, 197);
            tabPage3.TabIndex = 2;
            tabPage3.Text = "Logging";
            tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(ZipRotatedFiles);
            groupBox4.Controls.Add(LOGDIRECTORY);
            groupBox4.Controls.Add(LOGDIRECTORY_LABEL);
            groupBox4.Controls.Add(LOGHISTORYCOUNT);
            groupBox4.Controls.Add(LOGMAXFILESIZE_LABEL);
            groupBox4.Controls.Add(LOGHISTORYCOUNT_LABEL);
            groupBox4.Controls.Add(label11);
            groupBox4.Controls.Add(LOGMAXFILESIZE);
            groupBox4.Location = new Point(11, 99);
            groupBox4.Margin = new Padding(3, 2, 3, 2);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new Padding(3, 2, 3, 2);
            groupBox4.Size = new Size(428, 94);
            groupBox4.TabIndex = 3;
            groupBox4.TabStop = false;
            groupBox4.Text = "Log file settings";
            // 
            // ZipRotatedFiles
            // 
            ZipRotatedFiles.AutoSize = true;
            ZipRotatedFiles.Location = new Point(235, 69);
            ZipRotatedFiles.Name = "ZipRotatedFiles";
            ZipRotatedFiles.Size = new Size(167, 17);
            ZipRotatedFiles.TabIndex = 34;
            ZipRotatedFiles.Text = "Compress rotated files with zip";
            ZipRotatedFiles.UseVisualStyleBackColor = true;
            // 
            // LOGDIRECTORY
            // 
            LOGDIRECTORY.Location = new Point(115, 17);
            LOGDIRECTORY.Margin = new Padding(3, 2, 3, 2);
            LOGDIRECTORY.Name = "LOGDIRECTORY";
            LOGDIRECTORY.ReadOnly = true;
            LOGDIRECTORY.Size = new Size(307, 20);
            LOGDIRECTORY.TabIndex = 25;
            // 
            // LOGDIRECTORY_LABEL
            // 
            LOGDIRECTORY_LABEL.AutoSize = true;
            LOGDIRECTORY_LABEL.Location = new Point(15, 20);
            LOGDIRECTORY_LABEL.Name = "LOGDIRECTORY_LABEL";
            LOGDIRECTORY_LABEL.Size = new Size(71, 13);
            LOGDIRECTORY_LABEL.TabIndex = 6;
            LOGDIRECTORY_LABEL.Text = "Log directory:";
            // 
            // LOGHISTORYCOUNT
            // 
            LOGHISTORYCOUNT.Location = new Point(177, 67);
            LOGHISTORYCOUNT.Margin = new Padding(3, 2, 3, 2);
            LOGHISTORYCOUNT.Name = "LOGHISTORYCOUNT";
            LOGHISTORYCOUNT.Size = new Size(33, 20);
            LOGHISTORYCOUNT.TabIndex = 4;
            // 
            // LOGMAXFILESIZE_LABEL
            // 
            LOGMAXFILESIZE_LABEL.AutoSize = true;
            LOGMAXFILESIZE_LABEL.Location = new Point(16, 44);
            LOGMAXFILESIZE_LABEL.Name = "LOGMAXFILESIZE_LABEL";
            LOGMAXFILESIZE_LABEL.Size = new Size(108, 13);
            LOGMAXFILESIZE_LABEL.TabIndex = 4;
            LOGMAXFILESIZE_LABEL.Text = "Maximum log file size:";
            // 
            // LOGHISTORYCOUNT_LABEL
            // 
            LOGHISTORYCOUNT_LABEL.AutoSize = true;
            LOGHISTORYCOUNT_LABEL.Location = new Point(16, 70);
            LOGHISTORYCOUNT_LABEL.Name = "LOGHISTORYCOUNT_LABEL";
            LOGHISTORYCOUNT_LABEL.Size = new Size(116, 13);
            LOGHISTORYCOUNT_LABEL.TabIndex = 3;
            LOGHISTORYCOUNT_LABEL.Text = "Number of rotated files:";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new Point(246, 44);
            label11.Name = "label11";
            label11.Size = new Size(20, 13);
            label11.TabIndex = 2;
            label11.Text = "kB";
            // 
            // LOGMAXFILESIZE
            // 
            LOGMAXFILESIZE.Location = new Point(177, 41);
            LOGMAXFILESIZE.Margin = new Padding(3, 2, 3, 2);
            LOGMAXFILESIZE.Name = "LOGMAXFILESIZE";
            LOGMAXFILESIZE.Size = new Size(63, 20);
            LOGMAXFILESIZE.TabIndex = 3;
            // 
            // groupBox3
            // 
            groupBox3.Controls.Add(label9);
            groupBox3.Controls.Add(LOGMESSAGES);
            groupBox3.Controls.Add(LOGCOMMUNICATION);
            groupBox3.Location = new Point(6, 5);
            groupBox3.Margin = new Padding(3, 2, 3, 2);
            groupBox3.Name = "groupBox3";
            groupBox3.Padding = new Padding(3, 2, 3, 2);
            groupBox3.Size = new Size(433, 94);
            groupBox3.TabIndex = 2;
            groupBox3.TabStop = false;
            groupBox3.Text = "Logging";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new Point(12, 15);
            label9.Name = "label9";
            label9.Size = new Size(402, 26);
            label9.TabIndex = 2;
            label9.Text = "A detailed communication log can be maintained for this connection. Please specify \r\nthe logging options. Enabling this feature helps in resolving problems.\r\n";
            // 
            // LOGMESSAGES
            // 
            LOGMESSAGES.AutoSize = true;
            LOGMESSAGES.Location = new Point(15, 52);
            LOGMESSAGES.Margin = new Padding(3, 2, 3, 2);
            LOGMESSAGES.Name = "LOGMESSAGES";
            LOGMESSAGES.Size = new Size(307, 17);
            LOGMESSAGES.TabIndex = 1;
            LOGMESSAGES.Text = "Log sent and received messages in human readable format.";
            LOGMESSAGES.UseVisualStyleBackColor = true;
            // 
            // LOGCOMMUNICATION
            // 
            LOGCOMMUNICATION.AutoSize = true;
            LOGCOMMUNICATION.Location = new Point(15, 73);
            LOGCOMMUNICATION.Margin = new Padding(3, 2, 3, 2);
            LOGCOMMUNICATION.Name = "LOGCOMMUNICATION";
            LOGCOMMUNICATION.Size = new Size(165, 17);
            LOGCOMMUNICATION.TabIndex = 2;
            LOGCOMMUNICATION.Text = "Log low level communication.";
            LOGCOMMUNICATION.UseVisualStyleBackColor = true;
            // 
            // AUTOCONNECT
            // 
            AUTOCONNECT.AutoSize = true;
            AUTOCONNECT.Location = new Point(11, 227);
            AUTOCONNECT.Margin = new Padding(3, 2, 3, 2);
            AUTOCONNECT.Name = "AUTOCONNECT";
            AUTOCONNECT.Size = new Size(183, 17);
            AUTOCONNECT.TabIndex = 46;
            AUTOCONNECT.Text = "Connect automatically on startup.";
            AUTOCONNECT.UseVisualStyleBackColor = true;
            // 
            // bCancel
            // 
            bCancel.Location = new Point(371, 227);
            bCancel.Margin = new Padding(3, 2, 3, 2);
            bCancel.Name = "bCancel";
            bCancel.Size = new Size(73, 27);
            bCancel.TabIndex = 48;
            bCancel.Text = "Cancel";
            bCancel.UseVisualStyleBackColor = true;
            // 
            // bOk
            // 
            bOk.Location = new Point(296, 227);
            bOk.Margin = new Padding(3, 2, 3, 2);
            bOk.Name = "bOk";
            bOk.Size = new Size(69, 27);
            bOk.TabIndex = 47;
            bOk.Text = "OK";
            bOk.UseVisualStyleBackColor = true;
            // 
            // TelveRixConfigForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(456, 262);
            Controls.Add(tabControl1);
            Controls.Add(AUTOCONNECT);
            Controls.Add(bCancel);
            Controls.Add(bOk);
            Name = "TelveRixConfigForm";
            Text = "telveRix_ConfigForm";
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tabPage3.ResumeLayout(false);
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
