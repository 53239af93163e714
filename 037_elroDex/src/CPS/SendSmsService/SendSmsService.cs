namespace elroDex.CPS.SendSmsService {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="SendSmsServiceSoapBinding", Namespace="http://www.csapi.org/wsdl/parlayx/sms/send/v2_3/service")]
    public class SendSmsService : System.Web.Services.Protocols.SoapHttpClientProtocol {

        public SendSmsService(string sendSmsUserIDHash) {
            this.Url = "https://cpsapi.tdc.dk/SendSmsService/"+sendSmsUserIDHash;
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://www.csapi.org/schema/parlayx/sms/send/v2_3/local", ResponseNamespace="http://www.csapi.org/schema/parlayx/sms/send/v2_3/local", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public string sendSms([System.Xml.Serialization.XmlElementAttribute("addresses", DataType="anyURI")] string[] addresses, string senderName, ChargingInformation charging, string message, SimpleReference receiptRequest) {
            object[] results = this.Invoke("sendSms", new object[] {
                        addresses,
                        senderName,
                        charging,
                        message,
                        receiptRequest});
            return ((string)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("", RequestNamespace="http://www.csapi.org/schema/parlayx/sms/send/v2_3/local", ResponseNamespace="http://www.csapi.org/schema/parlayx/sms/send/v2_3/local", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        [return: System.Xml.Serialization.XmlElementAttribute("result")]
        public string sendSmsBinary([System.Xml.Serialization.XmlElementAttribute("addresses", DataType="anyURI")] string[] addresses, string senderName, ChargingInformation charging, string udh, string ud, int encodingType, [System.Xml.Serialization.XmlIgnoreAttribute()] bool encodingTypeSpecified, int messageClass, [System.Xml.Serialization.XmlIgnoreAttribute()] bool messageClassSpecified, int port, [System.Xml.Serialization.XmlIgnoreAttribute()] bool portSpecified, SimpleReference receiptRequest) {
            object[] results = this.Invoke("sendSmsBinary", new object[] {
                        addresses,
                        senderName,
                        charging,
                        udh,
                        ud,
                        encodingType,
                        encodingTypeSpecified,
                        messageClass,
                        messageClassSpecified,
                        port,
                        portSpecified,
                        receiptRequest});
            return ((string)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/common/v2_1")]
    public class ChargingInformation {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string description;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string currency;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal amount;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool amountSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string code;
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.csapi.org/schema/parlayx/common/v2_1")]
    public class SimpleReference {
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, DataType="anyURI")]
        public string endpoint;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string interfaceName;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string correlator;
    }
    
    public class SendSmsSSLService : SendSmsService
    {
        /// <summary>
        /// UTF8 Encoding to convert string to byte array
        /// </summary>
        private static System.Text.UTF8Encoding UTF8Encoding = new System.Text.UTF8Encoding();

        public SendSmsSSLService(string sendSmsUserIdHash) : base(sendSmsUserIdHash) { }

        /// <summary>
        /// The Basic header goes with the first request, as in the other two clients.
        /// </summary>
        protected override System.Net.WebRequest GetWebRequest(Uri uri)
        {
            System.Net.WebRequest request = base.GetWebRequest(uri);
            if (request.PreAuthenticate)
            {
                System.Net.NetworkCredential credential = request.Credentials.GetCredential(uri, "Basic");
                if (credential == null)
                    throw new ApplicationException("No network credentials");
                request.Headers["Authorization"] = "Basic " + System.Convert.ToBase64String(UTF8Encoding.GetBytes(credential.UserName + ":" + credential.Password));
            }
            return request;
        }
    }
}
