using System;
using System.ServiceModel;
using System.Xml.Serialization;
namespace obdeTix
{
	/// <remarks/>
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://www.csapi.org/wsdl/parlayx/mm/v1_0/notification", ConfigurationName="NotificationServiceSoap")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
	public interface NotificationServiceSoap 
	{
		/// <remarks/>
		[System.ServiceModel.OperationContractAttribute(Action="MmNotification#notifyMessageReception", ReplyAction="*"), System.ServiceModel.XmlSerializerFormatAttribute(Style=System.ServiceModel.OperationFormatStyle.Rpc, Use=System.ServiceModel.OperationFormatUse.Encoded)]
		notifyMessageReceptionResponse notifyMessageReception(notifyMessageReceptionRequest request);
	}

    
    [System.ServiceModel.MessageContractAttribute(WrapperName="notifyMessageReceptionResponse", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/mm", IsWrapped=true), System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class notifyMessageReceptionResponse {
        
        public notifyMessageReceptionResponse()
        {
        }
    }

	/// <remarks/>
	[System.ServiceModel.MessageContractAttribute(WrapperName="notifyMessageReception", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/mm", IsWrapped=true), System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	public class notifyMessageReceptionRequest {
		
		/// <remarks/>
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string registrationIdentifier;
		
		/// <remarks/>
		[System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public MessageRef messageRef;

		/// <remarks/>
		public notifyMessageReceptionRequest() {
		}
		
		/// <remarks/>
		public notifyMessageReceptionRequest(string registrationIdentifier, MessageRef messageRef) {
			this.registrationIdentifier = registrationIdentifier;
			this.messageRef = messageRef;
		}
	}

	/// <remarks/>
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/mm/v1_0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/mm/v1_0")]
	public class MessageRef {
		
		/// <remarks/>
		private string messageRefIdentifierField;
		
		/// <remarks/>
		private string messageServiceActivationNumberField;
		
		/// <remarks/>
		private EndUserIdentifier senderAddressField;
		
		/// <remarks/>
		private string subjectField;
		
		/// <remarks/>
		private MessagePriority priorityField;
		
		/// <remarks/>
		private string messageField;
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string messageRefIdentifier {
			get {
				return this.messageRefIdentifierField;
			}
			set {
				this.messageRefIdentifierField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string messageServiceActivationNumber {
			get {
				return this.messageServiceActivationNumberField;
			}
			set {
				this.messageServiceActivationNumberField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public EndUserIdentifier senderAddress {
			get {
				return this.senderAddressField;
			}
			set {
				this.senderAddressField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string subject {
			get {
				return this.subjectField;
			}
			set {
				this.subjectField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public MessagePriority priority {
			get {
				return this.priorityField;
			}
			set {
				this.priorityField = value;
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string message {
			get {
				return this.messageField;
			}
			set {
				this.messageField = value;
			}
		}
	}

	/// <remarks/>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/mm/v1_0")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	public enum MessagePriority {
		
		/// <remarks/>
		Default,
		
		/// <remarks/>
		Low,
		
		/// <remarks/>
		Normal,
		
		/// <remarks/>
		High,
	}

	/// <remarks/>
	[System.SerializableAttribute()]
	[System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/common/v1_0")]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/common/v1_0")]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class EndUserIdentifier {
		
		/// <remarks/>
		private string valueField;
		
		/// <remarks/>
		[System.Xml.Serialization.SoapElementAttribute(DataType="anyURI")]
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string value {
			get {
				return this.valueField;
			}
			set {
				this.valueField = value;
			}
		}
	}
}
