/*
 * Sends SMS messages as e-mail through an SMTP server. OnConfigure reads the connection settings
 * into the protected fields and resolves the two charset names to encodings, so it has to run
 * before OnSubmit uses them. OnSubmit fills the address, subject and body templates with the
 * message's sender, recipient and text, then sends one message through System.Net.Mail and turns
 * any exception into an error code. ozError maps this connection's numeric codes to message
 * templates and sorts them into error, warning and info ranges.
 */
using System;
using CyneTra;
using ozConnectionAPI;
using System.Windows.Forms;
using System.Collections;
using Microsoft.Win32;
using System.ComponentModel;
using System.Text;

namespace braveZa
{
public class Main : OzConnectionEventsImpl
{
private braveZa_ConfigForm form1;
private ozError myError;

protected string mailfrom;
protected string mailto;
protected string mailsubject;
protected string mailbody;
protected string smtpserver;
protected int smtpport;
protected string smtpusername;
protected string smtppassword;
protected bool smtpssl;
protected bool smtpauth;

protected System.Text.Encoding subjectEncoding;
protected System.Text.Encoding bodyEncoding;

public override Form OnGetConfigformControl()
{
// Creates the form on the first call and returns that same instance on every later call.
return (form1 == null) ? form1 = new braveZa_ConfigForm() : form1;
}

public override string OnGetConfigFormControlName()
{
return "braveZa.braveZa_ConfigForm";
}

public override void OnInit()
{
Description.ServiceProviderConnectionName = "SMTP (E-mail to SMS) Connection";
Description.ServiceProviderConnectionDescription = "The SMTP connection allows you to send SMS messages through E-mail to SMS services. E-mail to SMS connectivity is provided by many mobile network operators and multichannel IP based GSM gateways. If you install this connection, you can connect to these services.";
Description.ServiceProviderProtocol = "SMTP";
Description.ServiceProviderConnectionIcon80X56 = "smtp.gif";
Description.Page = "IP SMS connections (SMS)";
Description.LicenceName = "SMT";
Description.Order = 28;

// When SmsServer is null, myError stays null, yet the Report calls in OnConfigure and OnSubmit use
// it.
if (SmsServer != null)
{
myError = new ozError(SmsServer.Logwriter);
}
}

public override string OnGetNiceName()
{
return SmsServer.NiceName + " at " + mailto;
}

public override void OnConfigure(ozHashtable settings, System.Text.StringBuilder error)
{	// settings are configured from the connection user interface, 
	// tokens can be used to create dynamic settings
    // MailFrom token
	OzValueProperties b3 = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "MailFrom", settings, "sms@mycompany.com", error);
    mailfrom = b3.GetStringParamValue;

    // MailTo token
    OzValueProperties b4 = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "MailTo", settings, "$recipient@serviceprovider.com", error);
    mailto = b4.GetStringParamValue;

    // MailSubject token
    OzValueProperties b5 = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "MailSubject", settings, "$messagetext", error);
    mailsubject = b5.GetStringParamValue;

    // MailBody token
    OzValueProperties b6 = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "MailBody", settings, "$messagetext", error);
    mailbody = b6.GetStringParamValue;

	// SMTP server
	OzValueProperties b7 = OzValueValidator.CheckValueOptDef(SmsServer.Logwriter, "SMTPServer", settings, "mail.mailserver.com", error);
    smtpserver = b7.GetStringParamValue;

    // SMTP port
    OzValueProperties b8 = OzValueValidator.CheckValue(SmsServer.Logwriter, "SMTPPort", settings, null, "25", false, false, false, OzValueValidator.ValueCheckNonEmpty, false, error);
    smtpport = b8.GetInt32ParamValue;

    // username
    OzValueProperties b9 = OzValueValidator.CheckValue(SmsServer.Logwriter, "UsernameSMTP", settings, null, "", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
    smtpusername = b9.GetStringParamValue;

    // passwd
    OzValueProperties b10 = OzValueValidator.CheckValue(SmsServer.Logwriter, "PasswordSMTP", settings, null, "", true, true, false, OzValueValidator.ValueCheckGeneral, false, error);
    smtppassword = b10.GetStringParamValue;

	// flag SMTP Authentication
	OzValueProperties b11 = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "SMTPAuth", settings, error);
    smtpauth = b11.GetBoolParamValue;

    // flag SMTP with ssl
    OzValueProperties b12 = OzValueValidator.CheckValueOnOffOff(SmsServer.Logwriter, "SMTPSsl", settings, error);
    smtpssl = b12.GetBoolParamValue;

    // character set subject
    ArrayList CharsetList = CyneTraStrings.CharsetNames(CyneTraStrings.CharsetInfo.JavaStartBody);
    // The sorted list is passed as the allowed values for both the subject charset and the body
    // charset settings.
    CharsetList.Sort();
    OzValueProperties b13 = OzValueValidator.CheckValue(SmsServer.Logwriter, "CharacterSetSubject", settings, CharsetList, "Default", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
    string charset = b13.GetStringParamValue;

    // "Default" maps to Encoding.Default. Any other name goes through Encoding.GetEncoding, which
    // throws for a name it does not know. The catch logs a warning and falls back to
    // Encoding.Default, so configuration goes on instead of failing.
    switch(charset)
    {
    	case "Default":
    		subjectEncoding = System.Text.Encoding.Default;
    		break;
    	default:
    		try
    		{
    			subjectEncoding = System.Text.Encoding.GetEncoding(charset);
    		}
    		catch
    		{
    			this.myError.Report(ozError.WARN_UNSUPPORTED_CHARSET, "CHARSET", charset);
    			subjectEncoding = System.Text.Encoding.Default;
    		}
    		break;
    }

    // character set body
    OzValueProperties b14 = OzValueValidator.CheckValue(SmsServer.Logwriter, "CharacterSetBody", settings, CharsetList, "Default", true, false, false, OzValueValidator.ValueCheckGeneral, false, error);
    string charset2 = b14.GetStringParamValue;

    // Same resolution as the subject charset, applied to the body setting.
    switch(charset2)
    {
    	case "Default":
    		bodyEncoding = System.Text.Encoding.Default;
    		break;
    	default:
    		try
    		{
    			bodyEncoding = System.Text.Encoding.GetEncoding(charset2);
    		}
		catch
		{
    			this.myError.Report(ozError.WARN_UNSUPPORTED_CHARSET, "CHARSET", charset2);
    			bodyEncoding = System.Text.Encoding.Default;
    		}
    		break;
    }
}

