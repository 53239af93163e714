using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using hr.tis.mgw.client.message;
using hr.tis.mgw.client.security;
using CyneTra;
using ozConnectionAPI;
// UNUSED: the ASP.NET-hosted notification application (Unused/ozWebServer.cs), which nothing
// starts; left out of the build, the WCF OzWebServiceHost receives instead.
#if UNUSED
using obdeTix.Unused;
#endif

namespace obdeTix
{
	/// <summary>
	/// Connection plug-in that sends messages through the gateway's message manager. It remembers
	/// each submitted message ID and resolves it on later polls. It also registers itself in the
	/// static Instances map so other code can look the connection up by key.
	/// </summary>
	public class Main : OzConnectionEventsImpl
	{
		private const bool UseWebServer = false;
		private obdeTix_ConfigForm form1;
		public OzError MyError;

		/// <summary>
		/// Shared by every connection of this type. It is created once in OnInit and filled in
		/// OnConfigure.
		/// </summary>
		public static Dictionary<string, Main> Instances;
		public static Main DefaultConnection;

		private string username;
		private string password;
		private string submitUrl;
		private string receiveUrl;
		private int pollingInterval;
		private bool usePolling;
		private int maxMessageAge;
		/// <summary>
		/// Maps the gateway's message ID to the local time of submission. OnPoll removes an entry
		/// once a final status has been reported or once it is older than maxMessageAge seconds.
		/// </summary>
		private readonly Dictionary<string, DateTime> submittedIDs = new Dictionary<string, DateTime>();

#if UNUSED
		private OzWebServer myNotificationListener;
#endif
		private OzWebServiceHost wshost;
		private static string dllPath;

		public override Form OnGetConfigformControl()
		{
			// Created on first request, and the same form instance is returned on every later
			// call.
			return (form1 ?? (form1 = new obdeTix_ConfigForm()));
		}

		public override string OnGetConfigFormControlName()
		{
			return "obdeTix.obdeTix_ConfigForm";
		}

		public override void OnLoaded(string assemblyPath)
		{
			dllPath = assemblyPath;
		}

