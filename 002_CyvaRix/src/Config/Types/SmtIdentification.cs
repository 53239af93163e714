namespace CyvaRix.Config.Types
{
    /// <summary>
    /// How the originator is identified to the SMSC.
    /// </summary>
    public enum SmtIdentification
    {
        Numeric, Alphanumeric
    }
}
