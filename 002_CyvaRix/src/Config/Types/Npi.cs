namespace CyvaRix.Config.Types
{
    /// <summary>
    /// Numbering plan indicator; the values are the protocol's codes.
    /// </summary>
    public enum Npi
    {
        Unknown = 0, Isdn = 1, Data = 3, Telex = 4, LandMobile = 6, National = 8, Private = 9, Ermes = 10, Internet = 14
    }
}
