/*
 * Connects the SMS server to a provider's HTTP interface. Outgoing messages go out as HTTP GET
 * requests built from two URL templates, and an embedded HTTP listener takes incoming messages and
 * delivery reports. OnConfigure reads the settings and fills the inherited send fields: URL
 * templates, proxy, authentication, encoding and segmentation flags. ProcessHttpClientResponse
 * then parses the provider's reply to each send. OnConnect starts the listener. Each callback
 * hands a request to ProcessRequest and then GetResponse, which routes it by its action parameter.
 * OnConfigure must run before OnConnect, because the listener prefix and the ClientID that is
 * checked come from it.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using CyneTra;
using ozConnectionAPI;
using garviNiaClient;
using ozSupportedHttp;
using System.Windows.Forms;
using System.Net;


#endregion

namespace torneLioPannon
{
    public class Main : garviNiaClient.Main
    {
        /// <summary>
        /// Created on first request and cached, so every call returns the same form instance.
        /// </summary>
        TorneLioPannonConfigForm form1;
        protected string WsHost;
        protected string WsClientId;
        protected string WsPassword;
        protected string WsUrl;

        /// <summary>
        /// Non-null only between a successful OnConnect and OnDisconnect; ListenerCallback reads it
        /// to tell whether the connection is still up.
        /// </summary>
        protected ozSupportedHttpListener Listener;

        public override Form OnGetConfigformControl()
        {
            if (form1 == null) 
                form1 = new TorneLioPannonConfigForm();
            return form1;
        }

        public override string OnGetConfigFormControlName()
        {
            return "torneLioPannon.torneLioPannon_ConfigForm";
        }


        public override void OnInit()
        {
            Description.ServiceProviderConnectionName = "Hungary, Pannon GSM, SMS Futár service";
            Description.ServiceProviderConnectionDescription = "This connections allows you to connect your PC directly to the Short Message Service Center (SMSC) of Pannon GSM in Hungary for sending and receiving SMS messages over the Internet. For each outgoing message an HTTP POST request is used, and a built in webserver accepts incoming messages and delivery reports.";
            Description.ServiceProviderProtocol = "Pannon";
            Description.ServiceProviderConnectionIcon80X56 = "pannon.gif";
            Description.Page = "IP SMS connections, service provider specific (SMS)";
            Description.LicenceName = "PAN";
            Description.Order = 30;

            // MyError is created only when SmsServer is set; the Report calls in OnConfigure and
            // ProcessHttpClientResponse use it.
            if (SmsServer != null)
            {
                MyError = new garviNiaClient.OzError(SmsServer.Logwriter);                
            }
        }


        public override string OnGetNiceName()
        {
            return SmsServer.NiceName;
        }


        public override void OnConfigure(ozHashtable settings, StringBuilder error)
        {

            OzValueProperties valueProp;


            // The user name becomes the ClientID, which is sent on every outgoing request and
            // compared against every incoming callback in GetResponse.
            valueProp = OzValueValidator.CheckValue(SmsServer.Logwriter, "WSUserName", settings, null, "", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
            WsClientId = valueProp.GetStringParamValue;

            valueProp = OzValueValidator.CheckValue(SmsServer.Logwriter, "Password", settings, null, "", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
            WsPassword = valueProp.GetStringParamValue;

            // A stored password carrying the 5-character "_ENC_" prefix is decrypted, so
            // WsPassword always holds the plain value that goes into the URL.
            if (WsPassword.StartsWith("_ENC_"))
                WsPassword = SmsServer.Decrypt(WsPassword.Substring(5));

            // Writes the password back in encrypted form. A plain password entered by the user is
            // stored encrypted from then on; an already encrypted one is decrypted above and
            // re-encrypted here.
            if (settings.ContainsKey("PASSWORD"))
            {
                settings["PASSWORD"] = "_ENC_" + SmsServer.Encrypt(WsPassword);
                valueProp.ParamValue = settings["PASSWORD"];               
            }

            // Listener prefix. The default uses the "+" wildcard host on port 9000 and ends in
            // "/", as the listener requires.
            valueProp = OzValueValidator.CheckValue(SmsServer.Logwriter,"WSURL", settings, null, "http://+:9000/", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
            WsUrl = valueProp.GetStringParamValue;

            valueProp = OzValueValidator.CheckValue(SmsServer.Logwriter,"WSHost", settings, null, "http://wspf.pannon.hu:80", false, true, false, OzValueValidator.ValueCheckGeneral, false, error);

            String host = valueProp.GetStringParamValue;
            if (!host.EndsWith("/"))
                host += "/";

            // Only the credentials are escaped, so characters such as '&' or '=' in them cannot
            // break the query. The $-prefixed tokens are left unescaped in the template. This text
            // variant carries UserData; the binary variant below carries hex UserDataBin with
            // explicit ProtocolID and DataCodingScheme.
            String targetUrl = host+"get?ClientID=" + Uri.EscapeDataString(WsClientId) + "&Password=" + Uri.EscapeDataString(WsPassword) + "&action=Submit&DestAddr=$recipient&UserData=$messagedataprep&UserDataHeader=$udhHEX&ValidityPeriodRel=255&StatusReportReq=14";
            String targetUrl_bin = host+"get?ClientID=" + Uri.EscapeDataString(WsClientId) + "&Password=" + Uri.EscapeDataString(WsPassword) + "&action=Submit&DestAddr=$recipient&UserDataHeader=$udhHEX&UserDataBin=$udHEX&MoreMessToSend=0&ValidityPeriodRel=255&ProtocolID=$pidDEC&DataCodingScheme=$dcsDEC&StatusReportReq=14";


            String[] parts = targetUrl.Split("?".ToCharArray(), 2);
            this.TargetUrlBase = parts[0];
            this.TargetUrlParams = parts[1];
            OzHashTargetUrlParams = new ozHashtable();
            OzHashTargetUrlParams.FromUnparsedParams(parts[1]);
            this.TargetUrl = targetUrl;

            parts = targetUrl_bin.Split("?".ToCharArray(), 2);
            this.TargetUrlBinBase = parts[0];
            this.TargetUrlBinParams = parts[1];
            OzHashTargetUrlbinParams = new ozHashtable();
            OzHashTargetUrlbinParams.FromUnparsedParams(parts[1]);
            this.TargetUrlbin = targetUrl_bin;

            // Both templates are sent as GET query strings; the form content type is set
            // alongside.
            this.RequestMethod = "Get";
            this.PostDataContentType = "application/x-www-form-urlencoded";

            valueProp = OzValueValidator.CheckValue(SmsServer.Logwriter, "Proxy", settings, null, "", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
            this.Proxy = valueProp.GetStringParamValue;

            // The allowed proxy port range is 0 to 65535, with 8080 as the default.
            ArrayList portsCheck = new ArrayList();
            portsCheck.Add(0);
            portsCheck.Add(65535); 
            valueProp = OzValueValidator.CheckValue(SmsServer.Logwriter, "ProxyPort", settings, portsCheck, 8080, true, true, false, OzValueValidator.ValueCheckBypassInt32MinMax, true, error);
            this.ProxyPort = valueProp.GetInt32ParamValue;

            valueProp = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "ProxyUser", settings, "", error);
            this.ProxyUser = valueProp.GetStringParamValue;

            valueProp = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "ProxyPassword", settings, "", error);
            this.ProxyPassword = valueProp.GetStringParamValue;

            ArrayList authList = new ArrayList();
            authList.Add("");
            authList.Add("Basic");
            authList.Add("Digest");
            valueProp = OzValueValidator.CheckValue(SmsServer.Logwriter, "HTTPAuthorizationMethod", settings, authList, "", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
            // Lowercased, and "none" is stripped, so "None" and "" both mean no HTTP
            // authentication, while "Basic" becomes "basic".
            this.HttpAuthorizationMethod = valueProp.GetStringParamValue.ToLower().Replace("none", "");
            valueProp = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "HTTPAuthorizationUser", settings, "", error);
            this.HttpAuthorizationUser = valueProp.GetStringParamValue;
            valueProp = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "HTTPAuthorizationPassword", settings, "", error);
            this.HttpAuthorizationPassword = valueProp.GetStringParamValue;

            valueProp = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "UserAgent", settings, SmsServer.ProductName + "/" + SmsServer.ProductVersion + " (+" + SmsServer.ProductUrl + ")", error);
            UserAgent = valueProp.GetStringParamValue;

            // Delivery reports are always requested; this matches StatusReportReq in both URL
            // templates.
            this.SmsServer.DeliveryReportRequest = true;

            // The charset is fixed here. If the lookup fails, the catch falls back to UTF-8 and
            // reports 4602 unless the name was "utf8".
            EncodingCharset = "iso-8859-2";

            try
            {
                this.EncodingSelected = Encoding.GetEncoding(EncodingCharset);
            }
            catch
            {
                if (EncodingCharset != "utf8")
                    MyError.Report(4602, "ENCNAME", EncodingCharset);
                this.EncodingSelected = Encoding.UTF8;            
            }

            // Plain text goes through the text template, while multipart and Unicode messages go
            // through the binary template. Long texts are segmented, and multipart GSM 7-bit
            // messages stay as text.
            this.CbTextAsBin = false;
            this.CbMultipartAsBin = true;
            this.CbUnicodeAsBin = true;
            this.CbSegment = true;
            this.CbMultipartGsm7BitAsText = true;

            valueProp = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "UseCert", settings, error);
            this.UseCert = valueProp.GetBoolParamValue;

            valueProp = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "CertFile", settings, "C:\\mycert.cer", error);            
            this.CertFile = valueProp.GetStringParamValue;
        }


        protected override int ProcessHttpClientResponse(OzConnectionSMS sms, HttpWebResponse response, string responsedata, ref int errorCode, ref string errorMessage)
        {
            // A reply with no '&' cannot hold key=value pairs, so it is treated as a failed send
            // (4603). A return of 1 means failure and 0 means success.
            if (responsedata.IndexOf("&") < 0)
            {
                errorCode = 4603;
                errorMessage = MyError.Report(4603);
                return 1;
            }

            ozHashtable data = new ozHashtable();
            data.FromUnparsedParams(responsedata.Trim());
            

            // The callback id is the recipient without '+', then ':', then the service center
            // timestamp. For example, DestAddr "+441234" and ServiceCenterTS "100" give
            // "441234:100". GetResponseStatusRep rebuilds the same string, which is how a later
            // report is matched to this message.
            if(data.ContainsKey("ServiceCenterTS") && data.ContainsKey("DestAddr"))
            {
                String tmp = ((String)data["DestAddr"]).Replace("+","") + ":" + data["ServiceCenterTS"];
                sms.CallbackId = tmp;
            }
            else
            {
                errorCode = 4604;
                errorMessage = MyError.Report(4604);
                return 1;
            }

            // Status "0" means success. Any other value becomes error 4605, with the status text
            // and any CIMD code and text appended. A reply with no status field at all is treated
            // as success.
            if (data.ContainsKey("status"))
            {
                if((String)data["status"]=="0")
                    return 0;

                errorCode = 4605;
                errorMessage = "Status code:" + data["status"] + ", ";
                errorMessage += GetStatusMsg((string)data["status"]);
                if(data.ContainsKey("ErrorCode")) errorMessage += " CIMD code:" + data["ErrorCode"] +",";
                if(data.ContainsKey("ErrorText")) errorMessage += " CIMD msg:" + data["ErrorText"];
                errorMessage = MyError.Report(4605, "MSG", errorMessage);                
                return 1;
            }
            
            return 0;            
        }

        /// <summary>
        /// Maps provider status codes to their message texts; an unknown code yields "", so the
        /// error text just ends after the code.
        /// </summary>
        static string GetStatusMsg(string statusCode)
        {            
            switch(statusCode)
            {
                case "-11": return "Paraméterezési hiba.";
                case "-21": return "A mûvelet túllépte az idõkorlátot.";
                case "-22": return "A rendszer leáll. (System shutdown in progress).";
                case "-23": return "A rendszer túlterhelt.";
                case "-24": return "Az SMSC nem elérhetõ.";
                case "-41": return "Az elõfizetõ nem létezik.";
                case "-51": return "CIMD hiba.";
                case "-99": return "General error for internal use only.";
                case "0": return "Nincs hiba.";
                case "1": return "Ismeretlen elõfizetõ.";
                case "9": return "Illegális elõfizetõ.";
                case "11": return "A teleservice nem áll rendelkezésre.";
                case "13": return "Korlátozott hívás.";
                case "15": return "OCUG visszautasítás.";
                case "19": return "Az MS-ben az SMS nem támogatott.";
                case "20": return "Hiba az MS-ben.";
                case "21": return "Nem támogatott tulajdonság.";
                case "22": return "Kicsi a memória-kapacitás.";
                case "29": return "Hiányzó elõfizetõ.";
                case "30": return "Az MS el van foglalva az MT-SMS-sel.";
                case "36": return "Hálózati/protokoll hiba.";
                case "44": return "Szabálytalan eszköz.";
                case "60": return "Nincs lapozási válasz.";
                case "61": return "GMSC torlódás.";
                case "63": return "HLR idõkotlát túllépés.";
                case "64": return "MSC/SGSN idõkorlát túllépés.";
                case "70": return "SMRSE/TCP hiba.";
                case "72": return "MT torlódás.";
                case "75": return "GPRS felfüggesztve.";
                case "80": return "Nincs lapozási válasz az MSC-n.";
                case "81": return "IMSI leválasztva.";
                case "82": return "Barangoló megszorítás.";
                case "83": return "Deregistered in HLR for GSM.";
                case "84": return "Megtisztítva a GSM számára.";
                case "85": return "Nincs lapozási válasz az SGSN-en.";
                case "86": return "GPRS leválasztva.";
                case "87": return "Deregistered in HLR for GPRS.";
                case "88": return "Az MS megtisztítva a GPRS számára.";
                case "89": return "Ismeretlen elõfizetõ az MSC-n.";
                case "90": return "Ismeretlen elõfizetõ az SGSN-en.";
                case "112": return "Az elõfizetõnek nincs hitele az elõfizetett számlán.";
                case "113": return "A célnak nincs hitele az elõfizetett számlán.";
                case "114": return "Hiba az elõfizetési rendszerben.";                
            }

            return "";
        }


        /// <summary>
        /// Returns 1 when the listener started and 0 after logging the exception. Twenty accepts
        /// are queued at once, so up to twenty connections can be waiting. Each callback queues one
        /// replacement, which keeps that number steady while listening.
        /// </summary>
        public override int OnConnect()
        {
            try
            {
                Listener = new ozSupportedHttpListener();

                Listener.Prefixes.Add(WsUrl);

                Listener.Start();

                for (int i = 0; i < 20; i++)
                {
                    Listener.BeginGetContext(ListenerCallback, Listener);
                }
                return 1;
            }
            catch (Exception ex)
            {
                SmsServer.Logwriter.Log(ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// Stop comes before removing the prefix and closing. Any exception during shutdown is
        /// swallowed. Setting Listener to null makes late callbacks return at once.
        /// </summary>
        public override void OnDisconnect()
        {
            try
            {
                if(Listener==null)
                   return;

                Listener.Stop();

                Listener.Prefixes.Remove(WsUrl);

                Listener.Close();
            
                Listener = null;
            }
            catch (Exception)
            { }
        }




        /// <summary>
        /// Shared by all listener callbacks, so only one incoming request is processed at a time.
        /// </summary>
        private readonly object requestLock = new Object();
        protected void ListenerCallback(IAsyncResult result)
        {
            // Callbacks still fire for pending accepts after OnDisconnect; returning here without
            // re-queuing lets the pool drain.
            if (Listener == null)
                return;

            ozSupportedHttpListener dispatcher = (ozSupportedHttpListener)result.AsyncState;

            if (!dispatcher.IsListening)
            {
                return;
            }

            try
            {
                ozSupportedHttpListenerContext context;

                lock (requestLock)
                {
                    // Re-queued before EndGetContext, so the pool of pending accepts stays full
                    // even if ending the accept or processing throws.
                    Listener.BeginGetContext(ListenerCallback, Listener);

                    context = dispatcher.EndGetContext(result);

                    try
                    {
                        ProcessRequest(context);
                    }
                    catch (Exception)
                    { }

                    // Reached even when ProcessRequest throws, because of the inner catch, so the
                    // client always gets its connection closed.
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }


        protected virtual void ProcessRequest(ozSupportedHttpListenerContext context)
        {
            StringBuilder logString = new StringBuilder();
            ozHashtable form = new ozHashtable();
            // The incoming form is decoded as ISO-8859-1, while the reply below is declared as
            // UTF-8.
            Encoding charset = Encoding.GetEncoding("iso-8859-1");

            form.FromHttpRequest(context, charset, true, false);


            // The raw posted body, as stored by FromHttpRequest, is used here only for
            // communication logging.
            string postdata = (string)form["POSTQUERYSTRING"];
            if (SmsServer.CanLogComm)
                SmsServer.Logwriter.LogHttpRequest(context, logString, postdata); 


            // Keep-alive is off, so each connection carries one request and one callback.
            context.Response.MSBase.KeepAlive = false;

            context.Response.AddHeader("Last-Modified", DateTime.Now.ToString("r"));
            context.Response.AddHeader("Cache-Control", "no-cache, must-revalidate");
            context.Response.AddHeader("Pragma", "no-cache");
            context.Response.AddHeader("Server", "" + SmsServer.ProductName + " (http://www.smsgateway.example)");
            context.Response.ContentType = "text/html; charset=utf-8";

            StringBuilder resp = new StringBuilder("");

            GetResponse(form, resp);
                
            CyneTraHttp.ServeHtmlText(context, resp);

            if(SmsServer.CanLogComm)
            {
                string tmpLog = resp.ToString();
                SmsServer.Logwriter.LogHttpResponse(context, logString, tmpLog); 
            }             
        }

        protected virtual void GetResponse(ozHashtable ht, StringBuilder resp)
        {
            // A request needs an action and the configured ClientID; otherwise a plain error line
            // is returned. An unknown action gets an empty body and no processing.
            if (!ht.ContainsKey("action"))
            {
                resp.Append("Error, no action parameter was received");
                return;
            }

            if (ht.GetString("ClientID") != WsClientId)
            {
                resp.Append("Error, wrong ClientID was received");
                return;
            }
            
            string act = (string)ht["action"];

            switch (act)
            {
                case "DeliverMsg":
                    GetResponseDeliverMsg(ht, resp);
                    break;

                case "StatusRep":
                    GetResponseStatusRep(ht, resp);
                    break;
            }
        }


        protected virtual void GetResponseDeliverMsg(ozHashtable ht, StringBuilder resp)
        {
            OzConnectionSMS oSMS = new OzConnectionSMS()
            {
                Sender = ht.GetString("OrigAddr"),
                Receiver = ht.GetString("DestAddr")
            };

            // Three shapes are accepted. Hex UserDataBin is decoded together with its header, DCS
            // and PID. Text UserData with a non-empty header is converted to UCS-2 with DCS 8.
            // Anything else is passed on as plain text with the sent PID and DCS.
            if (ht.ContainsKey("UserDataBin"))
            {
                oSMS.Ud = CyneTraStrings.FromHexString(ht.GetString("UserDataBin"));
                oSMS.Udh = CyneTraStrings.FromHexString(ht.GetString("UserDataHeader"));
                oSMS.Dcs = (char)CyneTraStrings.String2Int(ht.GetString("DataCodingScheme"));
                oSMS.Pid = (char)CyneTraStrings.String2Int(ht.GetString("ProtocolID"));                
                oSMS.Encoded = true;
            }
            else if (ht.ContainsKey("UserDataHeader") && ht.GetString("UserDataHeader").Length > 0 && ht.ContainsKey("UserData"))
            {
                string tmp_hex = ht.GetString("UserData");
                oSMS.Ud = CyneTraStrings.String2Ucs2(tmp_hex);
                oSMS.Udh = CyneTraStrings.FromHexString(ht.GetString("UserDataHeader"));
                // DCS 8 is the GSM 03.38 value for UCS-2 data, matching the String2Ucs2 conversion
                // above.
                oSMS.Dcs = '\x8';
                oSMS.Pid = (char)CyneTraStrings.String2Int(ht.GetString("ProtocolID"));
                oSMS.Encoded = true;
            }
            else
            {
                oSMS.MessageData = ht.GetString("UserData");
                oSMS.Pid = (char)CyneTraStrings.String2Int(ht.GetString("ProtocolID"));
                oSMS.Dcs = (char)CyneTraStrings.String2Int(ht.GetString("DataCodingScheme"));

                oSMS.Encoded = false;
            }

            SmsServer.MessageReceived(oSMS);

            // Acknowledges receipt with status 0 and echoes the HTML-encoded ClientID.
            resp.Append("status=0&ClientID=" + WebUtility.HtmlEncode(ht.GetString("ClientID")));
        }


        protected virtual void GetResponseStatusRep(ozHashtable ht, StringBuilder resp)
        {
            // Only codes 2, 3 and 7 to 9 (Expired) and 4 (Success) produce a delivery report.
            // Codes 0, 1, 5, 6 and unknown codes are only acknowledged.
            string s_code = ht.GetString("StatusCode");
            DeliveryStatus status = DeliveryStatus.NoStatus;
            string statusMsg = "";
            switch(s_code)
            {
                case "0": statusMsg = "No status information is available"; break;
                case "1": statusMsg = "In progress"; break;
                case "2": status = DeliveryStatus.Expired; statusMsg = "Validity period expired"; break;
                case "3": status = DeliveryStatus.Expired; statusMsg = "Unsuccessful delivery"; break;
                case "4": status = DeliveryStatus.Success; statusMsg = "Successful delivery"; break;
                case "5": statusMsg = "No response"; break;
                case "6": statusMsg = "No response"; break;
                case "7": status = DeliveryStatus.Expired; statusMsg = "Message delivery stopped"; break;
                case "8": status = DeliveryStatus.Expired; statusMsg = "Message deleted"; break;
                case "9": status = DeliveryStatus.Expired; statusMsg = "Message deleted because of shutdown"; break;
            }

            if (status == DeliveryStatus.Success || status == DeliveryStatus.Expired)
            {
                OzConnectionDeliveryReport oDelRep = new OzConnectionDeliveryReport() {
                    Receiver = ht.GetString("DestAddr"),
                    Sender = SmsServer.PhoneNum
                };
                // Built exactly like CallbackId in ProcessHttpClientResponse, e.g. "+441234" and
                // "100" give "441234:100", so the report links to the sent message.
                oDelRep.ReferenceMessageId = oDelRep.Receiver.Replace("+", "") + ":" + ht.GetString("ServiceCenterTS");
                oDelRep.StatusCode = status;
                oDelRep.StatusMessage = statusMsg+" Timestamp: "+ht.GetString("DischargeTime");
                // The provider's own time is kept only as text in StatusMessage; both stored times
                // are the moment the report arrived.
                oDelRep.ReceivedTime = DateTime.Now;
                oDelRep.SentTime = DateTime.Now;
                SmsServer.DeliveryReportReceived(oDelRep);                
            }

            resp.Append("status=0&ClientID="+WebUtility.HtmlEncode(ht.GetString("ClientID")));
        }
    }
}
