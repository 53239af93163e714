using CyvaRix.Config;
using CyvaRix.Config.Types;

namespace CyvaRix.Config.User
{
	///<summary>This class is used to access the values in config files for gateway configuration objects of the ConfigUser derived types.</summary>
	[System.Runtime.Serialization.DataContract(Namespace = "http://www.smsgateway.example")]
	public class ConfigUserEmail : ConfigUser
	{

		///<summary>useEmailToSMS</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("useEmailToSMS")]
		public bool UseEmailToSms;

		///<summary>useSMSToEmail</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("useSMSToEmail")]
		public bool UseSmsToEmail;

		///<summary>useNumberInEmailTo</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("useNumberInEmailTo")]
		public bool UseNumberInEmailTo;

		///<summary>SMTPServerName</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPServerName")]
		public string SmtpServerName;

		///<summary>SMTPServerPort</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPServerPort")]
		public int SmtpServerPort;

		///<summary>SMTPServerUsername</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPServerUsername")]
		public string SmtpServerUsername;

		///<summary>PasswordSmtp</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("PasswordSmtp")]
		public string PasswordSmtp;

		///<summary>SMTPToAddress</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPToAddress")]
		public string StmpToAddress;

		///<summary>SMTPToAddressCC</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPToAddressCC")]
		public string SmtpToAddressCc;

		///<summary>SMTPFromAddress</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPFromAddress")]
		public string SmtpFromAddress;

		///<summary>SMTPIsAddressInSms</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPIsAddressInSms")]
		public bool SmtpIsAddressInSms;

		///<summary>SMTPAuth</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPAuth")]
		public string SmtpAuth;

		///<summary>SMTPSsl</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SMTPSsl")]
		public bool Smtpsl;

		///<summary>LogInComing</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("LogInComing")]
		public bool LogInComing;

		///<summary>LogOutGoing</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("LogOutGoing")]
		public bool LogOutGoing;

		///<summary>includePhoneInSender</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("includePhoneInSender")]
		public bool IncludePhoneInSender;

		///<summary>POP3ServerName</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3ServerName")]
		public string Pop3ServerName;

		///<summary>POP3Port</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3Port")]
		public int Pop3Port;

		///<summary>POP3Ssl</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3Ssl")]
		public bool Pop3Ssl;

		///<summary>POP3Username</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3Username")]
		public string Pop3Username;

		///<summary>PasswordPOP3</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("PasswordPOP3")]
		public string PasswordPop3;

		///<summary>POP3NumberInSubject</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3NumberInSubject")]
		public bool Pop3NumberInSubject;

		///<summary>POP3DeleteEmail</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3DeleteEmail")]
		public bool Pop3DeleteEmail;

		///<summary>DelFilteredOnly</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DelFilteredOnly")]
		public bool DelFilteredOnly;

		///<summary>POP3ToNumber</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3ToNumber")]
		public string Pop3ToNumber;

		///<summary>POP3FromNumber</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3FromNumber")]
		public string Pop3FromNumber;

		///<summary>POP3MaxMessageLength</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3MaxMessageLength")]
		public int Pop3MaxMessageLength;

		///<summary>POP3SenderAddressInSms</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3SenderAddressInSms")]
		public bool Pop3SenderAddressInSms;

		///<summary>DeliveryToNetwork</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DeliveryToNetwork")]
		public bool DeliveryToNetwork;

		///<summary>DeliveryToHandset</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DeliveryToHandset")]
		public bool DeliveryToHandset;

		///<summary>DeliveryError</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("DeliveryError")]
		public bool DeliveryError;

		///<summary>SubjectLength</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SubjectLength")]
		public int SubjectLength;

		///<summary>SubjectEncoding</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("SubjectEncoding")]
		public string SubjectEncoding;

		///<summary>POP3ToAddr</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3ToAddr")]
		public string Pop3ToAddr;

		///<summary>POP3Keywords</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("POP3Keywords")]
		public string Pop3Keywords;

		///<summary>PollInterval</summary>
		[System.Runtime.Serialization.DataMember()]
		[ConfigName("PollInterval")]
		public int PollInterval;
	
	}
}
