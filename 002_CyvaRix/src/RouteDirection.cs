/*
 * Two route directions; an unset field defaults to Inbound.
 */
namespace CyvaRix
{
    public enum RouteDirection
    {
        Inbound, Outbund
    }
}
