namespace Ozeki.Media.Codec.Speex.Implementation
{
    /// <summary>
    /// Describes the bandwidth.
    /// </summary>
    enum BandMode:int
    {
        /// <summary>
        /// Describes narrow band (8kHz).
        /// </summary>
        Narrow = 0,
        /// <summary>
        /// Describes wide band (16kHz).
        /// </summary>
        Wide = 1,
        /// <summary>
        /// Describes UltraWide band (32kHz).
        /// </summary>
        UltraWide = 2
    }
}