		public override void OnInit()
		{
			
			// Instances is static, so only the first OnInit creates the map. Later connections add
			// to the same one.
			if (Instances==null)
			{
				Instances = new Dictionary<string, Main>();
			}

			Description.ServiceProviderConnectionName = "Croatia, VIP ParlayX Connection";
			Description.ServiceProviderConnectionDescription = "The VIP ParlayX connection allows you to send SMS messages to cellphones through the ParlayX service provided by the Croatian mobile network operater VIP. To use this service you need an account provided by thisservice provider.";
			Description.ServiceProviderProtocol = "VIP";
			Description.ServiceProviderConnectionIcon80X56 = "parlayx.gif";
			Description.Page = "IP SMS connections, service provider specific (SMS)";
			Description.LicenceName = "VIP";

			Description.Order = 50;

			// MyError and wshost exist only when a server is attached. OnConfigure, OnConnect and
			// OnDisconnect call wshost without a null check, so they rely on this branch having
			// run.
			if (SmsServer != null)
			{
				MyError = new OzError(SmsServer.Logwriter);
				MyError.Report(OzError.INFO_VIP_PREREQUISITES);
				wshost = new OzWebServiceHost { MyError = MyError };
			}		
		}

#if UNUSED
		/// <summary>
		/// Writes the notification web application (Global.asax, NotificationService.asmx,
		/// Web.config) into the instance's www folder. dllPath must already be set by OnLoaded.
		/// </summary>
		private void InitWebserver()
		{
			string root = SmsServer.InstanceDir + CyneTraStrings.FileSep + "www";
			myNotificationListener = new OzWebServer(root) { myError = MyError };
			string message;
			int count = 0;
			// Sized for exactly seven paths. The last assignment does not increment count, so it
			// fills index 6. Adding a path means enlarging the array.
			string[] domains = new string[7];
			domains[count++] = dllPath;
			string dir = Path.GetDirectoryName(dllPath);
			domains[count++] = dir + CyneTraStrings.FileSep + "mgw-client-ws-1.1.2.dll";
			domains[count++] = dir + CyneTraStrings.FileSep + "mgw-client-1.1.2.dll";
			domains[count++] = dir + CyneTraStrings.FileSep + "msg-commons.dll";
			domains[count++] = dir + CyneTraStrings.FileSep + "Interop.PocketSOAPAttachments.dll";
			domains[count++] = dir + CyneTraStrings.FileSep + "Interop.PocketSOAP.dll";
			domains[count] = dir + CyneTraStrings.FileSep + "MGWAPINotificationManager.dll";
			// A failure is logged and the remaining files are still written.
			if (!myNotificationListener.addCGI(domains, out message))
			{
				MyError.Report(OzError.ERROR_VIP_CANNOTADDCGI, "PATH", dllPath, "MSG", message);
			}

			string path = root + CyneTraStrings.FileSep + "Global.asax";
			string content = "<%@ Application Codebehind=\"Global.asax.cs\" Inherits=\"MGWClientApiWS.Global\" %>";
			if (!WriteFile(path, content, out message))
			{
				MyError.Report(OzError.ERROR_VIP_CANNOTADDCGI, "PATH", path, "MSG", message);
			}

			path = root + CyneTraStrings.FileSep + "NotificationService.asmx";
			content = "<%@ WebService Language=\"c#\" Codebehind=\"NotificationService.asmx.cs\" Class=\"hr.tis.mgw.client.message.notification.NotificationService\" %>";
			if (!WriteFile(path, content, out message))
			{
				MyError.Report(OzError.ERROR_VIP_CANNOTADDCGI, "PATH", path, "MSG", message);
			}

			content =
@"<?xml version=""1.0"" encoding=""utf-8"" ?>
<configuration>
    
  <system.web>

    <!--  DYNAMIC DEBUG COMPILATION
          Set compilation debug=""true"" to enable ASPX debugging.  Otherwise, setting this value to
          false will improve runtime performance of this application. 
          Set compilation debug=""true"" to insert debugging symbols (.pdb information)
          into the compiled page. Because this creates a larger file that executes
          more slowly, you should set this value to true only when debugging and to
          false at all other times. For more information, refer to the documentation about
          debugging ASP.NET files.
    -->
    <compilation 
         defaultLanguage=""c#""
         debug=""true""
    />
    <!--  CUSTOM ERROR MESSAGES
          Set customErrors mode=""On"" or ""RemoteOnly"" to enable custom error messages, ""Off"" to disable. 
          Add <error> tags for each of the errors you want to handle.

          ""On"" Always display custom (friendly) messages.
          ""Off"" Always display detailed ASP.NET error information.
          ""RemoteOnly"" Display custom (friendly) messages only to users not running 
           on the local Web server. This setting is recommended for security purposes, so 
           that you do not display application detail information to remote clients.
    -->
    <customErrors 
    mode=""RemoteOnly"" 
    /> 

    <!--  AUTHENTICATION 
          This section sets the authentication policies of the application. Possible modes are ""Windows"", 
          ""Forms"", ""Passport"" and ""None""

          ""None"" No authentication is performed. 
          ""Windows"" IIS performs authentication (Basic, Digest, or Integrated Windows) according to 
           its settings for the application. Anonymous access must be disabled in IIS. 
          ""Forms"" You provide a custom form (Web page) for users to enter their credentials, and then 
           you authenticate them in your application. A user credential token is stored in a cookie.
          ""Passport"" Authentication is performed via a centralized authentication service provided
           by Microsoft that offers a single logon and core profile services for member sites.
    -->
    <authentication mode=""Windows"" /> 

	<!--  AUTHORIZATION 
          This section sets the authorization policies of the application. You can allow or deny access
          to application resources by user or role. Wildcards: ""*"" mean everyone, ""?"" means anonymous 
          (unauthenticated) users.
    -->

    <authorization>
        <allow users=""*"" /> <!-- Allow all users -->
            <!--  <allow     users=""[comma separated list of users]""
                             roles=""[comma separated list of roles]""/>
                  <deny      users=""[comma separated list of users]""
                             roles=""[comma separated list of roles]""/>
            -->
    </authorization>

    <!--  APPLICATION-LEVEL TRACE LOGGING
          Application-level tracing enables trace log output for every page within an application. 
          Set trace enabled=""true"" to enable application trace logging.  If pageOutput=""true"", the
          trace information will be displayed at the bottom of each page.  Otherwise, you can view the 
          application trace log by browsing the ""trace.axd"" page from your web application
          root. 
    -->
    <trace
        enabled=""false""
        requestLimit=""10""
        pageOutput=""false""
        traceMode=""SortByTime""
		localOnly=""true""
    />

    <!--  SESSION STATE SETTINGS
          By default ASP.NET uses cookies to identify which requests belong to a particular session. 
          If cookies are not available, a session can be tracked by adding a session identifier to the URL. 
          To disable cookies, set sessionState cookieless=""true"".
    -->
    <sessionState 
            mode=""InProc""
            stateConnectionString=""tcpip=127.0.0.1:42424""
            sqlConnectionString=""data source=127.0.0.1;Trusted_Connection=yes""
            cookieless=""false"" 
            timeout=""20"" 
    />

    <!--  GLOBALIZATION
          This section sets the globalization settings of the application. 
    -->
    <globalization 
            requestEncoding=""utf-8"" 
            responseEncoding=""utf-8"" 
   />
   
   <webServices>
		<soapExtensionTypes>
			<add type=""Microsoft.Web.Services2.WebServicesExtension, Microsoft.Web.Services2,Version=2.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"" 
				priority=""1"" group=""0""/>
		</soapExtensionTypes>
	</webServices>
   
 </system.web>
 <appSettings>
		<add key=""NotificationManagerAssembly"" value=""MGWApiNotificationManager.dll"" />
		<add key=""NotificationManagerClass"" value=""MGWApiNotificationManager.NotificationManagerImpl"" />
	</appSettings>

</configuration>
";

			path = root + CyneTraStrings.FileSep + "Web.config";
			if (!WriteFile(path, content, out message))
			{
				MyError.Report(OzError.ERROR_VIP_CANNOTADDCGI, "PATH", path, "MSG", message);
			}
		}
#endif

