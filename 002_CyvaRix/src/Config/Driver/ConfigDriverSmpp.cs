/*
 * Serializable settings for an SMPP driver: host, port and login, a local bind address, a
 * transport mode, TON and NPI pairs for source, destination and bind addresses, and flags and
 * strings that control text encoding, UDH, TLV and delivery-report handling. DataMember serializes
 * each field under its own name, while its ConfigName key often differs in case or spelling.
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigDriverSmpp : ConfigDriver
	{
		[DataMember, ConfigName("Host")]
		public string Host;

		[DataMember, ConfigName("Port")]
		public int	Port;

		[DataMember, ConfigName("User")]
		public string User;

		[DataMember, ConfigName("Password")]
		public string Password;

		[DataMember, ConfigName("BindToHostIP")]
		public string BindToHostIP;

		[DataMember, ConfigName("BindToPort")]
		public int	BindToPort;

		[DataMember, ConfigName("SystemType")]
		public string SystemType;

		[DataMember, ConfigName("Mode")]
		public Types.TransportMode Mode;

		[DataMember, ConfigName("SourceTON")]
		public Types.Ton SourceTon;

		[DataMember, ConfigName("SourceNPI")]
		public Types.Npi SourceNpi;

		[DataMember, ConfigName("DestTON")]
		public Types.Ton DestTon;

		[DataMember, ConfigName("DestNPI")]
		public Types.Npi DestNpi;

		[DataMember, ConfigName("BindTON")]
		public Types.Ton BindTon;

		[DataMember, ConfigName("BindNPI")]
		public Types.Npi BindNpi;

		/// <summary>
		/// UnspecifiedTon is declared as Types.TonStr, not Types.Ton like the three TON fields
		/// above, so it takes values of a different type.
		/// </summary>
		[DataMember, ConfigName("UnspecifiedTON")]
		public Types.TonStr UnspecifiedTon;

		[DataMember, ConfigName("AddressRange")]
		public string AddressRange;

		[DataMember, ConfigName("DeliveryreportDateformat")]
		public string DeliveryreportDateformat;

		/// <summary>
		/// The key starts in lower case ("leavePlusSignInTelnum") while the field starts in upper
		/// case, so keep each spelling exactly as it is: one is the config key, the other the
		/// serialized member name.
		/// </summary>
		[DataMember, ConfigName("leavePlusSignInTelnum")]
		public bool LeavePlusSignInTelnum;

		[DataMember, ConfigName("UseAnsiAtSign")]
		public bool UseAnsiAtSign;

		[DataMember, ConfigName("useTLVMessagePayload")]
		public bool UseTlvMessagePayload;

		[DataMember, ConfigName("useSAR")]
		public bool UseSar;

		[DataMember, ConfigName("ProtocolVersion")]
		public Types.SmppVersion ProtocolVersion;

		[DataMember, ConfigName("UseTLVUDH4Text")]
		public bool UseTlvUdh4Text;

		[DataMember, ConfigName("UseTLVUDH4Bin")]
		public bool UseTlvUdh4Bin;

		[DataMember, ConfigName("SendUnbind")]
		public bool SendUnbind;

		[DataMember, ConfigName("ProtocolWindowSize")]
		public int ProtocolWindowSize;

		[DataMember, ConfigName("OverrideDCS")]
		public bool OverrideDcs;

		[DataMember, ConfigName("DCSHexChar")]
		public string DcsHexChar;

		[DataMember, ConfigName("UseGSM7BitPackedEncoding")]
		public bool UseGsm7BitPackedEncoding;

		[DataMember, ConfigName("useGSMDecodingOnIncoming")]
		public bool UseGsmDecodingOnIncoming;

		/// <summary>
		/// These three keys are written in upper case ("INCLUDEDRINESM") and do not match their
		/// field names letter for letter, so find a setting by its ConfigName string rather than by
		/// its field name.
		/// </summary>
		[DataMember, ConfigName("INCLUDEDRINESM")]
		public bool IncludeDrInEsm;

		[DataMember, ConfigName("INCLUDEUDHIINESMText")]
		public bool IncludeUdhiIneSmText;

		[DataMember, ConfigName("INCLUDEUDHIINESMBin")]
		public bool IncludeUdhiInEsmBin;

		[DataMember, ConfigName("ServiceTypeHexStr")]
		public string ServiceTypeHexStr;

		[DataMember, ConfigName("OptionalParameter")]
		public string OptionalParameter;

		[DataMember, ConfigName("ServTypeDeliverSmStr")]
		public string ServTypeDeliverSmStr;

		public ConfigDriverSmpp() { }
	}
}
