/*
 * Lays out the Pannon settings form designer-style. All inputs sit in one group box, with labels
 * at x 8 and inputs at x 185, in rows 28 pixels apart from y 24 to y 388. Ok and Cancel sit below
 * the group box. Tab indexes rise row by row, label before input.
 */
namespace torneLioPannon
{
	/// <summary>
	/// Settings form for the Pannon connection. Each control is named after the setting key that
	/// Main.OnConfigure reads (keys match without regard to case).
	/// </summary>
	public class TorneLioPannonConfigForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Never assigned in this class, so it stays null and Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label WSHOST_LABEL;
		private System.Windows.Forms.TextBox WSHOST;
		private System.Windows.Forms.Label WSUSERNAME_LABEL;
		private System.Windows.Forms.TextBox WSUSERNAME;
		private System.Windows.Forms.Label PASSWORD_LABEL;
		private System.Windows.Forms.TextBox PASSWORD;
		private System.Windows.Forms.Label WSURL_LABEL;
		private System.Windows.Forms.TextBox WSURL;
		private System.Windows.Forms.Label USERAGENT_LABEL;
		private System.Windows.Forms.TextBox USERAGENT;
		private System.Windows.Forms.Label PROXY_LABEL;
		private System.Windows.Forms.TextBox PROXY;
		private System.Windows.Forms.Label PROXYPORT_LABEL;
		private System.Windows.Forms.TextBox PROXYPORT;
		private System.Windows.Forms.Label PROXYUSER_LABEL;
		private System.Windows.Forms.TextBox PROXYUSER;
		private System.Windows.Forms.Label PROXYPASSWORD_LABEL;
		private System.Windows.Forms.TextBox PROXYPASSWORD;
		private System.Windows.Forms.Label HTTPAUTHORIZATIONMETHOD_LABEL;
		/// <summary>
		/// A DropDownList with an empty choice, Basic and Digest, so the user cannot type any other
		/// value.
		/// </summary>
		private System.Windows.Forms.ComboBox HTTPAUTHORIZATIONMETHOD;
		private System.Windows.Forms.Label HTTPAUTHORIZATIONUSER_LABEL;
		private System.Windows.Forms.TextBox HTTPAUTHORIZATIONUSER;
		private System.Windows.Forms.Label HTTPAUTHORIZATIONPASSWORD_LABEL;
		private System.Windows.Forms.TextBox HTTPAUTHORIZATIONPASSWORD;
		/// <summary>
		/// The check box shows its own text and has no separate label.
		/// </summary>
		private System.Windows.Forms.CheckBox USECERT;
		private System.Windows.Forms.Label CERTFILE_LABEL;
		private System.Windows.Forms.TextBox CERTFILE;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.Button bCancel;

