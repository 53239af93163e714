namespace CyvaRix.Config.Types
{
    /// <summary>
    /// HTTP request method choices.
    /// </summary>
    public enum WebRequestMethod
    {
        Get, Post
    }
}
