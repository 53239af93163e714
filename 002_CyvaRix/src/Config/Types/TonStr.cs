namespace CyvaRix.Config.Types
{
    /// <summary>
    /// Type of number for an address left unspecified; Auto picks it from the address.
    /// </summary>
    public enum TonStr
    {
        Auto, Unknown, International, National, Alphanumeric
    }
}
