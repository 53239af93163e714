/*
 * Three address book sources; an unset field defaults to File.
 */
namespace CyvaRix.Config.Types
{
    public enum Addressbook
    {
        File, Ldap, Sql
    }
}
