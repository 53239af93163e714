/*
 * Hosts a single ReceiveSmsAndDeliveryInfoHost instance. For each relative path, it adds a basic
 * HTTP SmsNotification endpoint under the first base address.
 */
using System.Xml;
using System.ServiceModel.Description;
using System.ServiceModel;
using System;
namespace elroDex.CPS {
	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
	public class TDCServiceHost:ServiceHost {
		/// <summary>
		/// Only baseAddresses[0] is used when building endpoint addresses; each entry in paths is
		/// appended to its AbsoluteUri.
		/// </summary>
		public TDCServiceHost(string execPath, Uri[] baseAddresses, string[] paths):base(typeof(CPS.ReceiveSmsAndDeliveryInfoHost.ReceiveSmsAndDeliveryInfoHost), baseAddresses) {
			this.Description.Behaviors.Add(new CPS.TDCBehaviorInserter(execPath));
			( baseAddresses[0].AbsoluteUri + paths[0] ).ToString();
			foreach(string serviceName in paths) {
				AddMoreServiceEndpoint(baseAddresses[0].AbsoluteUri + serviceName);
			}
		}

		public void AddMoreServiceEndpoint(string serviceName) {
			// The metadata behavior is looked up before being added, so repeated calls reuse one
			// behavior instead of adding duplicates.
			ServiceMetadataBehavior smb = this.Description.Behaviors.Find<ServiceMetadataBehavior>();
			if(smb == null) {
				smb = new ServiceMetadataBehavior();
				this.Description.Behaviors.Add(smb);
			}
			smb.HttpGetEnabled = true;
			// Both the reader quotas and the binding limits are raised to 200000, so messages or
			// strings above that size are refused.
			XmlDictionaryReaderQuotas d = new XmlDictionaryReaderQuotas();
			d.MaxArrayLength = 200000;
			d.MaxStringContentLength = 200000;
			BasicHttpBinding b = new BasicHttpBinding();
			b.MaxReceivedMessageSize = 200000;
			b.MaxBufferSize = 200000;
			b.ReaderQuotas = d;
			AddServiceEndpoint(typeof(SmsNotification), b, serviceName);
		}

	}
}
