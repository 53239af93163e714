// Stand-in for the message manager of the gateway client library (mgw-client) that 015_obdeTix
// sends and polls through. It speaks ParlayX 1.0 multimedia messaging (rpc/encoded SOAP 1.1) to
// the SendMessage service at SendMessagePortUrl: sendMessage goes as SOAP with attachments
// (multipart/related, one part per attachment), getMessageDeliveryStatus as plain SOAP.
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;
using hr.tis.mgw.client.security;

namespace hr.tis.mgw.client.message
{
	public class MessageManagerImpl
	{
		const string MmNamespace = "http://www.csapi.org/wsdl/parlayx/mm";

		public SingleRouteCredentialsHandler RouteCredentialsHandler;
		public string SendMessagePortUrl;

		/// <summary>
		/// Sends the message to the receivers ("tel:..." addresses) and returns the service's
		/// identifier of the request. The route is unused: there is one, the handler's.
		/// </summary>
		public string sendMessage(string route, Message message, string sender, string[] receivers, Priority priority, string charging)
		{
			StringBuilder items = new StringBuilder();
			foreach (string receiver in receivers)
			{
				items.Append("<item xsi:type=\"q3:EndUserIdentifier\"><value xsi:type=\"xsd:anyURI\">" + SecurityElement.Escape(receiver) + "</value></item>");
			}
			string body = "<q1:sendMessage xmlns:q1=\"" + MmNamespace + "\">"
				+ "<destinationAddressSet xmlns:q3=\"http://www.csapi.org/schema/parlayx/common/v1_0\" xsi:type=\"soapenc:Array\" soapenc:arrayType=\"q3:EndUserIdentifier[" + receivers.Length + "]\">" + items + "</destinationAddressSet>"
				+ "<senderAddress xsi:type=\"xsd:string\">" + SecurityElement.Escape(sender ?? "") + "</senderAddress>"
				+ "<subject xsi:type=\"xsd:string\">" + SecurityElement.Escape(message.Subject ?? "") + "</subject>"
				+ "<priority xmlns:q2=\"http://www.csapi.org/schema/parlayx/mm/v1_0\" xsi:type=\"q2:MessagePriority\">" + (priority == Priority.NORMAL ? "Normal" : priority.ToString()) + "</priority>"
				+ "<charging xsi:type=\"xsd:string\">" + SecurityElement.Escape(charging ?? "") + "</charging>"
				+ "</q1:sendMessage>";

			string boundary = "-" + Guid.NewGuid();
			string soapId = Guid.NewGuid().ToString();
			MemoryStream content = new MemoryStream();
			WritePart(content, boundary, "text/xml; charset=UTF-8", soapId, Encoding.UTF8.GetBytes(Envelope(body)));
			foreach (Attachment attachment in message.Attachments ?? new Attachment[0])
			{
				WritePart(content, boundary, attachment.ContentType, Guid.NewGuid().ToString(), attachment.Data);
			}
			byte[] end = Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");
			content.Write(end, 0, end.Length);

			XmlDocument answer = Call("SendMessage#sendMessage", "Multipart/Related; boundary=\"" + boundary + "\"; type=\"text/xml\"; start=\"<" + soapId + ">\"", content.ToArray());
			XmlNodeList result = answer.GetElementsByTagName("result");
			if (result.Count == 0)
			{
				throw new Exception("No result in the sendMessage response.");
			}
			return result[0].InnerText;
		}

		/// <summary>
		/// The status of the request at each of its receivers.
		/// </summary>
		public DeliveryStatusInfo[] getMessageDeliveryStatus(string route, string requestIdentifier)
		{
			string body = "<q1:getMessageDeliveryStatus xmlns:q1=\"" + MmNamespace + "\">"
				+ "<requestIdentifier xsi:type=\"xsd:string\">" + SecurityElement.Escape(requestIdentifier) + "</requestIdentifier>"
				+ "</q1:getMessageDeliveryStatus>";
			XmlDocument answer = Call("SendMessage#getMessageDeliveryStatus", "text/xml; charset=UTF-8", Encoding.UTF8.GetBytes(Envelope(body)));
			XmlNodeList statuses = answer.GetElementsByTagName("deliveryStatus");
			XmlNodeList addresses = answer.GetElementsByTagName("destinationAddress");
			DeliveryStatusInfo[] infos = new DeliveryStatusInfo[statuses.Count];
			for (int i = 0; i < statuses.Count; i++)
			{
				infos[i] = new DeliveryStatusInfo();
				infos[i].EndUserAddress = i < addresses.Count ? addresses[i].InnerText : "";
				switch (statuses[i].InnerText)
				{
					case "Delivered":
						infos[i].Status = Status.SUCCESS;
						break;
					case "DeliveryImpossible":
						infos[i].Status = Status.DELIVERY_IMPOSSIBLE;
						break;
					case "MessageWaiting":
					case "DeliveryUncertain":
						infos[i].Status = Status.PENDING_DELIVERY;
						break;
					default:
						infos[i].Status = Status.FAILED;
						break;
				}
			}
			return infos;
		}

		static string Envelope(string body)
		{
			return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:soapenc=\"http://schemas.xmlsoap.org/soap/encoding/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
				+ "<soap:Body soap:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\">" + body + "</soap:Body></soap:Envelope>";
		}

		static void WritePart(Stream content, string boundary, string contentType, string id, byte[] data)
		{
			byte[] head = Encoding.ASCII.GetBytes("--" + boundary + "\r\nContent-Type: " + contentType + "\r\nContent-Transfer-Encoding: binary\r\nContent-ID: <" + id + ">\r\n\r\n");
			content.Write(head, 0, head.Length);
			content.Write(data, 0, data.Length);
			content.Write(new byte[] { 13, 10 }, 0, 2);
		}

		/// <summary>
		/// Posts the request and returns the answer's envelope; a SOAP fault is thrown with its
		/// faultstring.
		/// </summary>
		XmlDocument Call(string soapAction, string contentType, byte[] content)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SendMessagePortUrl);
			request.Method = "POST";
			request.ContentType = contentType;
			request.Headers["SOAPAction"] = "\"" + soapAction + "\"";
			if (RouteCredentialsHandler != null && RouteCredentialsHandler.Username != null)
			{
				request.Headers["Authorization"] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(RouteCredentialsHandler.Username + ":" + RouteCredentialsHandler.Password));
			}
			request.ContentLength = content.Length;
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(content, 0, content.Length);
			}

			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e)
			{
				response = e.Response as HttpWebResponse;
				if (response == null)
				{
					throw;
				}
			}
			XmlDocument answer = new XmlDocument { XmlResolver = null };
			using (response)
			{
				string text = new StreamReader(response.GetResponseStream(), Encoding.UTF8).ReadToEnd();
				try
				{
					answer.LoadXml(text);
				}
				catch (XmlException)
				{
					throw new Exception("HTTP " + (int)response.StatusCode + " from the message service: " + text);
				}
			}
			XmlNodeList fault = answer.GetElementsByTagName("faultstring");
			if (fault.Count > 0)
			{
				throw new Exception("The message service refused the request: " + fault[0].InnerText);
			}
			return answer;
		}
	}
}
