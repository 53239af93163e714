/*
 * Lays out the OMS settings form: a group box of eight labelled text boxes for the service, the
 * login and the sending limits, with Ok and Cancel buttons below it. The boxes start with default
 * values, the password is masked with '*', and tbMaxLength2b is read-only.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace renvoRix
{
	/// <summary>
	/// OMS settings form. Its control names are the keys Main reads in SetConfigData and writes in
	/// GetConfigData. tbMaxLength2b only shows what Main advertises for double-byte text.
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
		/// Rows are 34 pixels apart from y 30, so the eighth ends at 268 + 22 = 290, inside the
		/// 312-high group box; a new row needs the box, the buttons and ClientSize moved down. Tab
		/// order puts each label before its box, 1 to 16, then Ok and Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tbServiceAddress_LABEL = new System.Windows.Forms.Label();
			this.tbServiceAddress = new System.Windows.Forms.TextBox();
			this.tbServiceName_LABEL = new System.Windows.Forms.Label();
			this.tbServiceName = new System.Windows.Forms.TextBox();
			this.tbUsername_LABEL = new System.Windows.Forms.Label();
			this.tbUsername = new System.Windows.Forms.TextBox();
			this.tbPassword_LABEL = new System.Windows.Forms.Label();
			this.tbPassword = new System.Windows.Forms.TextBox();
			this.tbMaxRecipients_LABEL = new System.Windows.Forms.Label();
			this.tbMaxRecipients = new System.Windows.Forms.TextBox();
			this.tbMaxMessages_LABEL = new System.Windows.Forms.Label();
			this.tbMaxMessages = new System.Windows.Forms.TextBox();
			this.tbMaxLength_LABEL = new System.Windows.Forms.Label();
			this.tbMaxLength = new System.Windows.Forms.TextBox();
			this.tbMaxLength2b_LABEL = new System.Windows.Forms.Label();
			this.tbMaxLength2b = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(534, 333);
			this.bCancel.Margin = new System.Windows.Forms.Padding(4);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(99, 34);
			this.bCancel.TabIndex = 18;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(427, 333);
			this.bOk.Margin = new System.Windows.Forms.Padding(4);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(99, 34);
			this.bOk.TabIndex = 17;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.tbServiceAddress_LABEL);
			this.groupBox1.Controls.Add(this.tbServiceAddress);
			this.groupBox1.Controls.Add(this.tbServiceName_LABEL);
			this.groupBox1.Controls.Add(this.tbServiceName);
			this.groupBox1.Controls.Add(this.tbUsername_LABEL);
			this.groupBox1.Controls.Add(this.tbUsername);
			this.groupBox1.Controls.Add(this.tbPassword_LABEL);
			this.groupBox1.Controls.Add(this.tbPassword);
			this.groupBox1.Controls.Add(this.tbMaxRecipients_LABEL);
			this.groupBox1.Controls.Add(this.tbMaxRecipients);
			this.groupBox1.Controls.Add(this.tbMaxMessages_LABEL);
			this.groupBox1.Controls.Add(this.tbMaxMessages);
			this.groupBox1.Controls.Add(this.tbMaxLength_LABEL);
			this.groupBox1.Controls.Add(this.tbMaxLength);
			this.groupBox1.Controls.Add(this.tbMaxLength2b_LABEL);
			this.groupBox1.Controls.Add(this.tbMaxLength2b);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(620, 312);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Outlook Mobile Service";
			// 
			// tbServiceAddress_LABEL
			// 
			this.tbServiceAddress_LABEL.AutoSize = true;
			this.tbServiceAddress_LABEL.Location = new System.Drawing.Point(8, 30);
			this.tbServiceAddress_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbServiceAddress_LABEL.Name = "tbServiceAddress_LABEL";
			this.tbServiceAddress_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbServiceAddress_LABEL.TabIndex = 1;
			this.tbServiceAddress_LABEL.Text = "Service address:";
			// 
			// tbServiceAddress
			// 
			this.tbServiceAddress.Location = new System.Drawing.Point(201, 30);
			this.tbServiceAddress.Margin = new System.Windows.Forms.Padding(4);
			this.tbServiceAddress.Name = "tbServiceAddress";
			this.tbServiceAddress.Size = new System.Drawing.Size(300, 22);
			this.tbServiceAddress.TabIndex = 2;
			this.tbServiceAddress.Text = "https://127.0.0.1/";
			// 
			// tbServiceName_LABEL
			// 
			this.tbServiceName_LABEL.AutoSize = true;
			this.tbServiceName_LABEL.Location = new System.Drawing.Point(8, 64);
			this.tbServiceName_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbServiceName_LABEL.Name = "tbServiceName_LABEL";
			this.tbServiceName_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbServiceName_LABEL.TabIndex = 3;
			this.tbServiceName_LABEL.Text = "Service name:";
			// 
			// tbServiceName
			// 
			this.tbServiceName.Location = new System.Drawing.Point(201, 64);
			this.tbServiceName.Margin = new System.Windows.Forms.Padding(4);
			this.tbServiceName.Name = "tbServiceName";
			this.tbServiceName.Size = new System.Drawing.Size(300, 22);
			this.tbServiceName.TabIndex = 4;
			this.tbServiceName.Text = "";
			// 
			// tbUsername_LABEL
			// 
			this.tbUsername_LABEL.AutoSize = true;
			this.tbUsername_LABEL.Location = new System.Drawing.Point(8, 98);
			this.tbUsername_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbUsername_LABEL.Name = "tbUsername_LABEL";
			this.tbUsername_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbUsername_LABEL.TabIndex = 5;
			this.tbUsername_LABEL.Text = "Username:";
			// 
			// tbUsername
			// 
			this.tbUsername.Location = new System.Drawing.Point(201, 98);
			this.tbUsername.Margin = new System.Windows.Forms.Padding(4);
			this.tbUsername.Name = "tbUsername";
			this.tbUsername.Size = new System.Drawing.Size(143, 22);
			this.tbUsername.TabIndex = 6;
			this.tbUsername.Text = "omsuser";
			// 
			// tbPassword_LABEL
			// 
			this.tbPassword_LABEL.AutoSize = true;
			this.tbPassword_LABEL.Location = new System.Drawing.Point(8, 132);
			this.tbPassword_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbPassword_LABEL.Name = "tbPassword_LABEL";
			this.tbPassword_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbPassword_LABEL.TabIndex = 7;
			this.tbPassword_LABEL.Text = "Password:";
			// 
			// tbPassword
			// 
			this.tbPassword.Location = new System.Drawing.Point(201, 132);
			this.tbPassword.Margin = new System.Windows.Forms.Padding(4);
			this.tbPassword.Name = "tbPassword";
			this.tbPassword.PasswordChar = '*';
			this.tbPassword.Size = new System.Drawing.Size(143, 22);
			this.tbPassword.TabIndex = 8;
			this.tbPassword.Text = "omspass";
			// 
			// tbMaxRecipients_LABEL
			// 
			this.tbMaxRecipients_LABEL.AutoSize = true;
			this.tbMaxRecipients_LABEL.Location = new System.Drawing.Point(8, 166);
			this.tbMaxRecipients_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbMaxRecipients_LABEL.Name = "tbMaxRecipients_LABEL";
			this.tbMaxRecipients_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbMaxRecipients_LABEL.TabIndex = 9;
			this.tbMaxRecipients_LABEL.Text = "Max. recipients:";
			// 
			// tbMaxRecipients
			// 
			this.tbMaxRecipients.Location = new System.Drawing.Point(201, 166);
			this.tbMaxRecipients.Margin = new System.Windows.Forms.Padding(4);
			this.tbMaxRecipients.Name = "tbMaxRecipients";
			this.tbMaxRecipients.Size = new System.Drawing.Size(143, 22);
			this.tbMaxRecipients.TabIndex = 10;
			this.tbMaxRecipients.Text = "100";
			// 
			// tbMaxMessages_LABEL
			// 
			this.tbMaxMessages_LABEL.AutoSize = true;
			this.tbMaxMessages_LABEL.Location = new System.Drawing.Point(8, 200);
			this.tbMaxMessages_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbMaxMessages_LABEL.Name = "tbMaxMessages_LABEL";
			this.tbMaxMessages_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbMaxMessages_LABEL.TabIndex = 11;
			this.tbMaxMessages_LABEL.Text = "Max. messages:";
			// 
			// tbMaxMessages
			// 
			this.tbMaxMessages.Location = new System.Drawing.Point(201, 200);
			this.tbMaxMessages.Margin = new System.Windows.Forms.Padding(4);
			this.tbMaxMessages.Name = "tbMaxMessages";
			this.tbMaxMessages.Size = new System.Drawing.Size(143, 22);
			this.tbMaxMessages.TabIndex = 12;
			this.tbMaxMessages.Text = "20";
			// 
			// tbMaxLength_LABEL
			// 
			this.tbMaxLength_LABEL.AutoSize = true;
			this.tbMaxLength_LABEL.Location = new System.Drawing.Point(8, 234);
			this.tbMaxLength_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbMaxLength_LABEL.Name = "tbMaxLength_LABEL";
			this.tbMaxLength_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbMaxLength_LABEL.TabIndex = 13;
			this.tbMaxLength_LABEL.Text = "Max. length:";
			// 
			// tbMaxLength
			// 
			this.tbMaxLength.Location = new System.Drawing.Point(201, 234);
			this.tbMaxLength.Margin = new System.Windows.Forms.Padding(4);
			this.tbMaxLength.Name = "tbMaxLength";
			this.tbMaxLength.Size = new System.Drawing.Size(143, 22);
			this.tbMaxLength.TabIndex = 14;
			this.tbMaxLength.Text = "140";
			// 
			// tbMaxLength2b_LABEL
			// 
			this.tbMaxLength2b_LABEL.AutoSize = true;
			this.tbMaxLength2b_LABEL.Location = new System.Drawing.Point(8, 268);
			this.tbMaxLength2b_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.tbMaxLength2b_LABEL.Name = "tbMaxLength2b_LABEL";
			this.tbMaxLength2b_LABEL.Size = new System.Drawing.Size(168, 16);
			this.tbMaxLength2b_LABEL.TabIndex = 15;
			this.tbMaxLength2b_LABEL.Text = "Max. length (double-byte):";
			// 
			// tbMaxLength2b
			// 
			this.tbMaxLength2b.Location = new System.Drawing.Point(201, 268);
			this.tbMaxLength2b.Margin = new System.Windows.Forms.Padding(4);
			this.tbMaxLength2b.Name = "tbMaxLength2b";
			this.tbMaxLength2b.ReadOnly = true;
			this.tbMaxLength2b.Size = new System.Drawing.Size(143, 22);
			this.tbMaxLength2b.TabIndex = 16;
			this.tbMaxLength2b.Text = "140";
			// 
			// ConfigForm
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(646, 375);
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
		private System.Windows.Forms.Label tbServiceAddress_LABEL;
		private System.Windows.Forms.TextBox tbServiceAddress;
		private System.Windows.Forms.Label tbServiceName_LABEL;
		private System.Windows.Forms.TextBox tbServiceName;
		private System.Windows.Forms.Label tbUsername_LABEL;
		private System.Windows.Forms.TextBox tbUsername;
		private System.Windows.Forms.Label tbPassword_LABEL;
		private System.Windows.Forms.TextBox tbPassword;
		private System.Windows.Forms.Label tbMaxRecipients_LABEL;
		private System.Windows.Forms.TextBox tbMaxRecipients;
		private System.Windows.Forms.Label tbMaxMessages_LABEL;
		private System.Windows.Forms.TextBox tbMaxMessages;
		private System.Windows.Forms.Label tbMaxLength_LABEL;
		private System.Windows.Forms.TextBox tbMaxLength;
		private System.Windows.Forms.Label tbMaxLength2b_LABEL;
		private System.Windows.Forms.TextBox tbMaxLength2b;
	}
}
