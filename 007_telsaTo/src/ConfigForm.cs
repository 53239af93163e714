/*
 * Holds SMS-to-SNMP-trap settings in a fixed-size Windows Forms dialog: trap receiver host and UDP
 * port, protocol version, community, enterprise OID, and generic and specific trap codes. Three
 * check boxes are each paired with an OID box, for the sender, the text or a free other text.
 * InitializeComponent creates every control with its name, position and default text, and puts all
 * controls except Ok and Cancel in one group box.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace telsaTo
{
	/// <summary>
	/// SMS to SNMP trap settings form. Its control names are the keys Main reads in SetConfigData
	/// and writes in GetConfigData; its default texts match Main's field defaults where Main has one.
	/// </summary>
	public class ConfigForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		/// <summary>
		/// Tab indexes run from the group box at 0 down through the rows, with Ok and Cancel last
		/// at 23 and 24.
		/// </summary>
		private void InitializeComponent()
		{
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbSnmpTrapHost_LABEL = new System.Windows.Forms.Label();
			this.tbSnmpTrapHost = new System.Windows.Forms.TextBox();
			this.tbSnmpTrapPort_LABEL = new System.Windows.Forms.Label();
			this.tbSnmpTrapPort = new System.Windows.Forms.TextBox();
			this.cbSnmpProtocolVersion_LABEL = new System.Windows.Forms.Label();
			this.cbSnmpProtocolVersion = new System.Windows.Forms.ComboBox();
			this.tbCommunityName_LABEL = new System.Windows.Forms.Label();
			this.tbCommunityName = new System.Windows.Forms.TextBox();
			this.tbTrapOid_LABEL = new System.Windows.Forms.Label();
			this.tbTrapOid = new System.Windows.Forms.TextBox();
			this.tbGtc_LABEL = new System.Windows.Forms.Label();
			this.tbGtc = new System.Windows.Forms.TextBox();
			this.tbStc_LABEL = new System.Windows.Forms.Label();
			this.tbStc = new System.Windows.Forms.TextBox();
			this.chbSendSms1 = new System.Windows.Forms.CheckBox();
			this.tbSenderOid = new System.Windows.Forms.TextBox();
			this.chbSendSms2 = new System.Windows.Forms.CheckBox();
			this.tbDataOid = new System.Windows.Forms.TextBox();
			this.chbSendSms3 = new System.Windows.Forms.CheckBox();
			this.tbOtherOid = new System.Windows.Forms.TextBox();
			this.tbOtherText_LABEL = new System.Windows.Forms.Label();
			this.tbOtherText = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(534, 433);
			this.bCancel.Margin = new System.Windows.Forms.Padding(4);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(99, 34);
			this.bCancel.TabIndex = 24;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(427, 433);
			this.bOk.Margin = new System.Windows.Forms.Padding(4);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(99, 34);
			this.bOk.TabIndex = 23;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbSnmpTrapHost_LABEL);
			this.groupBox1.Controls.Add(this.tbSnmpTrapHost);
			this.groupBox1.Controls.Add(this.tbSnmpTrapPort_LABEL);
			this.groupBox1.Controls.Add(this.tbSnmpTrapPort);
			this.groupBox1.Controls.Add(this.cbSnmpProtocolVersion_LABEL);
			this.groupBox1.Controls.Add(this.cbSnmpProtocolVersion);
			this.groupBox1.Controls.Add(this.tbCommunityName_LABEL);
			this.groupBox1.Controls.Add(this.tbCommunityName);
			this.groupBox1.Controls.Add(this.tbTrapOid_LABEL);
			this.groupBox1.Controls.Add(this.tbTrapOid);
			this.groupBox1.Controls.Add(this.tbGtc_LABEL);
			this.groupBox1.Controls.Add(this.tbGtc);
			this.groupBox1.Controls.Add(this.tbStc_LABEL);
			this.groupBox1.Controls.Add(this.tbStc);
			this.groupBox1.Controls.Add(this.chbSendSms1);
			this.groupBox1.Controls.Add(this.tbSenderOid);
			this.groupBox1.Controls.Add(this.chbSendSms2);
			this.groupBox1.Controls.Add(this.tbDataOid);
			this.groupBox1.Controls.Add(this.chbSendSms3);
			this.groupBox1.Controls.Add(this.tbOtherOid);
			this.groupBox1.Controls.Add(this.tbOtherText_LABEL);
			this.groupBox1.Controls.Add(this.tbOtherText);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(620, 412);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "SMS to SNMP trap settings";
			// 
			// tbSnmpTrapHost_LABEL
			// 
			this.tbSnmpTrapHost_LABEL.AutoSize = true;
			this.tbSnmpTrapHost_LABEL.Location = new System.Drawing.Point(8, 33);
			this.tbSnmpTrapHost_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbSnmpTrapHost_LABEL.Name = "tbSnmpTrapHost_LABEL";
			this.tbSnmpTrapHost_LABEL.TabIndex = 1;
			this.tbSnmpTrapHost_LABEL.Text = "SNMP trap receiver host:";
			// 
			// tbSnmpTrapHost
			// 
			this.tbSnmpTrapHost.Location = new System.Drawing.Point(230, 30);
			this.tbSnmpTrapHost.Margin = new System.Windows.Forms.Padding(4);
			this.tbSnmpTrapHost.Name = "tbSnmpTrapHost";
			this.tbSnmpTrapHost.Size = new System.Drawing.Size(143, 22);
			this.tbSnmpTrapHost.TabIndex = 2;
			this.tbSnmpTrapHost.Text = "127.0.0.1";
			// 
			// tbSnmpTrapPort_LABEL
			// 
			this.tbSnmpTrapPort_LABEL.AutoSize = true;
			this.tbSnmpTrapPort_LABEL.Location = new System.Drawing.Point(8, 67);
			this.tbSnmpTrapPort_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbSnmpTrapPort_LABEL.Name = "tbSnmpTrapPort_LABEL";
			this.tbSnmpTrapPort_LABEL.TabIndex = 3;
			this.tbSnmpTrapPort_LABEL.Text = "SNMP trap receiver port (UDP):";
			// 
			// tbSnmpTrapPort
			// 
			this.tbSnmpTrapPort.Location = new System.Drawing.Point(230, 64);
			this.tbSnmpTrapPort.Margin = new System.Windows.Forms.Padding(4);
			this.tbSnmpTrapPort.Name = "tbSnmpTrapPort";
			this.tbSnmpTrapPort.Size = new System.Drawing.Size(79, 22);
			this.tbSnmpTrapPort.TabIndex = 4;
			this.tbSnmpTrapPort.Text = "162";
			// 
			// cbSnmpProtocolVersion_LABEL
			// 
			this.cbSnmpProtocolVersion_LABEL.AutoSize = true;
			this.cbSnmpProtocolVersion_LABEL.Location = new System.Drawing.Point(8, 101);
			this.cbSnmpProtocolVersion_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.cbSnmpProtocolVersion_LABEL.Name = "cbSnmpProtocolVersion_LABEL";
			this.cbSnmpProtocolVersion_LABEL.TabIndex = 5;
			this.cbSnmpProtocolVersion_LABEL.Text = "SNMP protocol version:";
			// 
			// cbSnmpProtocolVersion
			// 
			this.cbSnmpProtocolVersion.FormattingEnabled = true;
			this.cbSnmpProtocolVersion.Items.AddRange(new object[] {"v1", "v2c"});
			this.cbSnmpProtocolVersion.Location = new System.Drawing.Point(230, 98);
			this.cbSnmpProtocolVersion.Margin = new System.Windows.Forms.Padding(4);
			this.cbSnmpProtocolVersion.Name = "cbSnmpProtocolVersion";
			this.cbSnmpProtocolVersion.Size = new System.Drawing.Size(79, 22);
			this.cbSnmpProtocolVersion.TabIndex = 6;
			this.cbSnmpProtocolVersion.Text = "v1";
			// 
			// tbCommunityName_LABEL
			// 
			this.tbCommunityName_LABEL.AutoSize = true;
			this.tbCommunityName_LABEL.Location = new System.Drawing.Point(8, 135);
			this.tbCommunityName_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbCommunityName_LABEL.Name = "tbCommunityName_LABEL";
			this.tbCommunityName_LABEL.TabIndex = 7;
			this.tbCommunityName_LABEL.Text = "Community name:";
			// 
			// tbCommunityName
			// 
			this.tbCommunityName.Location = new System.Drawing.Point(230, 132);
			this.tbCommunityName.Margin = new System.Windows.Forms.Padding(4);
			this.tbCommunityName.Name = "tbCommunityName";
			this.tbCommunityName.Size = new System.Drawing.Size(143, 22);
			this.tbCommunityName.TabIndex = 8;
			this.tbCommunityName.Text = "public";
			// 
			// tbTrapOid_LABEL
			// 
			this.tbTrapOid_LABEL.AutoSize = true;
			this.tbTrapOid_LABEL.Location = new System.Drawing.Point(8, 169);
			this.tbTrapOid_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbTrapOid_LABEL.Name = "tbTrapOid_LABEL";
			this.tbTrapOid_LABEL.TabIndex = 9;
			this.tbTrapOid_LABEL.Text = "Enterprise OID:";
			// 
			// tbTrapOid
			// 
			this.tbTrapOid.Location = new System.Drawing.Point(230, 166);
			this.tbTrapOid.Margin = new System.Windows.Forms.Padding(4);
			this.tbTrapOid.Name = "tbTrapOid";
			this.tbTrapOid.Size = new System.Drawing.Size(200, 22);
			this.tbTrapOid.TabIndex = 10;
			this.tbTrapOid.Text = "1.3.6.1.4.1.33355";
			// 
			// tbGtc_LABEL
			// 
			this.tbGtc_LABEL.AutoSize = true;
			this.tbGtc_LABEL.Location = new System.Drawing.Point(8, 203);
			this.tbGtc_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbGtc_LABEL.Name = "tbGtc_LABEL";
			this.tbGtc_LABEL.TabIndex = 11;
			this.tbGtc_LABEL.Text = "Generic trap code:";
			// 
			// tbGtc
			// 
			this.tbGtc.Location = new System.Drawing.Point(230, 200);
			this.tbGtc.Margin = new System.Windows.Forms.Padding(4);
			this.tbGtc.Name = "tbGtc";
			this.tbGtc.Size = new System.Drawing.Size(79, 22);
			this.tbGtc.TabIndex = 12;
			this.tbGtc.Text = "0";
			// 
			// tbStc_LABEL
			// 
			this.tbStc_LABEL.AutoSize = true;
			this.tbStc_LABEL.Location = new System.Drawing.Point(8, 237);
			this.tbStc_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbStc_LABEL.Name = "tbStc_LABEL";
			this.tbStc_LABEL.TabIndex = 13;
			this.tbStc_LABEL.Text = "Specific trap code:";
			// 
			// tbStc
			// 
			this.tbStc.Location = new System.Drawing.Point(230, 234);
			this.tbStc.Margin = new System.Windows.Forms.Padding(4);
			this.tbStc.Name = "tbStc";
			this.tbStc.Size = new System.Drawing.Size(79, 22);
			this.tbStc.TabIndex = 14;
			this.tbStc.Text = "0";
			// 
			// chbSendSms1
			// 
			this.chbSendSms1.AutoSize = true;
			this.chbSendSms1.Location = new System.Drawing.Point(8, 268);
			this.chbSendSms1.Margin = new System.Windows.Forms.Padding(4);
			this.chbSendSms1.Name = "chbSendSms1";
			this.chbSendSms1.Size = new System.Drawing.Size(210, 24);
			this.chbSendSms1.TabIndex = 15;
			this.chbSendSms1.Text = "Send the sender as OID";
			this.chbSendSms1.UseVisualStyleBackColor = true;
			// 
			// tbSenderOid
			// 
			this.tbSenderOid.Location = new System.Drawing.Point(230, 268);
			this.tbSenderOid.Margin = new System.Windows.Forms.Padding(4);
			this.tbSenderOid.Name = "tbSenderOid";
			this.tbSenderOid.Size = new System.Drawing.Size(200, 22);
			this.tbSenderOid.TabIndex = 16;
			this.tbSenderOid.Text = "";
			// 
			// chbSendSms2
			// 
			this.chbSendSms2.AutoSize = true;
			this.chbSendSms2.Location = new System.Drawing.Point(8, 302);
			this.chbSendSms2.Margin = new System.Windows.Forms.Padding(4);
			this.chbSendSms2.Name = "chbSendSms2";
			this.chbSendSms2.Size = new System.Drawing.Size(210, 24);
			this.chbSendSms2.TabIndex = 17;
			this.chbSendSms2.Text = "Send the text as OID";
			this.chbSendSms2.UseVisualStyleBackColor = true;
			// 
			// tbDataOid
			// 
			this.tbDataOid.Location = new System.Drawing.Point(230, 302);
			this.tbDataOid.Margin = new System.Windows.Forms.Padding(4);
			this.tbDataOid.Name = "tbDataOid";
			this.tbDataOid.Size = new System.Drawing.Size(200, 22);
			this.tbDataOid.TabIndex = 18;
			this.tbDataOid.Text = "";
			// 
			// chbSendSms3
			// 
			this.chbSendSms3.AutoSize = true;
			this.chbSendSms3.Location = new System.Drawing.Point(8, 336);
			this.chbSendSms3.Margin = new System.Windows.Forms.Padding(4);
			this.chbSendSms3.Name = "chbSendSms3";
			this.chbSendSms3.Size = new System.Drawing.Size(210, 24);
			this.chbSendSms3.TabIndex = 19;
			this.chbSendSms3.Text = "Send other text as OID";
			this.chbSendSms3.UseVisualStyleBackColor = true;
			// 
			// tbOtherOid
			// 
			this.tbOtherOid.Location = new System.Drawing.Point(230, 336);
			this.tbOtherOid.Margin = new System.Windows.Forms.Padding(4);
			this.tbOtherOid.Name = "tbOtherOid";
			this.tbOtherOid.Size = new System.Drawing.Size(200, 22);
			this.tbOtherOid.TabIndex = 20;
			this.tbOtherOid.Text = "";
			// 
			// tbOtherText_LABEL
			// 
			this.tbOtherText_LABEL.AutoSize = true;
			this.tbOtherText_LABEL.Location = new System.Drawing.Point(8, 373);
			this.tbOtherText_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbOtherText_LABEL.Name = "tbOtherText_LABEL";
			this.tbOtherText_LABEL.TabIndex = 21;
			this.tbOtherText_LABEL.Text = "Other text:";
			// 
			// tbOtherText
			// 
			this.tbOtherText.Location = new System.Drawing.Point(230, 370);
			this.tbOtherText.Margin = new System.Windows.Forms.Padding(4);
			this.tbOtherText.Name = "tbOtherText";
			this.tbOtherText.Size = new System.Drawing.Size(300, 22);
			this.tbOtherText.TabIndex = 22;
			this.tbOtherText.Text = "";
			// 
			// ConfigForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(646, 475);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOk);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ConfigForm";
			this.Text = "ConfigForm";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		public ConfigForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label tbSnmpTrapHost_LABEL;
		private System.Windows.Forms.TextBox tbSnmpTrapHost;
		private System.Windows.Forms.Label tbSnmpTrapPort_LABEL;
		private System.Windows.Forms.TextBox tbSnmpTrapPort;
		private System.Windows.Forms.Label cbSnmpProtocolVersion_LABEL;
		private System.Windows.Forms.ComboBox cbSnmpProtocolVersion;
		private System.Windows.Forms.Label tbCommunityName_LABEL;
		private System.Windows.Forms.TextBox tbCommunityName;
		private System.Windows.Forms.Label tbTrapOid_LABEL;
		private System.Windows.Forms.TextBox tbTrapOid;
		private System.Windows.Forms.Label tbGtc_LABEL;
		private System.Windows.Forms.TextBox tbGtc;
		private System.Windows.Forms.Label tbStc_LABEL;
		private System.Windows.Forms.TextBox tbStc;
		/// <summary>
		/// Only the third check box has a separate text field, tbOtherText; the first two rows have
		/// just an OID box each.
		/// </summary>
		private System.Windows.Forms.CheckBox chbSendSms1;
		private System.Windows.Forms.TextBox tbSenderOid;
		private System.Windows.Forms.CheckBox chbSendSms2;
		private System.Windows.Forms.TextBox tbDataOid;
		private System.Windows.Forms.CheckBox chbSendSms3;
		private System.Windows.Forms.TextBox tbOtherOid;
		private System.Windows.Forms.Label tbOtherText_LABEL;
		private System.Windows.Forms.TextBox tbOtherText;
	}
}
