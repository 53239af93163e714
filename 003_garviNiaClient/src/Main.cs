/*
 * Sends each SMS as one HTTP GET or POST request built from a configured URL template. OnConfigure
 * must run first: it reads the settings into fields, splits the text and binary template URLs into
 * a base and a query half, and picks the charset. OnSubmit then picks the text or binary template
 * and replaces the $-placeholders in its query half with encoded message fields. It sends the
 * request with optional basic authorization, client certificate and proxy, and maps the outcome to
 * a result code. A response-body keyword check and the overridable ProcessHttpClientResponse hook
 * decide whether a 200 response counts as success.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net;
using System.Net.Security;
using System.Text;
using ozConnectionAPI;
using CyneTra;
using System.Security.Cryptography.X509Certificates;

namespace garviNiaClient
{
	/// <summary>
	/// The protected settings fields are written by OnConfigure and read by OnSubmit, so a submit
	/// before configuration finds them unset.
	/// </summary>
	public class Main : OzConnectionEventsImpl
	{
		/// <summary>
		/// Created on the first call to OnGetConfigformControl; the same instance is returned
		/// afterwards.
		/// </summary>
		private OzDriverHttpClientConfigForm form1 = null;

		protected OzError MyError;
		
		/// <summary>
		/// The text template exactly as configured, without the '?' that OnConfigure may add;
		/// OnGetNiceName shows it.
		/// </summary>
		protected string TargetUrl;
		protected string TargetUrlbin;
		
		/// <summary>
		/// Parsed from the query half of the template; OnSubmit builds requests from the string
		/// halves instead.
		/// </summary>
		protected ozHashtable OzHashTargetUrlParams;
		protected ozHashtable OzHashTargetUrlbinParams;
		
		protected string TargetUrlBase;
		protected string TargetUrlParams;
		
		/// <summary>
		/// The same split for the binary template, which OnSubmit uses for encoded messages.
		/// </summary>
		protected string TargetUrlBinBase;
		protected string TargetUrlBinParams;
		
		/// <summary>
		/// Held in lower case; OnSubmit sends a POST only for "post" and a GET for anything else.
		/// </summary>
		protected string RequestMethod;
		protected string PostDataContentType;
		
		protected string Proxy;
		protected int ProxyPort;
		protected string ProxyUser;
		protected string ProxyPassword;
		
		/// <summary>
		/// Lower-cased with "none" removed, so "None" and an empty value both end up as ""; in
		/// OnSubmit only "basic" adds a header.
		/// </summary>
		protected string HttpAuthorizationMethod;
		protected string HttpAuthorizationUser;
		protected string HttpAuthorizationPassword;
			
		protected string UserAgent;
		
		/// <summary>
		/// When empty, OnSubmit loads the certificate file without a password.
		/// </summary>
		private string clientCertPass = "";
		protected string EncodingCharset;
		protected bool UseCert;
		protected string CertFile;
		protected Encoding EncodingSelected;
		/// <summary>
		/// Reported to the server through the Send* overrides below.
		/// </summary>
		protected bool CbMultipartAsBin;
		protected bool CbUnicodeAsBin;
		protected bool CbMultipartGsm7BitAsText;
		/// <summary>
		/// These defaults apply only until OnConfigure overwrites them.
		/// </summary>
		protected bool CbSegment = true;
		protected bool CbTextAsBin = true;

		/// <summary>
		/// When set, UrlEnc skips URL encoding and inserts values raw or XML-escaped.
		/// </summary>
		private bool noUrlEncoding;
		
		/// <summary>
		/// Backs $seqno: the first submit gets 0, and every submit adds one, whether or not the
		/// template uses the tag and whether or not the send succeeds.
		/// </summary>
		private ulong seqNo;
		
		private bool useXmlEncoding;
		
		/// <summary>
		/// Searched in the response body without regard to case; a non-empty respSuccess takes
		/// precedence, and respFailed is checked only when respSuccess is empty.
		/// </summary>
		private string respSuccess = "";
		private string respFailed = "";

		/// <summary>
		/// In seconds; OnConfigure enforces a minimum of 3 and defaults to 20.
		/// </summary>
		private int submitTimeOut = 20;
		private bool useHttpV10;

		private ozCertificateAccepterPolicy certAccepter = null;
		
		public override Form OnGetConfigformControl()
		{
			if (form1 == null)
			{
				form1 = new OzDriverHttpClientConfigForm();
			}
			return form1;
		}
		
		public override string OnGetConfigFormControlName()
		{
			return "garviNiaClient.ozDriverHTTPClient_ConfigForm";
		}
		
		/// <summary>
		/// The error reporter is created only when SmsServer is already set, and OnConfigure and
		/// OnSubmit report through it.
		/// </summary>
		public override void OnInit()
		{
			Description.ServiceProviderConnectionName =
				"HTTP Client Connection";

			Description.ServiceProviderConnectionDescription =
				"The HTTP client protocol can be used to connect your PC directly to the Short Message Service Center (SMSC) for sending SMS messages over the Internet. For each outgoing message an HTTP GET or HTTP POST request is used. Text and binary SMS message types are supported";
			
			Description.ServiceProviderProtocol =
				"HTTPClient";

			Description.ServiceProviderConnectionIcon80X56 =
				"httpclient.gif";
					
			Description.Page =
				"IP SMS connections (SMS)";

			Description.LicenceName =
				"HTC";
				
			Description.Order =
				10;
				
			if (SmsServer != null)
			{
				MyError = new OzError(SmsServer.Logwriter);
			}
		}
		
		/// <summary>
		/// Depends on TargetUrl, so the name is complete only after OnConfigure.
		/// </summary>
		public override string OnGetNiceName()
		{
		    return SmsServer.NiceName + " at " + TargetUrl ;
		}
		
		/// <summary>
		/// Each OzValueValidator call returns the setting or its default and adds any problem to
		/// error. Order matters where a later step uses an earlier field, such as the encoding
		/// lookup after EncodingCharset.
		/// </summary>
		public override void OnConfigure(ozHashtable settings, StringBuilder error)
		{
			OzValueProperties values = null;

			// get connection specific settings

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"TargetURL",
				settings,
				null,
				"http://server.sms.com/send.cgi?receiver=$recipient&sender=$originator&msg=$messagedata&id=$messageid",
				false,
				true,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckUrl),
				false,
				error);
				
			string tmpUrl = values.GetStringParamValue;
			
			// Adding '?' makes Split always return two parts, so urlSplit[1] exists; a URL with no
			// query gives an empty params half.
			if (tmpUrl.IndexOf('?') < 0) // make sure there is a ? at the end of the url
			{
				tmpUrl += "?";
			}
			
			// The limit of 2 keeps any later '?' inside the params half.
			string[] urlSplit = tmpUrl.Split("?".ToCharArray(), 2);
			TargetUrlBase = urlSplit[0];
			TargetUrlParams = urlSplit[1];

			OzHashTargetUrlParams = new ozHashtable();
			OzHashTargetUrlParams.FromUnparsedParams(urlSplit[1]);

			// Keeps the value as entered, without the added '?'.
			TargetUrl = values.GetStringParamValue;
			
			
			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"TargetURLBIN",
				settings,
				null,
				"http://server.sms.com/send.cgi?receiver=$recipient&sender=$originator&udh=$udhHEX&ud=$udHEX&dcs=$dcsHEX&PID=$pidHEX",
				false,
				true,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckUrl),
				false,
				error);
			
			tmpUrl = values.GetStringParamValue;
			
			// Same rule as for the text template.
			if (tmpUrl.IndexOf('?') < 0) // make sure there is a ? at the end of the url
			{
				tmpUrl += "?";
			}
			
			urlSplit = tmpUrl.Split("?".ToCharArray(), 2);
			TargetUrlBinBase = urlSplit[0];
			TargetUrlBinParams = urlSplit[1];
			
			OzHashTargetUrlbinParams = new ozHashtable();
			OzHashTargetUrlbinParams.FromUnparsedParams(urlSplit[1]);

			TargetUrlbin = values.GetStringParamValue;

			ArrayList requestMethods =	new ArrayList();
			requestMethods.Add("Get");
			requestMethods.Add("Post");

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"RequestMethod",
				settings,
				requestMethods,
				"Get",
				false,
				false,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckGeneral),
				false,
				error);
				
			// Lower-cased so that OnSubmit can compare it with "post".
			RequestMethod = values.GetStringParamValue.ToLower();
			
			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"PostDataContentType",
				settings,
				"application/x-www-form-urlencoded",
				error);
			
			PostDataContentType = values.GetStringParamValue;

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"Proxy",
				settings,
				null,
				"",
				true,
				true,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckGeneral),
				false,
				error);

			Proxy = values.GetStringParamValue;


			// Allowed port range is 0 to 65535, with a default of 8080.
			ArrayList proxyPortBounds =	new ArrayList();
			proxyPortBounds.Add(0);
			proxyPortBounds.Add(65535);
			
			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"ProxyPort",
				settings,
				proxyPortBounds,
				8080,
				true,
				true,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckBypassInt32MinMax),
				true,
				error);

			ProxyPort = values.GetInt32ParamValue;

			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"ProxyUser",
				settings,
				"",
				error);

			ProxyUser = values.GetStringParamValue;

			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"ProxyPassword",
				settings,
				"",
				error);

			ProxyPassword = values.GetStringParamValue;

			ArrayList authMethods =	new ArrayList();
			authMethods.Add("");
			authMethods.Add("Basic");
			authMethods.Add("Digest");

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"HTTPAuthorizationMethod",
				settings,
				authMethods,
				"",
				true,
				false,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckGeneral),
				false,
				error);
				
			HttpAuthorizationMethod = values.GetStringParamValue.ToLower().Replace("none", "");

			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"HTTPAuthorizationUser",
				settings,
				"",
				error);

			HttpAuthorizationUser = values.GetStringParamValue;

			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"HTTPAuthorizationPassword",
				settings,
				"",
				error);

			HttpAuthorizationPassword = values.GetStringParamValue;

			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"UserAgent",
				settings,
				SmsServer.ProductName + "/" + SmsServer.ProductVersion + " (+" + SmsServer.ProductUrl + ")",
				error);

			UserAgent = values.GetStringParamValue;

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"RespSuccess",
				settings,
				null,
				"",
				true,
				false,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckGeneral),
				false,
				error);

			respSuccess = values.GetStringParamValue;


			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"RespFailed",
				settings,
				null,
				"",
				true,
				false,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckGeneral),
				false,
				error);

			respFailed = values.GetStringParamValue;


			ArrayList pollTimeoutBounds =	new ArrayList();
			pollTimeoutBounds.Add(0);

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"PollInterval",
				settings,
				pollTimeoutBounds,
				2,
				false,
				false,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckBypassInt32Greater),
				true,
				error);


			// Delivery reports are switched off on the server for this connection.
			SmsServer.DeliveryReportRequest = false;

			// The sorted list of importable charset names is the set of allowed values for
			// EncodingCharset.
			ArrayList allcharsets = CyneTraStrings.CharsetNames(CyneTraStrings.CharsetInfo.Import);
			allcharsets.Sort();

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"EncodingCharset",
				settings,
				allcharsets,
				"utf-8",
				true,
				false,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckGeneral),
				false,
				error);

			EncodingCharset = values.GetStringParamValue;

		    
		    try
		    {
                // Encoding.GetEncoding throws for names .NET does not know. The fallback is UTF-8,
                // and the warning is skipped when the name is exactly "utf8".
                this.EncodingSelected = System.Text.Encoding.GetEncoding(this.EncodingCharset);
		    }
		    catch
		    {
		        if (this.EncodingCharset != "utf8")
		        {
		            this.MyError.Report(OzError.ERROR_INVALID_ENCODING, "ENCNAME", this.EncodingCharset);
		        }

                this.EncodingSelected = System.Text.Encoding.UTF8;
            }
		        

			values = OzValueValidator.CheckValueOnOffOff(
				SmsServer.Logwriter,
				"cbTextAsBin",
				settings,
				error);

			this.CbTextAsBin = values.GetBoolParamValue;

			values = OzValueValidator.CheckValueOnOffOff(
				SmsServer.Logwriter,
				"cbMultipartAsBin",
				settings,
				error);

			this.CbMultipartAsBin = values.GetBoolParamValue;

			values = OzValueValidator.CheckValueOnOffOn(
				SmsServer.Logwriter,
				"cbUnicodeAsBin",
				settings,
				error);

			this.CbUnicodeAsBin = values.GetBoolParamValue;

			values = OzValueValidator.CheckValueOnOffOn(
				SmsServer.Logwriter,
				"cbSegment",
				settings,
				error);

			this.CbSegment = values.GetBoolParamValue;


			values = OzValueValidator.CheckValueOnOffOff(
				SmsServer.Logwriter,
				"UseCert",
				settings,
				error);

			this.UseCert = values.GetBoolParamValue;

			values = OzValueValidator.CheckValueOnOffOff(
				SmsServer.Logwriter,
				"noURLEncoding",
				settings,
				error);

			this.noUrlEncoding = values.GetBoolParamValue;

			values = OzValueValidator.CheckValueOnOffOff(
				SmsServer.Logwriter,
				"useXMLEncoding",
				settings,
				error);

			this.useXmlEncoding = values.GetBoolParamValue;

			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"CertFile",
				settings,
				@"C:\mycert.cer",
				error);

			this.CertFile = values.GetStringParamValue;

			values = OzValueValidator.CheckValueOptDef(
				SmsServer.Logwriter,
				"PasswordCert",
				settings,
				"",
				error);

			this.clientCertPass = values.GetStringParamValue;

			// SubmitTimeout must be at least 3 seconds; the default is 20.
			ArrayList submitTimeoutBounds =	new ArrayList();
			submitTimeoutBounds.Add(3);

			values = OzValueValidator.CheckValue(
				SmsServer.Logwriter,
				"SubmitTimeout",
				settings,
				submitTimeoutBounds,
				20,
				true,
				false,
				false,
				new OzValueCheckType(OzValueValidator.ValueCheckBypassInt32Greater),
				true,
				error);

			this.submitTimeOut = values.GetInt32ParamValue;

			values = OzValueValidator.CheckValueOnOffOff(
				SmsServer.Logwriter,
				"cbUseHTTP10",
				settings,
				error);

			this.useHttpV10 = values.GetBoolParamValue;

				
		}

		/// <summary>
		/// This and the three overrides below return the flags read by OnConfigure.
		/// </summary>
		public override bool SendSegmented()
		{
			return this.CbSegment;
		}

		public override bool SendTextAsBinary()
		{
			return this.CbTextAsBin;
		}

		public override bool SendMultipartTextAsBinary()
		{
			return this.CbMultipartAsBin;
		}

		public override bool SendUnicodeTextAsBinary()
		{
			return this.CbUnicodeAsBin;
		}

		/// <summary>
		/// By default the value is URL-encoded in the chosen charset. With noUrlEncoding set, it is
		/// inserted unchanged unless useXmlEncoding is also set, in which case it is XML-escaped.
		/// useXmlEncoding has no effect while URL encoding is on.
		/// </summary>
		private string UrlEnc(string data, Encoding enc)
		{
			if (!this.noUrlEncoding)
			{
				return CyneTraStrings.UrlEncode(data, enc);
			}

			if (!this.useXmlEncoding)
			{
				return data;
			}

			return CyneTraXml.XmlEncode(data);
		}

		/// <summary>
		/// Returns 0 when the exchange succeeded and the keyword checks and
		/// ProcessHttpClientResponse passed. It returns 1 on failure and the server's
		/// SubmitTimeoutAct on a timeout. errorCode and errorMessage carry the reason when a step
		/// fails.
		/// </summary>
		public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
		{
		    HttpWebRequest request = null;
			HttpWebResponse response = null;
		    string respstring = "";
		    int result;
			
		   	string cfgUrl;
			
			StringBuilder urlData = new StringBuilder();
			
			// True only when the flag is set, the message is encoded and Udtext is non-empty. Such
			// a message then goes through the text template, with $messagedataprep filled from
			// Udtext.
			bool hasConvertedGsm7Bit = this.CbMultipartGsm7BitAsText && env.Udtext.Length > 0 && env.Encoded;

			// Encoded messages use the binary template; all others use the text template.
			if (env.Encoded && !hasConvertedGsm7Bit)
			{
				cfgUrl = this.TargetUrlBinBase;
				urlData.Append(this.TargetUrlBinParams);
			}
			else
			{
				cfgUrl = this.TargetUrlBase;
				urlData.Append(this.TargetUrlParams);
			}
		    
			// StringBuilder.Replace is case-sensitive and replaces every occurrence, which is why
			// many tags exist in both a lower-case and an upper-case form.
			urlData.Replace("$recipient", UrlEnc(env.Receiver, this.EncodingSelected));
			urlData.Replace("$originator", UrlEnc(env.Sender, this.EncodingSelected));
			urlData.Replace("$callbackid", UrlEnc(env.CallbackId, this.EncodingSelected));

			string udTextUrlReady;

			if (hasConvertedGsm7Bit)
			{
				udTextUrlReady = env.Udtext;

				// When the selected encoding has code page 28592, some accented letters are
				// swapped for acute-accented ones before encoding.
				if (this.EncodingSelected.CodePage == 28592)
				{
					udTextUrlReady = udTextUrlReady.Replace('à', 'á');
					udTextUrlReady = udTextUrlReady.Replace('ì', 'í');
					udTextUrlReady = udTextUrlReady.Replace('ò', 'ó');
					udTextUrlReady = udTextUrlReady.Replace('ù', 'ú');
					udTextUrlReady = udTextUrlReady.Replace('Å', 'Á');
					udTextUrlReady = udTextUrlReady.Replace('ì', 'Í');
				}

				// $messagedataprep must be replaced before $messagedata, because the shorter tag
				// is a prefix of it and would otherwise leave "prep" after the inserted data.
				urlData.Replace("$messagedataprep", UrlEnc(udTextUrlReady, this.EncodingSelected));
			}
			else
			{
				urlData.Replace("$messagedataprep", UrlEnc(env.MessageData, this.EncodingSelected));
			}

			// $messagedatahex and $messagedatawidehex also start with $messagedata, so they too
			// must be replaced first.
			urlData.Replace("$messagedatahex", UrlEnc(CyneTraStrings.ToHexString(env.MessageData), this.EncodingSelected));
			urlData.Replace("$messagedatawidehex", UrlEnc(CyneTraStrings.ToWideHexString(env.MessageData), this.EncodingSelected));
			urlData.Replace("$messagedata", UrlEnc(env.MessageData, this.EncodingSelected));
			urlData.Replace("$messagetype", UrlEnc(env.MessageType, this.EncodingSelected));
			urlData.Replace("$messageid", UrlEnc(env.MessageId, this.EncodingSelected));
			// The post-increment inserts the current value and then advances the counter.
			urlData.Replace("$seqno", (this.seqNo++).ToString());
			urlData.Replace("$username", UrlEnc(env.Username, this.EncodingSelected));
			urlData.Replace("$password", UrlEnc(env.Userpassword, this.EncodingSelected));

			string tmp;

			// always sent $udh and $ud as hex dump. removed char var option and num var option.
			urlData.Replace("$udhex", CyneTraStrings.ToHexString(env.Ud)); // same as $ud
			urlData.Replace("$udHEX", CyneTraStrings.ToHexString(env.Ud)); // same as $ud tag version
			urlData.Replace("$udhhex", CyneTraStrings.ToHexString(env.Udh));
			urlData.Replace("$udhHEX", CyneTraStrings.ToHexString(env.Udh));

			// These hex dumps, like the $ud and $udh ones above, are inserted without UrlEnc.
			urlData.Replace("$udhudhex",  CyneTraStrings.ToHexString(env.UdhPlusUd));
			urlData.Replace("$udhudHEX",  CyneTraStrings.ToHexString(env.UdhPlusUd));

			// udl max is 255 decimal, in our test only one byte will be output
			tmp = CyneTraStrings.ToHexString(env.Udl.ToString());
			urlData.Replace("$udl", UrlEnc(tmp, this.EncodingSelected));
			
			// dcs max is 255 decimal, in our test only one byte will be output
			tmp = ((int)env.Dcs).ToString();
			// $dcsdec carries the decimal value of Dcs.
			urlData.Replace("$dcsdec", UrlEnc(tmp, this.EncodingSelected));			
			urlData.Replace("$dcsDEC", UrlEnc(tmp, this.EncodingSelected));			
			tmp = CyneTraStrings.ToHexString(env.Dcs.ToString());
			urlData.Replace("$dcshex", UrlEnc(tmp, this.EncodingSelected));			
			urlData.Replace("$dcsHEX", UrlEnc(tmp, this.EncodingSelected));			
			// $dcs is replaced only after $dcsdec, $dcsDEC, $dcshex and $dcsHEX, because it is a
			// prefix of all four.
			urlData.Replace("$dcs", UrlEnc(tmp, this.EncodingSelected)); // no tag versions for the 'normal' tags, since they are plain text and not the hex encoded versions

			// pid max is 255 decimal, in our test only one byte will be output
			tmp = CyneTraStrings.ToHexString(env.Pid.ToString());
			urlData.Replace("$pidhex", UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$pidHEX", UrlEnc(tmp, this.EncodingSelected));
			tmp = ((int)env.Pid).ToString();
			urlData.Replace("$piddec", UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$pidDEC", UrlEnc(tmp, this.EncodingSelected));

			// Each flag is offered as 1/0 and as true/false, and each form has a lower-case and an
			// upper-case tag.
			tmp = (env.Deliveryreportrequest) ? "1" : "0";
			urlData.Replace("$tpdrreqint",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$tpdrreqINT",  UrlEnc(tmp, this.EncodingSelected));
			tmp = (env.Deliveryreportrequest) ? "true" : "false";
			urlData.Replace("$tpdrreqbool",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$tpdrreqBOOL",  UrlEnc(tmp, this.EncodingSelected));

			tmp = (env.Tpmms) ? "1" : "0";
			urlData.Replace("$tpmmsint",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$tpmmsINT",  UrlEnc(tmp, this.EncodingSelected));
			tmp = (env.Tpmms) ? "true" : "false";
			urlData.Replace("$tpmmsbool",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$tpmmsBOOL",  UrlEnc(tmp, this.EncodingSelected));

			tmp = (env.Tprp) ? "1" : "0";
			urlData.Replace("$tprpint",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$tprpINT",  UrlEnc(tmp, this.EncodingSelected));
			tmp = env.Tprp ? "true" : "false";
			urlData.Replace("$tprpbool",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$tprpBOOL",  UrlEnc(tmp, this.EncodingSelected));

			// The relative validity period is converted to its GSM byte form and then given in hex
			// or decimal.
			tmp = CyneTraStrings.ToHexString(CyneTraGsm.ValidityPeriodToGsmByte(env.Validityperiodrel));
			urlData.Replace("$vprelhex",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$vprelHEX",  UrlEnc(tmp, this.EncodingSelected));
			tmp = CyneTraGsm.ValidityPeriodToGsmByte(env.Validityperiodrel).ToString();
			urlData.Replace("$vpreldec",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$vprelDEC",  UrlEnc(tmp, this.EncodingSelected));

			// Absolute times use the fixed pattern "yyyy-MM-dd HH:mm:ss" before encoding.
			tmp = env.Validityperiodabs.ToString("yyyy-MM-dd HH:mm:ss");
			urlData.Replace("$vpabs", UrlEnc(tmp, this.EncodingSelected));

			tmp = CyneTraStrings.ToHexString(env.Firstdeliveryrel.ToString());
			urlData.Replace("$fdtrelhex",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$fdtrelHEX",  UrlEnc(tmp, this.EncodingSelected));
			tmp = env.Firstdeliveryrel.ToString();
			urlData.Replace("$fdtreldec",  UrlEnc(tmp, this.EncodingSelected));
			urlData.Replace("$fdtrelDEC",  UrlEnc(tmp, this.EncodingSelected));

			tmp = env.Firstdeliveryabs.ToString("yyyy-MM-dd HH:mm:ss");
			urlData.Replace("$fdtabs",  UrlEnc(tmp, this.EncodingSelected));

		    // $dbid and $extraid both carry Userstr.
		    urlData.Replace("$dbid", UrlEnc(env.Userstr, this.EncodingSelected));
		    urlData.Replace("$extraid", UrlEnc(env.Userstr, this.EncodingSelected));

			// Milliseconds since 1970-01-01 UTC, plus the relative
			// validity. A one-hour validity adds 3,600,000.
			TimeSpan timespan = (DateTime.UtcNow - new DateTime(1970, 1, 1)) + env.Validityperiodrel;
			
			//Replace the Unix TimeStamp 
			urlData.Replace("$validitytime", ((long) (timespan.TotalMilliseconds)).ToString());


			// Holds the POST body for the log; it stays empty for a GET.
			string postDataConsole = "";

			// Set only after GetResponse returns, so the finally block reads a body and runs the
			// keyword checks only when a response exists.
			bool done = false;


			try
			{
				// This is the base URL without the query; the https test below uses it.
				string calledUrl = cfgUrl;
				
				// For a POST, the filled params become the body and the URL is the base alone.
				if (RequestMethod.ToLower() == "post")
				{
					
					request = (HttpWebRequest) WebRequest.Create(calledUrl);

					// HTTP/1.0 has no chunked transfer, so chunking is turned off together with
					// the version.
					if (useHttpV10)
					{
						request.ProtocolVersion = HttpVersion.Version10;
						request.SendChunked = false;
					}

					request.Method = RequestMethod.ToUpper();
					request.ContentType = this.PostDataContentType;
					// ContentLength has to be set before GetRequestStream opens the body stream.
					request.ContentLength = urlData.Length;

					//Disable KeepAlive
					request.KeepAlive = false;

					//Get the request stream and write data.
					Stream requestStream = request.GetRequestStream();
					// The body bytes come from CyneTraStrings.StringToByteArray, not from
					// EncodingSelected.
					byte[] buffer = CyneTraStrings.StringToByteArray(urlData.ToString());
					requestStream.Write(buffer, 0, buffer.Length);
					requestStream.Close();

					postDataConsole = urlData.ToString();
				}
				else //Get (default)
				{
					// For a GET, the filled params follow a '?', so an empty template query still
					// leaves a trailing '?'.
					request = (HttpWebRequest) WebRequest.Create(cfgUrl+"?"+urlData);

					if (useHttpV10)
					{
						request.ProtocolVersion = HttpVersion.Version10;
						request.SendChunked = false;
					}

					request.Method = RequestMethod.ToUpper();
					//Disable KeepAlive
					request.KeepAlive = false;
					request.ContentType = this.PostDataContentType;
					//no post data
				}
				
				// Only "basic" leads to an Authorization header here.
				if (HttpAuthorizationMethod.ToLower() == "basic")
				{
					this.SetBasicAuthHeader(request);
				}

				request.Timeout = this.submitTimeOut * 1000;

				// A client certificate is attached only for https URLs with UseCert on. The server
				// certificate is then accepted only when SslPolicyErrors reports no errors.
				if (calledUrl.ToLowerInvariant().StartsWith("https:") && this.UseCert) // client certificate
				{
					X509Certificate2 certificate;

					// An empty password selects the constructor that takes only the file name.
					if (this.clientCertPass == "")
					{
						certificate = new X509Certificate2(this.CertFile);
					}
					else
					{
						certificate = new X509Certificate2(this.CertFile, this.clientCertPass);
					}

					request.ClientCertificates.Add(certificate);
					request.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(delegate(object sender, X509Certificate serverCertificate, X509Chain chain, SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == SslPolicyErrors.None; });

					// ref: http://msdn.microsoft.com/en-us/library/system.net.servicepointmanager.servercertificatevalidationcallback.aspx
				}

				// Timeout is in milliseconds, so a server SubmitTimeout of 20 seconds becomes
				// 20000.
				request.Timeout = this.SmsServer.SubmitTimeout * 1000;
				request.UserAgent = this.UserAgent;


				// A proxy is set only when Proxy is non-empty; credentials are attached even when
				// user and password are empty, and local addresses bypass the proxy.
				if( !String.IsNullOrEmpty(Proxy) ) 
				{
					NetworkCredential creds = new NetworkCredential(ProxyUser, ProxyPassword);
					WebProxy wp = new WebProxy( Proxy, ProxyPort );
					wp.BypassProxyOnLocal = true;
					wp.Credentials=creds;

					request.Proxy = wp;
				}

				
				// GetResponse throws WebException for error statuses, so the non-OK branch below
				// only sees statuses that do not throw, such as other 2xx codes.
				response = (HttpWebResponse) request.GetResponse();
				
				done = true;

				if (response.StatusCode == HttpStatusCode.OK)
				{
				    result = 0;
				}
				else
				{
					result = 1;
				}

			}
			catch (WebException we) 
			{
				// Among web failures, only a timeout returns SubmitTimeoutAct; the rest return 1.
				switch (we.Status)
				{
					case WebExceptionStatus.ConnectFailure :
						errorCode = OzError.ERROR_HTTPREQUEST;
						errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": HTTP request error: Cannot connect to server.";
						result = 1;
						break;

					case WebExceptionStatus.ProtocolError :
						errorCode = OzError.ERROR_HTTPREQUEST;
						errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": HTTP request error: "+we.Message;
						result = 1;
						break;

					case WebExceptionStatus.RequestCanceled :
						errorCode = OzError.ERROR_HTTPREQUEST;
						errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": HTTP request was canceled.";
						result = 1;
						break;

					case WebExceptionStatus.Timeout :
						errorCode = OzError.ERROR_HTTPREQUEST;
						errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": HTTP request timeout. ["+TargetUrlBase+"?"+urlData+"]";
						result = SmsServer.SubmitTimeoutAct;
						break;

					default :
						errorCode = OzError.ERROR_HTTPREQUEST;
						errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": HTTP request exception."+we.Message;
						result = 1;
						break;
				}
			} 
		    catch (Exception ex)
			{
				// Other exceptions, such as a certificate file that cannot be loaded, end up here.
				if (ex is TimeoutException)
				{	
					errorCode = OzError.ERROR_HTTPREQUEST;
					errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": Request Timeout.";
					result = SmsServer.SubmitTimeoutAct;
				}
				else
				{
					errorCode = OzError.ERROR_HTTPREQUEST;
					errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": Exception." + ex.Message;
					result = 1;
				}
		    }
		    finally
		    {
				// The finally block runs after both success and failure. It logs the exchange and,
				// when a response exists, reads the body and applies the keyword checks. An
				// exception inside it replaces errorMessage but leaves result unchanged.
				try
				{
					StringBuilder stringBuilder = new StringBuilder();

				    //Log HTTP exchange
				    if (request != null)
				    {
						// A request counts as sent for logging once it was created, even if
						// sending failed.
						if (this.SmsServer.CanLogMsgs || this.SmsServer.CanLogComm)
						{
							this.MyError.Report(OzError.INFO_REQUEST_SENT, "URL", cfgUrl);
						}

				        if (this.SmsServer.CanLogComm)
				        {
							stringBuilder.Remove(0, stringBuilder.Length);
							// Rebuilds a request line from method, path with query and protocol
							// version for the communication log.
							stringBuilder.Append("" + request.Method + " " + request.RequestUri.PathAndQuery + " HTTP/" + request.ProtocolVersion + "\r\n");
							stringBuilder.Append(request.Headers.ToString());
							this.SmsServer.Logwriter.Log("-> ", stringBuilder.ToString());

							stringBuilder.Remove(0, stringBuilder.Length);
							if (postDataConsole != "")
							{
								stringBuilder.Append("\r\n" + postDataConsole);
				            }
							if (stringBuilder.Length > 0)
							{
							    this.SmsServer.Logwriter.Log("-> ", stringBuilder.ToString());
							}
					    }

					    if (done)
					    {
						    // Reading to the end and disposing the reader closes the response
						    // stream.
						    using (StreamReader sr = new StreamReader(response.GetResponseStream()))
						    {
							    respstring = sr.ReadToEnd();
							}

							if (this.SmsServer.CanLogMsgs || this.SmsServer.CanLogComm)
							{
								this.MyError.Report(OzError.INFO_RESPONSE_RECEIVED, "URL", cfgUrl);
							}

						    if (this.SmsServer.CanLogComm)
						    {
								stringBuilder.Remove(0, stringBuilder.Length);
								stringBuilder.Append("HTTP/" + response.ProtocolVersion + " " + ((int) response.StatusCode).ToString() + " " + response.StatusDescription + "\r\n");
								stringBuilder.Append(response.Headers.ToString());
								this.SmsServer.Logwriter.Log("<- ", stringBuilder.ToString());

								stringBuilder.Remove(0, stringBuilder.Length);
								if (respstring != "")
								{
									stringBuilder.Append(respstring);
									this.SmsServer.Logwriter.Log("<- ", stringBuilder.ToString());
							    }
						    }
                        
						    // success / failure indication keyword checks
						    if (this.respSuccess.Length > 0)
						    {
							    // Example: respSuccess "OK" passes a body "status: ok" because
							    // case is ignored, while a body "ERR" sets result to 1.
							    if (respstring.IndexOf(this.respSuccess, StringComparison.InvariantCultureIgnoreCase) < 0)
							    {
									errorCode = OzError.ERROR_HTTPREQUEST;
									errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": Delivery success indication keyword ('"+this.respSuccess+"') was not found in HTTP response: "+respstring;
									result = 1;
							    }
						    }
						    else if (this.respFailed.Length > 0)
						    {
							    // Here the send fails when the failure keyword does appear in the
							    // body.
							    if (respstring.IndexOf(this.respFailed, StringComparison.InvariantCultureIgnoreCase) >= 0)
							    {
									errorCode = OzError.ERROR_HTTPREQUEST;
									errorMessage = "ERROR "+OzError.ERROR_HTTPREQUEST+": Delivery failure indication keyword ('"+this.respFailed+"')  was not found in HTTP response: "+respstring;
									result = 1;
							    }
						    }
					    }

					    // Any error text set above, including one from the keyword checks, is
					    // logged when message logging is on.
					    if (errorMessage != "" && this.SmsServer.CanLogMsgs)
					    {
						    this.SmsServer.Logwriter.Log(errorMessage);
					    }

					    stringBuilder.Remove(0, stringBuilder.Length);
				    }
				}
				catch (Exception ex)
				{
					errorMessage = this.MyError.Report(OzError.ERROR_HTTPREQUEST, "MSG", ex.Message);
					errorCode = OzError.ERROR_HTTPREQUEST;
				}
		    }
		    
		    if (result == 0)
		    {
			    // The hook runs only when result is still 0, and it receives the response and the
			    // body read above.
			    result = this.ProcessHttpClientResponse(env, response, respstring, ref errorCode, ref errorMessage);
		    }
		   
		    return result;
		}
		
		/// <summary>
		/// Derived drivers can override this to inspect the response; the base returns 0 and so
		/// accepts every response.
		/// </summary>
		protected virtual int ProcessHttpClientResponse(OzConnectionSMS sms, HttpWebResponse response, string responsedata, ref int errorCode, ref string errorMessage)
		{
			return 0;
		}

		/// <summary>
		/// Example: user "a" and password "b" give "a:b", which becomes the header value "Basic
		/// YTpi".
		/// </summary>
		protected void SetBasicAuthHeader(WebRequest req)
		{
			string toBeEncodedStr = HttpAuthorizationUser + ":" + HttpAuthorizationPassword;
			
			string encodedStr = Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(toBeEncodedStr));

            req.Headers["Authorization"] = "Basic " + encodedStr;
		}
	}
}
