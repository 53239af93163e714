/*
 * Driver kinds for DriverCreate and DriverGetInstalled, serialized by member name.
 */
namespace CyvaRix.Config.Driver
{
    public enum DriverTypes
    {
        Eaif, Egg, HttpClient, ValrezaWs, Mm7, O2M2M, Pannon, Smtp, SonofonDenmark, TdcCps,
        MelriVia, Vip, Voip, Cimd2, GsmModem, HttpServer, Loopback, Smpp, Ucp
    }
}
