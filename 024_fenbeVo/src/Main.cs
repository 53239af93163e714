/*
 * Forwards each incoming SMS to an ASP.NET page and sends on the messages the page writes back.
 * OnInit must run first: it builds the config paths, loads the settings form, writes a default C#
 * page if none exists, creates an empty output file, registers three menu items and creates the
 * ASP host after copying OzUtilASP.dll into the page's bin folder. For each received SMS, the
 * message fields become a URL-encoded query string that the host serves; the page output is
 * logged, saved to output.htm and parsed into messages. All parsed messages but the last are sent
 * directly, and the last becomes the reply. Menu clicks show the settings form or an HTML view of
 * the script or the last output, and Form1 holds the two settings: the script path and the date
 * format.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Text;

using CyneTra;

namespace fenbeVo
{
	//
	// This is the Main class: entry point.
	//
	public class Main:ozApplicationAPI.OzApplicationEventsImpl
	{
		/// <summary>
		/// Shared settings holder, read by OnInit, the menu and post handlers, and SmsToQueryString
		/// for the date format.
		/// </summary>
		private readonly Form1 configForm = new Form1();

		//
		// Error and information constants
		//
		private const int ERROR_BASE=4400;
		/// <summary>
		/// Codes are ERROR_BASE plus an offset and are logged as "ERROR n", so host creation
		/// failure logs 4405.
		/// </summary>
		public const int ERROR_CANNOTCREATE_DEFAULTSCRIPT=ERROR_BASE + 0;
		public const int ERROR_CANNOTEXECUTE_SCRIPT= ERROR_BASE + 1;
		public const int ERROR_CANNOTFIND_SCRIPT=ERROR_BASE + 2;
		public const int ERROR_CANNOTDISPLAY_SCRIPT=ERROR_BASE + 3;
		public const int ERROR_CANNOTSAVE_OUTPUT=ERROR_BASE + 4;
		public const int ERROR_CANNOTCREATE_HOST = ERROR_BASE + 5;

		/// <summary>
		/// Offsets start at 1, so the info codes are 4471 and 4472.
		/// </summary>
		private const int INFO_BASE=4470;
		public const int INFO_HOST_CREATED=INFO_BASE + 1;
		public const int INFO_HOST_CREATING=INFO_BASE + 2;

		//
		// Properties
		//		
		private string configDir;
		/// <summary>
		/// All three paths are built under the server config dir in OnInit; scriptFileName is later
		/// replaced by whatever the form holds.
		/// </summary>
		private string configFileName;
		private string scriptFileName;
		private string outputFileName;

		/// <summary>
		/// Stays null if creation in OnInit fails; ServePage then throws inside
		/// OnMessageReceviedSendResponse, which logs the error and returns false.
		/// </summary>
		private OzUtilASP.AspHost host;

		//
		// These are overriden methods that get called
		//	
		public override void OnInit() 
		{
			//
			// Load the configuration from the config file
			//
			configDir = SmsServer.GetConfigDir();
			configFileName = configDir + Path.DirectorySeparatorChar + "config.txt";
			
			scriptFileName = configDir + Path.DirectorySeparatorChar + "sample.aspx";
			outputFileName = configDir + Path.DirectorySeparatorChar + "output.htm";
		
			//
			// Init configForm and load values
			//
			configForm.SetScriptFileName(scriptFileName);
			// The default sample.aspx path goes into the form before LoadForm, so the form still
			// holds it unless loading replaces it.
			SmsServer.LoadForm(configForm, configFileName);
			
			scriptFileName = configForm.GetScriptFileName();
			// Writes the sample page only when the file does not exist yet, so an edited script is
			// never overwritten.
			MakeDefaultScript(scriptFileName);

			if (!File.Exists(outputFileName))
			{
				// File.Create returns an open stream; closing it releases the handle so later
				// saves and reads can open the file. The empty file lets "Last output" show a
				// table rather than a missing-file error.
				File.Create(outputFileName).Close();
			}

			RegisterMenuItems();

			if (host == null)
			{
				try
				{
					string binDir;
					string asppageDir;
					string dirFileName;
					string shortPath;
					string shortFileName;

					// ASP.NET loads assemblies from the application's bin folder, so the DLL is
					// placed beside the page directory.
					asppageDir = Path.GetDirectoryName(scriptFileName);
					binDir = asppageDir + CyneTraStrings.FileSep + "bin";
						
					CyneTraWindows.OzCreateDirIfNe(binDir);
					
					string startFileName;
					string startPath;
					string thisPath;

					thisPath = Directory.GetCurrentDirectory();
					startPath = configDir + CyneTraStrings.FileSep + ".." + CyneTraStrings.FileSep + ".." ;

					// Looks in the working directory first and falls back to two levels above the
					// config dir.
					dirFileName = thisPath + CyneTraStrings.FileSep + "OzUtilASP.dll";
					
					if (!File.Exists(dirFileName))
					{
						dirFileName = startPath + CyneTraStrings.FileSep + "OzUtilASP.dll";
					}

					startFileName = binDir + CyneTraStrings.FileSep + "OzUtilASP.dll";
					if (File.Exists(startFileName))
					{
						// File.Copy without the overwrite flag throws if the target exists, so an
						// old copy is deleted first.
						File.Delete(startFileName);
					}

					File.Copy(dirFileName,startFileName);

					// The host gets the SimplifyPath result and the bare file name, while the log
					// lines show the full directory.
					shortPath = CyneTraStrings.SimplifyPath(asppageDir);
					shortFileName = Path.GetFileName(scriptFileName);

					SmsServer.Log(String.Format("INFO {0}: New asp host: {1}, {2}. ",INFO_HOST_CREATING, asppageDir, shortFileName));
					host = new OzUtilASP.AspHost(shortPath, shortFileName);
					SmsServer.Log(String.Format("INFO {0}: Asp host created: {1}, {2}. ",INFO_HOST_CREATED, asppageDir, shortFileName));

				}
				catch(Exception x)
				{
					// The failure is only logged, and OnInit carries on with host left null.
					SmsServer.Log(String.Format("ERROR {0}: Cannot create asp host: {1}. ", ERROR_CANNOTCREATE_HOST, x));
				}
						
			}			
		}

		//
		// Should return a description
		//
		public override ozApplicationAPI.OzApplicationDescription OnGetDescription()
		{
			ozApplicationAPI.OzApplicationDescription result = new ozApplicationAPI.OzApplicationDescription();

			result.ServiceName = "ASP";
			result.ServiceIcon80X56 = "asp.gif";
			result.ServiceDescription ="This is an ASP script, that allows you to run VB and C# code when an SMS message arrives. "
								+"This ASP script can implement any logic to do various tasks with the incoming messages. Your code can "
								+"send response SMS messages as well. ";

			result.ServiceDescriptionShort ="An an ASP script, that allows you to run VB and C# code.";
						
			result.ServiceGroup ="Incoming SMS message processing and autoresponding services";
			result.LicenceName ="ASP";

			return result;
		}

		/// <summary>
		/// Returns true once the page has run and its output is saved; responseSms stays null when
		/// parsing yields no messages.
		/// </summary>
		public override bool OnMessageReceviedSendResponse(ozApplicationAPI.OzApplicationSMS sms, out ozApplicationAPI.OzApplicationSMS responseSms)
		{
			responseSms = null;

			try
			{
				string queryString = SmsToQueryString(sms);
				string responseString;

				responseString = host.ServePage(queryString);

				SmsServer.Log(responseString); // let's log the response!

				// Overwritten on every message, so "Last output" shows only the latest page
				// output.
				CyneTraStrings.OzSaveFile(outputFileName,responseString);
				
				//
				// Let's send all responses:
				//
				ozApplicationAPI.OzApplicationSMS[] smsArray;
				
				SmsServer.ParseMessages(responseString,out smsArray);
				
				int i;
				// Stops one short of the end: with 3 parsed messages, indexes 0 and 1 are sent
				// here and index 2 is returned. With 0 messages the loop does not run.
				for (i = 0; i < smsArray.Length - 1; i++)
				{
					SmsServer.SendMessage(smsArray[i]);
				}

				//
				// We return the last one to the web proxy!
				//
				if (smsArray.Length > 0)
				{
					responseSms = smsArray[smsArray.Length-1];
				}
				return true;
			}
			catch (Exception x)
			{							
				// Any exception from encoding, serving, saving, parsing or sending ends here with
				// the same save-output code.
				SmsServer.Log(String.Format("ERROR {0}: Cannot save output file ({1}). {2}",ERROR_CANNOTSAVE_OUTPUT, outputFileName, x.Message));
				responseSms = null;				
				return false;
			}
		}

		//
		// Put the menu registration here.
		//		
		private void RegisterMenuItems()
		{
			//
			// name, display in web, display in SMS 
			//
			SmsServer.RegisterMenuItem("Script setup",true,true);
			
			// These names must match the cases in OnMenuItemClick and OnFormPost exactly.
			SmsServer.RegisterMenuItem("View source",true,true);
			SmsServer.RegisterMenuItem("Last output",true,true);
		}

		//
		// Handle the menu path.
		// please return a FORM if you want ot display it.
		//
		public override Object OnMenuItemClick(String menuItemName)
		{
			// Unknown menu names fall through and get an empty string.
			switch (menuItemName)
			{
				case "Script setup":

					// This local shadows the field, so the field is set through this.
					string scriptFileName = configForm.GetScriptFileName();

					this.scriptFileName = scriptFileName;

					return configForm;
				
				case "View source":
					this.scriptFileName = configForm.GetScriptFileName();
					return DisplayFile(this.scriptFileName, VIEW_TEXT);

				case "Last output":
					return DisplayFile(outputFileName, VIEW_TEXT);
			}
			
			return "";
		}

		//
		// Handle Form post events
		//
		public override Object OnFormPost(System.Collections.Hashtable postData, String menuItemName)
		{	
			if (menuItemName=="Script setup")
			{
				// The path is saved, then read back into the field; the host created in OnInit is
				// not rebuilt here.
				SmsServer.SaveForm(configForm, configFileName);

				scriptFileName = configForm.GetScriptFileName();
				return configForm;
			}
			return "";
		}

		//
		// private stuff --------------------------------
		//		///

		private void MakeDefaultScript(string fileName)
		{
			try
			{
				FileInfo file = new FileInfo(fileName);
				if (!file.Exists)
				{
					// Append mode is set, but this runs only when the file is missing, so a new
					// UTF-16 file with a byte-order mark is created.
					TextWriter writer = new StreamWriter(fileName, true, Encoding.Unicode);
					// The sample reads the eight query parameters that SmsToQueryString sends
					// (operatornames becomes serviceprovider) and writes one reply as
					// {type}{}{}{number}{text}.
					writer.Write(
						@"<%@ Page Language=""C#""%>
<%
//************************************************************
//copy the properties of the incoming SMS into local variables
//************************************************************

string sender = Request.QueryString[""sender""];
string receiver = Request.QueryString[""receiver""];
string messagedata = Request.QueryString[""messagedata""];
string messageid = Request.QueryString[""messageid""];
string messagetype = Request.QueryString[""messagetype""];
string senttime = Request.QueryString[""senttime""];
string receivedtime = Request.QueryString[""receivedtime""];
string serviceprovider = Request.QueryString[""operatornames""];

//************************************************************
//create the response message(s) in the following format:
//http://www.sms-gateway.example/index.php?owpn=355
//************************************************************
string respmsg = ""Hello, the following message was received: ""+messagedata+ 
                 "". The message was sent at "" + senttime;
string destnum = sender;
string resptype = ""SMS:TEXT"";

string resp = ""{""+resptype+""}{}{}{""+destnum+""}{""+respmsg+""}"";

Response.Write(resp);

%>
                ");
					writer.Close();
				}
			}
			catch(Exception x)
			{
				SmsServer.Log(String.Format("ERROR {0}: Cannot create default script file {1}. {2}", ERROR_CANNOTCREATE_DEFAULTSCRIPT, fileName, x));
			}

		}

		/// <summary>
		/// View modes for DisplayFile: VIEW_TEXT escapes the content and numbers its lines, while
		/// VIEW_HTML inserts the content as raw markup.
		/// </summary>
		public const int VIEW_TEXT=1;
		public const int VIEW_HTML=2;
		
		//
		//Return the content of the display file
		//
		private string DisplayFile(string filename, int viewMode)
		{
			try
			{
				StringBuilder builder = new StringBuilder();

				builder.Append("<center><br>");
				builder.Append("<FONT style='font-size:16px;font-weight:bold;font-color=#ef57dd'>Script file</FONT><br><br>");
				builder.Append("<TABLE BORDER=1>");

				builder.Append("<TR bgcolor=#ceceef><TD><b>" + filename + "</b></TD></TR>");
				builder.Append("<TR BGCOLOR=#dedede><TD>");

				FileInfo file = new FileInfo(filename);
				// A missing file returns only the error text, without the partly built table.
				if (!file.Exists)
				{
					string ret = String.Format("ERROR {0}: Cannot find file: {1}", ERROR_CANNOTFIND_SCRIPT, filename);
					SmsServer.Log(ret);
					return ret;
				}

				TextReader reader = new StreamReader(filename);
				string line = reader.ReadToEnd(); // thisis not optimal for huge files.
				reader.Close();

				string[] lines = new string[0];

				if (viewMode == VIEW_TEXT)
				{
					// Escaping "<" makes the browser show tags in the script as text.
					line = line.Replace("<", "&lt;");

					builder.Append("<PRE>");
						// Carriage returns are dropped and the text is split on LF: "a\r\nb\n"
						// gives "a", "b" and "", so three lines are counted. Each line is followed
						// by CRLF and a <BR>.
						line = line.Replace("\r","");
					
						lines=line.Split("\n".ToCharArray());
						foreach (string s in lines)
						{
							builder.Append(s + "\r\n");
							builder.Append("<BR>");
						}

					builder.Append("</PRE>");
				}
				else
				{
					builder.Append(line);						
				}

				builder.Append("</TD></TR>");

				if (viewMode == VIEW_TEXT)
				{
					// The count comes from the split, so a trailing newline adds one empty line to
					// the total.
					builder.Append("<TR bgcolor=#ceceef><TD><b>Total number of lines: " + lines.Length + "</b></TD></TR>");
				}

				builder.Append("</TABLE>");
				return builder.ToString();
			}
			catch (Exception x)
			{
				// Read or access errors are logged and returned as the page text.
				string ret = String.Format("ERROR {0}: Cannot display script file. Reason: {1}",ERROR_CANNOTDISPLAY_SCRIPT, x.Message);
				SmsServer.Log(ret);
				return ret;
			}
		}

		/// <summary>
		/// Builds messageid, messagetype, sender, receiver, messagedata, senttime, receivedtime and
		/// operatornames in that order, each value URL-encoded.
		/// </summary>
		private string SmsToQueryString(ozApplicationAPI.OzApplicationSMS sms)
		{
			StringBuilder queryString = new StringBuilder();

			queryString.Append("messageid=");
			queryString.Append(CyneTraStrings.UrlEncode(sms.MessageId));

			queryString.Append("&messagetype=");
			queryString.Append(CyneTraStrings.UrlEncode(sms.MessageType)); 

			queryString.Append("&sender=");
			queryString.Append(CyneTraStrings.UrlEncode(sms.Sender));

			queryString.Append("&receiver=");
			queryString.Append(CyneTraStrings.UrlEncode(sms.Receiver));

			queryString.Append("&messagedata=");
			queryString.Append(CyneTraStrings.UrlEncode(sms.MessageData));

			queryString.Append("&senttime=");
			// Both times use the form's date format as typed. An invalid pattern throws, and the
			// caller's handler catches it.
			queryString.Append(CyneTraStrings.UrlEncode(sms.SentTime.ToString(configForm.GetDateFormatString())));

			queryString.Append("&receivedtime=");
			queryString.Append(CyneTraStrings.UrlEncode(sms.ReceivedTime.ToString(configForm.GetDateFormatString())));

			queryString.Append("&operatornames=");
			queryString.Append(CyneTraStrings.UrlEncode(sms.OperatorNames));

			return queryString.ToString();
		}
	}

	//
	// This is the configuration form
	//

	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Designer controls; only ASPScriptFile and DateFormatString are read by the accessors
		/// below.
		/// </summary>
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label ASPScriptFile_LABEL;
		private System.Windows.Forms.TextBox ASPScriptFile;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button bCancel;
		private System.Windows.Forms.Button bOK;
      private GroupBox groupBox8;
      private Label label3;
      private TextBox DateFormatString;
      private Label DateFormatString_LABEL;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Releases designer components only on explicit disposal, then lets the base form
			// dispose its controls.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.ASPScriptFile_LABEL = new System.Windows.Forms.Label();
			this.ASPScriptFile = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.bCancel = new System.Windows.Forms.Button();
			this.bOK = new System.Windows.Forms.Button();
         this.groupBox8 = new System.Windows.Forms.GroupBox();
         this.label3 = new System.Windows.Forms.Label();
         this.DateFormatString = new System.Windows.Forms.TextBox();
         this.DateFormatString_LABEL = new System.Windows.Forms.Label();
			this.groupBox2.SuspendLayout();
         this.groupBox8.SuspendLayout();
         this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.ASPScriptFile_LABEL);
			this.groupBox2.Controls.Add(this.ASPScriptFile);
			this.groupBox2.Controls.Add(this.label1);
			this.groupBox2.Location = new System.Drawing.Point(12, 12);
			this.groupBox2.Name = "groupBox2";
         this.groupBox2.Size = new System.Drawing.Size(614, 164);
			this.groupBox2.TabIndex = 8;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "ASP script";
			// 
			// ASPScriptFile_LABEL
			// 
			this.ASPScriptFile_LABEL.AutoSize = true;
			this.ASPScriptFile_LABEL.Location = new System.Drawing.Point(16, 104);
			this.ASPScriptFile_LABEL.Name = "ASPScriptFile_LABEL";
			this.ASPScriptFile_LABEL.Size = new System.Drawing.Size(92, 16);
			this.ASPScriptFile_LABEL.TabIndex = 2;
			this.ASPScriptFile_LABEL.Text = "ASP script file:";
			// 
			// ASPScriptFile
			// 
			this.ASPScriptFile.Location = new System.Drawing.Point(19, 126);
			this.ASPScriptFile.Name = "ASPScriptFile";
         this.ASPScriptFile.Size = new System.Drawing.Size(577, 22);
			this.ASPScriptFile.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 25);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(459, 64);
			this.label1.TabIndex = 0;
			this.label1.Text = resources.GetString("label1.Text");
			// 
			// bCancel
			// 
			this.bCancel.Location = new System.Drawing.Point(518, 322);
			this.bCancel.Name = "bCancel";
			this.bCancel.Size = new System.Drawing.Size(90, 26);
			this.bCancel.TabIndex = 10;
			this.bCancel.Text = "Cancel";
			this.bCancel.UseVisualStyleBackColor = true;
			// 
			// bOK
			// 
			this.bOK.Location = new System.Drawing.Point(408, 322);
			this.bOK.Name = "bOK";
			this.bOK.Size = new System.Drawing.Size(93, 26);
			this.bOK.TabIndex = 9;
			this.bOK.Text = "Ok";
			this.bOK.UseVisualStyleBackColor = true;
			// 
			// groupBox8
			// 
         this.groupBox8.Controls.Add(this.label3);
         this.groupBox8.Controls.Add(this.DateFormatString);
         this.groupBox8.Controls.Add(this.DateFormatString_LABEL);
			this.groupBox8.Location = new System.Drawing.Point(12, 188);
			this.groupBox8.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.groupBox8.Name = "groupBox8";
         this.groupBox8.Padding = new System.Windows.Forms.Padding(3, 2, 3, 2);
         this.groupBox8.Size = new System.Drawing.Size(611, 118);
			this.groupBox8.TabIndex = 11;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "Date format";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
         this.label3.Location = new System.Drawing.Point(11, 21);
			this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(553, 48);
			this.label3.TabIndex = 8;         
			this.label3.Text = resources.GetString("label3.Text");
			// 
			// DateFormatString
			// 
			this.DateFormatString.Location = new System.Drawing.Point(142, 83);
			this.DateFormatString.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.DateFormatString.Name = "DateFormatString";
         this.DateFormatString.Size = new System.Drawing.Size(187, 22);
			this.DateFormatString.TabIndex = 4;
			this.DateFormatString.Text = "yyyy-MM-dd HH:mm:ss";
			// 
			// DateFormatString_LABEL
			// 
			this.DateFormatString_LABEL.AutoSize = true;
         this.DateFormatString_LABEL.Location = new System.Drawing.Point(11, 88);
			this.DateFormatString_LABEL.Name = "DateFormatString_LABEL";
			this.DateFormatString_LABEL.Size = new System.Drawing.Size(115, 16);
			this.DateFormatString_LABEL.TabIndex = 3;
			this.DateFormatString_LABEL.Text = "Date format string:";
			// 
			// Form1
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         this.ClientSize = new System.Drawing.Size(637, 360);
         this.Controls.Add(this.groupBox8);
			this.Controls.Add(this.bCancel);
			this.Controls.Add(this.bOK);
			this.Controls.Add(this.groupBox2);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
			this.Name = "Form1";
			this.Text = "Form1";
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
         this.groupBox8.ResumeLayout(false);
         this.groupBox8.PerformLayout();
         this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The control layout, including the "yyyy-MM-dd HH:mm:ss" default date format, comes from
		/// InitializeComponent.
		/// </summary>
		public Form1() 
		{
			InitializeComponent();
		}

		public string GetScriptFileName() 
		{
			// Trimmed so that spaces typed around the path are not part of the file name.
			return ASPScriptFile.Text.Trim();
		}
		public void SetScriptFileName(string val) 
		{
			ASPScriptFile.Text = val;
		}

		public string GetDateFormatString() 
		{
			// Returned untrimmed and used directly as the DateTime format pattern.
			return DateFormatString.Text;
		}

	}
}
