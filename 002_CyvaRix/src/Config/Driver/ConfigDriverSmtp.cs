/*
 * Serializable settings for a driver that sends mail: sender, recipient, subject and body, server,
 * port and login, switches for authentication and SSL, and character sets for subject and body.
 * DataMember serializes the fields under their own names, so SmtpPPort and SmtpUsername appear
 * that way in serialized data, while their ConfigName keys read "SMTPPort" and "UsernameSMTP".
 */
using System.Runtime.Serialization;

namespace CyvaRix.Config.Driver
{
	[DataContract(Namespace = Const.Namespace)]
	public class ConfigDriverSmtp : ConfigDriver
	{
		[DataMember, ConfigName("MailFrom")]
		public string MailFrom;

		[DataMember, ConfigName("MailTo")]
		public string MailTo;

		[DataMember, ConfigName("MailSubject")]
		public string MailSubject;

		[DataMember, ConfigName("MailBody")]
		public string MailBody;

		[DataMember, ConfigName("SMTPServer")]
		public string SmtpServer;

		[DataMember, ConfigName("SMTPPort")]
		public int SmtpPPort;

		[DataMember, ConfigName("UsernameSMTP")]
		public string SmtpUsername;

		[DataMember, ConfigName("PasswordSMTP")]
		public string SmtpPassword;

		[DataMember, ConfigName("SMTPAuth")]
		public bool SmtpAuth;

		[DataMember, ConfigName("SMTPSsl")]
		public bool SmtpSsl;

		[DataMember, ConfigName("CharacterSetSubject")]
		public string CharacterSetSubject;

		[DataMember, ConfigName("CharacterSetBody")]
		public string CharacterSetBody;

		public ConfigDriverSmtp() { }
	}
}
