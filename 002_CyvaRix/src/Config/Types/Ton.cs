namespace CyvaRix.Config.Types
{
    /// <summary>
    /// Type of number; the values are the protocol's codes.
    /// </summary>
    public enum Ton
    {
        Unknown = 0, International = 1, National = 2, NetworkSpecific = 3, SubscriberNumber = 4, Alphanumeric = 5, Abbreviated = 6
    }
}
