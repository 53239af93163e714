using System.Collections.ObjectModel;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using CyneTra;
namespace elroDex.CPS {
	/// <summary>
	/// Puts the TDC filter and operation selector on every notification endpoint of the host, so a
	/// request is dispatched by the notification element in its body rather than by SOAPAction.
	/// The metadata endpoint is left as it is.
	/// </summary>
	public class TDCBehaviorInserter:IServiceBehavior {
		/// <summary>
		/// Folder holding resources/xsd/TDC, with a trailing separator.
		/// </summary>
		string ExecPath;
		public TDCBehaviorInserter(string execPath) {
			ExecPath = execPath.EndsWith(CyneTraStrings.FileSep) ? execPath : execPath + CyneTraStrings.FileSep;
		}
		public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters) {
		}
		public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) {
			foreach(ChannelDispatcherBase channelDispatcherBase in serviceHostBase.ChannelDispatchers) {
				ChannelDispatcher channelDispatcher = channelDispatcherBase as ChannelDispatcher;
				if(channelDispatcher == null)
					continue;
				foreach(EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints) {
					if(endpointDispatcher.ContractName != typeof(SmsNotification).Name)
						continue;
					endpointDispatcher.ContractFilter = new TDCMessageFilter(endpointDispatcher.EndpointAddress, ExecPath);
					endpointDispatcher.DispatchRuntime.OperationSelector = new TDCOperationSelector();
				}
			}
		}
		public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase) {
		}
	}
}
