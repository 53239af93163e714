namespace prireFen.SendSmsService {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="SendSmsPortSoapBinding", Namespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service")]
    [System.Xml.Serialization.SoapIncludeAttribute(typeof(DeliveryStatusType))]
    public partial class SendSmsService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        private System.Threading.SendOrPostCallback sendSmsOperationCompleted;
        
        private System.Threading.SendOrPostCallback sendSmsLogoOperationCompleted;
        
        private System.Threading.SendOrPostCallback sendSmsRingToneOperationCompleted;
        
        private System.Threading.SendOrPostCallback getSmsDeliveryStatusOperationCompleted;

        private bool useDefaultCredentialsSetExplicitly;

        /// <remarks/>
        public SendSmsService() {
            this.Url = global::prireFen.Properties.Settings.Default.prireFen_SendSmsService_SendSmsService;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }

        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event sendSmsCompletedEventHandler sendSmsCompleted;
        
        /// <remarks/>
        public event sendSmsLogoCompletedEventHandler sendSmsLogoCompleted;
        
        /// <remarks/>
        public event sendSmsRingToneCompletedEventHandler sendSmsRingToneCompleted;
        
        /// <remarks/>
        public event getSmsDeliveryStatusCompletedEventHandler getSmsDeliveryStatusCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("SendSms#sendSms", RequestNamespace="http://www.csapi.org/wsdl/parlayx/sms", ResponseNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public string sendSms(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string message) {
            object[] results = this.Invoke("sendSms", new object[] {
                        destinationAddressSet,
                        senderName,
                        charging,
                        message});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void sendSmsAsync(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string message) {
            this.sendSmsAsync(destinationAddressSet, senderName, charging, message, null);
        }
        
        /// <remarks/>
        public void sendSmsAsync(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string message, object userState) {
            if ((this.sendSmsOperationCompleted == null)) {
                this.sendSmsOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendSmsOperationCompleted);
            }
            this.InvokeAsync("sendSms", new object[] {
                        destinationAddressSet,
                        senderName,
                        charging,
                        message}, this.sendSmsOperationCompleted, userState);
        }
        
        private void OnsendSmsOperationCompleted(object arg) {
            if ((this.sendSmsCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendSmsCompleted(this, new sendSmsCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("SendSms#sendSmsLogo", RequestNamespace="http://www.csapi.org/wsdl/parlayx/sms", ResponseNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public string sendSmsLogo(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, [System.Xml.Serialization.SoapElementAttribute(DataType="base64Binary")] byte[] image, SmsFormat smsFormat) {
            object[] results = this.Invoke("sendSmsLogo", new object[] {
                        destinationAddressSet,
                        senderName,
                        charging,
                        image,
                        smsFormat});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void sendSmsLogoAsync(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, byte[] image, SmsFormat smsFormat) {
            this.sendSmsLogoAsync(destinationAddressSet, senderName, charging, image, smsFormat, null);
        }
        
        /// <remarks/>
        public void sendSmsLogoAsync(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, byte[] image, SmsFormat smsFormat, object userState) {
            if ((this.sendSmsLogoOperationCompleted == null)) {
                this.sendSmsLogoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendSmsLogoOperationCompleted);
            }
            this.InvokeAsync("sendSmsLogo", new object[] {
                        destinationAddressSet,
                        senderName,
                        charging,
                        image,
                        smsFormat}, this.sendSmsLogoOperationCompleted, userState);
        }
        
        private void OnsendSmsLogoOperationCompleted(object arg) {
            if ((this.sendSmsLogoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendSmsLogoCompleted(this, new sendSmsLogoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("SendSms#sendSmsRingTone", RequestNamespace="http://www.csapi.org/wsdl/parlayx/sms", ResponseNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public string sendSmsRingTone(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string ringtone, SmsFormat smsFormat) {
            object[] results = this.Invoke("sendSmsRingTone", new object[] {
                        destinationAddressSet,
                        senderName,
                        charging,
                        ringtone,
                        smsFormat});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        public void sendSmsRingToneAsync(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string ringtone, SmsFormat smsFormat) {
            this.sendSmsRingToneAsync(destinationAddressSet, senderName, charging, ringtone, smsFormat, null);
        }
        
        /// <remarks/>
        public void sendSmsRingToneAsync(EndUserIdentifier[] destinationAddressSet, string senderName, string charging, string ringtone, SmsFormat smsFormat, object userState) {
            if ((this.sendSmsRingToneOperationCompleted == null)) {
                this.sendSmsRingToneOperationCompleted = new System.Threading.SendOrPostCallback(this.OnsendSmsRingToneOperationCompleted);
            }
            this.InvokeAsync("sendSmsRingTone", new object[] {
                        destinationAddressSet,
                        senderName,
                        charging,
                        ringtone,
                        smsFormat}, this.sendSmsRingToneOperationCompleted, userState);
        }
        
        private void OnsendSmsRingToneOperationCompleted(object arg) {
            if ((this.sendSmsRingToneCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.sendSmsRingToneCompleted(this, new sendSmsRingToneCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapRpcMethodAttribute("SendSms#getSmsDeliveryStatus", RequestNamespace="http://www.csapi.org/wsdl/parlayx/sms", ResponseNamespace="http://www.csapi.org/wsdl/parlayx/sms/v1_0/service")]
        [return: System.Xml.Serialization.SoapElementAttribute("result")]
        public DeliveryStatusType[] getSmsDeliveryStatus(string requestIdentifier) {
            object[] results = this.Invoke("getSmsDeliveryStatus", new object[] {
                        requestIdentifier});
            return ((DeliveryStatusType[])(results[0]));
        }
        
        /// <remarks/>
        public void getSmsDeliveryStatusAsync(string requestIdentifier) {
            this.getSmsDeliveryStatusAsync(requestIdentifier, null);
        }
        
        /// <remarks/>
        public void getSmsDeliveryStatusAsync(string requestIdentifier, object userState) {
            if ((this.getSmsDeliveryStatusOperationCompleted == null)) {
                this.getSmsDeliveryStatusOperationCompleted = new System.Threading.SendOrPostCallback(this.OngetSmsDeliveryStatusOperationCompleted);
            }
            this.InvokeAsync("getSmsDeliveryStatus", new object[] {
                        requestIdentifier}, this.getSmsDeliveryStatusOperationCompleted, userState);
        }
        
        private void OngetSmsDeliveryStatusOperationCompleted(object arg) {
            if ((this.getSmsDeliveryStatusCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.getSmsDeliveryStatusCompleted(this, new getSmsDeliveryStatusCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}
