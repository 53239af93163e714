using System.IO.Ports;
using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.Driver
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigDriver derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigDriverGsmModem : ConfigDriver
	{

		///<summary>ModemOrPort</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("ModemOrPort")]
		public string ModemOrPort;

		///<summary>DisconnectOnTimeout</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DisconnectOnTimeout")]
		public bool DisconnectOnTimeout;

		///<summary>DelayAfterSubmit</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DelayAfterSubmit")]
		public bool DelayAfterSubmit;

		///<summary>DelayInterval</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DelayInterval")]
		public int DelayInterval;

		///<summary>SMSServiceCenterAddress</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMSServiceCenterAddress")]
		public string SmsServiceCenterAddress;

		///<summary>OverrideSIMSMSC</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("OverrideSIMSMSC")]
		public bool OverrideSimSmsc;

		///<summary>MMSProvider</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("MMSProvider")]
		public string MmsProvider;

		///<summary>MMSCURL</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("MMSCURL")]
		public string MmscUrl;

		///<summary>GPRSAPN</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("GPRSAPN")]
		public string GprsApn;

		///<summary>GPRSDialString</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("GPRSDialString")]
		public string GprsDialString;

		///<summary>GPRSUsername</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("GPRSUsername")]
		public string GprsUsername;

		///<summary>GPRSPassword</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("GPRSPassword")]
		public string GprsPassword;

		///<summary>WAPGateway</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("WAPGateway")]
		public string WapGateway;

		///<summary>BaudRate</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("BaudRate")]
		public BaudRates BaudRate;

		///<summary>USSDMethod</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("USSDMethod")]
		public UssdMethod UssdMethod;

		///<summary>PINCode</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("PINCode")]
		public string PinCode;

		///<summary>GSMModemInit</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("GSMModemInit")]
		public string GsmModemInit;

		///<summary>GSMModemInit2</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("GSMModemInit2")]
		public string GsmModemInit2;

		///<summary>GSMModemInit3</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("GSMModemInit3")]
		public string GsmModemInit3;

		///<summary>DataBits</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DataBits")]
		public Databits DataBits;

		///<summary>Parity</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("Parity")]
		public System.IO.Ports.Parity Parity;

		///<summary>StopBits</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("StopBits")]
		public System.IO.Ports.StopBits StopBits;

		///<summary>HWHandShake</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("HWHandShake")]
		public HwHandshake HwHandShake;

		///<summary>SWHandShake</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SWHandShake")]
		public SwHandshake SwHandShake;

		///<summary>MethodToUse</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("MethodToUse")]
		public GsmMethod MethodToUse;

		///<summary>SendMethod</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SendMethod")]
		public GsmSendMethod SendMethod;

		///<summary>PhoneMemoryCells</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("PhoneMemoryCells")]
		public int PhoneMemoryCells;

		///<summary>SIMMemoryCells</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SIMMemoryCells")]
		public int SimMemoryCells;

		///<summary>LeaveMessages</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("LeaveMessages")]
		public bool LeaveMessages;

		///<summary>UseGPRS</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("UseGPRS")]
		public bool UseGprs;

		///<summary>DownloadMMS</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DownloadMMS")]
		public bool DownloadMms;

		///<summary>UseInternetForMMS</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("UseInternetForMMS")]
		public bool UseInternetForMms;

		///<summary>NoLoopBack</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("NoLoopBack")]
		public bool NoLoopBack;

		///<summary>NoPDUMode</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("NoPDUMode")]
		public bool NoPduMode;

		///<summary>SlowModem</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SlowModem")]
		public bool SlowModem;

		///<summary>SCAinPDU</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SCAinPDU")]
		public bool ScaInPdu;
	}
}
