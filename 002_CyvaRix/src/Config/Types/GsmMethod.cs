/*
 * Three methods named after the AT commands +CMGL, +CMGR, +CMT.
 */
namespace CyvaRix.Config.Types
{
    public enum GsmMethod
    {
        Cmgl, Cmgr, Cmt
    }
}
