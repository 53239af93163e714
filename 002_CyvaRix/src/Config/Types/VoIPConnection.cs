namespace CyvaRix.Config.Types
{
    /// <summary>
    /// VoIP transport choices.
    /// </summary>
    public enum VoIPConnection
    {
        Udp, Tcp
    }
}
