/*
 * Runs an SMS server plugin that hosts a WCF HTTPS service around an OzOms instance and manages
 * that service's settings. OnInit loads saved settings from oms.txt in the server's config
 * directory if the file exists, registers the settings menu item and starts the service. Posting
 * the settings form saves and applies the new values, then restarts the service.
 * GetFormWithSettings builds the same hashtable for the form display and for the OzOms
 * constructor. StartService calls OnShutdown first, so the single srv field holds the current
 * host.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ServiceModel;
using System.ServiceModel.Description;
using ozApplicationAPI;
using System.IO;

namespace renvoRix {
   public class Main : OzApplicationEventsImpl {
      const string ConfigFormName = "renvoRix.ConfigForm";
      private string configDir = "";
      private string configFileName = "";

      /// <summary>
      /// Defaults, all kept as strings, apply until a config file is loaded or the form is posted.
      /// </summary>
      private string serviceAddress = "https://127.0.0.1/";
      private string serviceName = "Ozeki OMS";
      private string maxRecipients = "100";
      private string maxMessages = "20";
      private string maxLength = "140";
      private string username = "omsuser";
      private string password = "omspass";
      private ServiceHost srv;

      /// <summary>
      /// Keys are looked up upper-cased, e.g. "tbServiceAddress" becomes "TBSERVICEADDRESS", so the
      /// incoming hashtable must use upper-case keys. A missing key sets the field to "" through
      /// GetString instead of keeping its default.
      /// </summary>
      private void SetConfigData(Hashtable configData) {
         serviceAddress = GetString(configData["tbServiceAddress".ToUpper()]);
         serviceName = GetString(configData["tbServiceName".ToUpper()]);
         maxRecipients = GetString(configData["tbMaxRecipients".ToUpper()]);
         maxMessages = GetString(configData["tbMaxMessages".ToUpper()]);
         username = GetString(configData["tbUsername".ToUpper()]);
         password = GetString(configData["tbPassword".ToUpper()]);
         maxLength = GetString(configData["tbMaxLength".ToUpper()]);
      }

      private Hashtable GetConfigData() {
         int i;
         Hashtable h = new Hashtable();
         h.Add("tbServiceAddress", serviceAddress);
         h.Add("tbServiceName", serviceName);
         h.Add("tbMaxRecipients", maxRecipients);
         h.Add("tbMaxMessages", maxMessages);
         h.Add("tbUsername", username);
         h.Add("tbPassword", password);
         h.Add("tbMaxLength", maxLength);

         // Stores the parsed maximum length, or 70 when it is not an integer. For example, "140"
         // gives "140" and "abc" gives "70".
         if (!int.TryParse(maxLength, out i)) {
            i = 70;
         }
         h.Add("tbMaxLength2b", i.ToString());

         return h;
      }

      public override void OnInit() {
         configDir = SmsServer.GetConfigDir();
         configFileName = configDir + Path.DirectorySeparatorChar + "oms.txt";
         FileInfo cfg = new FileInfo(configFileName);

         if (cfg.Exists) {
            Hashtable configData;
            // Runs only when the file exists; otherwise the field defaults stay in effect.
            SmsServer.LoadForm(ConfigFormName, configFileName, out configData);
            SetConfigData(configData);
         }

         // Settings are applied before StartService so that the host uses the loaded address.
         RegisterMenuItems();
         StartService();
      }

      /// <summary>
      /// Hides the General and ServicePeriod tabs; any other tab name is shown.
      /// </summary>
      public override bool OnGetConfigFormTabVisibility(string tabName) {
         switch (tabName) {
            case "General":
               return false;
            case "ServicePeriod":
               return false;
            case "Logging":
               return true;
            case "Advanced":
               return true;
            default:
               return true;
         }
      }

      public override OzApplicationDescription OnGetDescription() {
         return new OzApplicationDescription {
            ServiceName = "Outlook Mobile Service user",
            ServiceIcon80X56 = "oms.gif",
            ServiceDescription = @"Outlook Mobile Service is a feature of Microsoft Office Outlook 2007 that lets you 
        send text messages as well as multimedia messages to a mobile device from  
        Outlook in a manner similar to e-mail messages. If you setup this service, you can provide 
mobile messaging service to Outlook 2007 clients. For more information please visit 
<a href=http://www.sms-vendor.example/index.php?owpn=597>http://www.sms-vendor.example/index.php?owpn=597</a>",
            ServiceDescriptionShort = "Outlook Mobile Service to send text messages from within Outlook.",
            ServiceGroup = "Providing SMS service to 3rd party clients",
            LicenceName = "OMS"
         };
      }

      public override object OnMenuItemClick(string menuItemName) {
         switch (menuItemName) {
            case "OMS settings":
               return GetFormWithSettings();
            default:
               return "";
         }
      }

      public override object OnFormPost(Hashtable postData, string menuItemName) {
         if (menuItemName == "OMS settings") {
            // Saves, then applies, then restarts, so StartService reads the newly posted values.
            SmsServer.SaveForm(ConfigFormName, configFileName, postData);
            SetConfigData(postData);
            StartService();
            return GetFormWithSettings();
         } else
            return "";
      }

      private void RegisterMenuItems() {
         SmsServer.RegisterMenuItem("OMS settings", true, true);
      }

      /// <summary>
      /// The settings hashtable plus the form name; OzOms receives a snapshot taken at service
      /// start.
      /// </summary>
      public Hashtable GetFormWithSettings() {
         Hashtable h = GetConfigData();
         h.Add("formName", ConfigFormName);
         return h;
      }

      public override void OnShutdown() {
         try {
            if (srv != null) {
               // Only an Opened host is closed and cleared. A host in any other state stays in srv
               // until StartService replaces it.
               if (srv.State == CommunicationState.Opened) {
                  srv.Close();
                  srv = null;
                  Log("Service stopped");
               }
            }
         } catch (Exception ex) {
            // Errors are logged rather than rethrown, walking the whole inner-exception chain.
            Log("Exception @ onShutdown(): " + ex.Message);
            LogLow("StackTrace @ onShutdown(): " + ex.StackTrace);
            for (Exception e = ex.InnerException; e != null; e = e.InnerException) {
               Log("Inner Exception of the previous Exception: " + e.Message);
            }
         };
      }

      private void StartService() {
         try {
            // Stops any running host first so that a restart after a form post does not leave two
            // hosts.
            OnShutdown();
            if (!serviceAddress.Equals("https://")) {
               Log(String.Format("Service start: {0}", serviceAddress));

               Uri baseAddress = new Uri(serviceAddress);
               OzOms f = new OzOms(SmsServer, GetFormWithSettings());

               srv = new ServiceHost(f, baseAddress);

               srv.Closed +=new EventHandler(HostClosed);
               srv.Closing +=new EventHandler(HostClosing);
               srv.Faulted +=new EventHandler(HostFaulted);
               srv.Opened +=new EventHandler(HostOpened);
               srv.Opening += new EventHandler(HostOpening);

               // Publishes service metadata over HTTPS GET at the same address as the endpoint.
               ServiceMetadataBehavior smd = new ServiceMetadataBehavior { HttpsGetEnabled = true, HttpsGetUrl = new Uri(serviceAddress) };
               srv.Description.Behaviors.Add(smd);

               // Transport mode means HTTPS, which matches the https base address; a base address
               // with a different scheme fails when the host opens and is logged below.
               BasicHttpBinding httpBinding = new BasicHttpBinding(BasicHttpSecurityMode.Transport);

               // The OzOms class itself is given as the endpoint contract type.
               srv.AddServiceEndpoint(typeof(OzOms), httpBinding, baseAddress);

               srv.Open();      
            }
         } catch (Exception ex) {
            Log("Exception @ startService(): " + ex.Message);
            LogLow("StackTrace @ startService(): " + ex.StackTrace);
            for (Exception e = ex.InnerException; e != null; e = e.InnerException) {
               Log("Inner Exception of the previous Exception: " + e.Message);
            }
         };
      }

      private void HostClosed(object sender, EventArgs e) {
         LogLow("Host closed." );
      }

      private void HostClosing(object sender, EventArgs e) {
         LogLow("Host closing...");
      }

      private void HostFaulted(object sender, EventArgs e) {
         LogLow("Host faulted.");
      }

      private void HostOpened(object sender, EventArgs e) {
         // Reads the srv field rather than the sender, so it lists the endpoints of the current
         // host.
         var s = srv;
         LogLow("Host opened:");
         foreach (ServiceEndpoint s2 in s.Description.Endpoints) {
            LogLow(s2.ListenUri.ToString());
         }
         LogLow(s.State.ToString());
      }

      private void HostOpening(object sender, EventArgs e) {
         LogLow("Host opening...");
      }

      /// <summary>
      /// Message-level logging, written only when the server allows message logs.
      /// </summary>
      private void Log(string message) {
         if (SmsServer.CanLogMsgs) {
            SmsServer.Log(message);
         }
      }

      /// <summary>
      /// Detailed logging, gated by the server's communication-log setting.
      /// </summary>
      private void LogLow(string message) {
         if (SmsServer.CanLogComm) {
            SmsServer.Log(message);
         }
      }

      /// <summary>
      /// A null value becomes ""; a non-string value throws at the cast.
      /// </summary>
      static string GetString(Object o) {
         string s = (string)o;
         return s ?? "";
      }
   }
}
