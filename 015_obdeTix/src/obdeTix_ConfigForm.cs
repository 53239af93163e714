/*
 * Builds a Windows Forms dialog for one gateway connection's settings, spread over four tabs
 * (General, Advanced, Logging, Charsets), with an auto-connect box and OK and Cancel buttons
 * below. The code here only creates and places the controls. It sets no starting values and
 * attaches no event handlers, so every text box and combo box starts empty.
 */
using System.Web;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace obdeTix
{
    public class obdeTix_ConfigForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Every control field stays null until InitializeComponent has run.
        /// </summary>
        public obdeTix_ConfigForm()
        {
            //
            // Required for Win Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // A true value means Dispose() was called rather than the finalizer, which is the only
            // time managed objects may be touched.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            // The base form disposes every control added to its Controls collection.
            base.Dispose( disposing );
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox IDOVERRIDE;
        private System.Windows.Forms.Label PHONENUMBER_LABEL;
        /// <summary>
        /// The label beside this box reads "Sender ID:", not a phone number.
        /// </summary>
        private System.Windows.Forms.TextBox PHONENUMBER;
        private System.Windows.Forms.Label PasswordHTTP_LABEL;
        /// <summary>
        /// PasswordChar is '*', so the typed password is masked on screen.
        /// </summary>
        private System.Windows.Forms.TextBox PasswordHTTP;
        private System.Windows.Forms.Label UsernameHTTP_LABEL;
        private System.Windows.Forms.TextBox UsernameHTTP;
        private System.Windows.Forms.Label SubmitURL_LABEL;
        private System.Windows.Forms.TextBox SubmitURL;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label OPERATOR_LABEL;
        private System.Windows.Forms.TextBox OPERATOR;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// Set to ReadOnly, so the user can see this path but not edit it.
        /// </summary>
        private System.Windows.Forms.TextBox LOGDIRECTORY;
        private System.Windows.Forms.Label LOGDIRECTORY_LABEL;
        private System.Windows.Forms.TextBox LOGHISTORYCOUNT;
        private System.Windows.Forms.Label LOGMAXFILESIZE_LABEL;
        private System.Windows.Forms.Label LOGHISTORYCOUNT_LABEL;
        private System.Windows.Forms.Label label11;
        /// <summary>
        /// Takes a size in kilobytes, as the "kB" label beside it shows.
        /// </summary>
        private System.Windows.Forms.TextBox LOGMAXFILESIZE;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox LOGMESSAGES;
        private System.Windows.Forms.CheckBox LOGCOMMUNICATION;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.CheckBox AUTOCONNECT;
        private System.Windows.Forms.Button bCancel;
        private System.Windows.Forms.Button bOk;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label PREFEREDCHARSET_LABEL;
        /// <summary>
        /// No items are added here, so the list is empty unless other code fills it.
        /// </summary>
        private System.Windows.Forms.ComboBox PREFEREDCHARSET;
        private System.Windows.Forms.Label CHARSETHANDLING_LABEL;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.ComboBox CHARSETHANDLING;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label maxMessageAge_LABEL;
        /// <summary>
        /// Takes a value in seconds, as label8 beside it shows.
        /// </summary>
        private System.Windows.Forms.TextBox maxMessageAge;
        private System.Windows.Forms.Label pollingInterval_LABEL;
        /// <summary>
        /// Takes a value in seconds, as label7 beside it shows.
        /// </summary>
        private System.Windows.Forms.TextBox pollingInterval;
        private System.Windows.Forms.CheckBox usePolling;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Label receiveURL_LABEL;
        private System.Windows.Forms.TextBox receiveURL;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox ZipRotatedFiles;

        /// <summary>
        /// Each container suspends layout before its children are added, and resumes once all are
        /// in place, so layout runs once. label20's text is read from this type's resources by the
        /// key "label20.Text". AutoScaleMode is None with a 13-pixel font, so all positions stay in
        /// fixed pixels.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(obdeTix_ConfigForm));
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label10 = new System.Windows.Forms.Label();
            this.receiveURL_LABEL = new System.Windows.Forms.Label();
            this.receiveURL = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.IDOVERRIDE = new System.Windows.Forms.CheckBox();
            this.PHONENUMBER_LABEL = new System.Windows.Forms.Label();
            this.PHONENUMBER = new System.Windows.Forms.TextBox();
            this.PasswordHTTP_LABEL = new System.Windows.Forms.Label();
            this.PasswordHTTP = new System.Windows.Forms.TextBox();
            this.UsernameHTTP_LABEL = new System.Windows.Forms.Label();
            this.UsernameHTTP = new System.Windows.Forms.TextBox();
            this.SubmitURL_LABEL = new System.Windows.Forms.Label();
            this.SubmitURL = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.maxMessageAge_LABEL = new System.Windows.Forms.Label();
            this.maxMessageAge = new System.Windows.Forms.TextBox();
            this.pollingInterval_LABEL = new System.Windows.Forms.Label();
            this.pollingInterval = new System.Windows.Forms.TextBox();
            this.usePolling = new System.Windows.Forms.CheckBox();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label21 = new System.Windows.Forms.Label();
            this.OPERATOR_LABEL = new System.Windows.Forms.Label();
            this.OPERATOR = new System.Windows.Forms.TextBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.LOGDIRECTORY = new System.Windows.Forms.TextBox();
            this.LOGDIRECTORY_LABEL = new System.Windows.Forms.Label();
            this.LOGHISTORYCOUNT = new System.Windows.Forms.TextBox();
            this.LOGMAXFILESIZE_LABEL = new System.Windows.Forms.Label();
            this.LOGHISTORYCOUNT_LABEL = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.LOGMAXFILESIZE = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label9 = new System.Windows.Forms.Label();
            this.LOGMESSAGES = new System.Windows.Forms.CheckBox();
            this.LOGCOMMUNICATION = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label16 = new System.Windows.Forms.Label();
            this.PREFEREDCHARSET_LABEL = new System.Windows.Forms.Label();
            this.PREFEREDCHARSET = new System.Windows.Forms.ComboBox();
            this.CHARSETHANDLING_LABEL = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.CHARSETHANDLING = new System.Windows.Forms.ComboBox();
            this.AUTOCONNECT = new System.Windows.Forms.CheckBox();
            this.bCancel = new System.Windows.Forms.Button();
            this.bOk = new System.Windows.Forms.Button();
            this.ZipRotatedFiles = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Location = new System.Drawing.Point(4, 5);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(605, 298);
            this.tabControl1.TabIndex = 41;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox5);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(597, 269);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label10);
            this.groupBox5.Controls.Add(this.receiveURL_LABEL);
            this.groupBox5.Controls.Add(this.receiveURL);
            this.groupBox5.Location = new System.Drawing.Point(10, 174);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(574, 81);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Receive URL";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 22);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(497, 16);
            this.label10.TabIndex = 12;
            this.label10.Text = "Include your IP address and send this URL to your message gateway administrator";
            // 
            // receiveURL_LABEL
            // 
            this.receiveURL_LABEL.Location = new System.Drawing.Point(8, 49);
            this.receiveURL_LABEL.Name = "receiveURL_LABEL";
            this.receiveURL_LABEL.Size = new System.Drawing.Size(156, 20);
            this.receiveURL_LABEL.TabIndex = 11;
            this.receiveURL_LABEL.Text = "Receive Message URL:";
            this.receiveURL_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // receiveURL
            // 
            this.receiveURL.Location = new System.Drawing.Point(170, 49);
            this.receiveURL.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.receiveURL.Name = "receiveURL";
            this.receiveURL.Size = new System.Drawing.Size(398, 22);
            this.receiveURL.TabIndex = 10;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.IDOVERRIDE);
            this.groupBox1.Controls.Add(this.PHONENUMBER_LABEL);
            this.groupBox1.Controls.Add(this.PHONENUMBER);
            this.groupBox1.Controls.Add(this.PasswordHTTP_LABEL);
            this.groupBox1.Controls.Add(this.PasswordHTTP);
            this.groupBox1.Controls.Add(this.UsernameHTTP_LABEL);
            this.groupBox1.Controls.Add(this.UsernameHTTP);
            this.groupBox1.Controls.Add(this.SubmitURL_LABEL);
            this.groupBox1.Controls.Add(this.SubmitURL);
            this.groupBox1.Location = new System.Drawing.Point(10, 7);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox1.Size = new System.Drawing.Size(575, 162);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Send URL parameters";
            // 
            // IDOVERRIDE
            // 
            this.IDOVERRIDE.AutoSize = true;
            this.IDOVERRIDE.Location = new System.Drawing.Point(320, 125);
            this.IDOVERRIDE.Name = "IDOVERRIDE";
            this.IDOVERRIDE.Size = new System.Drawing.Size(167, 17);
            this.IDOVERRIDE.TabIndex = 16;
            this.IDOVERRIDE.Text = "Allow sender address override";
            this.IDOVERRIDE.UseVisualStyleBackColor = true;
            // 
            // PHONENUMBER_LABEL
            // 
            this.PHONENUMBER_LABEL.Location = new System.Drawing.Point(27, 126);
            this.PHONENUMBER_LABEL.Name = "PHONENUMBER_LABEL";
            this.PHONENUMBER_LABEL.Size = new System.Drawing.Size(137, 20);
            this.PHONENUMBER_LABEL.TabIndex = 15;
            this.PHONENUMBER_LABEL.Text = "Sender ID:";
            this.PHONENUMBER_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PHONENUMBER
            // 
            this.PHONENUMBER.Location = new System.Drawing.Point(170, 126);
            this.PHONENUMBER.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.PHONENUMBER.Name = "PHONENUMBER";
            this.PHONENUMBER.Size = new System.Drawing.Size(136, 22);
            this.PHONENUMBER.TabIndex = 14;
            // 
            // PasswordHTTP_LABEL
            // 
            this.PasswordHTTP_LABEL.Location = new System.Drawing.Point(27, 100);
            this.PasswordHTTP_LABEL.Name = "PasswordHTTP_LABEL";
            this.PasswordHTTP_LABEL.Size = new System.Drawing.Size(137, 20);
            this.PasswordHTTP_LABEL.TabIndex = 13;
            this.PasswordHTTP_LABEL.Text = "Password:";
            this.PasswordHTTP_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PasswordHTTP
            // 
            this.PasswordHTTP.Location = new System.Drawing.Point(170, 100);
            this.PasswordHTTP.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.PasswordHTTP.Name = "PasswordHTTP";
            this.PasswordHTTP.PasswordChar = '*';
            this.PasswordHTTP.Size = new System.Drawing.Size(116, 22);
            this.PasswordHTTP.TabIndex = 12;
            // 
            // UsernameHTTP_LABEL
            // 
            this.UsernameHTTP_LABEL.Location = new System.Drawing.Point(27, 74);
            this.UsernameHTTP_LABEL.Name = "UsernameHTTP_LABEL";
            this.UsernameHTTP_LABEL.Size = new System.Drawing.Size(137, 20);
            this.UsernameHTTP_LABEL.TabIndex = 11;
            this.UsernameHTTP_LABEL.Text = "Username:";
            this.UsernameHTTP_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // UsernameHTTP
            // 
            this.UsernameHTTP.Location = new System.Drawing.Point(170, 74);
            this.UsernameHTTP.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.UsernameHTTP.Name = "UsernameHTTP";
            this.UsernameHTTP.Size = new System.Drawing.Size(116, 22);
            this.UsernameHTTP.TabIndex = 10;
            // 
            // SubmitURL_LABEL
            // 
            this.SubmitURL_LABEL.Location = new System.Drawing.Point(24, 27);
            this.SubmitURL_LABEL.Name = "SubmitURL_LABEL";
            this.SubmitURL_LABEL.Size = new System.Drawing.Size(140, 20);
            this.SubmitURL_LABEL.TabIndex = 9;
            this.SubmitURL_LABEL.Text = "Send Message URL:";
            this.SubmitURL_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // SubmitURL
            // 
            this.SubmitURL.Location = new System.Drawing.Point(170, 24);
            this.SubmitURL.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.SubmitURL.Multiline = true;
            this.SubmitURL.Name = "SubmitURL";
            this.SubmitURL.Size = new System.Drawing.Size(397, 46);
            this.SubmitURL.TabIndex = 8;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Controls.Add(this.groupBox9);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(597, 272);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Advanced";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label8);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.maxMessageAge_LABEL);
            this.groupBox2.Controls.Add(this.maxMessageAge);
            this.groupBox2.Controls.Add(this.pollingInterval_LABEL);
            this.groupBox2.Controls.Add(this.pollingInterval);
            this.groupBox2.Controls.Add(this.usePolling);
            this.groupBox2.Location = new System.Drawing.Point(8, 101);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(578, 152);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Delivery report polling";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(352, 101);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 16);
            this.label8.TabIndex = 23;
            this.label8.Text = "seconds";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(352, 67);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(60, 16);
            this.label7.TabIndex = 22;
            this.label7.Text = "seconds";
            // 
            // maxMessageAge_LABEL
            // 
            this.maxMessageAge_LABEL.Location = new System.Drawing.Point(15, 101);
            this.maxMessageAge_LABEL.Name = "maxMessageAge_LABEL";
            this.maxMessageAge_LABEL.Size = new System.Drawing.Size(259, 20);
            this.maxMessageAge_LABEL.TabIndex = 21;
            this.maxMessageAge_LABEL.Text = "Remove message from polling list after:";
            this.maxMessageAge_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // maxMessageAge
            // 
            this.maxMessageAge.Location = new System.Drawing.Point(280, 98);
            this.maxMessageAge.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.maxMessageAge.Name = "maxMessageAge";
            this.maxMessageAge.Size = new System.Drawing.Size(66, 22);
            this.maxMessageAge.TabIndex = 20;
            // 
            // pollingInterval_LABEL
            // 
            this.pollingInterval_LABEL.Location = new System.Drawing.Point(6, 67);
            this.pollingInterval_LABEL.Name = "pollingInterval_LABEL";
            this.pollingInterval_LABEL.Size = new System.Drawing.Size(270, 20);
            this.pollingInterval_LABEL.TabIndex = 19;
            this.pollingInterval_LABEL.Text = "Download status information every:";
            this.pollingInterval_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // pollingInterval
            // 
            this.pollingInterval.Location = new System.Drawing.Point(282, 65);
            this.pollingInterval.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.pollingInterval.Name = "pollingInterval";
            this.pollingInterval.Size = new System.Drawing.Size(64, 22);
            this.pollingInterval.TabIndex = 18;
            // 
            // usePolling
            // 
            this.usePolling.AutoSize = true;
            this.usePolling.Location = new System.Drawing.Point(20, 31);
            this.usePolling.Name = "usePolling";
            this.usePolling.Size = new System.Drawing.Size(308, 17);
            this.usePolling.TabIndex = 17;
            this.usePolling.Text = "Use polling to download message delivery status information";
            this.usePolling.UseVisualStyleBackColor = true;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label21);
            this.groupBox9.Controls.Add(this.OPERATOR_LABEL);
            this.groupBox9.Controls.Add(this.OPERATOR);
            this.groupBox9.Location = new System.Drawing.Point(8, 5);
            this.groupBox9.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox9.Size = new System.Drawing.Size(579, 89);
            this.groupBox9.TabIndex = 2;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Identification";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(15, 21);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(447, 16);
            this.label21.TabIndex = 10;
            this.label21.Text = "Please specify the service provider name associated with this connection. ";
            // 
            // OPERATOR_LABEL
            // 
            this.OPERATOR_LABEL.Location = new System.Drawing.Point(9, 52);
            this.OPERATOR_LABEL.Name = "OPERATOR_LABEL";
            this.OPERATOR_LABEL.Size = new System.Drawing.Size(110, 20);
            this.OPERATOR_LABEL.TabIndex = 9;
            this.OPERATOR_LABEL.Text = "Provider name:";
            this.OPERATOR_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // OPERATOR
            // 
            this.OPERATOR.Location = new System.Drawing.Point(125, 52);
            this.OPERATOR.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.OPERATOR.Name = "OPERATOR";
            this.OPERATOR.Size = new System.Drawing.Size(136, 22);
            this.OPERATOR.TabIndex = 5;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Location = new System.Drawing.Point(4, 25);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(597, 269);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Logging";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.ZipRotatedFiles);
            this.groupBox4.Controls.Add(this.LOGDIRECTORY);
            this.groupBox4.Controls.Add(this.LOGDIRECTORY_LABEL);
            this.groupBox4.Controls.Add(this.LOGHISTORYCOUNT);
            this.groupBox4.Controls.Add(this.LOGMAXFILESIZE_LABEL);
            this.groupBox4.Controls.Add(this.LOGHISTORYCOUNT_LABEL);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.LOGMAXFILESIZE);
            this.groupBox4.Location = new System.Drawing.Point(11, 134);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox4.Size = new System.Drawing.Size(565, 122);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Log file settings";
            // 
            // LOGDIRECTORY
            // 
            this.LOGDIRECTORY.Location = new System.Drawing.Point(118, 26);
            this.LOGDIRECTORY.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LOGDIRECTORY.Name = "LOGDIRECTORY";
            this.LOGDIRECTORY.ReadOnly = true;
            this.LOGDIRECTORY.Size = new System.Drawing.Size(435, 22);
            this.LOGDIRECTORY.TabIndex = 25;
            // 
            // LOGDIRECTORY_LABEL
            // 
            this.LOGDIRECTORY_LABEL.AutoSize = true;
            this.LOGDIRECTORY_LABEL.Location = new System.Drawing.Point(15, 29);
            this.LOGDIRECTORY_LABEL.Name = "LOGDIRECTORY_LABEL";
            this.LOGDIRECTORY_LABEL.Size = new System.Drawing.Size(89, 16);
            this.LOGDIRECTORY_LABEL.TabIndex = 6;
            this.LOGDIRECTORY_LABEL.Text = "Log directory:";
            // 
            // LOGHISTORYCOUNT
            // 
            this.LOGHISTORYCOUNT.Location = new System.Drawing.Point(176, 82);
            this.LOGHISTORYCOUNT.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LOGHISTORYCOUNT.Name = "LOGHISTORYCOUNT";
            this.LOGHISTORYCOUNT.Size = new System.Drawing.Size(33, 22);
            this.LOGHISTORYCOUNT.TabIndex = 4;
            // 
            // LOGMAXFILESIZE_LABEL
            // 
            this.LOGMAXFILESIZE_LABEL.AutoSize = true;
            this.LOGMAXFILESIZE_LABEL.Location = new System.Drawing.Point(15, 59);
            this.LOGMAXFILESIZE_LABEL.Name = "LOGMAXFILESIZE_LABEL";
            this.LOGMAXFILESIZE_LABEL.Size = new System.Drawing.Size(137, 16);
            this.LOGMAXFILESIZE_LABEL.TabIndex = 4;
            this.LOGMAXFILESIZE_LABEL.Text = "Maximum log file size:";
            // 
            // LOGHISTORYCOUNT_LABEL
            // 
            this.LOGHISTORYCOUNT_LABEL.AutoSize = true;
            this.LOGHISTORYCOUNT_LABEL.Location = new System.Drawing.Point(15, 85);
            this.LOGHISTORYCOUNT_LABEL.Name = "LOGHISTORYCOUNT_LABEL";
            this.LOGHISTORYCOUNT_LABEL.Size = new System.Drawing.Size(145, 16);
            this.LOGHISTORYCOUNT_LABEL.TabIndex = 3;
            this.LOGHISTORYCOUNT_LABEL.Text = "Number of rotated files:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(245, 59);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(24, 16);
            this.label11.TabIndex = 2;
            this.label11.Text = "kB";
            // 
            // LOGMAXFILESIZE
            // 
            this.LOGMAXFILESIZE.Location = new System.Drawing.Point(176, 56);
            this.LOGMAXFILESIZE.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LOGMAXFILESIZE.Name = "LOGMAXFILESIZE";
            this.LOGMAXFILESIZE.Size = new System.Drawing.Size(63, 22);
            this.LOGMAXFILESIZE.TabIndex = 3;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.LOGMESSAGES);
            this.groupBox3.Controls.Add(this.LOGCOMMUNICATION);
            this.groupBox3.Location = new System.Drawing.Point(11, 1);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.groupBox3.Size = new System.Drawing.Size(565, 131);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Logging";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 30);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(504, 32);
            this.label9.TabIndex = 2;
            this.label9.Text = "A detailed communication log can be maintained for this connection. Please specify" +
    " \r\nthe logging options. Enabling this feature helps in resolving problems.\r\n";
            // 
            // LOGMESSAGES
            // 
            this.LOGMESSAGES.AutoSize = true;
            this.LOGMESSAGES.Location = new System.Drawing.Point(15, 79);
            this.LOGMESSAGES.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LOGMESSAGES.Name = "LOGMESSAGES";
            this.LOGMESSAGES.Size = new System.Drawing.Size(307, 17);
            this.LOGMESSAGES.TabIndex = 1;
            this.LOGMESSAGES.Text = "Log sent and received messages in human readable format.";
            this.LOGMESSAGES.UseVisualStyleBackColor = true;
            // 
            // LOGCOMMUNICATION
            // 
            this.LOGCOMMUNICATION.AutoSize = true;
            this.LOGCOMMUNICATION.Location = new System.Drawing.Point(15, 103);
            this.LOGCOMMUNICATION.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.LOGCOMMUNICATION.Name = "LOGCOMMUNICATION";
            this.LOGCOMMUNICATION.Size = new System.Drawing.Size(165, 17);
            this.LOGCOMMUNICATION.TabIndex = 2;
            this.LOGCOMMUNICATION.Text = "Log low level communication.";
            this.LOGCOMMUNICATION.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label16);
            this.tabPage4.Controls.Add(this.PREFEREDCHARSET_LABEL);
            this.tabPage4.Controls.Add(this.PREFEREDCHARSET);
            this.tabPage4.Controls.Add(this.CHARSETHANDLING_LABEL);
            this.tabPage4.Controls.Add(this.label20);
            this.tabPage4.Controls.Add(this.CHARSETHANDLING);
            this.tabPage4.Location = new System.Drawing.Point(4, 22);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage4.Size = new System.Drawing.Size(597, 272);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Charsets";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(27, 208);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(413, 48);
            this.label16.TabIndex = 12;
            this.label16.Text = "Best match: Character substitutions are not allowed.\r\nTransform:  Character substit" +
    "utions are allowed.\r\nEnforce:      Character substitutions and character losses are" +
    " allowed.";
            // 
            // PREFEREDCHARSET_LABEL
            // 
            this.PREFEREDCHARSET_LABEL.Location = new System.Drawing.Point(15, 135);
            this.PREFEREDCHARSET_LABEL.Name = "PREFEREDCHARSET_LABEL";
            this.PREFEREDCHARSET_LABEL.Size = new System.Drawing.Size(219, 17);
            this.PREFEREDCHARSET_LABEL.TabIndex = 11;
            this.PREFEREDCHARSET_LABEL.Text = "Prefered character set:";
            this.PREFEREDCHARSET_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // PREFEREDCHARSET
            // 
            this.PREFEREDCHARSET.FormattingEnabled = true;
            this.PREFEREDCHARSET.Location = new System.Drawing.Point(240, 132);
            this.PREFEREDCHARSET.Name = "PREFEREDCHARSET";
            this.PREFEREDCHARSET.Size = new System.Drawing.Size(121, 24);
            this.PREFEREDCHARSET.TabIndex = 10;
            // 
            // CHARSETHANDLING_LABEL
            // 
            this.CHARSETHANDLING_LABEL.Location = new System.Drawing.Point(15, 165);
            this.CHARSETHANDLING_LABEL.Name = "CHARSETHANDLING_LABEL";
            this.CHARSETHANDLING_LABEL.Size = new System.Drawing.Size(219, 23);
            this.CHARSETHANDLING_LABEL.TabIndex = 9;
            this.CHARSETHANDLING_LABEL.Text = "Charset set selection policy:";
            this.CHARSETHANDLING_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(27, 9);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(513, 96);
            this.label20.TabIndex = 7;
            this.label20.Text = resources.GetString("label20.Text");
            // 
            // CHARSETHANDLING
            // 
            this.CHARSETHANDLING.FormattingEnabled = true;
            this.CHARSETHANDLING.Location = new System.Drawing.Point(240, 162);
            this.CHARSETHANDLING.Name = "CHARSETHANDLING";
            this.CHARSETHANDLING.Size = new System.Drawing.Size(121, 24);
            this.CHARSETHANDLING.TabIndex = 8;
            // 
            // AUTOCONNECT
            // 
            this.AUTOCONNECT.AutoSize = true;
            this.AUTOCONNECT.Location = new System.Drawing.Point(19, 308);
            this.AUTOCONNECT.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.AUTOCONNECT.Name = "AUTOCONNECT";
            this.AUTOCONNECT.Size = new System.Drawing.Size(222, 20);
            this.AUTOCONNECT.TabIndex = 38;
            this.AUTOCONNECT.Text = "Connect automatically on startup.";
            this.AUTOCONNECT.UseVisualStyleBackColor = true;
            // 
            // bCancel
            // 
            this.bCancel.Location = new System.Drawing.Point(511, 308);
            this.bCancel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.bCancel.Name = "bCancel";
            this.bCancel.Size = new System.Drawing.Size(73, 27);
            this.bCancel.TabIndex = 40;
            this.bCancel.Text = "Cancel";
            this.bCancel.UseVisualStyleBackColor = true;
            // 
            // bOk
            // 
            this.bOk.Location = new System.Drawing.Point(436, 308);
            this.bOk.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.bOk.Name = "bOk";
            this.bOk.Size = new System.Drawing.Size(69, 27);
            this.bOk.TabIndex = 39;
            this.bOk.Text = "OK";
            this.bOk.UseVisualStyleBackColor = true;
            // 
            // ZipRotatedFiles
            // 
            this.ZipRotatedFiles.AutoSize = true;
            this.ZipRotatedFiles.Location = new System.Drawing.Point(280, 84);
            this.ZipRotatedFiles.Name = "ZipRotatedFiles";
            this.ZipRotatedFiles.Size = new System.Drawing.Size(206, 20);
            this.ZipRotatedFiles.TabIndex = 34;
            this.ZipRotatedFiles.Text = "Compress rotated files with zip";
            this.ZipRotatedFiles.UseVisualStyleBackColor = true;
            // 
            // obdeTix_ConfigForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(612, 340);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.AUTOCONNECT);
            this.Controls.Add(this.bCancel);
            this.Controls.Add(this.bOk);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "obdeTix_ConfigForm";
            this.Text = "obdeTix_ConfigForm";
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