public override int OnSubmit(OzConnectionSMS env, ref int errorCode, ref string errorMessage)
{	
	int res = 0;
	try
	{
		// Values of mailfrom and mailto may be Message Tokens, especially if Sender or Receiver are e-mail addresses
		string from = mailfrom.Replace("$sender",env.Sender);
		if (env.Sender.Contains("@")) from = env.Sender;
        
		string to = mailto.Replace("$recipient",env.Receiver).Replace("$messagetext",env.MessageData);
		if (env.Receiver.Contains("@")) to = env.Receiver;

		// Values of mailbody and mailsubject are good only if they are Message Tokens and in this case they should be set in the command line
		// e.g. SMTP:MailBody=$messagetext&MailSubject=$messagetext
		string body = mailbody.Replace("$recipient",env.Receiver).Replace("$messagetext",env.MessageData);
		string subject = mailsubject.Replace("$recipient",env.Receiver).Replace("$messagetext",env.MessageData);
		
		// MailAddress throws on a malformed address. The catch below reports that with the same
		// connect error code as a network failure.
		System.Net.Mail.MailAddress mailFrom = new System.Net.Mail.MailAddress(from);
		System.Net.Mail.MailAddress mailTo = new System.Net.Mail.MailAddress(to);
		System.Net.Mail.MailMessage mailMessage = new System.Net.Mail.MailMessage(mailFrom, mailTo);
		mailMessage.Body = body;
		mailMessage.Subject = subject;
		mailMessage.BodyEncoding = bodyEncoding;
		mailMessage.SubjectEncoding = subjectEncoding;

		// The log line carries the full subject and body text.
		myError.Report(ozError.INFO_SMTP_SENDINGMESSAGE,"SMTPINFO",smtpserver+":"+smtpport,"MAILINFO","From: "+from+" To: "+to+" Subject: "+subject+" Body: "+body);

		System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(smtpserver,smtpport);
		// Username and password are sent only when SMTPAuth is on. Otherwise the credentials read
		// in OnConfigure are ignored.
		if (smtpauth)
		{
		smtpClient.Credentials = new System.Net.NetworkCredential(smtpusername, smtppassword);
		}
		smtpClient.EnableSsl = smtpssl;
		// Send is synchronous and blocks until the server accepts the message or an exception is
		// thrown.
		smtpClient.Send(mailMessage);
		mailMessage.Dispose();
	} catch (Exception e)
	{	
		// Every exception, whether from address parsing, connecting, authenticating or sending,
		// gets ERROR_SMTP_CANNOTCONNECT and its own message. A return value of 1 means failure and
		// 0 means success.
		errorCode = ozError.ERROR_SMTP_CANNOTCONNECT;
		errorMessage = e.Message;
		res = 1;
	}
    
    return res;
}
}

class ozError : OzErrorLog
{
/// <summary>
/// The bases split the codes into half-open ranges: errors 4800–4804, warnings 4805–4809, info 4810
/// and up. The three codes used here are 4801, 4806 and 4811.
/// </summary>
private const int ERROR_BASE = 4800;
public const int ERROR_SMTP_CANNOTCONNECT = ERROR_BASE+1;
private const int WARN_BASE = 4805;
public const int WARN_UNSUPPORTED_CHARSET = WARN_BASE+1;
private const int INFO_BASE = 4810;
public const int INFO_SMTP_SENDINGMESSAGE = INFO_BASE+1;

public ozError(OzLogger defaultLogger) : base(defaultLogger)
{
}
        
public override string GetMessageDescr(int errorcode, string paramsUrl)
{
// The bracketed placeholders match parameter names passed to Report, such as "CHARSET", "SMTPINFO"
// and "MAILINFO". Codes not listed return an empty string.
switch (errorcode)
{
	case ERROR_SMTP_CANNOTCONNECT: return "Cannot connect to SMTP server. [MSG]";
	
	case WARN_UNSUPPORTED_CHARSET: return "Unsupported characters set. [CHARSET]";
	
	case INFO_SMTP_SENDINGMESSAGE: return "Sending E-mail message through SMTP server [SMTPINFO]. Mail data: [MAILINFO].";

	default: return "";
}
}

public override bool IsError(int errorCode)
{
	// The upper bound is exclusive, so 4805 already counts as a warning and not an error.
	if (errorCode >= ERROR_BASE & errorCode < WARN_BASE) return true;
	else return false;
}

public override bool IsWarning(int errorCode)
{
	if (errorCode >= WARN_BASE & errorCode < INFO_BASE) return true;
	else return false;
}

public override bool IsInfo(int errorCode)
{
	// There is no upper bound, so any code of 4810 or more counts as info.
	if (errorCode >= INFO_BASE) return true;
	else return false;
}


}
}
