/*
 * Builds a fixed-size WinForms dialog for the TDC settings: thirteen label and text box pairs
 * stacked in one group box, with Ok and Cancel buttons under it. The form only lays out its
 * controls; it neither fills nor reads their values.
 */
namespace elroDex
{
	/// <summary>
	/// Settings form for the TDC CPS connection. Each control is named after the setting key that
	/// Main.OnConfigure reads (keys match without regard to case).
	/// </summary>
	public class elroDex_ConfigForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Stays null, since InitializeComponent adds nothing to it, so Dispose only runs the base,
		/// which disposes the child controls.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label Username_LABEL;
		private System.Windows.Forms.TextBox Username;
		private System.Windows.Forms.Label Password_LABEL;
		/// <summary>
		/// Masked with asterisks so the password is not shown on screen.
		/// </summary>
		private System.Windows.Forms.TextBox Password;
		private System.Windows.Forms.Label Phonenumber_LABEL;
		private System.Windows.Forms.TextBox Phonenumber;
		private System.Windows.Forms.Label Operator_LABEL;
		private System.Windows.Forms.TextBox Operator;
		private System.Windows.Forms.Label SendSmsURL_LABEL;
		private System.Windows.Forms.TextBox SendSmsURL;
		private System.Windows.Forms.Label SendSmsUserID_LABEL;
		private System.Windows.Forms.TextBox SendSmsUserID;
		private System.Windows.Forms.Label ReceiveSmsURL_LABEL;
		private System.Windows.Forms.TextBox ReceiveSmsURL;
		private System.Windows.Forms.Label ReceiveSmsUserID_LABEL;
		private System.Windows.Forms.TextBox ReceiveSmsUserID;
		private System.Windows.Forms.Label SmsNotificationURL_LABEL;
		private System.Windows.Forms.TextBox SmsNotificationURL;
		private System.Windows.Forms.Label SmsNotificationUserID_LABEL;
		private System.Windows.Forms.TextBox SmsNotificationUserID;
		private System.Windows.Forms.Label LocalEndPoint_LABEL;
		private System.Windows.Forms.TextBox LocalEndPoint;
		private System.Windows.Forms.Label ServiceName_LABEL;
		private System.Windows.Forms.TextBox ServiceName;
		private System.Windows.Forms.Label PollingPeriod_LABEL;
		/// <summary>
		/// Free text; the form does not check that it holds a number of minutes.
		/// </summary>
		private System.Windows.Forms.TextBox PollingPeriod;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;

