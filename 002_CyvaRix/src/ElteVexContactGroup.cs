using System.Collections.Generic;

namespace CyvaRix
{
	///<summary>This class can be used to record data about a contact group in the gateway.</summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
    public class ElteVexContactGroup
	{

		///<summary>This member is used for storing the allow subscription property of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public bool Allowsubscription;

		///<summary>This member is used for storing the id of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Id = string.Empty;

		///<summary>This member is used for storing the name of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Name = string.Empty;

		///<summary>This member is used for storing the contacts contained in a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public List<ElteVexContact> Contacts = new List<ElteVexContact>();

		///<summary>This member is used for storing the user account of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Useraccount = string.Empty;

		///<summary>This member is used for storing the subscription keyword of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Subscribekeyword = string.Empty;

		///<summary>This member is used for storing the greeting message of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Greetingmessage = string.Empty;

		///<summary>This member is used for storing the unsubscription keyword of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Unsubscribekeyword = string.Empty;

		///<summary>This member is used for storing the 'bye' message of a contact group.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Byemessage = string.Empty;
	}
}
