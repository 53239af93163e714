/*
 * Hosts the notification SOAP service with WCF at an address taken from a configured URL.
 * SetBaseaddress must run before Start, because it fills in the base address and endpoint name
 * that Start uses. MyError must be set so that both methods can report problems.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace obdeTix
{
    public class OzWebServiceHost
    {
        Uri baseAddress;
        ServiceHost host;
        private bool running;
        private Type intf;
        private Type impl;
        public OzError MyError;

        private string endpointname;

        public void SetBaseaddress(string url)
        {
            // A URL that does not end in asmx is reported, then replaced by a fixed default on
            // port 8080.
            if (!url.EndsWith("asmx"))
            {
                MyError.Report(OzError.ERROR_VIP_INVALIDURLEND, "URL", url);
                url = "http://0.0.0.0:8080/NotificationService.asmx";
                
            }
            // Splits at the last slash: a URL ending in /svc/Notify.asmx gives a base address
            // ending in /svc/ and the endpoint name Notify.asmx.
            int p1 = url.LastIndexOf("/");
            string a = url.Substring(0, p1 + 1);
            endpointname = url.Substring(p1 + 1);
            baseAddress = new Uri(a);
        }

        public void Start()
        {
            try
            {
                impl = typeof(obdeTix.NotificationService);
                intf = typeof(obdeTix.NotificationServiceSoap);
                HostWithServiceHost(baseAddress);
                running = true;
            }
            catch (Exception e)
            {
                running = false;
                // A host that was created before the failure is aborted rather than left half
                // open.
                if (host != null)
                    host.Abort();
                MyError.Report(OzError.ERROR_VIP_NOTIFICATIONSERVER_CANNOTSTART, "MSG", e.Message);
            }
        }


        private void HostWithServiceHost(Uri shBaseAddress)
        {
            host = new ServiceHost(impl, shBaseAddress);

            BasicHttpBinding b = new BasicHttpBinding();
            // The endpoint uses the basic HTTP binding at the endpoint name relative to the base
            // address, and metadata is also served over HTTP GET.
            host.AddServiceEndpoint(intf, b, endpointname);
            ServiceMetadataBehavior smb = new ServiceMetadataBehavior();
            smb.HttpGetEnabled = true;
            host.Description.Behaviors.Add(smb);
            host.Open();
        }

        public void Stop()
        {
           try
           {
                if ( running & host != null)
                    host.Close();
           }
           catch (Exception)
           {
           }
        }
    }
}
