/*
 * Declares the service contract for receiving SMS notifications: one operation that takes an
 * EmxSendSMSNotification body element in the EmxServices namespace.
 */
using System;
using System.ServiceModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using Code;
using evreNo.EmxServiceReference;

namespace evreNo
{
    [ServiceContract(ConfigurationName = "receiveSMSNotification")]
    public interface SmsNotification
    {
        /// <summary>
        /// With Action and ReplyAction set to "*", this sole operation receives every incoming
        /// message to the endpoint, whatever its SOAP action header says.
        /// </summary>
        [OperationContract(Action="*", ReplyAction="*")]
        [SoapDocumentMethodAttribute("http://api.managedtext.com/EmxServices/SendSMSNotification", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Bare)]
        void ReceiveSMSNotification([XmlElementAttribute(Namespace = "http://api.managedtext.com/EmxServices")] EmxSendSMSNotification receiveSMSNotification);
    }
}
