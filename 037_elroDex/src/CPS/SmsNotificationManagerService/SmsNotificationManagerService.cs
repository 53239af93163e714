namespace elroDex.CPS.SmsNotificationManagerService {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="SmsNotificationManagerServiceSoapBinding", Namespace="http://www.csapi.org/wsdl/parlayx/sms/notification_manager/v2_4/service")]
    public class SmsNotificationManagerService : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback stopSmsNotificationOperationCompleted;
        
        private System.Threading.SendOrPostCallback startSmsNotificationOperationCompleted;
        
        public SmsNotificationManagerService(string smsNotificationUserIDHash) {
            this.Url = "https://cpsapi.tdc.dk/SmsNotificationManagerService/"+smsNotificationUserIDHash;
        }
        /// <remarks/>
        public event stopSmsNotificationCompletedEventHandler stopSmsNotificationCompleted;
        
        /// <remarks/>
        public event startSmsNotificationCompletedEventHandler startSmsNotificationCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://www.csapi.org/schema/parlayx/sms/notification_manager/v2_4/lo" +
            "cal", ResponseNamespace="http://www.csapi.org/schema/parlayx/sms/notification_manager/v2_4/lo" +
            "cal", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void stopSmsNotification(string correlator) {
            this.Invoke("stopSmsNotification", new object[] {
                        correlator});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginstopSmsNotification(string correlator, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("stopSmsNotification", new object[] {
                        correlator}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndstopSmsNotification(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void stopSmsNotificationAsync(string correlator) {
            this.stopSmsNotificationAsync(correlator, null);
        }
        
        /// <remarks/>
        public void stopSmsNotificationAsync(string correlator, object userState) {
            if ((this.stopSmsNotificationOperationCompleted == null)) {
                this.stopSmsNotificationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstopSmsNotificationOperationCompleted);
            }
            this.InvokeAsync("stopSmsNotification", new object[] {
                        correlator}, this.stopSmsNotificationOperationCompleted, userState);
        }
        
        private void OnstopSmsNotificationOperationCompleted(object arg) {
            if ((this.stopSmsNotificationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.stopSmsNotificationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://www.csapi.org/schema/parlayx/sms/notification_manager/v2_4/lo" +
            "cal", ResponseNamespace="http://www.csapi.org/schema/parlayx/sms/notification_manager/v2_4/lo" +
            "cal", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void startSmsNotification(SimpleReference reference, [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")] string smsServiceActivationNumber, string criteria) {
            this.Invoke("startSmsNotification", new object[] {
                        reference,
                        smsServiceActivationNumber,
                        criteria});
        }
        
        /// <remarks/>
        public System.IAsyncResult BeginstartSmsNotification(SimpleReference reference, string smsServiceActivationNumber, string criteria, System.AsyncCallback callback, object asyncState) {
            return this.BeginInvoke("startSmsNotification", new object[] {
                        reference,
                        smsServiceActivationNumber,
                        criteria}, callback, asyncState);
        }
        
        /// <remarks/>
        public void EndstartSmsNotification(System.IAsyncResult asyncResult) {
            this.EndInvoke(asyncResult);
        }
        
        /// <remarks/>
        public void startSmsNotificationAsync(SimpleReference reference, string smsServiceActivationNumber, string criteria) {
            this.startSmsNotificationAsync(reference, smsServiceActivationNumber, criteria, null);
        }
        
        /// <remarks/>
        public void startSmsNotificationAsync(SimpleReference reference, string smsServiceActivationNumber, string criteria, object userState) {
            if ((this.startSmsNotificationOperationCompleted == null)) {
                this.startSmsNotificationOperationCompleted = new System.Threading.SendOrPostCallback(this.OnstartSmsNotificationOperationCompleted);
            }
            this.InvokeAsync("startSmsNotification", new object[] {
                        reference,
                        smsServiceActivationNumber,
                        criteria}, this.startSmsNotificationOperationCompleted, userState);
        }
        
        private void OnstartSmsNotificationOperationCompleted(object arg) {
            if ((this.startSmsNotificationCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.startSmsNotificationCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/common/v2_1")]
    public class SimpleReference {
        
        private string endpointField;
        
        private string interfaceNameField;
        
        private string correlatorField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="anyURI")]
        public string endpoint {
            get {
                return this.endpointField;
            }
            set {
                this.endpointField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string interfaceName {
            get {
                return this.interfaceNameField;
            }
            set {
                this.interfaceNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string correlator {
            get {
                return this.correlatorField;
            }
            set {
                this.correlatorField = value;
            }
        }
    }
    
    public class SmsNotificationManagerSSLService : SmsNotificationManagerService
    {
        #region Private Members

        /// <summary>
        /// UTF8 Encoding to convert string to byte array
        /// </summary>
        private static System.Text.UTF8Encoding UTF8Encoding = new System.Text.UTF8Encoding();

        #endregion

        /// <summary>
        /// Basic Ctor
        /// </summary>
        public SmsNotificationManagerSSLService(string smsNotificationManagerUserIdHash) : base(smsNotificationManagerUserIdHash)
        { }

        /// <summary>
        /// Request to Web server
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            if (request.PreAuthenticate)
            {
                System.Net.NetworkCredential credential =
                    request.Credentials.GetCredential(uri, "Basic");
                if (credential == null)
                    throw new ApplicationException("No network credentials");
                request.Headers["Authorization"] = "Basic " + System.Convert.ToBase64String(UTF8Encoding.GetBytes(credential.UserName + ":" + credential.Password));
            }
            return request;
        }
    }
}
