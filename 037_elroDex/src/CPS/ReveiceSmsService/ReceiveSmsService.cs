namespace elroDex.CPS.ReveiceSmsService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="ReceiveSmsServiceSoapBinding", Namespace="http://www.csapi.org/wsdl/parlayx/sms/receive/v2_3/service")]
    public class ReceiveSmsService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback getReceivedSmsOperationCompleted;

        public ReceiveSmsService(string receiveSmsUserIDHash) {
            this.Url = "https://cpsapi.tdc.dk/ReceiveSmsService/"+receiveSmsUserIDHash;
        }
        /// <remarks/>
        public event getReceivedSmsCompletedEventHandler getReceivedSmsCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://www.csapi.org/schema/parlayx/sms/receive/v2_3/local", ResponseNamespace="http://www.csapi.org/schema/parlayx/sms/receive/v2_3/local", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result", IsNullable=true)]
        public SmsMessage[] getReceivedSms(string registrationIdentifier) {
            object[] results = this.Invoke("getReceivedSms", new object[] {
                        registrationIdentifier});
            return ((SmsMessage[])(results[0]));
        }
        
        /// <remarks/>
        public System.IAsyncResult BegingetReceivedSms(string registrationIdentifier, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("getReceivedSms", new object[] {
                        registrationIdentifier}, callback, asyncState);
        }
        
        /// <remarks/>
        public SmsMessage[] EndgetReceivedSms(System.IAsyncResult asyncResult) {
            object[] results = this.EndInvoke(asyncResult);
            return ((SmsMessage[])(results[0]));
        }
        
        /// <remarks/>
        public void getReceivedSmsAsync(string registrationIdentifier) {
            this.getReceivedSmsAsync(registrationIdentifier, null);
        }
        
        /// <remarks/>
        public void getReceivedSmsAsync(string registrationIdentifier, object userState) {
            if ((this.getReceivedSmsOperationCompleted == null)) {
                this.getReceivedSmsOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetReceivedSmsOperationCompleted);
            }
            this.InvokeAsync("getReceivedSms", new object[] {
                        registrationIdentifier}, this.getReceivedSmsOperationCompleted, userState);
        }
        
        private void OngetReceivedSmsOperationCompleted(object arg) {
            if ((this.getReceivedSmsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getReceivedSmsCompleted(this, new getReceivedSmsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/sms/v2_2")]
    public class SmsMessage {
        
        private string messageField;
        
        private string senderAddressField;
        
        private string smsServiceActivationNumberField;
        
        private System.DateTime dateTimeField;

        private bool dateTimeFieldSpecified;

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
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="anyURI")]
        public string senderAddress {
            get {
                return this.senderAddressField;
            }
            set {
                this.senderAddressField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="anyURI")]
        public string smsServiceActivationNumber {
            get {
                return this.smsServiceActivationNumberField;
            }
            set {
                this.smsServiceActivationNumberField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.DateTime dateTime {
            get {
                return this.dateTimeField;
            }
            set {
                this.dateTimeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateTimeSpecified {
            get {
                return this.dateTimeFieldSpecified;
            }
            set {
                this.dateTimeFieldSpecified = value;
            }
        }
    }
}
