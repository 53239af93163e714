namespace CyvaRix.Config.Types
{
    /// <summary>
    /// How USSD requests are sent to the modem.
    /// </summary>
    public enum UssdMethod
    {
        Text, Pdu
    }
}
