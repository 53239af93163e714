/*
 * Lays out a fixed-size dialog of SNMP trap and SMS alert settings inside one group box, with Ok
 * and Cancel below it. The constructor builds every control through InitializeComponent, and each
 * control's starting text is its default, such as port 162, community "public" and host 127.0.0.1.
 * Two SMS rows pair a check box and an operator list with value boxes.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace fenreRaSnmpTrap
{
	/// <summary>
	/// SNMP trap settings form. Its control names are the keys Main reads in SetConfigData
	/// and writes in GetConfigData; its default texts match Main's field defaults where Main has one.
	/// </summary>
	public class ConfigForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Releases the component container only on an explicit Dispose, not from a finalizer,
		/// before the base form disposes its controls.
		/// </summary>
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
		/// Layout is suspended while all controls are created and placed, then resumed once, so the
		/// form does not re-layout after each addition.
		/// </summary>
		private void InitializeComponent()
		{
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbSnmpAgentPort_LABEL = new System.Windows.Forms.Label();
			this.tbSnmpAgentPort = new System.Windows.Forms.TextBox();
			this.tbCommunityName_LABEL = new System.Windows.Forms.Label();
			this.tbCommunityName = new System.Windows.Forms.TextBox();
			this.tbAgentHost_LABEL = new System.Windows.Forms.Label();
			this.tbAgentHost = new System.Windows.Forms.TextBox();
			this.tbGtc_LABEL = new System.Windows.Forms.Label();
			this.tbGtc = new System.Windows.Forms.TextBox();
			this.tbStc_LABEL = new System.Windows.Forms.Label();
			this.tbStc = new System.Windows.Forms.TextBox();
			this.tbOid_LABEL = new System.Windows.Forms.Label();
			this.tbOid = new System.Windows.Forms.TextBox();
			this.tbKey_LABEL = new System.Windows.Forms.Label();
			this.tbKey = new System.Windows.Forms.TextBox();
			this.tbSmsAlertText_LABEL = new System.Windows.Forms.Label();
			this.tbSmsAlertText = new System.Windows.Forms.TextBox();
			this.tbTelephoneNumbers_LABEL = new System.Windows.Forms.Label();
			this.tbTelephoneNumbers = new System.Windows.Forms.TextBox();
			this.chbSendSms1 = new System.Windows.Forms.CheckBox();
			this.cbSmsOption1 = new System.Windows.Forms.ComboBox();
			this.tbSms1Value = new System.Windows.Forms.TextBox();
			this.chbSendSms2 = new System.Windows.Forms.CheckBox();
			this.cbSmsOption2 = new System.Windows.Forms.ComboBox();
			this.tbSms2Value1 = new System.Windows.Forms.TextBox();
			this.tbSms2Value2 = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(534, 433);
			this.bCancel.Margin = new System.Windows.Forms.Padding(4);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(99, 34);
			this.bCancel.TabIndex = 27;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(427, 433);
			this.bOk.Margin = new System.Windows.Forms.Padding(4);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(99, 34);
			this.bOk.TabIndex = 26;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbSnmpAgentPort_LABEL);
			this.groupBox1.Controls.Add(this.tbSnmpAgentPort);
			this.groupBox1.Controls.Add(this.tbCommunityName_LABEL);
			this.groupBox1.Controls.Add(this.tbCommunityName);
			this.groupBox1.Controls.Add(this.tbAgentHost_LABEL);
			this.groupBox1.Controls.Add(this.tbAgentHost);
			this.groupBox1.Controls.Add(this.tbGtc_LABEL);
			this.groupBox1.Controls.Add(this.tbGtc);
			this.groupBox1.Controls.Add(this.tbStc_LABEL);
			this.groupBox1.Controls.Add(this.tbStc);
			this.groupBox1.Controls.Add(this.tbOid_LABEL);
			this.groupBox1.Controls.Add(this.tbOid);
			this.groupBox1.Controls.Add(this.tbKey_LABEL);
			this.groupBox1.Controls.Add(this.tbKey);
			this.groupBox1.Controls.Add(this.tbSmsAlertText_LABEL);
			this.groupBox1.Controls.Add(this.tbSmsAlertText);
			this.groupBox1.Controls.Add(this.tbTelephoneNumbers_LABEL);
			this.groupBox1.Controls.Add(this.tbTelephoneNumbers);
			this.groupBox1.Controls.Add(this.chbSendSms1);
			this.groupBox1.Controls.Add(this.cbSmsOption1);
			this.groupBox1.Controls.Add(this.tbSms1Value);
			this.groupBox1.Controls.Add(this.chbSendSms2);
			this.groupBox1.Controls.Add(this.cbSmsOption2);
			this.groupBox1.Controls.Add(this.tbSms2Value1);
			this.groupBox1.Controls.Add(this.tbSms2Value2);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(620, 412);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "SNMP trap settings";
			// 
			// tbSnmpAgentPort_LABEL
			// 
			this.tbSnmpAgentPort_LABEL.AutoSize = true;
			this.tbSnmpAgentPort_LABEL.Location = new System.Drawing.Point(8, 33);
			this.tbSnmpAgentPort_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbSnmpAgentPort_LABEL.Name = "tbSnmpAgentPort_LABEL";
			this.tbSnmpAgentPort_LABEL.TabIndex = 1;
			this.tbSnmpAgentPort_LABEL.Text = "SNMP trap listening port (UDP):";
			// 
			// tbSnmpAgentPort
			// 
			this.tbSnmpAgentPort.Location = new System.Drawing.Point(230, 30);
			this.tbSnmpAgentPort.Margin = new System.Windows.Forms.Padding(4);
			this.tbSnmpAgentPort.Name = "tbSnmpAgentPort";
			this.tbSnmpAgentPort.Size = new System.Drawing.Size(79, 22);
			this.tbSnmpAgentPort.TabIndex = 2;
			this.tbSnmpAgentPort.Text = "162";
			// 
			// tbCommunityName_LABEL
			// 
			this.tbCommunityName_LABEL.AutoSize = true;
			this.tbCommunityName_LABEL.Location = new System.Drawing.Point(8, 67);
			this.tbCommunityName_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbCommunityName_LABEL.Name = "tbCommunityName_LABEL";
			this.tbCommunityName_LABEL.TabIndex = 3;
			this.tbCommunityName_LABEL.Text = "Community name:";
			// 
			// tbCommunityName
			// 
			this.tbCommunityName.Location = new System.Drawing.Point(230, 64);
			this.tbCommunityName.Margin = new System.Windows.Forms.Padding(4);
			this.tbCommunityName.Name = "tbCommunityName";
			this.tbCommunityName.Size = new System.Drawing.Size(143, 22);
			this.tbCommunityName.TabIndex = 4;
			this.tbCommunityName.Text = "public";
			// 
			// tbAgentHost_LABEL
			// 
			this.tbAgentHost_LABEL.AutoSize = true;
			this.tbAgentHost_LABEL.Location = new System.Drawing.Point(8, 101);
			this.tbAgentHost_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbAgentHost_LABEL.Name = "tbAgentHost_LABEL";
			this.tbAgentHost_LABEL.TabIndex = 5;
			this.tbAgentHost_LABEL.Text = "Agent host:";
			// 
			// tbAgentHost
			// 
			this.tbAgentHost.Location = new System.Drawing.Point(230, 98);
			this.tbAgentHost.Margin = new System.Windows.Forms.Padding(4);
			this.tbAgentHost.Name = "tbAgentHost";
			this.tbAgentHost.Size = new System.Drawing.Size(143, 22);
			this.tbAgentHost.TabIndex = 6;
			this.tbAgentHost.Text = "127.0.0.1";
			// 
			// tbGtc_LABEL
			// 
			this.tbGtc_LABEL.AutoSize = true;
			this.tbGtc_LABEL.Location = new System.Drawing.Point(8, 135);
			this.tbGtc_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbGtc_LABEL.Name = "tbGtc_LABEL";
			this.tbGtc_LABEL.TabIndex = 7;
			this.tbGtc_LABEL.Text = "Generic trap code:";
			// 
			// tbGtc
			// 
			this.tbGtc.Location = new System.Drawing.Point(230, 132);
			this.tbGtc.Margin = new System.Windows.Forms.Padding(4);
			this.tbGtc.Name = "tbGtc";
			this.tbGtc.Size = new System.Drawing.Size(79, 22);
			this.tbGtc.TabIndex = 8;
			this.tbGtc.Text = "0";
			// 
			// tbStc_LABEL
			// 
			this.tbStc_LABEL.AutoSize = true;
			this.tbStc_LABEL.Location = new System.Drawing.Point(8, 169);
			this.tbStc_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbStc_LABEL.Name = "tbStc_LABEL";
			this.tbStc_LABEL.TabIndex = 9;
			this.tbStc_LABEL.Text = "Specific trap code:";
			// 
			// tbStc
			// 
			this.tbStc.Location = new System.Drawing.Point(230, 166);
			this.tbStc.Margin = new System.Windows.Forms.Padding(4);
			this.tbStc.Name = "tbStc";
			this.tbStc.Size = new System.Drawing.Size(79, 22);
			this.tbStc.TabIndex = 10;
			this.tbStc.Text = "0";
			// 
			// tbOid_LABEL
			// 
			this.tbOid_LABEL.AutoSize = true;
			this.tbOid_LABEL.Location = new System.Drawing.Point(8, 203);
			this.tbOid_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbOid_LABEL.Name = "tbOid_LABEL";
			this.tbOid_LABEL.TabIndex = 11;
			this.tbOid_LABEL.Text = "Enterprise OID:";
			// 
			// tbOid
			// 
			this.tbOid.Location = new System.Drawing.Point(230, 200);
			this.tbOid.Margin = new System.Windows.Forms.Padding(4);
			this.tbOid.Name = "tbOid";
			this.tbOid.Size = new System.Drawing.Size(200, 22);
			this.tbOid.TabIndex = 12;
			this.tbOid.Text = "1.3.6.1.2.1.1.5.0";
			// 
			// tbKey_LABEL
			// 
			this.tbKey_LABEL.AutoSize = true;
			this.tbKey_LABEL.Location = new System.Drawing.Point(8, 237);
			this.tbKey_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbKey_LABEL.Name = "tbKey_LABEL";
			this.tbKey_LABEL.TabIndex = 13;
			this.tbKey_LABEL.Text = "Variable OID (key):";
			// 
			// tbKey
			// 
			this.tbKey.Location = new System.Drawing.Point(230, 234);
			this.tbKey.Margin = new System.Windows.Forms.Padding(4);
			this.tbKey.Name = "tbKey";
			this.tbKey.Size = new System.Drawing.Size(200, 22);
			this.tbKey.TabIndex = 14;
			this.tbKey.Text = "";
			// 
			// tbSmsAlertText_LABEL
			// 
			this.tbSmsAlertText_LABEL.AutoSize = true;
			this.tbSmsAlertText_LABEL.Location = new System.Drawing.Point(8, 271);
			this.tbSmsAlertText_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbSmsAlertText_LABEL.Name = "tbSmsAlertText_LABEL";
			this.tbSmsAlertText_LABEL.TabIndex = 15;
			this.tbSmsAlertText_LABEL.Text = "SMS alert text:";
			// 
			// tbSmsAlertText
			// 
			this.tbSmsAlertText.Location = new System.Drawing.Point(230, 268);
			this.tbSmsAlertText.Margin = new System.Windows.Forms.Padding(4);
			this.tbSmsAlertText.Name = "tbSmsAlertText";
			this.tbSmsAlertText.Size = new System.Drawing.Size(300, 22);
			this.tbSmsAlertText.TabIndex = 16;
			this.tbSmsAlertText.Text = "SNMP trap from $HOST: $GTC/$STC";
			// 
			// tbTelephoneNumbers_LABEL
			// 
			this.tbTelephoneNumbers_LABEL.AutoSize = true;
			this.tbTelephoneNumbers_LABEL.Location = new System.Drawing.Point(8, 305);
			this.tbTelephoneNumbers_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbTelephoneNumbers_LABEL.Name = "tbTelephoneNumbers_LABEL";
			this.tbTelephoneNumbers_LABEL.TabIndex = 17;
			this.tbTelephoneNumbers_LABEL.Text = "Telephone numbers:";
			// 
			// tbTelephoneNumbers
			// 
			this.tbTelephoneNumbers.Location = new System.Drawing.Point(230, 302);
			this.tbTelephoneNumbers.Margin = new System.Windows.Forms.Padding(4);
			this.tbTelephoneNumbers.Name = "tbTelephoneNumbers";
			this.tbTelephoneNumbers.Size = new System.Drawing.Size(200, 22);
			this.tbTelephoneNumbers.TabIndex = 18;
			this.tbTelephoneNumbers.Text = "";
			// 
			// chbSendSms1
			// 
			this.chbSendSms1.AutoSize = true;
			this.chbSendSms1.Location = new System.Drawing.Point(8, 336);
			this.chbSendSms1.Margin = new System.Windows.Forms.Padding(4);
			this.chbSendSms1.Name = "chbSendSms1";
			this.chbSendSms1.Size = new System.Drawing.Size(210, 24);
			this.chbSendSms1.TabIndex = 19;
			this.chbSendSms1.Text = "Send SMS if value";
			this.chbSendSms1.UseVisualStyleBackColor = true;
			// 
			// cbSmsOption1
			// 
			this.cbSmsOption1.FormattingEnabled = true;
			this.cbSmsOption1.Items.AddRange(new object[] {"=", "<", ">", "<=", ">=", "<>", "matching", "not matching"});
			this.cbSmsOption1.Location = new System.Drawing.Point(230, 336);
			this.cbSmsOption1.Margin = new System.Windows.Forms.Padding(4);
			this.cbSmsOption1.Name = "cbSmsOption1";
			this.cbSmsOption1.Size = new System.Drawing.Size(100, 22);
			this.cbSmsOption1.TabIndex = 20;
			this.cbSmsOption1.Text = "=";
			// 
			// tbSms1Value
			// 
			this.tbSms1Value.Location = new System.Drawing.Point(338, 336);
			this.tbSms1Value.Margin = new System.Windows.Forms.Padding(4);
			this.tbSms1Value.Name = "tbSms1Value";
			this.tbSms1Value.Size = new System.Drawing.Size(100, 22);
			this.tbSms1Value.TabIndex = 21;
			this.tbSms1Value.Text = "";
			// 
			// chbSendSms2
			// 
			this.chbSendSms2.AutoSize = true;
			this.chbSendSms2.Location = new System.Drawing.Point(8, 370);
			this.chbSendSms2.Margin = new System.Windows.Forms.Padding(4);
			this.chbSendSms2.Name = "chbSendSms2";
			this.chbSendSms2.Size = new System.Drawing.Size(210, 24);
			this.chbSendSms2.TabIndex = 22;
			this.chbSendSms2.Text = "Send SMS if value";
			this.chbSendSms2.UseVisualStyleBackColor = true;
			// 
			// cbSmsOption2
			// 
			this.cbSmsOption2.FormattingEnabled = true;
			this.cbSmsOption2.Items.AddRange(new object[] {"between", "not between"});
			this.cbSmsOption2.Location = new System.Drawing.Point(230, 370);
			this.cbSmsOption2.Margin = new System.Windows.Forms.Padding(4);
			this.cbSmsOption2.Name = "cbSmsOption2";
			this.cbSmsOption2.Size = new System.Drawing.Size(100, 22);
			this.cbSmsOption2.TabIndex = 23;
			this.cbSmsOption2.Text = "between";
			// 
			// tbSms2Value1
			// 
			this.tbSms2Value1.Location = new System.Drawing.Point(338, 370);
			this.tbSms2Value1.Margin = new System.Windows.Forms.Padding(4);
			this.tbSms2Value1.Name = "tbSms2Value1";
			this.tbSms2Value1.Size = new System.Drawing.Size(60, 22);
			this.tbSms2Value1.TabIndex = 24;
			this.tbSms2Value1.Text = "";
			// 
			// tbSms2Value2
			// 
			this.tbSms2Value2.Location = new System.Drawing.Point(406, 370);
			this.tbSms2Value2.Margin = new System.Windows.Forms.Padding(4);
			this.tbSms2Value2.Name = "tbSms2Value2";
			this.tbSms2Value2.Size = new System.Drawing.Size(60, 22);
			this.tbSms2Value2.TabIndex = 25;
			this.tbSms2Value2.Text = "";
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
		private System.Windows.Forms.Label tbSnmpAgentPort_LABEL;
		private System.Windows.Forms.TextBox tbSnmpAgentPort;
		private System.Windows.Forms.Label tbCommunityName_LABEL;
		private System.Windows.Forms.TextBox tbCommunityName;
		private System.Windows.Forms.Label tbAgentHost_LABEL;
		private System.Windows.Forms.TextBox tbAgentHost;
		private System.Windows.Forms.Label tbGtc_LABEL;
		private System.Windows.Forms.TextBox tbGtc;
		private System.Windows.Forms.Label tbStc_LABEL;
		private System.Windows.Forms.TextBox tbStc;
		private System.Windows.Forms.Label tbOid_LABEL;
		private System.Windows.Forms.TextBox tbOid;
		private System.Windows.Forms.Label tbKey_LABEL;
		private System.Windows.Forms.TextBox tbKey;
		private System.Windows.Forms.Label tbSmsAlertText_LABEL;
		private System.Windows.Forms.TextBox tbSmsAlertText;
		private System.Windows.Forms.Label tbTelephoneNumbers_LABEL;
		private System.Windows.Forms.TextBox tbTelephoneNumbers;
		private System.Windows.Forms.CheckBox chbSendSms1;
		/// <summary>
		/// Operators for the single-value SMS condition, compared against tbSms1Value.
		/// </summary>
		private System.Windows.Forms.ComboBox cbSmsOption1;
		private System.Windows.Forms.TextBox tbSms1Value;
		private System.Windows.Forms.CheckBox chbSendSms2;
		/// <summary>
		/// The second SMS row compares against two value boxes, tbSms2Value1 and tbSms2Value2.
		/// </summary>
		private System.Windows.Forms.ComboBox cbSmsOption2;
		private System.Windows.Forms.TextBox tbSms2Value1;
		private System.Windows.Forms.TextBox tbSms2Value2;
	}
}
