namespace elroDex.CPS
{
    // The notification contract and its messages (ParlayX 2.2 SMS notification, the side TDC
    // calls). The body types carry XmlRoot with their namespace: Mono's XmlSerializer message
    // formatter ignores MessageBodyMember's Namespace and reads the element in the type's own.
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.csapi.org/wsdl/parlayx/sms/notification/v2_2/interface", ConfigurationName="SmsNotification")]
    public interface SmsNotification
    {
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        notifySmsReceptionResponse1 notifySmsReception(notifySmsReceptionRequest request);
        
        /// <remarks/>
        [System.ServiceModel.OperationContractAttribute(Action="", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        notifySmsDeliveryReceiptResponse1 notifySmsDeliveryReceipt(notifySmsDeliveryReceiptRequest request);
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    public partial class notifySmsReception
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string correlator;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public ReveiceSmsService.SmsMessage message;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    public partial class notifySmsReceptionResponse
    {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    public partial class notifySmsDeliveryReceipt
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string correlator;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public DeliveryInformation deliveryStatus;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local")]
    public partial class notifySmsDeliveryReceiptResponse
    {
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/v2_2")]
    public partial class DeliveryInformation
    {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="anyURI", Order=0)]
        public string address;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, Order=1)]
        public DeliveryStatus deliveryStatus;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/v2_2")]
    public enum DeliveryStatus
    {
        DeliveredToNetwork,
        DeliveryUncertain,
        DeliveryImpossible,
        MessageWaiting,
        DeliveredToTerminal,
        DeliveryNotificationNotSupported,
    }
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class notifySmsReceptionRequest
    {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local", Order=0)]
        public notifySmsReception notifySmsReception;
    }
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class notifySmsReceptionResponse1
    {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local", Order=0)]
        public notifySmsReceptionResponse notifySmsReceptionResponse = new notifySmsReceptionResponse();
    }
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class notifySmsDeliveryReceiptRequest
    {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local", Order=0)]
        public notifySmsDeliveryReceipt notifySmsDeliveryReceipt;
    }
    
    /// <remarks/>
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public partial class notifySmsDeliveryReceiptResponse1
    {
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/notification/v2_2/local", Order=0)]
        public notifySmsDeliveryReceiptResponse notifySmsDeliveryReceiptResponse = new notifySmsDeliveryReceiptResponse();
    }
}

namespace elroDex.CPS.SmsNotificationService
{
    // The contract and its types live in elroDex.CPS, where TDCServiceHost names them; this
    // namespace is what ReceiveSmsAndDeliveryInfoHost imports.
}
