/*
 * Serial data bits: Eight is ordinal 0, Seven is 1.
 */
namespace CyvaRix.Config.Types
{
    public enum Databits
    {
        Eight, Seven
    }
}