		public elroDex_ConfigForm()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Rows sit 28 pixels apart from y 24 to y 360, with labels at x 8 and boxes at x 185. A
		/// new row would go at y 388, so the group box (398 high) and the buttons (y 420) would
		/// have to move down. Tab indices follow row order.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.Username_LABEL = new System.Windows.Forms.Label();
			this.Username = new System.Windows.Forms.TextBox();
			this.Password_LABEL = new System.Windows.Forms.Label();
			this.Password = new System.Windows.Forms.TextBox();
			this.Phonenumber_LABEL = new System.Windows.Forms.Label();
			this.Phonenumber = new System.Windows.Forms.TextBox();
			this.Operator_LABEL = new System.Windows.Forms.Label();
			this.Operator = new System.Windows.Forms.TextBox();
			this.SendSmsURL_LABEL = new System.Windows.Forms.Label();
			this.SendSmsURL = new System.Windows.Forms.TextBox();
			this.SendSmsUserID_LABEL = new System.Windows.Forms.Label();
			this.SendSmsUserID = new System.Windows.Forms.TextBox();
			this.ReceiveSmsURL_LABEL = new System.Windows.Forms.Label();
			this.ReceiveSmsURL = new System.Windows.Forms.TextBox();
			this.ReceiveSmsUserID_LABEL = new System.Windows.Forms.Label();
			this.ReceiveSmsUserID = new System.Windows.Forms.TextBox();
			this.SmsNotificationURL_LABEL = new System.Windows.Forms.Label();
			this.SmsNotificationURL = new System.Windows.Forms.TextBox();
			this.SmsNotificationUserID_LABEL = new System.Windows.Forms.Label();
			this.SmsNotificationUserID = new System.Windows.Forms.TextBox();
			this.LocalEndPoint_LABEL = new System.Windows.Forms.Label();
			this.LocalEndPoint = new System.Windows.Forms.TextBox();
			this.ServiceName_LABEL = new System.Windows.Forms.Label();
			this.ServiceName = new System.Windows.Forms.TextBox();
			this.PollingPeriod_LABEL = new System.Windows.Forms.Label();
			this.PollingPeriod = new System.Windows.Forms.TextBox();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.Username_LABEL);
			this.groupBox1.Controls.Add(this.Username);
			this.groupBox1.Controls.Add(this.Password_LABEL);
			this.groupBox1.Controls.Add(this.Password);
			this.groupBox1.Controls.Add(this.Phonenumber_LABEL);
			this.groupBox1.Controls.Add(this.Phonenumber);
			this.groupBox1.Controls.Add(this.Operator_LABEL);
			this.groupBox1.Controls.Add(this.Operator);
			this.groupBox1.Controls.Add(this.SendSmsURL_LABEL);
			this.groupBox1.Controls.Add(this.SendSmsURL);
			this.groupBox1.Controls.Add(this.SendSmsUserID_LABEL);
			this.groupBox1.Controls.Add(this.SendSmsUserID);
			this.groupBox1.Controls.Add(this.ReceiveSmsURL_LABEL);
			this.groupBox1.Controls.Add(this.ReceiveSmsURL);
			this.groupBox1.Controls.Add(this.ReceiveSmsUserID_LABEL);
			this.groupBox1.Controls.Add(this.ReceiveSmsUserID);
			this.groupBox1.Controls.Add(this.SmsNotificationURL_LABEL);
			this.groupBox1.Controls.Add(this.SmsNotificationURL);
			this.groupBox1.Controls.Add(this.SmsNotificationUserID_LABEL);
			this.groupBox1.Controls.Add(this.SmsNotificationUserID);
			this.groupBox1.Controls.Add(this.LocalEndPoint_LABEL);
			this.groupBox1.Controls.Add(this.LocalEndPoint);
			this.groupBox1.Controls.Add(this.ServiceName_LABEL);
			this.groupBox1.Controls.Add(this.ServiceName);
			this.groupBox1.Controls.Add(this.PollingPeriod_LABEL);
			this.groupBox1.Controls.Add(this.PollingPeriod);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(450, 398);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "TDC CPS service";
			// 
			// Username_LABEL
			// 
			this.Username_LABEL.Location = new System.Drawing.Point(8, 24);
			this.Username_LABEL.Name = "Username_LABEL";
			this.Username_LABEL.Size = new System.Drawing.Size(170, 16);
			this.Username_LABEL.TabIndex = 1;
			this.Username_LABEL.Text = "Username:";
			// 
			// Username
			// 
			this.Username.Location = new System.Drawing.Point(185, 24);
			this.Username.Name = "Username";
			this.Username.Size = new System.Drawing.Size(250, 20);
			this.Username.TabIndex = 2;
			// 
			// Password_LABEL
			// 
			this.Password_LABEL.Location = new System.Drawing.Point(8, 52);
			this.Password_LABEL.Name = "Password_LABEL";
			this.Password_LABEL.Size = new System.Drawing.Size(170, 16);
			this.Password_LABEL.TabIndex = 3;
			this.Password_LABEL.Text = "Password:";
			// 
			// Password
			// 
			this.Password.Location = new System.Drawing.Point(185, 52);
			this.Password.Name = "Password";
			this.Password.PasswordChar = '*';
			this.Password.Size = new System.Drawing.Size(250, 20);
			this.Password.TabIndex = 4;
			// 
			// Phonenumber_LABEL
			// 
			this.Phonenumber_LABEL.Location = new System.Drawing.Point(8, 80);
			this.Phonenumber_LABEL.Name = "Phonenumber_LABEL";
			this.Phonenumber_LABEL.Size = new System.Drawing.Size(170, 16);
			this.Phonenumber_LABEL.TabIndex = 5;
			this.Phonenumber_LABEL.Text = "Phone number:";
			// 
			// Phonenumber
			// 
			this.Phonenumber.Location = new System.Drawing.Point(185, 80);
			this.Phonenumber.Name = "Phonenumber";
			this.Phonenumber.Size = new System.Drawing.Size(250, 20);
			this.Phonenumber.TabIndex = 6;
			// 
			// Operator_LABEL
			// 
			this.Operator_LABEL.Location = new System.Drawing.Point(8, 108);
			this.Operator_LABEL.Name = "Operator_LABEL";
			this.Operator_LABEL.Size = new System.Drawing.Size(170, 16);
			this.Operator_LABEL.TabIndex = 7;
			this.Operator_LABEL.Text = "Provider name:";
			// 
			// Operator
			// 
			this.Operator.Location = new System.Drawing.Point(185, 108);
			this.Operator.Name = "Operator";
			this.Operator.Size = new System.Drawing.Size(250, 20);
			this.Operator.TabIndex = 8;
			// 
			// SendSmsURL_LABEL
			// 
			this.SendSmsURL_LABEL.Location = new System.Drawing.Point(8, 136);
			this.SendSmsURL_LABEL.Name = "SendSmsURL_LABEL";
			this.SendSmsURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.SendSmsURL_LABEL.TabIndex = 9;
			this.SendSmsURL_LABEL.Text = "Send SMS service URL:";
			// 
			// SendSmsURL
			// 
			this.SendSmsURL.Location = new System.Drawing.Point(185, 136);
			this.SendSmsURL.Name = "SendSmsURL";
			this.SendSmsURL.Size = new System.Drawing.Size(250, 20);
			this.SendSmsURL.TabIndex = 10;
			// 
			// SendSmsUserID_LABEL
			// 
			this.SendSmsUserID_LABEL.Location = new System.Drawing.Point(8, 164);
			this.SendSmsUserID_LABEL.Name = "SendSmsUserID_LABEL";
			this.SendSmsUserID_LABEL.Size = new System.Drawing.Size(170, 16);
			this.SendSmsUserID_LABEL.TabIndex = 11;
			this.SendSmsUserID_LABEL.Text = "Send SMS user ID:";
			// 
			// SendSmsUserID
			// 
			this.SendSmsUserID.Location = new System.Drawing.Point(185, 164);
			this.SendSmsUserID.Name = "SendSmsUserID";
			this.SendSmsUserID.Size = new System.Drawing.Size(250, 20);
			this.SendSmsUserID.TabIndex = 12;
			// 
			// ReceiveSmsURL_LABEL
			// 
			this.ReceiveSmsURL_LABEL.Location = new System.Drawing.Point(8, 192);
			this.ReceiveSmsURL_LABEL.Name = "ReceiveSmsURL_LABEL";
			this.ReceiveSmsURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.ReceiveSmsURL_LABEL.TabIndex = 13;
			this.ReceiveSmsURL_LABEL.Text = "Receive SMS service URL:";
			// 
			// ReceiveSmsURL
			// 
			this.ReceiveSmsURL.Location = new System.Drawing.Point(185, 192);
			this.ReceiveSmsURL.Name = "ReceiveSmsURL";
			this.ReceiveSmsURL.Size = new System.Drawing.Size(250, 20);
			this.ReceiveSmsURL.TabIndex = 14;
			// 
			// ReceiveSmsUserID_LABEL
			// 
			this.ReceiveSmsUserID_LABEL.Location = new System.Drawing.Point(8, 220);
			this.ReceiveSmsUserID_LABEL.Name = "ReceiveSmsUserID_LABEL";
			this.ReceiveSmsUserID_LABEL.Size = new System.Drawing.Size(170, 16);
			this.ReceiveSmsUserID_LABEL.TabIndex = 15;
			this.ReceiveSmsUserID_LABEL.Text = "Receive SMS user ID:";
			// 
			// ReceiveSmsUserID
			// 
			this.ReceiveSmsUserID.Location = new System.Drawing.Point(185, 220);
			this.ReceiveSmsUserID.Name = "ReceiveSmsUserID";
			this.ReceiveSmsUserID.Size = new System.Drawing.Size(250, 20);
			this.ReceiveSmsUserID.TabIndex = 16;
			// 
			// SmsNotificationURL_LABEL
			// 
			this.SmsNotificationURL_LABEL.Location = new System.Drawing.Point(8, 248);
			this.SmsNotificationURL_LABEL.Name = "SmsNotificationURL_LABEL";
			this.SmsNotificationURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.SmsNotificationURL_LABEL.TabIndex = 17;
			this.SmsNotificationURL_LABEL.Text = "Notification manager URL:";
			// 
			// SmsNotificationURL
			// 
			this.SmsNotificationURL.Location = new System.Drawing.Point(185, 248);
			this.SmsNotificationURL.Name = "SmsNotificationURL";
			this.SmsNotificationURL.Size = new System.Drawing.Size(250, 20);
			this.SmsNotificationURL.TabIndex = 18;
			// 
			// SmsNotificationUserID_LABEL
			// 
			this.SmsNotificationUserID_LABEL.Location = new System.Drawing.Point(8, 276);
			this.SmsNotificationUserID_LABEL.Name = "SmsNotificationUserID_LABEL";
			this.SmsNotificationUserID_LABEL.Size = new System.Drawing.Size(170, 16);
			this.SmsNotificationUserID_LABEL.TabIndex = 19;
			this.SmsNotificationUserID_LABEL.Text = "Notification user ID:";
			// 
			// SmsNotificationUserID
			// 
			this.SmsNotificationUserID.Location = new System.Drawing.Point(185, 276);
			this.SmsNotificationUserID.Name = "SmsNotificationUserID";
			this.SmsNotificationUserID.Size = new System.Drawing.Size(250, 20);
			this.SmsNotificationUserID.TabIndex = 20;
			// 
			// LocalEndPoint_LABEL
			// 
			this.LocalEndPoint_LABEL.Location = new System.Drawing.Point(8, 304);
			this.LocalEndPoint_LABEL.Name = "LocalEndPoint_LABEL";
			this.LocalEndPoint_LABEL.Size = new System.Drawing.Size(170, 16);
			this.LocalEndPoint_LABEL.TabIndex = 21;
			this.LocalEndPoint_LABEL.Text = "Local end point (URL):";
			// 
			// LocalEndPoint
			// 
			this.LocalEndPoint.Location = new System.Drawing.Point(185, 304);
			this.LocalEndPoint.Name = "LocalEndPoint";
			this.LocalEndPoint.Size = new System.Drawing.Size(250, 20);
			this.LocalEndPoint.TabIndex = 22;
			// 
			// ServiceName_LABEL
			// 
			this.ServiceName_LABEL.Location = new System.Drawing.Point(8, 332);
			this.ServiceName_LABEL.Name = "ServiceName_LABEL";
			this.ServiceName_LABEL.Size = new System.Drawing.Size(170, 16);
			this.ServiceName_LABEL.TabIndex = 23;
			this.ServiceName_LABEL.Text = "Notification service name:";
			// 
			// ServiceName
			// 
			this.ServiceName.Location = new System.Drawing.Point(185, 332);
			this.ServiceName.Name = "ServiceName";
			this.ServiceName.Size = new System.Drawing.Size(250, 20);
			this.ServiceName.TabIndex = 24;
			// 
			// PollingPeriod_LABEL
			// 
			this.PollingPeriod_LABEL.Location = new System.Drawing.Point(8, 360);
			this.PollingPeriod_LABEL.Name = "PollingPeriod_LABEL";
			this.PollingPeriod_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PollingPeriod_LABEL.TabIndex = 25;
			this.PollingPeriod_LABEL.Text = "Polling period (minutes):";
			// 
			// PollingPeriod
			// 
			this.PollingPeriod.Location = new System.Drawing.Point(185, 360);
			this.PollingPeriod.Name = "PollingPeriod";
			this.PollingPeriod.Size = new System.Drawing.Size(250, 20);
			this.PollingPeriod.TabIndex = 26;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(276, 420);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(90, 28);
			this.bOk.TabIndex = 27;
			this.bOk.Text = "Ok";
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(372, 420);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(90, 28);
			this.bCancel.TabIndex = 28;
			this.bCancel.Text = "Cancel";
			// 
			// elroDex_ConfigForm
			// 
			this.ClientSize = new System.Drawing.Size(474, 460);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bCancel);
			this.Name = "elroDex_ConfigForm";
			this.Text = "TDC CPS connection";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
