/*
 * Three delivery report choices; an unset field defaults to DeliveredToNetwork.
 */
namespace CyvaRix.Config.Types
{
    public enum DeliveryReportAction
    {
        DeliveredToNetwork, DeliveredToHandset, Both
    }
}
