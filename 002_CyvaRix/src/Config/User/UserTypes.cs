/*
 * Lists user kinds; members number from zero in declared order, so inserting or reordering one
 * changes the values after it.
 */
namespace CyvaRix.Config.User
{
    public enum UserTypes
    {
        Asp, AutoreplyDatabase, Forwarder, Ftp, MsSql, Oms, Rss, SmsPdf, SmsToSnmpTrap, SmsWall, SmsWcf, SnmpAgent,
        SnmpQuery, SnmpTrap, Voting, Appstarter, Autoreply, AutoreplyEasy, ColourSms, Email, File, HttpClient,
        HttpServer, Smpp, Sql, Standard
    }
}
