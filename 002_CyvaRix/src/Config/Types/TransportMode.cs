namespace CyvaRix.Config.Types
{
    /// <summary>
    /// SMPP bind modes.
    /// </summary>
    public enum TransportMode
    {
        Transceiver, Transmitter, Receiver
    }
}
