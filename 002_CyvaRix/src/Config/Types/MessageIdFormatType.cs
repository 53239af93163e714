namespace CyvaRix.Config.Types
{
    /// <summary>
    /// How message ids are written.
    /// </summary>
    public enum MessageIdFormatType
    {
        Decimal, Hex
    }
}
