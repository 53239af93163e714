/*
 * Hardware handshake setting; an unset field defaults to RtsCts, not None.
 */
namespace CyvaRix.Config.Types
{
    public enum HwHandshake
    {
        RtsCts, None
    }
}
