/*
 * Builds a fixed-size WinForms dialog for the ParlayX settings: seven label and text box pairs
 * plus one polling checkbox in a group box, with Ok and Cancel below. The form only lays out its
 * controls and neither fills nor reads them.
 */
namespace prireFen
{
	/// <summary>
	/// Settings form for the TMobile ParlayX connection. Each control is named after the setting key that
	/// Main.OnConfigure reads (keys match without regard to case).
	/// </summary>
	public class PrireFenConfigForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label UsernameHTTP_LABEL;
		private System.Windows.Forms.TextBox UsernameHTTP;
		private System.Windows.Forms.Label PasswordHTTP_LABEL;
		private System.Windows.Forms.TextBox PasswordHTTP;
		private System.Windows.Forms.Label SubmitURL_LABEL;
		private System.Windows.Forms.TextBox SubmitURL;
		private System.Windows.Forms.Label SubmitWAPURL_LABEL;
		private System.Windows.Forms.TextBox SubmitWAPURL;
		private System.Windows.Forms.Label ReceiveURL_LABEL;
		private System.Windows.Forms.TextBox ReceiveURL;
		/// <summary>
		/// Takes a whole row without a separate label; its own text is the caption.
		/// </summary>
		private System.Windows.Forms.CheckBox usePolling;
		private System.Windows.Forms.Label PollingInterval_LABEL;
		private System.Windows.Forms.TextBox PollingInterval;
		private System.Windows.Forms.Label maxMessageAge_LABEL;
		private System.Windows.Forms.TextBox maxMessageAge;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;

