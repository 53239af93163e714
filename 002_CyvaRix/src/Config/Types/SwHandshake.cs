namespace CyvaRix.Config.Types
{
    /// <summary>
    /// Software flow control; XonXoff is first, so it is the default value.
    /// </summary>
    public enum SwHandshake
    {
        XonXoff, None
    }
}
