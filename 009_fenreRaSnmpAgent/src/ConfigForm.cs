/*
 * Lays out a fixed-size settings dialog: a group box holds a UDP port text box that starts at
 * "161" and a community name box that starts at "public". Below it sit Ok and Cancel buttons, and
 * only Ok carries DialogResult.OK.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace fenreRaSnmpAgent
{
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
		private void InitializeComponent()
		{
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbCommunityName = new System.Windows.Forms.TextBox();
			this.tbCommunityName_LABEL = new System.Windows.Forms.Label();
			this.tbSnmpAgentPort = new System.Windows.Forms.TextBox();
			this.tbSnmpAgentPort_LABEL = new System.Windows.Forms.Label();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(294, 138);
			this.bCancel.Margin = new System.Windows.Forms.Padding(4);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(99, 34);
			this.bCancel.TabIndex = 7;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(187, 138);
			this.bOk.Margin = new System.Windows.Forms.Padding(4);
			this.bOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(99, 34);
			this.bOk.TabIndex = 6;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbCommunityName);
			this.groupBox1.Controls.Add(this.tbCommunityName_LABEL);
			this.groupBox1.Controls.Add(this.tbSnmpAgentPort);
			this.groupBox1.Controls.Add(this.tbSnmpAgentPort_LABEL);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(380, 117);
			this.groupBox1.TabIndex = 8;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "SNMP Agent configuration";
			// 
			// tbCommunityName
			// 
			this.tbCommunityName.Location = new System.Drawing.Point(201, 64);
			this.tbCommunityName.Margin = new System.Windows.Forms.Padding(4);
			this.tbCommunityName.Name = "tbCommunityName";
			this.tbCommunityName.Size = new System.Drawing.Size(143, 22);
			this.tbCommunityName.TabIndex = 5;
			this.tbCommunityName.Text = "public";
			// 
			// tbCommunityName_LABEL
			// 
			this.tbCommunityName_LABEL.AutoSize = true;
			this.tbCommunityName_LABEL.Location = new System.Drawing.Point(8, 64);
			this.tbCommunityName_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbCommunityName_LABEL.Name = "tbCommunityName_LABEL";
			this.tbCommunityName_LABEL.Size = new System.Drawing.Size(114, 16);
			this.tbCommunityName_LABEL.TabIndex = 11;
			this.tbCommunityName_LABEL.Text = "Community name:";
			// 
			// tbSnmpAgentPort
			// 
			this.tbSnmpAgentPort.Location = new System.Drawing.Point(201, 30);
			this.tbSnmpAgentPort.Margin = new System.Windows.Forms.Padding(4);
			this.tbSnmpAgentPort.Name = "tbSnmpAgentPort";
			this.tbSnmpAgentPort.Size = new System.Drawing.Size(79, 22);
			this.tbSnmpAgentPort.TabIndex = 1;
			this.tbSnmpAgentPort.Text = "161";
			// 
			// tbSnmpAgentPort_LABEL
			// 
			this.tbSnmpAgentPort_LABEL.AutoSize = true;
			this.tbSnmpAgentPort_LABEL.Location = new System.Drawing.Point(8, 30);
			this.tbSnmpAgentPort_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbSnmpAgentPort_LABEL.Name = "tbSnmpAgentPort_LABEL";
			this.tbSnmpAgentPort_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbSnmpAgentPort_LABEL.TabIndex = 6;
			this.tbSnmpAgentPort_LABEL.Text = "SNMP listening port (UDP):";
			// 
			// ConfigForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(406, 180);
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
        /// <summary>
        /// These control names match the keys that Main reads and writes for the community and port
        /// settings.
        /// </summary>
        private System.Windows.Forms.TextBox tbCommunityName;
        private System.Windows.Forms.Label tbCommunityName_LABEL;
        private System.Windows.Forms.TextBox tbSnmpAgentPort;
        private System.Windows.Forms.Label tbSnmpAgentPort_LABEL;
	}
}
