/*
 * Decides whether an incoming WCF message is one this host handles. TDCMessageFilter passes the
 * message text to a TDCMessageValidator, which holds one XmlDocument carrying the two ParlayX
 * schemas loaded at construction. The validator loads the text into that document, validates it,
 * and then calls AppropriateTDCOperations to confirm the SOAP body holds exactly one
 * notifySmsReception or notifySmsDeliveryReceipt element. The operation selector reuses that same
 * static method to pick the operation name.
 */
using System.Xml;
using CyneTra;
using System.ServiceModel.Dispatcher;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace elroDex.CPS {
	public class TDCMessageFilter:MessageFilter {
		string XsdResourcePath;
		EndpointAddressMessageFilter endPointNameFilter;
		TDCMessageValidator MsgValidator;
		public TDCMessageFilter(EndpointAddress uri) {
			endPointNameFilter = new EndpointAddressMessageFilter(uri);
			string s = CyneTraStrings.FileSep;
			// These schema paths are relative, so they resolve against the process's current
			// working directory.
			MsgValidator = new TDCMessageValidator(new[] { "resources" + s + "xsd" + s + "TDC" + s + "parlayx_common_types_2_1.xsd", "resources" + s + "xsd" + s + "TDC" + s + "parlayx_sms_types_2_2.xsd" });
		}
		public TDCMessageFilter(EndpointAddress uri, string path) {
			endPointNameFilter = new EndpointAddressMessageFilter(uri);
			string s = CyneTraStrings.FileSep;
			XsdResourcePath = path + s;
			// No separator is inserted after path, so path must already end with one; for example
			// "C:\app\" yields "C:\app\resources\xsd\TDC\...".
			MsgValidator = new TDCMessageValidator(new[] { path + "resources" + s + "xsd" + s + "TDC" + s + "parlayx_common_types_2_1.xsd", path + "resources" + s + "xsd" + s + "TDC" + s + "parlayx_sms_types_2_2.xsd" });
		}

		public override bool Match(System.ServiceModel.Channels.Message message) {
			return MsgValidator.ValidateMessage(message.ToString());
		}
		/// <summary>
		/// A MessageBuffer can create several copies, so matching on a copy leaves the buffered
		/// message readable for dispatch.
		/// </summary>
		public override bool Match(MessageBuffer buffer) {
			var _msg = buffer.CreateMessage();
			return Match(_msg);
		}
	}

	public class TDCMessageValidator {
		XmlDocument xml = new XmlDocument { XmlResolver = null };
		StringBuilder xmlString = new StringBuilder();
		/// <summary>
		/// Set to false by SchemaValidationError during a validation run; ValidateMessage resets it
		/// to true before each run.
		/// </summary>
		bool xmlIsValid = true;
		public TDCMessageValidator(string[] fileNames) {
			foreach(string currentUri in fileNames) {
				XmlTextReader xmlTextReader = null;
				try {
					xmlTextReader = new XmlTextReader(currentUri);
					xml.Schemas.Add(System.Xml.Schema.XmlSchema.Read(xmlTextReader, new System.Xml.Schema.ValidationEventHandler(SchemaValidationError)));
				}
				finally {
					xmlTextReader.Close();
				}
			}
		}
		void SchemaValidationError(Object o, System.Xml.Schema.ValidationEventArgs e) {
			xmlIsValid = false;
		}
		/// <summary>
		/// Only elements in the v2_2 notification namespace match. Intersect drops duplicate names,
		/// so a body with two notifySmsReception elements still yields one name.
		/// </summary>
		public static IEnumerable<string> AppropriateTDCOperations(XmlDocument xml) {
			var nsmgr = new XmlNamespaceManager(xml.NameTable);
			nsmgr.AddNamespace("", "http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local");
			nsmgr.AddNamespace("ns2", "http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local");
			nsmgr.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
			nsmgr.AddNamespace("s", "http://schemas.xmlsoap.org/soap/envelope/");

			string xPath = @"/soap:Envelope/soap:Body/ns2:notifySmsReception | /soap:Envelope/soap:Body/ns2:notifySmsDeliveryReceipt";
			XmlNodeList nodeList = xml.SelectNodes(xPath, nsmgr);

			return nodeList.OfType<XmlNode>()
				.Select(node => node.LocalName)
				.Intersect(new string[] { "notifySmsReception", "notifySmsDeliveryReceipt" });
		}
		public bool ValidateMessage(ref System.ServiceModel.Channels.Message message) {
			return ValidateMessage(message.ToString());
		}
		public bool ValidateMessage(string message) {
			// The lock is needed because the shared document and the xmlIsValid flag are both
			// reused on every call.
			lock (xml) {
				StringReader xmlReader = null;
				try {
					xmlReader = new StringReader(message);
					xml.Load(xmlReader);
				}
				finally {
					if(xmlReader != null)
						xmlReader.Close();
				}
				xmlIsValid = true;
				xml.Validate(new System.Xml.Schema.ValidationEventHandler(SchemaValidationError));
				if (!xmlIsValid) {
					return false;
				}
				// A body holding both a reception and a receipt element yields 2 names and is
				// rejected; a body with neither yields 0 and is also rejected.
				return AppropriateTDCOperations(xml).Count() == 1;
			}
		}
	}
}
