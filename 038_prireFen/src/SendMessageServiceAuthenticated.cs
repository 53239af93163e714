/*
 * Sends a message to one recipient through a SOAP-over-HTTP endpoint by hand-building a
 * multipart/related POST. SendMessage gets its request from MakeWebRequest and GetWebRequest,
 * which add a Basic Authorization header from Credentials when PreAuthenticate is set. It writes
 * the SOAP envelope from GetSoapContent as the first part and the message text as a second part,
 * then reads the reply through GetWebResponse, which turns HTTP 500 fault bodies into exceptions.
 * Url must be set before sending, and Credentials too while PreAuthenticate stays true.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using CyneTra;


namespace prireFen
{
	public class SendMessageServiceAuthenticated
	{
		/// <summary>
		/// Optional; when set, a 500 reply whose fault text cannot be extracted is reported through
		/// it before the exception is thrown.
		/// </summary>
		public Main HostApplication;

		public bool PreAuthenticate = true;
		public NetworkCredential Credentials;
		public string Url;

		public WebRequest MakeWebRequest()
		{
			return GetWebRequest(new Uri(Url));
		}

		protected WebRequest GetWebRequest(Uri uri)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);

			if (PreAuthenticate)
			{
				// The header is written directly so it goes out on the first request rather than
				// after a 401 challenge; user "a" with password "b" becomes "a:b", UTF-8 encoded
				// and Base64'd to "Basic YTpi".
				NetworkCredential credential = Credentials.GetCredential(uri, "Basic");
				byte[] credentialBuffer = new UTF8Encoding().GetBytes(credential.UserName + ":" + credential.Password);
				request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(credentialBuffer);
			}
			return request;
		}

		protected WebResponse GetWebResponse(WebRequest request)
		{
			WebResponse response;
			try
			{
				response = request.GetResponse();
			}
			catch (WebException e)
			{

				// On a WebException the response attached to the exception is used instead; it can
				// be null. Statuses other than 500 fall through and are returned to the caller
				// like a normal response.
				response = e.Response;
				if (response is HttpWebResponse)
				{
					HttpWebResponse httpWebResponse = (HttpWebResponse)response;

					if (httpWebResponse.StatusCode == HttpStatusCode.InternalServerError)
					{//this means the remote application raised exception

						Stream errorStream = httpWebResponse.GetResponseStream();
						StreamReader messageReader = new StreamReader(errorStream);
						string errorMessageSoapFull = messageReader.ReadToEnd();
						messageReader.Close();

						// Takes the text just before a closing tag whose name ends in
						// ServiceException, then tries PolicyException; "…>Invalid
						// number</ns:ServiceException>" yields "Invalid number".
						Match match = Regex.Match(errorMessageSoapFull, ">([^<]*)</[^>]*ServiceException>");
						if (!match.Success)
							match = Regex.Match(errorMessageSoapFull, ">([^<]*)</[^>]*PolicyException>");
						if (match.Success)
						{
							GroupCollection groups = match.Groups;
							string outerMessage = groups[1].ToString();
							throw new Exception("SMSC returned the following error: " + outerMessage);
						}
						else
						{
							if (HostApplication != null)
								HostApplication.MyError.Report(OzError.WARN_TMO_SMSCERROR, "MSG", errorMessageSoapFull);
							throw new Exception("Internal Server Error returned by SMSC");
						}
					}
				}
			}
			return response;
		}

		protected string GetSoapContent(string recipient, string sender)
		{

			StringBuilder SoapContent = new StringBuilder();

			// SOAP-encoded envelope using href references: destinationAddressSet points to #id1,
			// an array whose single Item points to #id2, the EndUserIdentifier holding the
			// recipient.
			SoapContent.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:tns=\"http://www.csapi.org/wsdl/parlayx/mm/v1_0/service\" xmlns:types=\"http://www.csapi.org/wsdl/parlayx/mm/v1_0/service/encodedTypes\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\"><soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">");

			SoapContent.Append("<q1:sendMessage xmlns:q1=\"http://www.csapi.org/wsdl/parlayx/mm\"><destinationAddressSet href=\"#id1\" />");
			SoapContent.Append("<senderAddress xsi:type=\"xsd:string\">" + sender + "</senderAddress>");
			SoapContent.Append("<subject xsi:type=\"xsd:string\" ></subject>");
			SoapContent.Append("<priority xmlns:q2=\"http://www.csapi.org/schema/parlayx/mm/v1_0\" xsi:type=\"q2:MessagePriority\">Normal</priority>");
			SoapContent.Append("<charging xsi:type=\"xsd:string\" ></charging>");
			SoapContent.Append("</q1:sendMessage>");

			SoapContent.Append("<soapenc:Array id=\"id1\" xmlns:q3=\"http://www.csapi.org/schema/parlayx/common/v1_0\" soapenc:arrayType=\"q3:EndUserIdentifier[0]\"><Item href=\"#id2\" /></soapenc:Array>");

			SoapContent.Append("<q4:EndUserIdentifier id=\"id2\" xsi:type=\"q4:EndUserIdentifier\" xmlns:q4=\"http://www.csapi.org/schema/parlayx/common/v1_0\"><value xsi:type=\"xsd:anyURI\">" + recipient + "</value></q4:EndUserIdentifier></soap:Body></soap:Envelope>");

			return SoapContent.ToString();


		}

		public string SendMessage(string receiver, string sender, string messageText)
		{
			string contentSoapID = System.Guid.NewGuid().ToString();
			// The leading "-" makes each delimiter line start with "---"; the first Content-ID is
			// named by the start parameter so the server knows which part is the envelope.
			string boundary = "-" + System.Guid.NewGuid().ToString();

			// Create the request.
			HttpWebRequest request = (HttpWebRequest)MakeWebRequest();
			request.Method = "POST";
			request.UserAgent = "Ozeki NG SMS Gateway (www.ozekisms.example)";
			request.ContentType = "Multipart/Related; boundary=\"" + boundary + "\"; type=\"text/xml\"; start=\"<" + contentSoapID + ">\"";
			request.Headers.Add("SOAPAction: \"SendMessage#sendMessage\"");
			request.KeepAlive = false;
			// This is a static setting, so it changes every later request in the process, not only
			// this one.
			System.Net.ServicePointManager.Expect100Continue = false;



			StringBuilder soapSendBuilder = new StringBuilder();
			soapSendBuilder.Append("--" + boundary + "\r\n");
			soapSendBuilder.Append("Content-Type: text/xml; charset=UTF-8\r\n");
			soapSendBuilder.Append("Content-Transfer-Encoding: binary\r\n");
			soapSendBuilder.Append("Content-ID: <" + contentSoapID + ">\r\n\r\n");

			soapSendBuilder.Append(GetSoapContent(receiver, sender) + "\r\n");

			// The second part gets its own id; start keeps pointing at the first part.
			contentSoapID = Guid.NewGuid().ToString();

			soapSendBuilder.Append("--" + boundary + "\r\n");
			soapSendBuilder.Append("Content-Type: application/octet-stream\r\n");
			soapSendBuilder.Append("Content-Transfer-Encoding: binary\r\n");
			soapSendBuilder.Append("Content-ID: <" + contentSoapID + ">\r\n\r\n");

			soapSendBuilder.Append(messageText + "\r\n");

			// The trailing "--" marks the final boundary and ends the multipart body.
			soapSendBuilder.Append("--" + boundary + "--\r\n");

			byte[] requestData = CyneTraStrings.StringToByteArray(soapSendBuilder.ToString());
			// ContentLength is taken from the encoded bytes, so it matches exactly what is written
			// below.
			request.ContentLength = requestData.Length;
			Stream requestStream = request.GetRequestStream();
			requestStream.Write(requestData, 0, requestData.Length);
			requestStream.Close();

			// Get response.
			HttpWebResponse response = (HttpWebResponse)GetWebResponse(request);
			StreamReader receiveStream = new StreamReader(response.GetResponseStream());
			string answerText = receiveStream.ReadToEnd();
			receiveStream.Close();

			// The dots match either quote style around xsd:string; the captured element text is
			// the message reference returned to the caller.
			Match match = Regex.Match(answerText, "<result xsi:type=.xsd:string.>([^>]*)</result>");
			if (match.Success)
			{
				GroupCollection groups = match.Groups;
				return groups[1].ToString();
			}
			
			throw new Exception("SMSC returned no message reference");
 		}
	}
}
