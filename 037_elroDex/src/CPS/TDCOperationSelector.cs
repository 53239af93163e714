/*
 * Picks the WCF operation to dispatch to. The message is parsed into a fresh XmlDocument, and the
 * first notification element name found by AppropriateTDCOperations is returned.
 */
using System.Xml;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.IO;
using System.Linq;
using System.Collections.Generic;
namespace elroDex.CPS {
	public class TDCOperationSelector:IDispatchOperationSelector {
		public string SelectOperation(ref System.ServiceModel.Channels.Message message) {
			var txt = message.ToString();
			XmlDocument xml = new XmlDocument { XmlResolver = null };
			StringReader stringReader = null;
			try {
				stringReader = new StringReader(message.ToString());
				xml.Load(stringReader);
			}
			finally {
				if(stringReader != null)
					stringReader.Close();
			}
			IEnumerable<string> exceptedOperationNames = TDCMessageValidator.AppropriateTDCOperations(xml);
			// ElementAt(0) throws ArgumentOutOfRangeException when no notification element is
			// present.
			return exceptedOperationNames.ElementAt(0);
		}
	}
}
