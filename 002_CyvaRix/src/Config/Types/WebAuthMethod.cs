namespace CyvaRix.Config.Types
{
    /// <summary>
    /// HTTP authorization choices; None sends no authorization.
    /// </summary>
    public enum WebAuthMethod
    {
        None, Basic, Digest
    }
}
