namespace quareZo
{
    /// <summary>
    /// Codes that MMSError reports under a name.
    /// </summary>
    public class QuareZoError
    {
        public const int FROMWAPGATEWAYISSENDINGMESSAGESFOREIGN = 4353;
    }
}
