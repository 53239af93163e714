/*
 * Four provider kinds, though ConfigEngine stores provider types as strings.
 */
namespace CyvaRix.Config.Types
{
    public enum DatabaseProviderType
    {
        Odbc, OleDb, Oracle, SQLServer
    }
}
