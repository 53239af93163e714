/*
 * Lays out a fixed database settings dialog: a group box of label and input rows 34 pixels apart,
 * with Ok and Cancel below it. The three replacement pairs default to a single quote, a double
 * quote and a backslash, each replaced by itself doubled. AutoScaleMode None keeps the pixel sizes
 * unchanged under any display scaling.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace zalreTix
{
	/// <summary>
	/// Database setup form. Its control names are the keys Main reads in SetConfigData and
	/// writes in GetConfigData; its default texts match Main's field defaults.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Disposes the components container, if there is one, only when disposing is true, then
		/// disposes the base form.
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
		/// DBConnectionType starts with its Text set to OleDB rather than a selected index, and the
		/// default drop-down style also lets other values be typed.
		/// </summary>
		private void InitializeComponent()
		{
			this.bCancel = new System.Windows.Forms.Button();
			this.bOk = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.DBConnectionString_LABEL = new System.Windows.Forms.Label();
			this.DBConnectionString = new System.Windows.Forms.TextBox();
			this.DBConnectionType_LABEL = new System.Windows.Forms.Label();
			this.DBConnectionType = new System.Windows.Forms.ComboBox();
			this.DateFormatString_LABEL = new System.Windows.Forms.Label();
			this.DateFormatString = new System.Windows.Forms.TextBox();
			this.SQLScriptFile_LABEL = new System.Windows.Forms.Label();
			this.SQLScriptFile = new System.Windows.Forms.TextBox();
			this.SQLVALUEREPLACEFROM1_LABEL = new System.Windows.Forms.Label();
			this.SQLVALUEREPLACEFROM1 = new System.Windows.Forms.TextBox();
			this.SQLVALUEREPLACETO1_LABEL = new System.Windows.Forms.Label();
			this.SQLVALUEREPLACETO1 = new System.Windows.Forms.TextBox();
			this.SQLVALUEREPLACEFROM2_LABEL = new System.Windows.Forms.Label();
			this.SQLVALUEREPLACEFROM2 = new System.Windows.Forms.TextBox();
			this.SQLVALUEREPLACETO2_LABEL = new System.Windows.Forms.Label();
			this.SQLVALUEREPLACETO2 = new System.Windows.Forms.TextBox();
			this.SQLVALUEREPLACEFROM3_LABEL = new System.Windows.Forms.Label();
			this.SQLVALUEREPLACEFROM3 = new System.Windows.Forms.TextBox();
			this.SQLVALUEREPLACETO3_LABEL = new System.Windows.Forms.Label();
			this.SQLVALUEREPLACETO3 = new System.Windows.Forms.TextBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(534, 401);
			this.bCancel.Margin = new System.Windows.Forms.Padding(4);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(99, 34);
			this.bCancel.TabIndex = 22;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOk
			// 
			this.bOk.Location = new System.Drawing.Point(427, 401);
			this.bOk.Margin = new System.Windows.Forms.Padding(4);
			this.bOk.Name = "bOk";
			this.bOk.Size = new System.Drawing.Size(99, 34);
			this.bOk.TabIndex = 21;
			this.bOk.Text = "Ok";
			this.bOk.UseVisualStyleBackColor = true;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.DBConnectionString_LABEL);
			this.groupBox1.Controls.Add(this.DBConnectionString);
			this.groupBox1.Controls.Add(this.DBConnectionType_LABEL);
			this.groupBox1.Controls.Add(this.DBConnectionType);
			this.groupBox1.Controls.Add(this.DateFormatString_LABEL);
			this.groupBox1.Controls.Add(this.DateFormatString);
			this.groupBox1.Controls.Add(this.SQLScriptFile_LABEL);
			this.groupBox1.Controls.Add(this.SQLScriptFile);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACEFROM1_LABEL);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACEFROM1);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACETO1_LABEL);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACETO1);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACEFROM2_LABEL);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACEFROM2);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACETO2_LABEL);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACETO2);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACEFROM3_LABEL);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACEFROM3);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACETO3_LABEL);
			this.groupBox1.Controls.Add(this.SQLVALUEREPLACETO3);
			this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(238)));
			this.groupBox1.Location = new System.Drawing.Point(13, 13);
			this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
			this.groupBox1.Size = new System.Drawing.Size(620, 380);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Database setup";
			// 
			// DBConnectionString_LABEL
			// 
			this.DBConnectionString_LABEL.AutoSize = true;
			this.DBConnectionString_LABEL.Location = new System.Drawing.Point(8, 30);
			this.DBConnectionString_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.DBConnectionString_LABEL.Name = "DBConnectionString_LABEL";
			this.DBConnectionString_LABEL.Size = new System.Drawing.Size(168, 16);
			this.DBConnectionString_LABEL.TabIndex = 1;
			this.DBConnectionString_LABEL.Text = "Connection string:";
			// 
			// DBConnectionString
			// 
			this.DBConnectionString.Location = new System.Drawing.Point(201, 30);
			this.DBConnectionString.Margin = new System.Windows.Forms.Padding(4);
			this.DBConnectionString.Name = "DBConnectionString";
			this.DBConnectionString.Size = new System.Drawing.Size(400, 22);
			this.DBConnectionString.TabIndex = 2;
			this.DBConnectionString.Text = "Provider=SQLNCLI;Server=YourServer;Database=YourDatabase;UID=YourUsername;PWD=YourPassword;";
			// 
			// DBConnectionType_LABEL
			// 
			this.DBConnectionType_LABEL.AutoSize = true;
			this.DBConnectionType_LABEL.Location = new System.Drawing.Point(8, 64);
			this.DBConnectionType_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.DBConnectionType_LABEL.Name = "DBConnectionType_LABEL";
			this.DBConnectionType_LABEL.Size = new System.Drawing.Size(168, 16);
			this.DBConnectionType_LABEL.TabIndex = 3;
			this.DBConnectionType_LABEL.Text = "Connection type:";
			// 
			// DBConnectionType
			// 
			this.DBConnectionType.Items.AddRange(new object[] {
				"OleDB",
				"MsSql",
				"Odbc",
				"Oracle"});
			this.DBConnectionType.Location = new System.Drawing.Point(201, 64);
			this.DBConnectionType.Margin = new System.Windows.Forms.Padding(4);
			this.DBConnectionType.Name = "DBConnectionType";
			this.DBConnectionType.Size = new System.Drawing.Size(143, 22);
			this.DBConnectionType.TabIndex = 4;
			this.DBConnectionType.Text = "OleDB";
			// 
			// DateFormatString_LABEL
			// 
			this.DateFormatString_LABEL.AutoSize = true;
			this.DateFormatString_LABEL.Location = new System.Drawing.Point(8, 98);
			this.DateFormatString_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.DateFormatString_LABEL.Name = "DateFormatString_LABEL";
			this.DateFormatString_LABEL.Size = new System.Drawing.Size(168, 16);
			this.DateFormatString_LABEL.TabIndex = 5;
			this.DateFormatString_LABEL.Text = "Date format:";
			// 
			// DateFormatString
			// 
			this.DateFormatString.Location = new System.Drawing.Point(201, 98);
			this.DateFormatString.Margin = new System.Windows.Forms.Padding(4);
			this.DateFormatString.Name = "DateFormatString";
			this.DateFormatString.Size = new System.Drawing.Size(143, 22);
			this.DateFormatString.TabIndex = 6;
			this.DateFormatString.Text = "yyyy-MM-dd HH:mm:ss";
			// 
			// SQLScriptFile_LABEL
			// 
			this.SQLScriptFile_LABEL.AutoSize = true;
			this.SQLScriptFile_LABEL.Location = new System.Drawing.Point(8, 132);
			this.SQLScriptFile_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.SQLScriptFile_LABEL.Name = "SQLScriptFile_LABEL";
			this.SQLScriptFile_LABEL.Size = new System.Drawing.Size(168, 16);
			this.SQLScriptFile_LABEL.TabIndex = 7;
			this.SQLScriptFile_LABEL.Text = "SQL script file:";
			// 
			// SQLScriptFile
			// 
			this.SQLScriptFile.Location = new System.Drawing.Point(201, 132);
			this.SQLScriptFile.Margin = new System.Windows.Forms.Padding(4);
			this.SQLScriptFile.Name = "SQLScriptFile";
			this.SQLScriptFile.Size = new System.Drawing.Size(400, 22);
			this.SQLScriptFile.TabIndex = 8;
			this.SQLScriptFile.Text = "";
			// 
			// SQLVALUEREPLACEFROM1_LABEL
			// 
			this.SQLVALUEREPLACEFROM1_LABEL.AutoSize = true;
			this.SQLVALUEREPLACEFROM1_LABEL.Location = new System.Drawing.Point(8, 166);
			this.SQLVALUEREPLACEFROM1_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.SQLVALUEREPLACEFROM1_LABEL.Name = "SQLVALUEREPLACEFROM1_LABEL";
			this.SQLVALUEREPLACEFROM1_LABEL.Size = new System.Drawing.Size(168, 16);
			this.SQLVALUEREPLACEFROM1_LABEL.TabIndex = 9;
			this.SQLVALUEREPLACEFROM1_LABEL.Text = "Replace in values (1):";
			// 
			// SQLVALUEREPLACEFROM1
			// 
			this.SQLVALUEREPLACEFROM1.Location = new System.Drawing.Point(201, 166);
			this.SQLVALUEREPLACEFROM1.Margin = new System.Windows.Forms.Padding(4);
			this.SQLVALUEREPLACEFROM1.Name = "SQLVALUEREPLACEFROM1";
			this.SQLVALUEREPLACEFROM1.Size = new System.Drawing.Size(143, 22);
			this.SQLVALUEREPLACEFROM1.TabIndex = 10;
			this.SQLVALUEREPLACEFROM1.Text = "'";
			// 
			// SQLVALUEREPLACETO1_LABEL
			// 
			this.SQLVALUEREPLACETO1_LABEL.AutoSize = true;
			this.SQLVALUEREPLACETO1_LABEL.Location = new System.Drawing.Point(8, 200);
			this.SQLVALUEREPLACETO1_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.SQLVALUEREPLACETO1_LABEL.Name = "SQLVALUEREPLACETO1_LABEL";
			this.SQLVALUEREPLACETO1_LABEL.Size = new System.Drawing.Size(168, 16);
			this.SQLVALUEREPLACETO1_LABEL.TabIndex = 11;
			this.SQLVALUEREPLACETO1_LABEL.Text = "with:";
			// 
			// SQLVALUEREPLACETO1
			// 
			this.SQLVALUEREPLACETO1.Location = new System.Drawing.Point(201, 200);
			this.SQLVALUEREPLACETO1.Margin = new System.Windows.Forms.Padding(4);
			this.SQLVALUEREPLACETO1.Name = "SQLVALUEREPLACETO1";
			this.SQLVALUEREPLACETO1.Size = new System.Drawing.Size(143, 22);
			this.SQLVALUEREPLACETO1.TabIndex = 12;
			this.SQLVALUEREPLACETO1.Text = "''";
			// 
			// SQLVALUEREPLACEFROM2_LABEL
			// 
			this.SQLVALUEREPLACEFROM2_LABEL.AutoSize = true;
			this.SQLVALUEREPLACEFROM2_LABEL.Location = new System.Drawing.Point(8, 234);
			this.SQLVALUEREPLACEFROM2_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.SQLVALUEREPLACEFROM2_LABEL.Name = "SQLVALUEREPLACEFROM2_LABEL";
			this.SQLVALUEREPLACEFROM2_LABEL.Size = new System.Drawing.Size(168, 16);
			this.SQLVALUEREPLACEFROM2_LABEL.TabIndex = 13;
			this.SQLVALUEREPLACEFROM2_LABEL.Text = "Replace in values (2):";
			// 
			// SQLVALUEREPLACEFROM2
			// 
			this.SQLVALUEREPLACEFROM2.Location = new System.Drawing.Point(201, 234);
			this.SQLVALUEREPLACEFROM2.Margin = new System.Windows.Forms.Padding(4);
			this.SQLVALUEREPLACEFROM2.Name = "SQLVALUEREPLACEFROM2";
			this.SQLVALUEREPLACEFROM2.Size = new System.Drawing.Size(143, 22);
			this.SQLVALUEREPLACEFROM2.TabIndex = 14;
			this.SQLVALUEREPLACEFROM2.Text = "\"";
			// 
			// SQLVALUEREPLACETO2_LABEL
			// 
			this.SQLVALUEREPLACETO2_LABEL.AutoSize = true;
			this.SQLVALUEREPLACETO2_LABEL.Location = new System.Drawing.Point(8, 268);
			this.SQLVALUEREPLACETO2_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.SQLVALUEREPLACETO2_LABEL.Name = "SQLVALUEREPLACETO2_LABEL";
			this.SQLVALUEREPLACETO2_LABEL.Size = new System.Drawing.Size(168, 16);
			this.SQLVALUEREPLACETO2_LABEL.TabIndex = 15;
			this.SQLVALUEREPLACETO2_LABEL.Text = "with:";
			// 
			// SQLVALUEREPLACETO2
			// 
			this.SQLVALUEREPLACETO2.Location = new System.Drawing.Point(201, 268);
			this.SQLVALUEREPLACETO2.Margin = new System.Windows.Forms.Padding(4);
			this.SQLVALUEREPLACETO2.Name = "SQLVALUEREPLACETO2";
			this.SQLVALUEREPLACETO2.Size = new System.Drawing.Size(143, 22);
			this.SQLVALUEREPLACETO2.TabIndex = 16;
			this.SQLVALUEREPLACETO2.Text = "\"\"";
			// 
			// SQLVALUEREPLACEFROM3_LABEL
			// 
			this.SQLVALUEREPLACEFROM3_LABEL.AutoSize = true;
			this.SQLVALUEREPLACEFROM3_LABEL.Location = new System.Drawing.Point(8, 302);
			this.SQLVALUEREPLACEFROM3_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.SQLVALUEREPLACEFROM3_LABEL.Name = "SQLVALUEREPLACEFROM3_LABEL";
			this.SQLVALUEREPLACEFROM3_LABEL.Size = new System.Drawing.Size(168, 16);
			this.SQLVALUEREPLACEFROM3_LABEL.TabIndex = 17;
			this.SQLVALUEREPLACEFROM3_LABEL.Text = "Replace in values (3):";
			// 
			// SQLVALUEREPLACEFROM3
			// 
			this.SQLVALUEREPLACEFROM3.Location = new System.Drawing.Point(201, 302);
			this.SQLVALUEREPLACEFROM3.Margin = new System.Windows.Forms.Padding(4);
			this.SQLVALUEREPLACEFROM3.Name = "SQLVALUEREPLACEFROM3";
			this.SQLVALUEREPLACEFROM3.Size = new System.Drawing.Size(143, 22);
			this.SQLVALUEREPLACEFROM3.TabIndex = 18;
			this.SQLVALUEREPLACEFROM3.Text = "\\";
			// 
			// SQLVALUEREPLACETO3_LABEL
			// 
			this.SQLVALUEREPLACETO3_LABEL.AutoSize = true;
			this.SQLVALUEREPLACETO3_LABEL.Location = new System.Drawing.Point(8, 336);
			this.SQLVALUEREPLACETO3_LABEL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.SQLVALUEREPLACETO3_LABEL.Name = "SQLVALUEREPLACETO3_LABEL";
			this.SQLVALUEREPLACETO3_LABEL.Size = new System.Drawing.Size(168, 16);
			this.SQLVALUEREPLACETO3_LABEL.TabIndex = 19;
			this.SQLVALUEREPLACETO3_LABEL.Text = "with:";
			// 
			// SQLVALUEREPLACETO3
			// 
			this.SQLVALUEREPLACETO3.Location = new System.Drawing.Point(201, 336);
			this.SQLVALUEREPLACETO3.Margin = new System.Windows.Forms.Padding(4);
			this.SQLVALUEREPLACETO3.Name = "SQLVALUEREPLACETO3";
			this.SQLVALUEREPLACETO3.Size = new System.Drawing.Size(143, 22);
			this.SQLVALUEREPLACETO3.TabIndex = 20;
			this.SQLVALUEREPLACETO3.Text = "\\\\";
			// 
			// Form1
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(646, 443);
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOk);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "Form1";
			this.Text = "Form1";
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}

		public Form1()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOk;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Label DBConnectionString_LABEL;
		private System.Windows.Forms.TextBox DBConnectionString;
		private System.Windows.Forms.Label DBConnectionType_LABEL;
		private System.Windows.Forms.ComboBox DBConnectionType;
		private System.Windows.Forms.Label DateFormatString_LABEL;
		private System.Windows.Forms.TextBox DateFormatString;
		private System.Windows.Forms.Label SQLScriptFile_LABEL;
		private System.Windows.Forms.TextBox SQLScriptFile;
		private System.Windows.Forms.Label SQLVALUEREPLACEFROM1_LABEL;
		/// <summary>
		/// Each FROM box pairs with the TO box that carries the same number.
		/// </summary>
		private System.Windows.Forms.TextBox SQLVALUEREPLACEFROM1;
		private System.Windows.Forms.Label SQLVALUEREPLACETO1_LABEL;
		private System.Windows.Forms.TextBox SQLVALUEREPLACETO1;
		private System.Windows.Forms.Label SQLVALUEREPLACEFROM2_LABEL;
		private System.Windows.Forms.TextBox SQLVALUEREPLACEFROM2;
		private System.Windows.Forms.Label SQLVALUEREPLACETO2_LABEL;
		private System.Windows.Forms.TextBox SQLVALUEREPLACETO2;
		private System.Windows.Forms.Label SQLVALUEREPLACEFROM3_LABEL;
		private System.Windows.Forms.TextBox SQLVALUEREPLACEFROM3;
		private System.Windows.Forms.Label SQLVALUEREPLACETO3_LABEL;
		private System.Windows.Forms.TextBox SQLVALUEREPLACETO3;
	}
}