		/// <summary>
		/// Turns an exception into a false result plus its message, so callers can log the problem
		/// and carry on.
		/// </summary>
		private static bool WriteFile(string filename, string content, out string errorMessage)
		{
			errorMessage = "";
			try
			{
				CyneTraStrings.OzSaveFile(filename, content);
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
				return false;
			}
			return true;
		}

		public override string OnGetNiceName()
		{
			return SmsServer.NiceName;
		}

		public override void OnConfigure(ozHashtable settings, StringBuilder error)
		{
			// Get values of configuration properties
			var ozparam = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "UsernameHTTP", settings, "vipusername", error);
			username = ozparam.GetStringParamValue;

			ozparam = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "PasswordHTTP", settings, "vippassword", error);
			password = ozparam.GetStringParamValue;

			// Defaults apply when the setting is absent. The limits below are seconds:
			// PollingInterval 60..65535 (default 120), maxMessageAge 90..65535 (default 3600).
			ozparam = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "SubmitURL", settings, "http://oi-test.vipnet.hr/jboss-net/services/SendMessagePort", error);
			submitUrl = ozparam.GetStringParamValue;

			ozparam = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "ReceiveURL", settings, "http://0.0.0.0:8080/NotificationService.asmx", error);
			receiveUrl = ozparam.GetStringParamValue;

			ozparam = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "usePolling", settings, error);
			usePolling = ozparam.GetBoolParamValue;

			ArrayList values = new ArrayList { 60, 65535 };
			ozparam = OzValueValidator.CheckValue(SmsServer.Logwriter, "PollingInterval", settings, values, 120, true, true, false, new OzValueCheckType(OzValueValidator.ValueCheckBypassInt32MinMax), true, error);
			pollingInterval = ozparam.GetInt32ParamValue;

			ArrayList maxMessageAgeValues = new ArrayList { 90, 65535 };
			ozparam = OzValueValidator.CheckValue(SmsServer.Logwriter, "maxMessageAge", settings, maxMessageAgeValues, 3600, true, true, false, new OzValueCheckType(OzValueValidator.ValueCheckBypassInt32MinMax), true, error);
			maxMessageAge = ozparam.GetInt32ParamValue;

