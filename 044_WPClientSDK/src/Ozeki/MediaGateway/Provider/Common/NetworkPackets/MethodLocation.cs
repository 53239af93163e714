namespace Ozeki.MediaGateway.Provider.Common.NetworkPackets
{
    /// <summary>
    /// Describes the Protocol methods partition.
    /// </summary>
    public enum MethodLocation
    {
        /// <summary>
        /// The method is used for the server connection protocol.
        /// </summary>
        ServerConnection,
        /// <summary>
        /// The method is used for the server detecting protocol.
        /// </summary>
        SeverCustomerDefinedConnection,
        /// <summary>
        /// The method is used for the LiveNowConnect system protocol.
        /// </summary>
        ClientMediaConnection,
        /// <summary>
        /// The method is used for the user defined media connection.
        /// </summary>
        ClientUserDefinedMediaConnection,
        /// <summary>
        /// The method is used for the media streaming protocol.
        /// </summary>
        ClientMediaStream
    }
}
