namespace Ozeki.MediaGateway
{
    /// <summary>
    /// Describes the connection state of LiveNowConnect Server.
    /// </summary>
    public enum MConnectionState
    {
        /// <summary>
        /// Connection to LiveNowConnect Server is established, communication is success.
        /// </summary>
        Success,
        /// <summary>
        /// LiveNowConnect Server is running in Trial period now.
        /// </summary>
        LncTrialPeriod,
        /// <summary>
        /// LiveNowConnect Server is running in expired Trial period now.
        /// </summary>
        LncTrialPeriodExpired,
        /// <summary>
        /// LiveNowConnect Server has reached it's Connection limit.
        /// </summary>
        LncConnectionLimit
    }
}