		public TorneLioPannonConfigForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The components are disposed only on an explicit dispose (disposing true); base.Dispose
		/// then releases the form itself.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.WSHOST_LABEL = new System.Windows.Forms.Label();
			this.WSHOST = new System.Windows.Forms.TextBox();
			this.WSUSERNAME_LABEL = new System.Windows.Forms.Label();
			this.WSUSERNAME = new System.Windows.Forms.TextBox();
			this.PASSWORD_LABEL = new System.Windows.Forms.Label();
			this.PASSWORD = new System.Windows.Forms.TextBox();
			this.WSURL_LABEL = new System.Windows.Forms.Label();
			this.WSURL = new System.Windows.Forms.TextBox();
			this.USERAGENT_LABEL = new System.Windows.Forms.Label();
			this.USERAGENT = new System.Windows.Forms.TextBox();
			this.PROXY_LABEL = new System.Windows.Forms.Label();
			this.PROXY = new System.Windows.Forms.TextBox();
			this.PROXYPORT_LABEL = new System.Windows.Forms.Label();
			this.PROXYPORT = new System.Windows.Forms.TextBox();
			this.PROXYUSER_LABEL = new System.Windows.Forms.Label();
			this.PROXYUSER = new System.Windows.Forms.TextBox();
			this.PROXYPASSWORD_LABEL = new System.Windows.Forms.Label();
			this.PROXYPASSWORD = new System.Windows.Forms.TextBox();
			this.HTTPAUTHORIZATIONMETHOD_LABEL = new System.Windows.Forms.Label();
			this.HTTPAUTHORIZATIONMETHOD = new System.Windows.Forms.ComboBox();
			this.HTTPAUTHORIZATIONUSER_LABEL = new System.Windows.Forms.Label();
			this.HTTPAUTHORIZATIONUSER = new System.Windows.Forms.TextBox();
			this.HTTPAUTHORIZATIONPASSWORD_LABEL = new System.Windows.Forms.Label();
			this.HTTPAUTHORIZATIONPASSWORD = new System.Windows.Forms.TextBox();
			this.USECERT = new System.Windows.Forms.CheckBox();
			this.CERTFILE_LABEL = new System.Windows.Forms.Label();
			this.CERTFILE = new System.Windows.Forms.TextBox();
			this.bOk = new System.Windows.Forms.Button();
			this.bCancel = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.WSHOST_LABEL);
			this.groupBox1.Controls.Add(this.WSHOST);
			this.groupBox1.Controls.Add(this.WSUSERNAME_LABEL);
			this.groupBox1.Controls.Add(this.WSUSERNAME);
			this.groupBox1.Controls.Add(this.PASSWORD_LABEL);
			this.groupBox1.Controls.Add(this.PASSWORD);
			this.groupBox1.Controls.Add(this.WSURL_LABEL);
			this.groupBox1.Controls.Add(this.WSURL);
			this.groupBox1.Controls.Add(this.USERAGENT_LABEL);
			this.groupBox1.Controls.Add(this.USERAGENT);
			this.groupBox1.Controls.Add(this.PROXY_LABEL);
			this.groupBox1.Controls.Add(this.PROXY);
			this.groupBox1.Controls.Add(this.PROXYPORT_LABEL);
			this.groupBox1.Controls.Add(this.PROXYPORT);
			this.groupBox1.Controls.Add(this.PROXYUSER_LABEL);
			this.groupBox1.Controls.Add(this.PROXYUSER);
			this.groupBox1.Controls.Add(this.PROXYPASSWORD_LABEL);
			this.groupBox1.Controls.Add(this.PROXYPASSWORD);
			this.groupBox1.Controls.Add(this.HTTPAUTHORIZATIONMETHOD_LABEL);
			this.groupBox1.Controls.Add(this.HTTPAUTHORIZATIONMETHOD);
			this.groupBox1.Controls.Add(this.HTTPAUTHORIZATIONUSER_LABEL);
			this.groupBox1.Controls.Add(this.HTTPAUTHORIZATIONUSER);
			this.groupBox1.Controls.Add(this.HTTPAUTHORIZATIONPASSWORD_LABEL);
			this.groupBox1.Controls.Add(this.HTTPAUTHORIZATIONPASSWORD);
			this.groupBox1.Controls.Add(this.USECERT);
			this.groupBox1.Controls.Add(this.CERTFILE_LABEL);
			this.groupBox1.Controls.Add(this.CERTFILE);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(450, 422);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Pannon SMS Futar settings";
			// 
			// WSHOST_LABEL
			// 
			this.WSHOST_LABEL.Location = new System.Drawing.Point(8, 24);
			this.WSHOST_LABEL.Name = "WSHOST_LABEL";
			this.WSHOST_LABEL.Size = new System.Drawing.Size(170, 16);
			this.WSHOST_LABEL.TabIndex = 1;
			this.WSHOST_LABEL.Text = "Pannon server (WSHost):";
			// 
			// WSHOST
			// 
			this.WSHOST.Location = new System.Drawing.Point(185, 24);
			this.WSHOST.Name = "WSHOST";
			this.WSHOST.Size = new System.Drawing.Size(250, 20);
			this.WSHOST.TabIndex = 2;
			// 
			// WSUSERNAME_LABEL
			// 
			this.WSUSERNAME_LABEL.Location = new System.Drawing.Point(8, 52);
			this.WSUSERNAME_LABEL.Name = "WSUSERNAME_LABEL";
			this.WSUSERNAME_LABEL.Size = new System.Drawing.Size(170, 16);
			this.WSUSERNAME_LABEL.TabIndex = 3;
			this.WSUSERNAME_LABEL.Text = "Client ID:";
			// 
			// WSUSERNAME
			// 
			this.WSUSERNAME.Location = new System.Drawing.Point(185, 52);
			this.WSUSERNAME.Name = "WSUSERNAME";
			this.WSUSERNAME.Size = new System.Drawing.Size(250, 20);
			this.WSUSERNAME.TabIndex = 4;
			// 
			// PASSWORD_LABEL
			// 
			this.PASSWORD_LABEL.Location = new System.Drawing.Point(8, 80);
			this.PASSWORD_LABEL.Name = "PASSWORD_LABEL";
			this.PASSWORD_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PASSWORD_LABEL.TabIndex = 5;
			this.PASSWORD_LABEL.Text = "Password:";
			// 
			// PASSWORD
			// 
			this.PASSWORD.Location = new System.Drawing.Point(185, 80);
			this.PASSWORD.Name = "PASSWORD";
			this.PASSWORD.Size = new System.Drawing.Size(250, 20);
			this.PASSWORD.TabIndex = 6;
			this.PASSWORD.PasswordChar = '*';
			// 
			// WSURL_LABEL
			// 
			this.WSURL_LABEL.Location = new System.Drawing.Point(8, 108);
			this.WSURL_LABEL.Name = "WSURL_LABEL";
			this.WSURL_LABEL.Size = new System.Drawing.Size(170, 16);
			this.WSURL_LABEL.TabIndex = 7;
			this.WSURL_LABEL.Text = "Receive URL (incoming SMS, reports):";
			// 
			// WSURL
			// 
			this.WSURL.Location = new System.Drawing.Point(185, 108);
			this.WSURL.Name = "WSURL";
			this.WSURL.Size = new System.Drawing.Size(250, 20);
			this.WSURL.TabIndex = 8;
			// 
			// USERAGENT_LABEL
			// 
			this.USERAGENT_LABEL.Location = new System.Drawing.Point(8, 136);
			this.USERAGENT_LABEL.Name = "USERAGENT_LABEL";
			this.USERAGENT_LABEL.Size = new System.Drawing.Size(170, 16);
			this.USERAGENT_LABEL.TabIndex = 9;
			this.USERAGENT_LABEL.Text = "User-Agent:";
			// 
			// USERAGENT
			// 
			this.USERAGENT.Location = new System.Drawing.Point(185, 136);
			this.USERAGENT.Name = "USERAGENT";
			this.USERAGENT.Size = new System.Drawing.Size(250, 20);
			this.USERAGENT.TabIndex = 10;
			// 
			// PROXY_LABEL
			// 
			this.PROXY_LABEL.Location = new System.Drawing.Point(8, 164);
			this.PROXY_LABEL.Name = "PROXY_LABEL";
			this.PROXY_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PROXY_LABEL.TabIndex = 11;
			this.PROXY_LABEL.Text = "HTTP proxy:";
			// 
			// PROXY
			// 
			this.PROXY.Location = new System.Drawing.Point(185, 164);
			this.PROXY.Name = "PROXY";
			this.PROXY.Size = new System.Drawing.Size(250, 20);
			this.PROXY.TabIndex = 12;
			// 
			// PROXYPORT_LABEL
			// 
			this.PROXYPORT_LABEL.Location = new System.Drawing.Point(8, 192);
			this.PROXYPORT_LABEL.Name = "PROXYPORT_LABEL";
			this.PROXYPORT_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PROXYPORT_LABEL.TabIndex = 13;
			this.PROXYPORT_LABEL.Text = "Proxy port:";
			// 
			// PROXYPORT
			// 
			this.PROXYPORT.Location = new System.Drawing.Point(185, 192);
			this.PROXYPORT.Name = "PROXYPORT";
			this.PROXYPORT.Size = new System.Drawing.Size(250, 20);
			this.PROXYPORT.TabIndex = 14;
			// 
			// PROXYUSER_LABEL
			// 
			this.PROXYUSER_LABEL.Location = new System.Drawing.Point(8, 220);
			this.PROXYUSER_LABEL.Name = "PROXYUSER_LABEL";
			this.PROXYUSER_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PROXYUSER_LABEL.TabIndex = 15;
			this.PROXYUSER_LABEL.Text = "Proxy user:";
			// 
			// PROXYUSER
			// 
			this.PROXYUSER.Location = new System.Drawing.Point(185, 220);
			this.PROXYUSER.Name = "PROXYUSER";
			this.PROXYUSER.Size = new System.Drawing.Size(250, 20);
			this.PROXYUSER.TabIndex = 16;
			// 
			// PROXYPASSWORD_LABEL
			// 
			this.PROXYPASSWORD_LABEL.Location = new System.Drawing.Point(8, 248);
			this.PROXYPASSWORD_LABEL.Name = "PROXYPASSWORD_LABEL";
			this.PROXYPASSWORD_LABEL.Size = new System.Drawing.Size(170, 16);
			this.PROXYPASSWORD_LABEL.TabIndex = 17;
			this.PROXYPASSWORD_LABEL.Text = "Proxy password:";
			// 
			// PROXYPASSWORD
			// 
			this.PROXYPASSWORD.Location = new System.Drawing.Point(185, 248);
			this.PROXYPASSWORD.Name = "PROXYPASSWORD";
			this.PROXYPASSWORD.Size = new System.Drawing.Size(250, 20);
			this.PROXYPASSWORD.TabIndex = 18;
			this.PROXYPASSWORD.PasswordChar = '*';
			// 
			// HTTPAUTHORIZATIONMETHOD_LABEL
			// 
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Location = new System.Drawing.Point(8, 276);
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Name = "HTTPAUTHORIZATIONMETHOD_LABEL";
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Size = new System.Drawing.Size(170, 16);
			this.HTTPAUTHORIZATIONMETHOD_LABEL.TabIndex = 19;
			this.HTTPAUTHORIZATIONMETHOD_LABEL.Text = "HTTP authorization:";
			// 
			// HTTPAUTHORIZATIONMETHOD
			// 
			this.HTTPAUTHORIZATIONMETHOD.Location = new System.Drawing.Point(185, 276);
			this.HTTPAUTHORIZATIONMETHOD.Name = "HTTPAUTHORIZATIONMETHOD";
			this.HTTPAUTHORIZATIONMETHOD.Size = new System.Drawing.Size(250, 20);
			this.HTTPAUTHORIZATIONMETHOD.TabIndex = 20;
			this.HTTPAUTHORIZATIONMETHOD.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.HTTPAUTHORIZATIONMETHOD.Items.AddRange(new object[] { "", "Basic", "Digest" });
			// 
			// HTTPAUTHORIZATIONUSER_LABEL
			// 
			this.HTTPAUTHORIZATIONUSER_LABEL.Location = new System.Drawing.Point(8, 304);
			this.HTTPAUTHORIZATIONUSER_LABEL.Name = "HTTPAUTHORIZATIONUSER_LABEL";
			this.HTTPAUTHORIZATIONUSER_LABEL.Size = new System.Drawing.Size(170, 16);
			this.HTTPAUTHORIZATIONUSER_LABEL.TabIndex = 21;
			this.HTTPAUTHORIZATIONUSER_LABEL.Text = "HTTP authorization user:";
			// 
			// HTTPAUTHORIZATIONUSER
			// 
			this.HTTPAUTHORIZATIONUSER.Location = new System.Drawing.Point(185, 304);
			this.HTTPAUTHORIZATIONUSER.Name = "HTTPAUTHORIZATIONUSER";
			this.HTTPAUTHORIZATIONUSER.Size = new System.Drawing.Size(250, 20);
			this.HTTPAUTHORIZATIONUSER.TabIndex = 22;
			// 
			// HTTPAUTHORIZATIONPASSWORD_LABEL
			// 
			this.HTTPAUTHORIZATIONPASSWORD_LABEL.Location = new System.Drawing.Point(8, 332);
			this.HTTPAUTHORIZATIONPASSWORD_LABEL.Name = "HTTPAUTHORIZATIONPASSWORD_LABEL";
			this.HTTPAUTHORIZATIONPASSWORD_LABEL.Size = new System.Drawing.Size(170, 16);
			this.HTTPAUTHORIZATIONPASSWORD_LABEL.TabIndex = 23;
			this.HTTPAUTHORIZATIONPASSWORD_LABEL.Text = "HTTP authorization password:";
			// 
			// HTTPAUTHORIZATIONPASSWORD
			// 
			this.HTTPAUTHORIZATIONPASSWORD.Location = new System.Drawing.Point(185, 332);
			this.HTTPAUTHORIZATIONPASSWORD.Name = "HTTPAUTHORIZATIONPASSWORD";
			this.HTTPAUTHORIZATIONPASSWORD.Size = new System.Drawing.Size(250, 20);
			this.HTTPAUTHORIZATIONPASSWORD.TabIndex = 24;
			this.HTTPAUTHORIZATIONPASSWORD.PasswordChar = '*';
			// 
			// USECERT
			// 
			this.USECERT.Location = new System.Drawing.Point(8, 360);
			this.USECERT.Name = "USECERT";
			this.USECERT.Size = new System.Drawing.Size(300, 20);
			this.USECERT.TabIndex = 25;
			this.USECERT.Text = "Use a client certificate (https)";
			// 
			// CERTFILE_LABEL
			// 
			this.CERTFILE_LABEL.Location = new System.Drawing.Point(8, 388);
			this.CERTFILE_LABEL.Name = "CERTFILE_LABEL";
			this.CERTFILE_LABEL.Size = new System.Drawing.Size(170, 16);
			this.CERTFILE_LABEL.TabIndex = 26;
			this.CERTFILE_LABEL.Text = "Certificate file:";
			// 
			// CERTFILE
			// 
			this.CERTFILE.Location = new System.Drawing.Point(185, 388);
			this.CERTFILE.Name = "CERTFILE";
			this.CERTFILE.Size = new System.Drawing.Size(250, 20);
			this.CERTFILE.TabIndex = 27;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(276, 444);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(90, 28);
			this.bOk.TabIndex = 28;
			this.bOk.Text = "Ok";
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(372, 444);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(90, 28);
			this.bCancel.TabIndex = 29;
			this.bCancel.Text = "Cancel";
			// 
			// TorneLioPannonConfigForm
			// 
			this.ClientSize = new System.Drawing.Size(474, 484);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bOk);
			this.Controls.Add(this.bCancel);
			this.Name = "TorneLioPannonConfigForm";
			this.Text = "Pannon GSM SMS Futar connection";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
