namespace Ozeki.MediaGateway.Data
{
    /// <summary>
    /// Describes the audio and video codecs.
    /// </summary>
    public enum CodecType
    {
        /// <summary>
        /// PCM format.
        /// </summary>
        PCM,
        /// <summary>
        /// Speex 8000Hz, 16 bit, mono format.
        /// </summary>
        Speex8000,
        /// <summary>
        /// h264 video format.
        /// </summary>
        H264,
        /// <summary>
        /// Jpeg image format.
        /// </summary>
        Jpeg,
        /// <summary>
        /// G711 U-law, 8000Hz, 8 bit, mono format.
        /// </summary>
        G711Ulaw,        
        /// <summary>
        /// GSM LPC 6.10 9600 8000Hz format.
        /// </summary>
        Gsm
    }
}
