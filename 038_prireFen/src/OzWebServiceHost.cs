/*
 * Hosts the inbound notification SOAP service with WCF. SetBaseaddress splits the receive URL into
 * a base address and an endpoint name, Start opens a ServiceHost for ParlayXImplReceiveSms on that
 * address, and Stop closes it. SetBaseaddress must run before Start, because Start uses both
 * values.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.ServiceModel.Channels;

namespace prireFen
{
    class OzWebServiceHost : Object
    {
        private Uri baseAddress = null;
        ServiceHost host = null;
        private bool running;
        private Type intf;
        private Type impl;
        public OzError MyError;
        private String endpointname;

        public void SetBaseaddress(String url)
        {
            // Everything up to and including the last slash becomes the base address, and the rest
            // becomes the endpoint name. With no slash, i is -1, the base is empty and new Uri
            // throws UriFormatException.
            int i = url.LastIndexOf("/");
            String basename = url.Substring(0, i + 1);
            endpointname = url.Substring(i + 1);
            baseAddress = new Uri(basename); 
        }

        public void Start()
        {
            try
            {
                impl = typeof(ParlayXImplReceiveSms);
                intf = typeof(SmsNotificationBinding);

                HostWithServiceHost(baseAddress);
                running = true;
            }
            catch (Exception e)
            {
                // A failed open is aborted and reported rather than rethrown, and running stays
                // false, so Stop does nothing afterwards.
                running = false;
                if (host != null)
                {
                    host.Abort();
                }
                MyError.Report(OzError.ERROR_VIP_NOTIFICATIONSERVER_CANNOTSTART, "MSG", e.Message);
            }
        }

        void HostWithServiceHost(Uri shBaseAddress)
        {
            host = new ServiceHost(impl, shBaseAddress);
            BasicHttpBinding wsHttp = new BasicHttpBinding();
            // The endpoint address is relative and resolves against the base address; metadata is
            // also served over HTTP GET.
            host.AddServiceEndpoint(intf, wsHttp, endpointname);
            ServiceMetadataBehavior smb = new ServiceMetadataBehavior();
            smb.HttpGetEnabled = true;
            host.Description.Behaviors.Add(smb);
            host.Open();
        }

        public void Stop()
        {
            //deinit and stop the web server    
            try
            {
                if (running && host != null)
                {
                    host.Close();
                }
            }
            catch (Exception)
            {
            }

        }
    }

}
