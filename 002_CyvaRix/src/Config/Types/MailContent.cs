/*
 * Mail parts for ConfigEngine.SmtpContent; an unset value defaults to Subject.
 */
namespace CyvaRix.Config.Types
{
    public enum MailContent
    {
        Subject, Body, SubjectAndBody
    }
}
