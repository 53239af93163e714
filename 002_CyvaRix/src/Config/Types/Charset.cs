/*
 * Message character sets; an unset field defaults to Default, ordinal zero.
 */
namespace CyvaRix.Config.Types
{
    public enum Charset
    {
        Default, Gsm7Bit, Iso88591, Ucs2, Ia5Ao, Ia5At
    }
}
