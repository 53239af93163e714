namespace CyvaRix
{
	///<summary>This class is used to store data about the gateway registration.</summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
    public class RegistrationInfo
    {
        /// <summary>
        /// The fields start as null, null, false and 0. DataContractSerializer does not run
        /// constructors when it deserializes, so any setup added here would not apply to instances
        /// received over the service.
        /// </summary>
        public RegistrationInfo()
        {
        }

		///<summary>Stores the computerid that the gateway software identified.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string ComputerId { get; set; }

		///<summary>Stores the serial number that was given in the gateway registration.</summary>
        [System.Runtime.Serialization.DataMember()]
        public string Serial { get; set; }

		///<summary>True if the gateway software was already registered with the serial number, False otherwise.</summary>
        [System.Runtime.Serialization.DataMember()]
        public bool Registered { get; set; }

		///<summary>If the gateway software is running in trial mode, this value stores the amount of days left of trial period.</summary>
        [System.Runtime.Serialization.DataMember()]
        public int TrialDays { get; set; }
	}
}
