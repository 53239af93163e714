namespace CyvaRix.Config.User
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigUser derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigUserSmsPdf : ConfigUser
	{
	}
}
