namespace WPClientSDK
{
    /// <summary>
    /// Describes the connection state of LiveNowConnect Server.
    /// </summary>
    public enum ConnectionState
    {
        /// <summary>
        /// Connection to LiveNowConnect Server is established, communication is success.
        /// </summary>
        Success,
        /// <summary>
        /// Connection to LiveNowConnect Server is closed.
        /// </summary>
        Closed,
        /// <summary>
        /// Connection to LiveNowConnect Server failed.
        /// </summary>
        Failed
    }
}
