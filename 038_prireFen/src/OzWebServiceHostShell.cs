/*
 * Declares a public OzWebServiceHost with the same members as the WCF-based host but with empty
 * bodies, so setting the address, starting and stopping have no effect.
 */
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;

using CyneTra;
namespace prireFen
{
    public class OzWebServiceHost
    {
        public OzError MyError;
        public OzWebServiceHost()
        {
        }

        public void SetBaseaddress(string addresses)
        {
            
        }

        public void Start()
        {
            
        }

        
        public void Stop()
        {
            
        }
    }
}
