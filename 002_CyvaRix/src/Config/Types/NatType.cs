namespace CyvaRix.Config.Types
{
    /// <summary>
    /// NAT traversal choices.
    /// </summary>
    public enum NatType
    {
        None, Stun
    }
}
