/*
 * File kinds for Import and Export; Excel is ordinal zero.
 */
namespace CyvaRix
{
    public enum DataType
    {
        Excel,Csv,Xml
    }
}
