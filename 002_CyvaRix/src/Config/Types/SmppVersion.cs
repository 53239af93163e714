namespace CyvaRix.Config.Types
{
    /// <summary>
    /// SMPP protocol versions.
    /// </summary>
    public enum SmppVersion
    {
        V33, V34, V50
    }
}
