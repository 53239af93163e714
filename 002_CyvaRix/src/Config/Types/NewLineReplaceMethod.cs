namespace CyvaRix.Config.Types
{
    /// <summary>
    /// How new lines in a message text are sent.
    /// </summary>
    public enum NewLineReplaceMethod
    {
        None, Space
    }
}
