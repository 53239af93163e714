namespace Ozeki.MediaGateway.Data
{
    /// <summary>
    /// Describes one of the media types audio or video.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Describes audio type data.
        /// </summary>
        Audio,
        /// <summary>
        /// Describes video type data.
        /// </summary>
        Video
    }
}