		public PrireFenConfigForm()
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
		/// Rows sit 28 pixels apart from y 24 to y 220. The interval and age boxes take free text,
		/// unchecked here, in seconds as their labels say.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.UsernameHTTP_LABEL = new System.Windows.Forms.Label();
			this.UsernameHTTP = new System.Windows.Forms.TextBox();
			this.PasswordHTTP_LABEL = new System.Windows.Forms.Label();
			this.PasswordHTTP = new System.Windows.Forms.TextBox();
			this.SubmitURL_LABEL = new System.Windows.Forms.Label();
			this.SubmitURL = new System.Windows.Forms.TextBox();
			this.SubmitWAPURL_LABEL = new System.Windows.Forms.Label();
			this.SubmitWAPURL = new System.Windows.Forms.TextBox();
			this.ReceiveURL_LABEL = new System.Windows.Forms.Label();
			this.ReceiveURL = new System.Windows.Forms.TextBox();
			this.usePolling = new System.Windows.Forms.CheckBox();
			this.PollingInterval_LABEL = new System.Windows.Forms.Label();
			this.PollingInterval = new System.Windows.Forms.TextBox();
			this.maxMessageAge_LABEL = new System.Windows.Forms.Label();
			this.maxMessageAge = new System.Windows.Forms.TextBox();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.UsernameHTTP_LABEL);
			this.groupBox1.Controls.Add(this.UsernameHTTP);
			this.groupBox1.Controls.Add(this.PasswordHTTP_LABEL);
			this.groupBox1.Controls.Add(this.PasswordHTTP);
			this.groupBox1.Controls.Add(this.SubmitURL_LABEL);
			this.groupBox1.Controls.Add(this.SubmitURL);
			this.groupBox1.Controls.Add(this.SubmitWAPURL_LABEL);
			this.groupBox1.Controls.Add(this.SubmitWAPURL);
			this.groupBox1.Controls.Add(this.ReceiveURL_LABEL);
			this.groupBox1.Controls.Add(this.ReceiveURL);
			this.groupBox1.Controls.Add(this.usePolling);
			this.groupBox1.Controls.Add(this.PollingInterval_LABEL);
			this.groupBox1.Controls.Add(this.PollingInterval);
			this.groupBox1.Controls.Add(this.maxMessageAge_LABEL);
			this.groupBox1.Controls.Add(this.maxMessageAge);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(450, 258);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "ParlayX service";
			// 
			// UsernameHTTP_LABEL
			// 
			this.UsernameHTTP_LABEL.Location = new System.Drawing.Point(8, 24);
			this.UsernameHTTP_LABEL.Name = "UsernameHTTP_LABEL";
			this.UsernameHTTP_LABEL.Size = new System.Drawing.Size(170, 16);
			this.UsernameHTTP_LABEL.TabIndex = 1;
			this.UsernameHTTP_LABEL.Text = "Username:";
			// 
			// UsernameHTTP
			// 
			this.UsernameHTTP.Location = new System.Drawing.Point(185, 24);
			this.UsernameHTTP.Name = "UsernameHTTP";
			this.UsernameHTTP.Size = new System.Drawing.Size(250, 20);
			this.UsernameHTTP.TabIndex = 2;
			// 
			// PasswordHTTP_LABEL
			// 
			this.PasswordHTTP_LABEL.Location = new System.Drawing.Point(8, 52);
			this.PasswordHTTP_LABEL.Name = "PasswordHTTP_LABEL";
			this.PasswordHTTP_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PasswordHTTP_LABEL.TabIndex = 3;
			this.PasswordHTTP_LABEL.Text = "Password:";
			// 
			// PasswordHTTP
			// 
			this.PasswordHTTP.Location = new System.Drawing.Point(185, 52);
			this.PasswordHTTP.Name = "PasswordHTTP";
			this.PasswordHTTP.PasswordChar = '*';
			this.PasswordHTTP.Size = new System.Drawing.Size(250, 20);
			this.PasswordHTTP.TabIndex = 4;
			// 
			// SubmitURL_LABEL
			// 
			this.SubmitURL_LABEL.Location = new System.Drawing.Point(8, 80);
			this.SubmitURL_LABEL.Name = "SubmitURL_LABEL";
			this.SubmitURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.SubmitURL_LABEL.TabIndex = 5;
			this.SubmitURL_LABEL.Text = "Send SMS URL:";
			// 
			// SubmitURL
			// 
			this.SubmitURL.Location = new System.Drawing.Point(185, 80);
			this.SubmitURL.Name = "SubmitURL";
			this.SubmitURL.Size = new System.Drawing.Size(250, 20);
			this.SubmitURL.TabIndex = 6;
			// 
			// SubmitWAPURL_LABEL
			// 
			this.SubmitWAPURL_LABEL.Location = new System.Drawing.Point(8, 108);
			this.SubmitWAPURL_LABEL.Name = "SubmitWAPURL_LABEL";
			this.SubmitWAPURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.SubmitWAPURL_LABEL.TabIndex = 7;
			this.SubmitWAPURL_LABEL.Text = "Send binary SMS URL:";
			// 
			// SubmitWAPURL
			// 
			this.SubmitWAPURL.Location = new System.Drawing.Point(185, 108);
			this.SubmitWAPURL.Name = "SubmitWAPURL";
			this.SubmitWAPURL.Size = new System.Drawing.Size(250, 20);
			this.SubmitWAPURL.TabIndex = 8;
			// 
			// ReceiveURL_LABEL
			// 
			this.ReceiveURL_LABEL.Location = new System.Drawing.Point(8, 136);
			this.ReceiveURL_LABEL.Name = "ReceiveURL_LABEL";
			this.ReceiveURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.ReceiveURL_LABEL.TabIndex = 9;
			this.ReceiveURL_LABEL.Text = "Receive URL (incoming SMS):";
			// 
			// ReceiveURL
			// 
			this.ReceiveURL.Location = new System.Drawing.Point(185, 136);
			this.ReceiveURL.Name = "ReceiveURL";
			this.ReceiveURL.Size = new System.Drawing.Size(250, 20);
			this.ReceiveURL.TabIndex = 10;
			// 
			// usePolling
			// 
			this.usePolling.Location = new System.Drawing.Point(8, 164);
			this.usePolling.Name = "usePolling";
			this.usePolling.Size = new System.Drawing.Size(427, 20);
			this.usePolling.TabIndex = 11;
			this.usePolling.Text = "Use polling to download delivery status information";
			// 
			// PollingInterval_LABEL
			// 
			this.PollingInterval_LABEL.Location = new System.Drawing.Point(8, 192);
			this.PollingInterval_LABEL.Name = "PollingInterval_LABEL";
			this.PollingInterval_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PollingInterval_LABEL.TabIndex = 12;
			this.PollingInterval_LABEL.Text = "Polling interval (seconds):";
			// 
			// PollingInterval
			// 
			this.PollingInterval.Location = new System.Drawing.Point(185, 192);
			this.PollingInterval.Name = "PollingInterval";
			this.PollingInterval.Size = new System.Drawing.Size(250, 20);
			this.PollingInterval.TabIndex = 13;
			// 
			// maxMessageAge_LABEL
			// 
			this.maxMessageAge_LABEL.Location = new System.Drawing.Point(8, 220);
			this.maxMessageAge_LABEL.Name = "maxMessageAge_LABEL";
			this.maxMessageAge_LABEL.Size = new System.Drawing.Size(170, 16);
			this.maxMessageAge_LABEL.TabIndex = 14;
			this.maxMessageAge_LABEL.Text = "Forget a message after (seconds):";
			// 
			// maxMessageAge
			// 
			this.maxMessageAge.Location = new System.Drawing.Point(185, 220);
			this.maxMessageAge.Name = "maxMessageAge";
			this.maxMessageAge.Size = new System.Drawing.Size(250, 20);
			this.maxMessageAge.TabIndex = 15;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(276, 280);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(90, 28);
			this.bOk.TabIndex = 16;
			this.bOk.Text = "Ok";
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(372, 280);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(90, 28);
			this.bCancel.TabIndex = 17;
			this.bCancel.Text = "Cancel";
			// 
			// PrireFenConfigForm
			// 
			this.ClientSize = new System.Drawing.Size(474, 320);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bCancel);
			this.Name = "PrireFenConfigForm";
			this.Text = "TMobile ParlayX connection";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
