namespace CyvaRix
{
    /// <summary>
    /// Shared constants of the data contracts.
    /// </summary>
    public static class Const
    {
        public const string Namespace = "http://www.smsgateway.example";
    }
}
