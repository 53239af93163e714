using System;


namespace prireFen
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "notifySmsReception", WrapperNamespace = "http://www.csapi.org/wsdl/parlayx/sms", IsWrapped = true)]
    public partial class notifySmsReceptionRequest
    {

        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "", Order = 0)]
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string registrationIdentifier;

        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "", Order = 1)]
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string smsServiceActivationNumber;

        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "", Order = 2)]
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public EndUserIdentifier senderAddress;

        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace = "", Order = 3)]
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string message;

        /// <remarks/>
        public notifySmsReceptionRequest()
        {
        }

        /// <remarks/>
        public notifySmsReceptionRequest(string registrationIdentifier, string smsServiceActivationNumber, EndUserIdentifier senderAddress, string message)
        {
            this.registrationIdentifier = registrationIdentifier;
            this.smsServiceActivationNumber = smsServiceActivationNumber;
            this.senderAddress = senderAddress;
            this.message = message;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName = "notifySmsReceptionResponse", WrapperNamespace = "http://www.csapi.org/wsdl/parlayx/sms", IsWrapped = true)]
    public partial class notifySmsReceptionResponse
    {

        /// <remarks/>
        public notifySmsReceptionResponse()
        {
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SmsNotificationBinding
    {

        /// <remarks/>
        // CODEGEN: Generating message contract since the wrapper namespace (http://www.csapi.org/wsdl/parlayx/sms) of message notifySmsReceptionRequest does not match the default value (http://www.csapi.org/wsdl/parlayx/sms/v1_0/service)
        [System.ServiceModel.OperationContractAttribute(Action = "http://www.csapi.org/wsdl/parlayx/sms/notification/notifySmsReceptionRequest", ReplyAction = "http://www.csapi.org/wsdl/parlayx/sms/v1_0/service/notifySmsReceptionResponse")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        notifySmsReceptionResponse notifySmsReception(notifySmsReceptionRequest request);
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SmsNotificationBindingClient : System.ServiceModel.ClientBase<SmsNotificationBinding>, SmsNotificationBinding
    {

        /// <remarks/>
        public SmsNotificationBindingClient()
        {
        }

        /// <remarks/>
        public SmsNotificationBindingClient(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        /// <remarks/>
        public SmsNotificationBindingClient(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks/>
        public SmsNotificationBindingClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <remarks/>
        public SmsNotificationBindingClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <remarks/>
        notifySmsReceptionResponse SmsNotificationBinding.notifySmsReception(notifySmsReceptionRequest request)
        {
            return base.Channel.notifySmsReception(request);
        }

        /// <remarks/>
        public void notifySmsReception(string registrationIdentifier, string smsServiceActivationNumber, EndUserIdentifier senderAddress, string message)
        {
            notifySmsReceptionRequest inValue = new notifySmsReceptionRequest();
            inValue.registrationIdentifier = registrationIdentifier;
            inValue.smsServiceActivationNumber = smsServiceActivationNumber;
            inValue.senderAddress = senderAddress;
            inValue.message = message;
            ((SmsNotificationBinding)(this)).notifySmsReception(inValue);
        }
    }

}
