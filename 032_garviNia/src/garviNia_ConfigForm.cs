/*
 * Builds a settings dialog with four tabs (General, Connection, Advanced, Logging), plus an
 * auto-connect checkbox and OK and Cancel buttons below the tabs. The constructor runs
 * InitializeComponent, which creates every control, suspends layout, nests the controls in group
 * boxes and tab pages, and then resumes layout in one pass. Neither button gets a DialogResult or
 * a click handler here, and no control value is read or written.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace garviNia
{
	/// <summary>
	/// Every input is a private field, so only code inside this class can fill or read the
	/// controls.
	/// </summary>
	public class garviNia_ConfigForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label PROXYPORT_LABEL;
		private System.Windows.Forms.Label PROXY_LABEL;
		private System.Windows.Forms.TextBox tProxy;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.TabPage tabPage2;
		private System.Windows.Forms.TabPage tabPage3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox ZipRotatedFiles;
		/// <summary>
		/// The box is ReadOnly, so the user cannot type in it and only code can set its text.
		/// </summary>
		private System.Windows.Forms.TextBox LOGDIRECTORY;
		private System.Windows.Forms.Label LOGDIRECTORY_LABEL;
		private System.Windows.Forms.TextBox LOGHISTORYCOUNT;
		private System.Windows.Forms.Label LOGMAXFILESIZE_LABEL;
		private System.Windows.Forms.Label LOGHISTORYCOUNT_LABEL;
		private System.Windows.Forms.Label label11;
		/// <summary>
		/// The text is taken as kilobytes, as the label next to it shows, but the box accepts any
		/// text.
		/// </summary>
		private System.Windows.Forms.TextBox LOGMAXFILESIZE;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.CheckBox LOGMESSAGES;
		private System.Windows.Forms.CheckBox LOGCOMMUNICATION;
		/// <summary>
		/// This checkbox is added to the form, not to a tab page, so it stays visible whichever tab
		/// is selected.
		/// </summary>
		private System.Windows.Forms.CheckBox AUTOCONNECT;
		private System.Windows.Forms.TextBox tProxyPort;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Label MM7ListenerUrl_LABEL;
		private System.Windows.Forms.TextBox tListenUrl;
		private System.Windows.Forms.Label MM7SubmitURL_LABEL;
		private System.Windows.Forms.TextBox tSendUrl;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// No items are added here, so the list stays empty until other code fills it.
		/// </summary>
		private System.Windows.Forms.ComboBox tSelectedTemplate;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage4;
		private System.Windows.Forms.GroupBox groupBox6;
		private System.Windows.Forms.Label PASSWORDCERT_LABEL;
		private System.Windows.Forms.TextBox PasswordCert;
		private System.Windows.Forms.Label CERTFILE_LABEL;
		private System.Windows.Forms.TextBox tCertFile;
		private System.Windows.Forms.CheckBox tUseCert;
		private System.Windows.Forms.GroupBox groupBox5;
		/// <summary>
		/// This checkbox sits in the HTTP authentication group, under the HTTP password box.
		/// </summary>
		private System.Windows.Forms.CheckBox tSha1Password;
		private System.Windows.Forms.Label PROXYUSER_LABEL;
		private System.Windows.Forms.TextBox tProxyUsername;
		private System.Windows.Forms.Label PROXYPASSWORD_LABEL;
		/// <summary>
		/// It starts with the text "None" and an empty item list.
		/// </summary>
		private System.Windows.Forms.ComboBox tAuthMethod;
		private System.Windows.Forms.TextBox PasswordHTTP;
		private System.Windows.Forms.Label HTTPAUTHORIZATIONMETHOD_LABEL;
		private System.Windows.Forms.TextBox tHttpUsername;
		private System.Windows.Forms.Label HTTPUserName_LABEL;
		private System.Windows.Forms.Label PasswordHTTP_LABEL;
		private System.Windows.Forms.TextBox PasswordProxy;
		private System.Windows.Forms.GroupBox groupBox7;
		private System.Windows.Forms.ComboBox tResponseContentType;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox tRequestContentType;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.GroupBox groupBox8;
		private System.Windows.Forms.Label label10;
		/// <summary>
		/// The value is in seconds, as the label next to it shows, and the box does not check that
		/// it is a number.
		/// </summary>
		private System.Windows.Forms.TextBox tTimeout;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.GroupBox groupBox9;
		private System.Windows.Forms.Label label12;
		/// <summary>
		/// Multiline box; the label above it says values are separated by semicolons.
		/// </summary>
		private System.Windows.Forms.TextBox tAdditionalHeaders;
		private System.Windows.Forms.GroupBox groupBox10;
		private System.Windows.Forms.CheckBox tEncodeIncoming;
		private System.Windows.Forms.CheckBox tEncodeOutgoing;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.GroupBox groupBox11;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox tLoginUrl;
		private System.Windows.Forms.CheckBox tIssueLoginRequest;
		/// <summary>
		/// The two login checkboxes are independent, and nothing here enables one from the other.
		/// </summary>
		private System.Windows.Forms.CheckBox tIssuePeriodicLoginRequest;
	
		/// <summary>
		/// Every control field is null until InitializeComponent has run.
		/// </summary>
		public garviNia_ConfigForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed resources are released only when disposing is true; on a finalizer call only
			// the base is run.
			if( disposing )
			{
				// InitializeComponent never assigns components, so it stays null and this branch
				// is skipped.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base Form disposes the child controls in its Controls collection, including the
			// tab control and its pages.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.PROXYPORT_LABEL = new System.Windows.Forms.Label();
			this.PROXY_LABEL = new System.Windows.Forms.Label();
			this.tProxy = new System.Windows.Forms.TextBox();
			this.bCancel = new System.Windows.Forms.Button();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.groupBox9 = new System.Windows.Forms.GroupBox();
			this.label12 = new System.Windows.Forms.Label();
			this.tAdditionalHeaders = new System.Windows.Forms.TextBox();
			this.groupBox8 = new System.Windows.Forms.GroupBox();
			this.label10 = new System.Windows.Forms.Label();
			this.tTimeout = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox7 = new System.Windows.Forms.GroupBox();
			this.tResponseContentType = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.tRequestContentType = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tabPage3 = new System.Windows.Forms.TabPage();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.ZipRotatedFiles = new System.Windows.Forms.CheckBox();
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
			this.AUTOCONNECT = new System.Windows.Forms.CheckBox();
			this.tProxyPort = new System.Windows.Forms.TextBox();
			this.bOk = new System.Windows.Forms.Button();
			this.PasswordProxy = new System.Windows.Forms.TextBox();
			this.MM7ListenerUrl_LABEL = new System.Windows.Forms.Label();
			this.tListenUrl = new System.Windows.Forms.TextBox();
			this.MM7SubmitURL_LABEL = new System.Windows.Forms.Label();
			this.tSendUrl = new System.Windows.Forms.TextBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.groupBox10 = new System.Windows.Forms.GroupBox();
			this.tEncodeIncoming = new System.Windows.Forms.CheckBox();
			this.tEncodeOutgoing = new System.Windows.Forms.CheckBox();
			this.label13 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.tSelectedTemplate = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage4 = new System.Windows.Forms.TabPage();
			this.groupBox11 = new System.Windows.Forms.GroupBox();
			this.tIssuePeriodicLoginRequest = new System.Windows.Forms.CheckBox();
			this.label14 = new System.Windows.Forms.Label();
			this.tLoginUrl = new System.Windows.Forms.TextBox();
			this.tIssueLoginRequest = new System.Windows.Forms.CheckBox();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.PASSWORDCERT_LABEL = new System.Windows.Forms.Label();
			this.PasswordCert = new System.Windows.Forms.TextBox();
			this.CERTFILE_LABEL = new System.Windows.Forms.Label();
			this.tCertFile = new System.Windows.Forms.TextBox();
			this.tUseCert = new System.Windows.Forms.CheckBox();
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.tSha1Password = new System.Windows.Forms.CheckBox();
			this.PROXYUSER_LABEL = new System.Windows.Forms.Label();
			this.tProxyUsername = new System.Windows.Forms.TextBox();
			this.PROXYPASSWORD_LABEL = new System.Windows.Forms.Label();
			this.tAuthMethod = new System.Windows.Forms.ComboBox();
			this.PasswordHTTP = new System.Windows.Forms.TextBox();
			this.HTTPAUTHORIZATIONMETHOD_LABEL = new System.Windows.Forms.Label();
			this.tHttpUsername = new System.Windows.Forms.TextBox();
			this.HTTPUserName_LABEL = new System.Windows.Forms.Label();
			this.PasswordHTTP_LABEL = new System.Windows.Forms.Label();
			this.tabPage2.SuspendLayout();
			this.groupBox9.SuspendLayout();
			this.groupBox8.SuspendLayout();
			this.groupBox7.SuspendLayout();
			this.tabPage3.SuspendLayout();
			this.groupBox4.SuspendLayout();
			this.groupBox3.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.groupBox10.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage4.SuspendLayout();
			this.groupBox11.SuspendLayout();
			this.groupBox6.SuspendLayout();
			this.groupBox5.SuspendLayout();
			this.SuspendLayout();
			// 
			// PROXYPORT_LABEL
			// 
			this.PROXYPORT_LABEL.Location = new System.Drawing.Point(286, 52);
			this.PROXYPORT_LABEL.Name = "PROXYPORT_LABEL";
			this.PROXYPORT_LABEL.Size = new System.Drawing.Size(124, 23);
			this.PROXYPORT_LABEL.TabIndex = 26;
			this.PROXYPORT_LABEL.Text = "Proxy port:";
			this.PROXYPORT_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// PROXY_LABEL
			// 
			this.PROXY_LABEL.Location = new System.Drawing.Point(286, 23);
			this.PROXY_LABEL.Name = "PROXY_LABEL";
			this.PROXY_LABEL.Size = new System.Drawing.Size(124, 20);
			this.PROXY_LABEL.TabIndex = 24;
			this.PROXY_LABEL.Text = "Proxy host:";
			this.PROXY_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tProxy
			// 
			this.tProxy.Location = new System.Drawing.Point(417, 20);
			this.tProxy.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tProxy.Name = "tProxy";
			this.tProxy.Size = new System.Drawing.Size(157, 20);
			this.tProxy.TabIndex = 22;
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
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.groupBox9);
			this.tabPage2.Controls.Add(this.groupBox8);
			this.tabPage2.Controls.Add(this.groupBox7);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(597, 272);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "Advanced";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// groupBox9
			// 
			this.groupBox9.Controls.Add(this.label12);
			this.groupBox9.Controls.Add(this.tAdditionalHeaders);
			this.groupBox9.Location = new System.Drawing.Point(7, 190);
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.Size = new System.Drawing.Size(584, 76);
			this.groupBox9.TabIndex = 2;
			this.groupBox9.TabStop = false;
			this.groupBox9.Text = "Additional Headers";
			// 
			// label12
			// 
			this.label12.AutoSize = true;
			this.label12.Location = new System.Drawing.Point(10, 16);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(335, 13);
			this.label12.TabIndex = 1;
			this.label12.Text = "You can add additional header values here, separated by semicolons.";
			// 
			// tAdditionalHeaders
			// 
			this.tAdditionalHeaders.Location = new System.Drawing.Point(11, 32);
			this.tAdditionalHeaders.Multiline = true;
			this.tAdditionalHeaders.Name = "tAdditionalHeaders";
			this.tAdditionalHeaders.Size = new System.Drawing.Size(558, 38);
			this.tAdditionalHeaders.TabIndex = 0;
			// 
			// groupBox8
			// 
			this.groupBox8.Controls.Add(this.label10);
			this.groupBox8.Controls.Add(this.tTimeout);
			this.groupBox8.Controls.Add(this.label8);
			this.groupBox8.Controls.Add(this.label7);
			this.groupBox8.Location = new System.Drawing.Point(7, 115);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new System.Drawing.Size(584, 69);
			this.groupBox8.TabIndex = 1;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Timeout";
			// 
			// label10
			// 
			this.label10.AutoSize = true;
			this.label10.Location = new System.Drawing.Point(109, 41);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(27, 13);
			this.label10.TabIndex = 3;
			this.label10.Text = "sec.";
			// 
			// tTimeout
			// 
			this.tTimeout.Location = new System.Drawing.Point(64, 38);
			this.tTimeout.Name = "tTimeout";
			this.tTimeout.Size = new System.Drawing.Size(39, 20);
			this.tTimeout.TabIndex = 2;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(10, 16);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(350, 13);
			this.label8.TabIndex = 1;
			this.label8.Text = "Please specify the timeout used at sending and receiving HTTP requests";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(10, 41);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(48, 13);
			this.label7.TabIndex = 0;
			this.label7.Text = "Timeout:";
			// 
			// groupBox7
			// 
			this.groupBox7.Controls.Add(this.tResponseContentType);
			this.groupBox7.Controls.Add(this.label6);
			this.groupBox7.Controls.Add(this.tRequestContentType);
			this.groupBox7.Controls.Add(this.label5);
			this.groupBox7.Controls.Add(this.label4);
			this.groupBox7.Location = new System.Drawing.Point(7, 7);
			this.groupBox7.Name = "groupBox7";
			this.groupBox7.Size = new System.Drawing.Size(585, 101);
			this.groupBox7.TabIndex = 0;
			this.groupBox7.TabStop = false;
			this.groupBox7.Text = "Content Types";
			// 
			// tResponseContentType
			// 
			this.tResponseContentType.FormattingEnabled = true;
			this.tResponseContentType.Location = new System.Drawing.Point(119, 66);
			this.tResponseContentType.Name = "tResponseContentType";
			this.tResponseContentType.Size = new System.Drawing.Size(121, 21);
			this.tResponseContentType.TabIndex = 4;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(7, 69);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(104, 13);
			this.label6.TabIndex = 3;
			this.label6.Text = "Outgoing Response:";
			// 
			// tRequestContentType
			// 
			this.tRequestContentType.FormattingEnabled = true;
			this.tRequestContentType.Location = new System.Drawing.Point(119, 39);
			this.tRequestContentType.Name = "tRequestContentType";
			this.tRequestContentType.Size = new System.Drawing.Size(121, 21);
			this.tRequestContentType.TabIndex = 2;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(7, 42);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(96, 13);
			this.label5.TabIndex = 1;
			this.label5.Text = "Outgoing Request:";
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(7, 20);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(363, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Please speficy which content types will be used for different message types.";
			// 
			// tabPage3
			// 
			this.tabPage3.Controls.Add(this.groupBox4);
			this.tabPage3.Controls.Add(this.groupBox3);
			this.tabPage3.Location = new System.Drawing.Point(4, 22);
			this.tabPage3.Name = "tabPage3";
			this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage3.Size = new System.Drawing.Size(597, 272);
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
			// ZipRotatedFiles
			// 
			this.ZipRotatedFiles.AutoSize = true;
			this.ZipRotatedFiles.Location = new System.Drawing.Point(310, 84);
			this.ZipRotatedFiles.Name = "ZipRotatedFiles";
			this.ZipRotatedFiles.Size = new System.Drawing.Size(167, 17);
			this.ZipRotatedFiles.TabIndex = 34;
			this.ZipRotatedFiles.Text = "Compress rotated files with zip";
			this.ZipRotatedFiles.UseVisualStyleBackColor = true;
			// 
			// LOGDIRECTORY
			// 
			this.LOGDIRECTORY.Location = new System.Drawing.Point(115, 26);
			this.LOGDIRECTORY.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.LOGDIRECTORY.Name = "LOGDIRECTORY";
			this.LOGDIRECTORY.ReadOnly = true;
			this.LOGDIRECTORY.Size = new System.Drawing.Size(435, 20);
			this.LOGDIRECTORY.TabIndex = 25;
			// 
			// LOGDIRECTORY_LABEL
			// 
			this.LOGDIRECTORY_LABEL.AutoSize = true;
			this.LOGDIRECTORY_LABEL.Location = new System.Drawing.Point(15, 29);
			this.LOGDIRECTORY_LABEL.Name = "LOGDIRECTORY_LABEL";
			this.LOGDIRECTORY_LABEL.Size = new System.Drawing.Size(71, 13);
			this.LOGDIRECTORY_LABEL.TabIndex = 6;
			this.LOGDIRECTORY_LABEL.Text = "Log directory:";
			// 
			// LOGHISTORYCOUNT
			// 
			this.LOGHISTORYCOUNT.Location = new System.Drawing.Point(176, 82);
			this.LOGHISTORYCOUNT.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.LOGHISTORYCOUNT.Name = "LOGHISTORYCOUNT";
			this.LOGHISTORYCOUNT.Size = new System.Drawing.Size(33, 20);
			this.LOGHISTORYCOUNT.TabIndex = 4;
			// 
			// LOGMAXFILESIZE_LABEL
			// 
			this.LOGMAXFILESIZE_LABEL.AutoSize = true;
			this.LOGMAXFILESIZE_LABEL.Location = new System.Drawing.Point(15, 59);
			this.LOGMAXFILESIZE_LABEL.Name = "LOGMAXFILESIZE_LABEL";
			this.LOGMAXFILESIZE_LABEL.Size = new System.Drawing.Size(108, 13);
			this.LOGMAXFILESIZE_LABEL.TabIndex = 4;
			this.LOGMAXFILESIZE_LABEL.Text = "Maximum log file size:";
			// 
			// LOGHISTORYCOUNT_LABEL
			// 
			this.LOGHISTORYCOUNT_LABEL.AutoSize = true;
			this.LOGHISTORYCOUNT_LABEL.Location = new System.Drawing.Point(15, 85);
			this.LOGHISTORYCOUNT_LABEL.Name = "LOGHISTORYCOUNT_LABEL";
			this.LOGHISTORYCOUNT_LABEL.Size = new System.Drawing.Size(116, 13);
			this.LOGHISTORYCOUNT_LABEL.TabIndex = 3;
			this.LOGHISTORYCOUNT_LABEL.Text = "Number of rotated files:";
			// 
			// label11
			// 
			this.label11.AutoSize = true;
			this.label11.Location = new System.Drawing.Point(245, 59);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(20, 13);
			this.label11.TabIndex = 2;
			this.label11.Text = "kB";
			// 
			// LOGMAXFILESIZE
			// 
			this.LOGMAXFILESIZE.Location = new System.Drawing.Point(176, 56);
			this.LOGMAXFILESIZE.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.LOGMAXFILESIZE.Name = "LOGMAXFILESIZE";
			this.LOGMAXFILESIZE.Size = new System.Drawing.Size(63, 20);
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
			this.label9.Location = new System.Drawing.Point(12, 28);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(402, 26);
			this.label9.TabIndex = 2;
			this.label9.Text = "A detailed communication log can be maintained for this connection. Please specif" +
    "y \r\nthe logging options. Enabling this feature helps in resolving problems.\r\n";
			// 
			// LOGMESSAGES
			// 
			this.LOGMESSAGES.AutoSize = true;
			this.LOGMESSAGES.Location = new System.Drawing.Point(15, 68);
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
			this.LOGCOMMUNICATION.Location = new System.Drawing.Point(15, 95);
			this.LOGCOMMUNICATION.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.LOGCOMMUNICATION.Name = "LOGCOMMUNICATION";
			this.LOGCOMMUNICATION.Size = new System.Drawing.Size(165, 17);
			this.LOGCOMMUNICATION.TabIndex = 2;
			this.LOGCOMMUNICATION.Text = "Log low level communication.";
			this.LOGCOMMUNICATION.UseVisualStyleBackColor = true;
			// 
			// AUTOCONNECT
			// 
			this.AUTOCONNECT.AutoSize = true;
			this.AUTOCONNECT.Location = new System.Drawing.Point(19, 312);
			this.AUTOCONNECT.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.AUTOCONNECT.Name = "AUTOCONNECT";
			this.AUTOCONNECT.Size = new System.Drawing.Size(183, 17);
			this.AUTOCONNECT.TabIndex = 38;
			this.AUTOCONNECT.Text = "Connect automatically on startup.";
			this.AUTOCONNECT.UseVisualStyleBackColor = true;
			// 
			// tProxyPort
			// 
			this.tProxyPort.Location = new System.Drawing.Point(417, 49);
			this.tProxyPort.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tProxyPort.Name = "tProxyPort";
			this.tProxyPort.Size = new System.Drawing.Size(157, 20);
			this.tProxyPort.TabIndex = 25;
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
			// PasswordProxy
			// 
			this.PasswordProxy.Location = new System.Drawing.Point(417, 105);
			this.PasswordProxy.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.PasswordProxy.Name = "PasswordProxy";
			this.PasswordProxy.Size = new System.Drawing.Size(157, 20);
			this.PasswordProxy.TabIndex = 14;
			this.PasswordProxy.UseSystemPasswordChar = true;
			// 
			// MM7ListenerUrl_LABEL
			// 
			this.MM7ListenerUrl_LABEL.Location = new System.Drawing.Point(14, 85);
			this.MM7ListenerUrl_LABEL.Name = "MM7ListenerUrl_LABEL";
			this.MM7ListenerUrl_LABEL.Size = new System.Drawing.Size(132, 20);
			this.MM7ListenerUrl_LABEL.TabIndex = 23;
			this.MM7ListenerUrl_LABEL.Text = "Listen URL:";
			this.MM7ListenerUrl_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tListenUrl
			// 
			this.tListenUrl.Location = new System.Drawing.Point(152, 82);
			this.tListenUrl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tListenUrl.Name = "tListenUrl";
			this.tListenUrl.Size = new System.Drawing.Size(417, 20);
			this.tListenUrl.TabIndex = 22;
			// 
			// MM7SubmitURL_LABEL
			// 
			this.MM7SubmitURL_LABEL.Location = new System.Drawing.Point(14, 59);
			this.MM7SubmitURL_LABEL.Name = "MM7SubmitURL_LABEL";
			this.MM7SubmitURL_LABEL.Size = new System.Drawing.Size(132, 20);
			this.MM7SubmitURL_LABEL.TabIndex = 9;
			this.MM7SubmitURL_LABEL.Text = "Post URL:";
			this.MM7SubmitURL_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tSendUrl
			// 
			this.tSendUrl.Location = new System.Drawing.Point(152, 56);
			this.tSendUrl.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tSendUrl.Name = "tSendUrl";
			this.tSendUrl.Size = new System.Drawing.Size(417, 20);
			this.tSendUrl.TabIndex = 8;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.MM7ListenerUrl_LABEL);
			this.groupBox1.Controls.Add(this.tListenUrl);
			this.groupBox1.Controls.Add(this.MM7SubmitURL_LABEL);
			this.groupBox1.Controls.Add(this.tSendUrl);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Location = new System.Drawing.Point(10, 7);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.groupBox1.Size = new System.Drawing.Size(575, 114);
			this.groupBox1.TabIndex = 3;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "URL parameters";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(6, 17);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(563, 32);
			this.label2.TabIndex = 3;
			this.label2.Text = "Please specify the connection parameters for message submission. \r\nThese paramete" +
    "rs are provided by your service provider";
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.groupBox10);
			this.tabPage1.Controls.Add(this.groupBox2);
			this.tabPage1.Controls.Add(this.groupBox1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(597, 272);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "General";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// groupBox10
			// 
			this.groupBox10.Controls.Add(this.tEncodeIncoming);
			this.groupBox10.Controls.Add(this.tEncodeOutgoing);
			this.groupBox10.Controls.Add(this.label13);
			this.groupBox10.Location = new System.Drawing.Point(11, 206);
			this.groupBox10.Name = "groupBox10";
			this.groupBox10.Size = new System.Drawing.Size(574, 60);
			this.groupBox10.TabIndex = 5;
			this.groupBox10.TabStop = false;
			this.groupBox10.Text = "Encoding";
			// 
			// tEncodeIncoming
			// 
			this.tEncodeIncoming.AutoSize = true;
			this.tEncodeIncoming.Location = new System.Drawing.Point(238, 33);
			this.tEncodeIncoming.Name = "tEncodeIncoming";
			this.tEncodeIncoming.Size = new System.Drawing.Size(225, 17);
			this.tEncodeIncoming.TabIndex = 2;
			this.tEncodeIncoming.Text = "Use URL Decoding in incoming messages";
			this.tEncodeIncoming.UseVisualStyleBackColor = true;
			// 
			// tEncodeOutgoing
			// 
			this.tEncodeOutgoing.AutoSize = true;
			this.tEncodeOutgoing.Location = new System.Drawing.Point(9, 33);
			this.tEncodeOutgoing.Name = "tEncodeOutgoing";
			this.tEncodeOutgoing.Size = new System.Drawing.Size(222, 17);
			this.tEncodeOutgoing.TabIndex = 1;
			this.tEncodeOutgoing.Text = "Use URL encoding in outgoing messages";
			this.tEncodeOutgoing.UseVisualStyleBackColor = true;
			// 
			// label13
			// 
			this.label13.AutoSize = true;
			this.label13.Location = new System.Drawing.Point(6, 16);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(278, 13);
			this.label13.TabIndex = 0;
			this.label13.Text = "You can specify the encoding options with these settings.";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.tSelectedTemplate);
			this.groupBox2.Controls.Add(this.label3);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Location = new System.Drawing.Point(11, 127);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(574, 72);
			this.groupBox2.TabIndex = 4;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Template";
			// 
			// tSelectedTemplate
			// 
			this.tSelectedTemplate.FormattingEnabled = true;
			this.tSelectedTemplate.Location = new System.Drawing.Point(121, 43);
			this.tSelectedTemplate.Name = "tSelectedTemplate";
			this.tSelectedTemplate.Size = new System.Drawing.Size(121, 21);
			this.tSelectedTemplate.TabIndex = 2;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(16, 46);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(99, 13);
			this.label3.TabIndex = 1;
			this.label3.Text = "Selected Template:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(5, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(433, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Please specify the template which will be used to create the sender and receiver" +
    " schemas.";
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage4);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Controls.Add(this.tabPage3);
			this.tabControl1.Location = new System.Drawing.Point(4, 5);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(605, 298);
			this.tabControl1.TabIndex = 41;
			// 
			// tabPage4
			// 
			this.tabPage4.Controls.Add(this.groupBox11);
			this.tabPage4.Controls.Add(this.groupBox6);
			this.tabPage4.Controls.Add(this.groupBox5);
			this.tabPage4.Location = new System.Drawing.Point(4, 22);
			this.tabPage4.Name = "tabPage4";
			this.tabPage4.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage4.Size = new System.Drawing.Size(597, 272);
			this.tabPage4.TabIndex = 3;
			this.tabPage4.Text = "Connection";
			this.tabPage4.UseVisualStyleBackColor = true;
			// 
			// groupBox11
			// 
			this.groupBox11.Controls.Add(this.tIssuePeriodicLoginRequest);
			this.groupBox11.Controls.Add(this.label14);
			this.groupBox11.Controls.Add(this.tLoginUrl);
			this.groupBox11.Controls.Add(this.tIssueLoginRequest);
			this.groupBox11.Location = new System.Drawing.Point(333, 157);
			this.groupBox11.Name = "groupBox11";
			this.groupBox11.Size = new System.Drawing.Size(258, 106);
			this.groupBox11.TabIndex = 6;
			this.groupBox11.TabStop = false;
			this.groupBox11.Text = "Login";
			// 
			// tIssuePeriodicLoginRequest
			// 
			this.tIssuePeriodicLoginRequest.AutoSize = true;
			this.tIssuePeriodicLoginRequest.Location = new System.Drawing.Point(11, 37);
			this.tIssuePeriodicLoginRequest.Name = "tIssuePeriodicLoginRequest";
			this.tIssuePeriodicLoginRequest.Size = new System.Drawing.Size(239, 17);
			this.tIssuePeriodicLoginRequest.TabIndex = 3;
			this.tIssuePeriodicLoginRequest.Text = "Issue Request before each message sending";
			this.tIssuePeriodicLoginRequest.UseVisualStyleBackColor = true;
			// 
			// label14
			// 
			this.label14.AutoSize = true;
			this.label14.Location = new System.Drawing.Point(8, 57);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(61, 13);
			this.label14.TabIndex = 2;
			this.label14.Text = "Login URL:";
			// 
			// tLoginUrl
			// 
			this.tLoginUrl.Location = new System.Drawing.Point(11, 77);
			this.tLoginUrl.Name = "tLoginUrl";
			this.tLoginUrl.Size = new System.Drawing.Size(232, 20);
			this.tLoginUrl.TabIndex = 1;
			// 
			// tIssueLoginRequest
			// 
			this.tIssueLoginRequest.AutoSize = true;
			this.tIssueLoginRequest.Location = new System.Drawing.Point(11, 19);
			this.tIssueLoginRequest.Name = "tIssueLoginRequest";
			this.tIssueLoginRequest.Size = new System.Drawing.Size(123, 17);
			this.tIssueLoginRequest.TabIndex = 0;
			this.tIssueLoginRequest.Text = "Issue Login Request";
			this.tIssueLoginRequest.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			this.groupBox6.Controls.Add(this.PASSWORDCERT_LABEL);
			this.groupBox6.Controls.Add(this.PasswordCert);
			this.groupBox6.Controls.Add(this.CERTFILE_LABEL);
			this.groupBox6.Controls.Add(this.tCertFile);
			this.groupBox6.Controls.Add(this.tUseCert);
			this.groupBox6.Location = new System.Drawing.Point(11, 157);
			this.groupBox6.Name = "groupBox6";
			this.groupBox6.Size = new System.Drawing.Size(316, 106);
			this.groupBox6.TabIndex = 5;
			this.groupBox6.TabStop = false;
			this.groupBox6.Text = "Client certificate";
			// 
			// PASSWORDCERT_LABEL
			// 
			this.PASSWORDCERT_LABEL.Location = new System.Drawing.Point(55, 77);
			this.PASSWORDCERT_LABEL.Name = "PASSWORDCERT_LABEL";
			this.PASSWORDCERT_LABEL.Size = new System.Drawing.Size(58, 18);
			this.PASSWORDCERT_LABEL.TabIndex = 26;
			this.PASSWORDCERT_LABEL.Text = "Password:";
			this.PASSWORDCERT_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// PasswordCert
			// 
			this.PasswordCert.Location = new System.Drawing.Point(119, 77);
			this.PasswordCert.Name = "PasswordCert";
			this.PasswordCert.Size = new System.Drawing.Size(188, 20);
			this.PasswordCert.TabIndex = 25;
			this.PasswordCert.UseSystemPasswordChar = true;
			// 
			// CERTFILE_LABEL
			// 
			this.CERTFILE_LABEL.Location = new System.Drawing.Point(11, 50);
			this.CERTFILE_LABEL.Name = "CERTFILE_LABEL";
			this.CERTFILE_LABEL.Size = new System.Drawing.Size(102, 20);
			this.CERTFILE_LABEL.TabIndex = 24;
			this.CERTFILE_LABEL.Text = "X509 Certificate file:";
			this.CERTFILE_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tCertFile
			// 
			this.tCertFile.Location = new System.Drawing.Point(119, 47);
			this.tCertFile.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tCertFile.Name = "tCertFile";
			this.tCertFile.Size = new System.Drawing.Size(188, 20);
			this.tCertFile.TabIndex = 23;
			// 
			// tUseCert
			// 
			this.tUseCert.AutoSize = true;
			this.tUseCert.Location = new System.Drawing.Point(14, 26);
			this.tUseCert.Name = "tUseCert";
			this.tUseCert.Size = new System.Drawing.Size(246, 17);
			this.tUseCert.TabIndex = 22;
			this.tUseCert.Text = "Use client certificate for HTTPS authentication";
			this.tUseCert.UseVisualStyleBackColor = true;
			// 
			// groupBox5
			// 
			this.groupBox5.Controls.Add(this.tSha1Password);
			this.groupBox5.Controls.Add(this.PROXYPORT_LABEL);
			this.groupBox5.Controls.Add(this.tProxyPort);
			this.groupBox5.Controls.Add(this.PROXY_LABEL);
			this.groupBox5.Controls.Add(this.tProxy);
			this.groupBox5.Controls.Add(this.PasswordProxy);
			this.groupBox5.Controls.Add(this.PROXYUSER_LABEL);
			this.groupBox5.Controls.Add(this.tProxyUsername);
			this.groupBox5.Controls.Add(this.PROXYPASSWORD_LABEL);
			this.groupBox5.Controls.Add(this.tAuthMethod);
			this.groupBox5.Controls.Add(this.PasswordHTTP);
			this.groupBox5.Controls.Add(this.HTTPAUTHORIZATIONMETHOD_LABEL);
			this.groupBox5.Controls.Add(this.tHttpUsername);
			this.groupBox5.Controls.Add(this.HTTPUserName_LABEL);
			this.groupBox5.Controls.Add(this.PasswordHTTP_LABEL);
			this.groupBox5.Location = new System.Drawing.Point(11, 6);
			this.groupBox5.Name = "groupBox5";
			this.groupBox5.Size = new System.Drawing.Size(580, 145);
			this.groupBox5.TabIndex = 4;
			this.groupBox5.TabStop = false;
			this.groupBox5.Text = "HTTP authentication";
			// 
			// tSha1Password
			// 
			this.tSha1Password.AutoSize = true;
			this.tSha1Password.Location = new System.Drawing.Point(58, 108);
			this.tSha1Password.Name = "tSha1Password";
			this.tSha1Password.Size = new System.Drawing.Size(150, 17);
			this.tSha1Password.TabIndex = 27;
			this.tSha1Password.Text = "Use SHA1 password hash";
			this.tSha1Password.UseVisualStyleBackColor = true;
			// 
			// PROXYUSER_LABEL
			// 
			this.PROXYUSER_LABEL.Location = new System.Drawing.Point(286, 77);
			this.PROXYUSER_LABEL.Name = "PROXYUSER_LABEL";
			this.PROXYUSER_LABEL.Size = new System.Drawing.Size(124, 20);
			this.PROXYUSER_LABEL.TabIndex = 13;
			this.PROXYUSER_LABEL.Text = "Proxy username:";
			this.PROXYUSER_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tProxyUsername
			// 
			this.tProxyUsername.Location = new System.Drawing.Point(417, 77);
			this.tProxyUsername.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tProxyUsername.Name = "tProxyUsername";
			this.tProxyUsername.Size = new System.Drawing.Size(157, 20);
			this.tProxyUsername.TabIndex = 12;
			// 
			// PROXYPASSWORD_LABEL
			// 
			this.PROXYPASSWORD_LABEL.Location = new System.Drawing.Point(286, 105);
			this.PROXYPASSWORD_LABEL.Name = "PROXYPASSWORD_LABEL";
			this.PROXYPASSWORD_LABEL.Size = new System.Drawing.Size(124, 20);
			this.PROXYPASSWORD_LABEL.TabIndex = 15;
			this.PROXYPASSWORD_LABEL.Text = "Proxy password:";
			this.PROXYPASSWORD_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tAuthMethod
			// 
			this.tAuthMethod.FormattingEnabled = true;
			this.tAuthMethod.Location = new System.Drawing.Point(152, 20);
			this.tAuthMethod.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tAuthMethod.Name = "tAuthMethod";
			this.tAuthMethod.Size = new System.Drawing.Size(107, 21);
			this.tAuthMethod.TabIndex = 8;
			this.tAuthMethod.Text = "None";
			// 
			// PasswordHTTP
			// 
			this.PasswordHTTP.Location = new System.Drawing.Point(152, 77);
			this.PasswordHTTP.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.PasswordHTTP.Name = "PasswordHTTP";
			this.PasswordHTTP.Size = new System.Drawing.Size(107, 20);
			this.PasswordHTTP.TabIndex = 10;
			this.PasswordHTTP.UseSystemPasswordChar = true;
			// 
			// HTTPAUTHORIZATIONMETHOD_LABEL
			// 
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Location = new System.Drawing.Point(11, 23);
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Name = "HTTPAUTHORIZATIONMETHOD_LABEL";
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Size = new System.Drawing.Size(135, 21);
			this.HTTPAUTHORIZATIONMETHOD_LABEL.TabIndex = 9;
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Text = "HTTP auth method:";
			this.HTTPAUTHORIZATIONMETHOD_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// tHttpUsername
			// 
			this.tHttpUsername.Location = new System.Drawing.Point(152, 49);
			this.tHttpUsername.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.tHttpUsername.Name = "tHttpUsername";
			this.tHttpUsername.Size = new System.Drawing.Size(107, 20);
			this.tHttpUsername.TabIndex = 9;
			// 
			// HTTPUserName_LABEL
			// 
			this.HTTPUserName_LABEL.Location = new System.Drawing.Point(8, 49);
			this.HTTPUserName_LABEL.Name = "HTTPUserName_LABEL";
			this.HTTPUserName_LABEL.Size = new System.Drawing.Size(138, 20);
			this.HTTPUserName_LABEL.TabIndex = 10;
			this.HTTPUserName_LABEL.Text = "HTTP username:";
			this.HTTPUserName_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// PasswordHTTP_LABEL
			// 
			this.PasswordHTTP_LABEL.Location = new System.Drawing.Point(8, 77);
			this.PasswordHTTP_LABEL.Name = "PasswordHTTP_LABEL";
			this.PasswordHTTP_LABEL.Size = new System.Drawing.Size(138, 20);
			this.PasswordHTTP_LABEL.TabIndex = 11;
			this.PasswordHTTP_LABEL.Text = "HTTP password:";
			this.PasswordHTTP_LABEL.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// garviNia_ConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(612, 340);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.AUTOCONNECT);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.tabControl1);
			this.Name = "garviNia_ConfigForm";
			this.Text = "garviNia_ConfigForm";
			this.tabPage2.ResumeLayout(false);
			this.groupBox9.ResumeLayout(false);
			this.groupBox9.PerformLayout();
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			this.groupBox7.ResumeLayout(false);
			this.groupBox7.PerformLayout();
			this.tabPage3.ResumeLayout(false);
			this.groupBox4.ResumeLayout(false);
			this.groupBox4.PerformLayout();
			this.groupBox3.ResumeLayout(false);
			this.groupBox3.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.tabPage1.ResumeLayout(false);
			this.groupBox10.ResumeLayout(false);
			this.groupBox10.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.tabControl1.ResumeLayout(false);
			this.tabPage4.ResumeLayout(false);
			this.groupBox11.ResumeLayout(false);
			this.groupBox11.PerformLayout();
			this.groupBox6.ResumeLayout(false);
			this.groupBox6.PerformLayout();
			this.groupBox5.ResumeLayout(false);
			this.groupBox5.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
