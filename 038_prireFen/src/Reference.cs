namespace prireFen {
    using System;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.30")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.SoapTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/v1_0")]
    public partial class DeliveryStatusType {
        
        private EndUserIdentifier destinationAddressField;
        
        private DeliveryStatus deliveryStatusField;
        
        /// <remarks/>
        public EndUserIdentifier destinationAddress {
            get {
                return this.destinationAddressField;
            }
            set {
                this.destinationAddressField = value;
            }
        }
        
        /// <remarks/>
        public DeliveryStatus deliveryStatus {
            get {
                return this.deliveryStatusField;
            }
            set {
                this.deliveryStatusField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendSms", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms", IsWrapped=true)]
    public partial class sendSmsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public EndUserIdentifier[] destinationAddressSet;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string senderName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string charging;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public string message;
        
        public sendSmsRequest() {
        }
        
        public sendSmsRequest(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string message) {
            this.destinationAddressSet = destinationAddressSet;
            this.senderName = senderName;
            this.charging = charging;
            this.message = message;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendSmsResponse", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service", IsWrapped=true)]
    public partial class sendSmsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string result;
        
        public sendSmsResponse() {
        }
        
        public sendSmsResponse(string result) {
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendSmsLogo", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms", IsWrapped=true)]
    public partial class sendSmsLogoRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public EndUserIdentifier[] destinationAddressSet;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string senderName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string charging;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")]
        public byte[] image;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
        public SmsFormat smsFormat;
        
        public sendSmsLogoRequest() {
        }
        
        public sendSmsLogoRequest(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, byte[] image, SmsFormat smsFormat) {
            this.destinationAddressSet = destinationAddressSet;
            this.senderName = senderName;
            this.charging = charging;
            this.image = image;
            this.smsFormat = smsFormat;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendSmsLogoResponse", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service", IsWrapped=true)]
    public partial class sendSmsLogoResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string result;
        
        public sendSmsLogoResponse() {
        }
        
        public sendSmsLogoResponse(string result) {
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendSmsRingTone", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms", IsWrapped=true)]
    public partial class sendSmsRingToneRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public EndUserIdentifier[] destinationAddressSet;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=1)]
        public string senderName;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=2)]
        public string charging;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=3)]
        public string ringtone;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=4)]
        public SmsFormat smsFormat;
        
        public sendSmsRingToneRequest() {
        }
        
        public sendSmsRingToneRequest(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string ringtone, SmsFormat smsFormat) {
            this.destinationAddressSet = destinationAddressSet;
            this.senderName = senderName;
            this.charging = charging;
            this.ringtone = ringtone;
            this.smsFormat = smsFormat;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="sendSmsRingToneResponse", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service", IsWrapped=true)]
    public partial class sendSmsRingToneResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string result;
        
        public sendSmsRingToneResponse() {
        }
        
        public sendSmsRingToneResponse(string result) {
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getSmsDeliveryStatus", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms", IsWrapped=true)]
    public partial class getSmsDeliveryStatusRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public string requestIdentifier;
        
        public getSmsDeliveryStatusRequest() {
        }
        
        public getSmsDeliveryStatusRequest(string requestIdentifier) {
            this.requestIdentifier = requestIdentifier;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ServiceModel.MessageContractAttribute(WrapperName="getSmsDeliveryStatusResponse", WrapperNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service", IsWrapped=true)]
    public partial class getSmsDeliveryStatusResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="", Order=0)]
        public DeliveryStatusType[] result;
        
        public getSmsDeliveryStatusResponse() {
        }
        
        public getSmsDeliveryStatusResponse(DeliveryStatusType[] result) {
            this.result = result;
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class SendSmsPortClient : System.ServiceModel.ClientBase<prireFen.SendSmsPort>, prireFen.SendSmsPort {
        
        public SendSmsPortClient() {
        }
        
        public SendSmsPortClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SendSmsPortClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SendSmsPortClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SendSmsPortClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        prireFen.sendSmsResponse prireFen.SendSmsPort.sendSms(prireFen.sendSmsRequest request) {
            return base.Channel.sendSms(request);
        }
        
        public string sendSms(prireFen.EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string message) {
            prireFen.sendSmsRequest inValue = new prireFen.sendSmsRequest();
            inValue.destinationAddressSet = destinationAddressSet;
            inValue.senderName = senderName;
            inValue.charging = charging;
            inValue.message = message;
            prireFen.sendSmsResponse retVal = ((prireFen.SendSmsPort)(this)).sendSms(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        prireFen.sendSmsLogoResponse prireFen.SendSmsPort.sendSmsLogo(prireFen.sendSmsLogoRequest request) {
            return base.Channel.sendSmsLogo(request);
        }
        
        public string sendSmsLogo(prireFen.EndUserIdentifier[] destinationAddressSet, string senderName, string charging, byte[] image, prireFen.SmsFormat smsFormat) {
            prireFen.sendSmsLogoRequest inValue = new prireFen.sendSmsLogoRequest();
            inValue.destinationAddressSet = destinationAddressSet;
            inValue.senderName = senderName;
            inValue.charging = charging;
            inValue.image = image;
            inValue.smsFormat = smsFormat;
            prireFen.sendSmsLogoResponse retVal = ((prireFen.SendSmsPort)(this)).sendSmsLogo(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        prireFen.sendSmsRingToneResponse prireFen.SendSmsPort.sendSmsRingTone(prireFen.sendSmsRingToneRequest request) {
            return base.Channel.sendSmsRingTone(request);
        }
        
        public string sendSmsRingTone(prireFen.EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string ringtone, prireFen.SmsFormat smsFormat) {
            prireFen.sendSmsRingToneRequest inValue = new prireFen.sendSmsRingToneRequest();
            inValue.destinationAddressSet = destinationAddressSet;
            inValue.senderName = senderName;
            inValue.charging = charging;
            inValue.ringtone = ringtone;
            inValue.smsFormat = smsFormat;
            prireFen.sendSmsRingToneResponse retVal = ((prireFen.SendSmsPort)(this)).sendSmsRingTone(inValue);
            return retVal.result;
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        prireFen.getSmsDeliveryStatusResponse prireFen.SendSmsPort.getSmsDeliveryStatus(prireFen.getSmsDeliveryStatusRequest request) {
            return base.Channel.getSmsDeliveryStatus(request);
        }
        
        public prireFen.DeliveryStatusType[] getSmsDeliveryStatus(string requestIdentifier) {
            prireFen.getSmsDeliveryStatusRequest inValue = new prireFen.getSmsDeliveryStatusRequest();
            inValue.requestIdentifier = requestIdentifier;
            prireFen.getSmsDeliveryStatusResponse retVal = ((prireFen.SendSmsPort)(this)).getSmsDeliveryStatus(inValue);
            return retVal.result;
        }
    }
}
