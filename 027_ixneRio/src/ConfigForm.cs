/*
 * Lays out a settings window: a General tab holds the feed address, the query interval in minutes
 * and the recipient phone. A Proxy tab holds the proxy address, port, use and authentication
 * checkboxes and credentials, and Ok and Cancel buttons sit below. The form has no logic of its
 * own. Main reads and writes its values under control names, so renaming tbRecipient, tbFeedUrl,
 * tbRefreshInterval, tbProxyAddress, tbProxyUsername, tbProxyPassword or cbProxyUse breaks that
 * link.
 */
namespace ixneRio
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Settings form for the feed reader. Main loads and saves it under the name
	/// ixneRio.ConfigForm, so the namespace and class name must keep matching that string.
	/// </summary>
	public class ConfigForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null because InitializeComponent never assigns it, which is why Dispose tests it
		/// before use.
		/// </summary>
		private System.ComponentModel.IContainer components;

		public ConfigForm()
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
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.tbRecipient = new System.Windows.Forms.TextBox();
			this.tbRecipient_LABEL = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.tbFeedUrl = new System.Windows.Forms.TextBox();
			this.tbFeedUrl_LABEL = new System.Windows.Forms.Label();
			this.lsec = new System.Windows.Forms.Label();
			this.tbRefreshInterval = new System.Windows.Forms.TextBox();
			this.tbRefreshInterval_LABEL = new System.Windows.Forms.Label();
			this.tabControl2 = new System.Windows.Forms.TabPage();
			this.tbProxyPort = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbProxyAuthentication = new System.Windows.Forms.CheckBox();
			this.tbProxyPassword = new System.Windows.Forms.TextBox();
			this.tbProxyUsername = new System.Windows.Forms.TextBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.cbProxyUse = new System.Windows.Forms.CheckBox();
			this.tbProxyAddress = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.tabControl1.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.tabControl2.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(387, 257);
			this.bCancel.Margin = new System.Windows.Forms.Padding(5);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(101, 30);
			this.bCancel.TabIndex = 7;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(276, 257);
			this.bOk.Margin = new System.Windows.Forms.Padding(5);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(101, 30);
			this.bOk.TabIndex = 6;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabGeneral);
			this.tabControl1.Controls.Add(this.tabControl2);
			this.tabControl1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(238)));
			this.tabControl1.Location = new System.Drawing.Point(7, 5);
			this.tabControl1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(485, 248);
			this.tabControl1.TabIndex = 5;
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add(this.tbRecipient);
			this.tabGeneral.Controls.Add(this.tbRecipient_LABEL);
			this.tabGeneral.Controls.Add(this.label8);
			this.tabGeneral.Controls.Add(this.tbFeedUrl);
			this.tabGeneral.Controls.Add(this.tbFeedUrl_LABEL);
			this.tabGeneral.Controls.Add(this.lsec);
			this.tabGeneral.Controls.Add(this.tbRefreshInterval);
			this.tabGeneral.Controls.Add(this.tbRefreshInterval_LABEL);
			this.tabGeneral.Location = new System.Drawing.Point(4, 25);
			this.tabGeneral.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.tabGeneral.Size = new System.Drawing.Size(477, 219);
			this.tabGeneral.TabIndex = 0;
			this.tabGeneral.Text = "General";
			this.tabGeneral.UseVisualStyleBackColor = true;
			// 
			// tbRecipient
			// 
			this.tbRecipient.Location = new System.Drawing.Point(130, 108);
			this.tbRecipient.Margin = new System.Windows.Forms.Padding(5);
			this.tbRecipient.Name = "tbRecipient";
			this.tbRecipient.Size = new System.Drawing.Size(140, 22);
			this.tbRecipient.TabIndex = 24;
			// 
			// tbRecipient_LABEL
			// 
			this.tbRecipient_LABEL.AutoSize = true;
			this.tbRecipient_LABEL.Location = new System.Drawing.Point(10, 111);
			this.tbRecipient_LABEL.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.tbRecipient_LABEL.Name = "tbRecipient_LABEL";
			this.tbRecipient_LABEL.Size = new System.Drawing.Size(109, 16);
			this.tbRecipient_LABEL.TabIndex = 23;
			this.tbRecipient_LABEL.Text = "Recipient phone:";
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(10, 15);
			this.label8.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(290, 16);
			this.label8.TabIndex = 22;
			this.label8.Text = "Please specify the parameters for the RSS feed";
			// 
			// tbFeedUrl
			// 
			this.tbFeedUrl.Location = new System.Drawing.Point(130, 44);
			this.tbFeedUrl.Margin = new System.Windows.Forms.Padding(5);
			this.tbFeedUrl.Name = "tbFeedUrl";
			this.tbFeedUrl.Size = new System.Drawing.Size(339, 22);
			this.tbFeedUrl.TabIndex = 15;
			// 
			// tbFeedUrl_LABEL
			// 
			this.tbFeedUrl_LABEL.AutoSize = true;
			this.tbFeedUrl_LABEL.Location = new System.Drawing.Point(10, 47);
			this.tbFeedUrl_LABEL.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.tbFeedUrl_LABEL.Name = "tbFeedUrl_LABEL";
			this.tbFeedUrl_LABEL.Size = new System.Drawing.Size(56, 16);
			this.tbFeedUrl_LABEL.TabIndex = 20;
			this.tbFeedUrl_LABEL.Text = "RSS url:";
			// 
			// lsec
			// 
			this.lsec.AutoSize = true;
			this.lsec.Location = new System.Drawing.Point(189, 79);
			this.lsec.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.lsec.Name = "lsec";
			this.lsec.Size = new System.Drawing.Size(29, 16);
			this.lsec.TabIndex = 18;
			this.lsec.Text = "min";
			// 
			// tbRefreshInterval
			// 
			this.tbRefreshInterval.Location = new System.Drawing.Point(130, 76);
			this.tbRefreshInterval.Margin = new System.Windows.Forms.Padding(5);
			this.tbRefreshInterval.Name = "tbRefreshInterval";
			this.tbRefreshInterval.Size = new System.Drawing.Size(49, 22);
			this.tbRefreshInterval.TabIndex = 17;
			this.tbRefreshInterval.Text = "30";
			// 
			// tbRefreshInterval_LABEL
			// 
			this.tbRefreshInterval_LABEL.AutoSize = true;
			this.tbRefreshInterval_LABEL.Location = new System.Drawing.Point(10, 79);
			this.tbRefreshInterval_LABEL.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.tbRefreshInterval_LABEL.Name = "tbRefreshInterval_LABEL";
			this.tbRefreshInterval_LABEL.Size = new System.Drawing.Size(93, 16);
			this.tbRefreshInterval_LABEL.TabIndex = 16;
			this.tbRefreshInterval_LABEL.Text = "Query interval:";
			// 
			// tabControl2
			// 
			this.tabControl2.Controls.Add(this.tbProxyPort);
			this.tabControl2.Controls.Add(this.label7);
			this.tabControl2.Controls.Add(this.groupBox1);
			this.tabControl2.Controls.Add(this.cbProxyUse);
			this.tabControl2.Controls.Add(this.tbProxyAddress);
			this.tabControl2.Controls.Add(this.label4);
			this.tabControl2.Controls.Add(this.label3);
			this.tabControl2.Location = new System.Drawing.Point(4, 25);
			this.tabControl2.Name = "tabControl2";
			this.tabControl2.Padding = new System.Windows.Forms.Padding(3);
			this.tabControl2.Size = new System.Drawing.Size(477, 219);
			this.tabControl2.TabIndex = 1;
			this.tabControl2.Text = "Proxy";
			this.tabControl2.UseVisualStyleBackColor = true;
			// 
			// tbProxyPort
			// 
			this.tbProxyPort.Location = new System.Drawing.Point(117, 82);
			this.tbProxyPort.Margin = new System.Windows.Forms.Padding(5);
			this.tbProxyPort.Name = "tbProxyPort";
			this.tbProxyPort.Size = new System.Drawing.Size(189, 22);
			this.tbProxyPort.TabIndex = 33;
			this.tbProxyPort.Text = "8080";
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(8, 85);
			this.label7.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(32, 16);
			this.label7.TabIndex = 32;
			this.label7.Text = "Port";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbProxyAuthentication);
			this.groupBox1.Controls.Add(this.tbProxyPassword);
			this.groupBox1.Controls.Add(this.tbProxyUsername);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Location = new System.Drawing.Point(3, 109);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.groupBox1.Size = new System.Drawing.Size(468, 104);
			this.groupBox1.TabIndex = 31;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Authentication";
			// 
			// cbProxyAuthentication
			// 
			this.cbProxyAuthentication.AutoSize = true;
			this.cbProxyAuthentication.Location = new System.Drawing.Point(6, 21);
			this.cbProxyAuthentication.Name = "cbProxyAuthentication";
			this.cbProxyAuthentication.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
			this.cbProxyAuthentication.Size = new System.Drawing.Size(259, 20);
			this.cbProxyAuthentication.TabIndex = 34;
			this.cbProxyAuthentication.Text = "My proxy server requires authentication";
			this.cbProxyAuthentication.UseVisualStyleBackColor = true;
			// 
			// tbProxyPassword
			// 
			this.tbProxyPassword.Location = new System.Drawing.Point(114, 76);
			this.tbProxyPassword.Margin = new System.Windows.Forms.Padding(5);
			this.tbProxyPassword.Name = "tbProxyPassword";
			this.tbProxyPassword.PasswordChar = '*';
			this.tbProxyPassword.Size = new System.Drawing.Size(99, 22);
			this.tbProxyPassword.TabIndex = 33;
			// 
			// tbProxyUsername
			// 
			this.tbProxyUsername.Location = new System.Drawing.Point(114, 49);
			this.tbProxyUsername.Margin = new System.Windows.Forms.Padding(5);
			this.tbProxyUsername.Name = "tbProxyUsername";
			this.tbProxyUsername.Size = new System.Drawing.Size(99, 22);
			this.tbProxyUsername.TabIndex = 32;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(7, 79);
			this.label6.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(68, 16);
			this.label6.TabIndex = 31;
			this.label6.Text = "Password";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(7, 52);
			this.label5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(71, 16);
			this.label5.TabIndex = 30;
			this.label5.Text = "Username";
			// 
			// cbProxyUse
			// 
			this.cbProxyUse.AutoSize = true;
			this.cbProxyUse.Location = new System.Drawing.Point(6, 6);
			this.cbProxyUse.Name = "cbProxyUse";
			this.cbProxyUse.Size = new System.Drawing.Size(88, 20);
			this.cbProxyUse.TabIndex = 30;
			this.cbProxyUse.Text = "Use proxy";
			this.cbProxyUse.UseVisualStyleBackColor = true;
			// 
			// tbProxyAddress
			// 
			this.tbProxyAddress.Location = new System.Drawing.Point(117, 50);
			this.tbProxyAddress.Margin = new System.Windows.Forms.Padding(5);
			this.tbProxyAddress.Name = "tbProxyAddress";
			this.tbProxyAddress.Size = new System.Drawing.Size(189, 22);
			this.tbProxyAddress.TabIndex = 24;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 53);
			this.label4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(96, 16);
			this.label4.TabIndex = 25;
			this.label4.Text = "Proxy Address";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 29);
			this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(303, 16);
			this.label3.TabIndex = 23;
			this.label3.Text = "Please specify the parameters of the Proxy server";
			// 
			// ConfigForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(493, 289);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOk);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ConfigForm";
			this.Text = "ConfigForm";
			this.tabControl1.ResumeLayout(false);
			this.tabGeneral.ResumeLayout(false);
			this.tabGeneral.PerformLayout();
			this.tabControl2.ResumeLayout(false);
			this.tabControl2.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TextBox tbRecipient;
		private System.Windows.Forms.Label tbRecipient_LABEL;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.TextBox tbFeedUrl;
		private System.Windows.Forms.Label tbFeedUrl_LABEL;
		private System.Windows.Forms.Label lsec;
		/// <summary>
		/// Its text starts at 30, the same value Main falls back to when the interval does not
		/// parse as an integer.
		/// </summary>
		private System.Windows.Forms.TextBox tbRefreshInterval;
		private System.Windows.Forms.Label tbRefreshInterval_LABEL;
		private System.Windows.Forms.TabPage tabControl2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbProxyAddress;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.CheckBox cbProxyUse;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox tbProxyPassword;
		private System.Windows.Forms.TextBox tbProxyUsername;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox tbProxyPort;
		private System.Windows.Forms.Label label7;
		private CheckBox cbProxyAuthentication;
	}

}
