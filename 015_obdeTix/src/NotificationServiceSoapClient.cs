using System.ServiceModel;
namespace obdeTix
{
	/// <remarks/>
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
	public class NotificationServiceSoapClient : System.ServiceModel.ClientBase<NotificationServiceSoap>, NotificationServiceSoap {

		/// <remarks/>
		public NotificationServiceSoapClient() {
		}

		/// <remarks/>
		public NotificationServiceSoapClient(string endpointConfigurationName) : base(endpointConfigurationName) {
		}

		/// <remarks/>
		public NotificationServiceSoapClient(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress) {
		}

		/// <remarks/>
		public NotificationServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress) {
		}

		/// <remarks/>
		public NotificationServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : base(binding, remoteAddress) {
		}

		/// <remarks/>
		notifyMessageReceptionResponse NotificationServiceSoap.notifyMessageReception(notifyMessageReceptionRequest request) {
			return base.Channel.notifyMessageReception(request);
		}

		/// <remarks/>
		public void notifyMessageReception(string registrationIdentifier, MessageRef messageRef) {
			notifyMessageReceptionRequest inValue = new notifyMessageReceptionRequest();
			inValue.registrationIdentifier = registrationIdentifier;
			inValue.messageRef = messageRef;
			((NotificationServiceSoap)(this)).notifyMessageReception(inValue);
		}
	}
}
