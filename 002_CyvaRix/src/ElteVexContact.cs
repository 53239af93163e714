/*
 * Carries one contact record through DataContract serialization. Each text field starts as an
 * empty string, and CreateTime starts as the local time at construction.
 */
using System;
using System.Runtime.Serialization;

namespace CyvaRix
{
    [DataContract(Namespace = "http://www.smsgateway.example")]
    public class ElteVexContact
    {
        [DataMember]
        public String Id = String.Empty;

        [DataMember]
        public String Name = String.Empty;

        [DataMember]
        public String Mobile = String.Empty;

        [DataMember]
        public String Telephone = String.Empty;

        [DataMember]
        public String Fax = String.Empty;

        [DataMember]
        public String Email = String.Empty;

        [DataMember]
        public String Im = String.Empty;

        [DataMember]
        public String Other = String.Empty;

        [DataMember]
        public String Comment = String.Empty;

        /// <summary>
        /// DateTime.Now gives local time. DataContractSerializer does not run field initializers,
        /// so a deserialized instance takes this value from the data.
        /// </summary>
        [DataMember]
        public DateTime CreateTime = DateTime.Now;
    }
}
