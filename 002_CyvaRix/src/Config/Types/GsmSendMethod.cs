/*
 * Send methods named after AT commands +CMGS and +CMGC; Cmgs defaults.
 */
namespace CyvaRix.Config.Types
{
    public enum GsmSendMethod
    {
        Cmgs, Cmgc
    }
}
