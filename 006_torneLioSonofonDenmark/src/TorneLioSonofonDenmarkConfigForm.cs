/*
 * Lays out a fixed dialog: six labeled text boxes in one group box, in rows 28 pixels apart
 * starting at 24, with Ok and Cancel below. Tab indexes run in reading order.
 */
namespace torneLioSonofonDenmark
{
	/// <summary>
	/// Settings form for the Sonofon connection. Each box is named after the setting key that
	/// Main.OnConfigure reads (keys match without regard to case).
	/// </summary>
	public class TorneLioSonofonDenmarkConfigForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label PUSHIP_LABEL;
		private System.Windows.Forms.TextBox PUSHIP;
		private System.Windows.Forms.Label PUSHPORT_LABEL;
		private System.Windows.Forms.TextBox PUSHPORT;
		private System.Windows.Forms.Label PUSHUSERNAME_LABEL;
		private System.Windows.Forms.TextBox PUSHUSERNAME;
		private System.Windows.Forms.Label SUBMITURL_LABEL;
		private System.Windows.Forms.TextBox SUBMITURL;
		private System.Windows.Forms.Label RECEIVEURL_LABEL;
		private System.Windows.Forms.TextBox RECEIVEURL;
		private System.Windows.Forms.Label DELIVERYPOSTURL_LABEL;
		private System.Windows.Forms.TextBox DELIVERYPOSTURL;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;

		public TorneLioSonofonDenmarkConfigForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Disposes the components container only when it exists and disposing is true, then
		/// disposes the base form.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The inputs are added to groupBox1, so their positions are relative to it; the form
		/// itself holds only the group box and the two buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.PUSHIP_LABEL = new System.Windows.Forms.Label();
			this.PUSHIP = new System.Windows.Forms.TextBox();
			this.PUSHPORT_LABEL = new System.Windows.Forms.Label();
			this.PUSHPORT = new System.Windows.Forms.TextBox();
			this.PUSHUSERNAME_LABEL = new System.Windows.Forms.Label();
			this.PUSHUSERNAME = new System.Windows.Forms.TextBox();
			this.SUBMITURL_LABEL = new System.Windows.Forms.Label();
			this.SUBMITURL = new System.Windows.Forms.TextBox();
			this.RECEIVEURL_LABEL = new System.Windows.Forms.Label();
			this.RECEIVEURL = new System.Windows.Forms.TextBox();
			this.DELIVERYPOSTURL_LABEL = new System.Windows.Forms.Label();
			this.DELIVERYPOSTURL = new System.Windows.Forms.TextBox();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.PUSHIP_LABEL);
			this.groupBox1.Controls.Add(this.PUSHIP);
			this.groupBox1.Controls.Add(this.PUSHPORT_LABEL);
			this.groupBox1.Controls.Add(this.PUSHPORT);
			this.groupBox1.Controls.Add(this.PUSHUSERNAME_LABEL);
			this.groupBox1.Controls.Add(this.PUSHUSERNAME);
			this.groupBox1.Controls.Add(this.SUBMITURL_LABEL);
			this.groupBox1.Controls.Add(this.SUBMITURL);
			this.groupBox1.Controls.Add(this.RECEIVEURL_LABEL);
			this.groupBox1.Controls.Add(this.RECEIVEURL);
			this.groupBox1.Controls.Add(this.DELIVERYPOSTURL_LABEL);
			this.groupBox1.Controls.Add(this.DELIVERYPOSTURL);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(450, 198);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Sonofon CPA settings";
			// 
			// PUSHIP_LABEL
			// 
			this.PUSHIP_LABEL.Location = new System.Drawing.Point(8, 24);
			this.PUSHIP_LABEL.Name = "PUSHIP_LABEL";
			this.PUSHIP_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PUSHIP_LABEL.TabIndex = 1;
			this.PUSHIP_LABEL.Text = "Push server IP address:";
			// 
			// PUSHIP
			// 
			this.PUSHIP.Location = new System.Drawing.Point(185, 24);
			this.PUSHIP.Name = "PUSHIP";
			this.PUSHIP.Size = new System.Drawing.Size(250, 20);
			this.PUSHIP.TabIndex = 2;
			// 
			// PUSHPORT_LABEL
			// 
			this.PUSHPORT_LABEL.Location = new System.Drawing.Point(8, 52);
			this.PUSHPORT_LABEL.Name = "PUSHPORT_LABEL";
			this.PUSHPORT_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PUSHPORT_LABEL.TabIndex = 3;
			this.PUSHPORT_LABEL.Text = "Push server TCP port:";
			// 
			// PUSHPORT
			// 
			this.PUSHPORT.Location = new System.Drawing.Point(185, 52);
			this.PUSHPORT.Name = "PUSHPORT";
			this.PUSHPORT.Size = new System.Drawing.Size(250, 20);
			this.PUSHPORT.TabIndex = 4;
			// 
			// PUSHUSERNAME_LABEL
			// 
			this.PUSHUSERNAME_LABEL.Location = new System.Drawing.Point(8, 80);
			this.PUSHUSERNAME_LABEL.Name = "PUSHUSERNAME_LABEL";
			this.PUSHUSERNAME_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PUSHUSERNAME_LABEL.TabIndex = 5;
			this.PUSHUSERNAME_LABEL.Text = "User name:";
			// 
			// PUSHUSERNAME
			// 
			this.PUSHUSERNAME.Location = new System.Drawing.Point(185, 80);
			this.PUSHUSERNAME.Name = "PUSHUSERNAME";
			this.PUSHUSERNAME.Size = new System.Drawing.Size(250, 20);
			this.PUSHUSERNAME.TabIndex = 6;
			// 
			// SUBMITURL_LABEL
			// 
			this.SUBMITURL_LABEL.Location = new System.Drawing.Point(8, 108);
			this.SUBMITURL_LABEL.Name = "SUBMITURL_LABEL";
			this.SUBMITURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.SUBMITURL_LABEL.TabIndex = 7;
			this.SUBMITURL_LABEL.Text = "Submit URL:";
			// 
			// SUBMITURL
			// 
			this.SUBMITURL.Location = new System.Drawing.Point(185, 108);
			this.SUBMITURL.Name = "SUBMITURL";
			this.SUBMITURL.Size = new System.Drawing.Size(250, 20);
			this.SUBMITURL.TabIndex = 8;
			// 
			// RECEIVEURL_LABEL
			// 
			this.RECEIVEURL_LABEL.Location = new System.Drawing.Point(8, 136);
			this.RECEIVEURL_LABEL.Name = "RECEIVEURL_LABEL";
			this.RECEIVEURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.RECEIVEURL_LABEL.TabIndex = 9;
			this.RECEIVEURL_LABEL.Text = "Receive URL (incoming SMS):";
			// 
			// RECEIVEURL
			// 
			this.RECEIVEURL.Location = new System.Drawing.Point(185, 136);
			this.RECEIVEURL.Name = "RECEIVEURL";
			this.RECEIVEURL.Size = new System.Drawing.Size(250, 20);
			this.RECEIVEURL.TabIndex = 10;
			// 
			// DELIVERYPOSTURL_LABEL
			// 
			this.DELIVERYPOSTURL_LABEL.Location = new System.Drawing.Point(8, 164);
			this.DELIVERYPOSTURL_LABEL.Name = "DELIVERYPOSTURL_LABEL";
			this.DELIVERYPOSTURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.DELIVERYPOSTURL_LABEL.TabIndex = 11;
			this.DELIVERYPOSTURL_LABEL.Text = "Delivery report post URL:";
			// 
			// DELIVERYPOSTURL
			// 
			this.DELIVERYPOSTURL.Location = new System.Drawing.Point(185, 164);
			this.DELIVERYPOSTURL.Name = "DELIVERYPOSTURL";
			this.DELIVERYPOSTURL.Size = new System.Drawing.Size(250, 20);
			this.DELIVERYPOSTURL.TabIndex = 12;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(276, 220);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(90, 28);
			this.bOk.TabIndex = 13;
			this.bOk.Text = "Ok";
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(372, 220);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(90, 28);
			this.bCancel.TabIndex = 14;
			this.bCancel.Text = "Cancel";
			// 
			// TorneLioSonofonDenmarkConfigForm
			// 
			this.ClientSize = new System.Drawing.Size(474, 260);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bCancel);
			this.Name = "TorneLioSonofonDenmarkConfigForm";
			this.Text = "Sonofon CPA HyDra connection";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
