/*
 * Eight file formats; an unset field defaults to Simple, ordinal zero.
 */
namespace CyvaRix.Config.Types
{
    public enum FileFormat
    {
        Simple, Verbose, List, Csv, Xml, Sap, Atf, Kal
    }
}
