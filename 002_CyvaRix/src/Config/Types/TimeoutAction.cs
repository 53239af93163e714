namespace CyvaRix.Config.Types
{
    /// <summary>
    /// What a submit that times out counts as; the order follows the OnSubmit codes (0 ok, 1 failed).
    /// </summary>
    public enum TimeoutAction
    {
        Success, Failed
    }
}