#if UNUSED
			if (myNotificationListener!=null)
			{
				myNotificationListener.logcommunication = SmsServer.CanLogComm;
			}
#endif

			// Needs wshost, which OnInit creates only when SmsServer was set.
			wshost.SetBaseaddress(receiveUrl);

			// Registers this connection under the username, the phone number, and the phone number
			// with a leading digit stripped. For example, "0911234567" also becomes "911234567". A
			// number starting with "+" is unchanged, and that duplicate key is skipped.
			List<string> keys = new List<string>();
			keys.Add(username);
			keys.Add(SmsServer.PhoneNum);
			keys.Add(Regex.Replace(SmsServer.PhoneNum, "^[0-9]", ""));
			foreach (var key in keys)
			{
				// The first connection to claim a key keeps it. DefaultConnection, by contrast, is
				// always the most recently configured one.
				if (!Instances.ContainsKey(key))
				{
					Instances.Add(key,this);
				}
			}
			DefaultConnection = this;
		}

		public override int OnConnect()
		{
			if (usePolling)
			{
				SmsServer.StartPolling(pollingInterval);
			}
			wshost.Start();
			return base.OnConnect();
		}

		public override void OnDisconnect()
		{
			// Stopping depends on the server's PollingEnabled flag rather than usePolling.
			if (SmsServer.PollingEnabled)
			{
				SmsServer.StopPolling();
			}
			wshost.Stop();
		 	base.OnDisconnect();
		}

		public override void OnPoll()
		{
			// Keys are collected and removed after the loop because changing a Dictionary while
			// enumerating it throws InvalidOperationException.
			List<string> removeList = new List<string>();
			var now = DateTime.Now;
			foreach (var item in submittedIDs)
			{
				// Makes one status request per tracked message on every poll. CheckStatus sends
				// the delivery report itself.
				if (CheckStatus(item.Key))
				{
					if (SmsServer.CanLogComm)
					{
						MyError.Report(OzError.INFO_VIP_QUERY_STATUS, "MSGID", item.Key);
					}
					removeList.Add(item.Key);
				}
				else if (item.Value.AddSeconds(maxMessageAge) < now)
				{
					removeList.Add(item.Key);
					if (SmsServer.CanLogComm)
					{
						MyError.Report(OzError.INFO_VIP_MESSAGEREMOVED_TIMEOUT, "MSGID", item.Key);						
					}
				}
			}

			foreach (var key in removeList)
			{
				submittedIDs.Remove(key);
			}
		}

		public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
		{
			//build message
			hr.tis.mgw.client.message.Message msg;
			// Encoded messages go out as a single binary attachment built from UdhPlusUd. All
			// others go out as text.
			if (env.Encoded)
			{
				msg = new OzBinaryMessage(env.UdhPlusUd);
			}
			else
			{
				SmsMessage smsmsg = new SmsMessage(env.MessageData);

				msg = smsmsg;
			}

			//create creadential
			SingleRouteCredentialsHandler credentials = new SingleRouteCredentialsHandler();
			// An empty username or password leaves that credential property unset.
			if (username != "")
			{
				credentials.Username = username;
			}
			if (password != "")
			{
				credentials.Password = password;
			}

			//send
			MessageManagerImpl msgManager = new MessageManagerImpl
			                                {
			                                	RouteCredentialsHandler = credentials,
			                                	SendMessagePortUrl = submitUrl,
			                                };
			// Every "+" is removed and the result is sent as a tel: address. For example,
			// "+385911234567" becomes "tel:385911234567".
			string[] receivers = { "tel:" + env.Receiver.Replace("+", "") };
			string communicationId;
			try
			{
				// On any exception the submission returns 1 with code 4871 and the full exception
				// text. The message is not tracked.
				communicationId = msgManager.sendMessage(null, msg, env.Sender, receivers, Priority.NORMAL, "");

			}
			catch (Exception e)
			{
				errorMessage = e.ToString();
				errorCode = OzError.ERROR_VIP_NOTACCEPTED;
				return 1;
			}
			// The delivery report later carries this ID as ReferenceMessageId, which ties it back
			// to this message.
			env.CallbackId = communicationId;
			submittedIDs.Add(communicationId, DateTime.Now);
			return 0;
		}

		/// <summary>
		/// Returns true when a delivered or undeliverable report was raised. Returns false on a
		/// request error, a null result, PENDING_DELIVERY or FAILED. With several entries, each
		/// final one is reported, but the return value reflects the last entry.
		/// </summary>
		public bool CheckStatus(string messageId)
		{
			bool found = false;
			SingleRouteCredentialsHandler credentials = new SingleRouteCredentialsHandler();
			if (username != "")
			{
				credentials.Username = username;
			}
			if (password != "")
			{
				credentials.Password = password;
			}

			var msgManager = new MessageManagerImpl
			{
				RouteCredentialsHandler = credentials,
				SendMessagePortUrl = submitUrl,
			};
			DeliveryStatusInfo[] sendStatusInfo;
			try
			{
				sendStatusInfo = msgManager.getMessageDeliveryStatus(null, messageId);
			}
			catch (Exception e)
			{
				MyError.Report(OzError.WARN_VIP_STATUSPOLL,"MSGID",messageId,"MSG",e.Message);
				return false;
			}
			if (sendStatusInfo == null)
			{
				MyError.Report(OzError.WARN_VIP_STATUSEMPTY,"MSGID",messageId);
				return false;
			}
			foreach (hr.tis.mgw.client.message.DeliveryStatusInfo sinfo in sendStatusInfo)
			{
				switch (sinfo.Status)
				{
					case Status.SUCCESS:
						// Both times are set to the moment of the poll, not to times supplied by
						// the gateway.
						OzConnectionDeliveryReport report = new OzConnectionDeliveryReport
						                                    {
						                                    	Receiver = sinfo.EndUserAddress,
						                                    	Sender = SmsServer.PhoneNum,
						                                    	ReferenceMessageId = messageId,
						                                    	StatusCode = DeliveryStatus.Delivered,
						                                    	StatusMessage = "Successful delivery. " + sinfo.Status,
						                                    	ReceivedTime = DateTime.Now,
						                                    	SentTime = DateTime.Now
						                                    };
						SmsServer.DeliveryReportReceived(report);
						found = true;
						break;
					case Status.DELIVERY_IMPOSSIBLE:
						report = new OzConnectionDeliveryReport
						{
							Receiver = sinfo.EndUserAddress,
							Sender = SmsServer.PhoneNum,
							ReferenceMessageId = messageId,
							StatusCode = DeliveryStatus.NotDelivered,
							StatusMessage = "Message delivery impossible. " + sinfo.Status,
							ReceivedTime = DateTime.Now,
							SentTime = DateTime.Now
						};
						SmsServer.DeliveryReportReceived(report);
						found = true;
						break;
					case Status.PENDING_DELIVERY:
						found = false;
						break;
					// FAILED raises no report. The message stays tracked until it ages out in
					// OnPoll.
					case Status.FAILED:
						found = false;
						break;
				}
			}

			return found;
		}
	}

	/// <summary>
	/// Message whose only content is one application/octet-stream attachment. It has no subject.
	/// </summary>
	public class OzBinaryMessage : hr.tis.mgw.client.message.Message
	{
		readonly Attachment[] attachments;

		public OzBinaryMessage(string binaryData)
		{
			var data = CyneTraStrings.StringToByteArray(binaryData);
			attachments = new Attachment[1];
			attachments[0] = new Attachment(data, "application/octet-stream");
		}

		public Attachment[] Attachments
		{
			get { return attachments; }
		}

		public string Subject
		{
			get { return null; }
		}
	}
}
