/*
 * Extends the generated receive-SMS client so that, when PreAuthenticate is set, each request
 * carries a Basic Authorization header built from its Basic credentials for the request URI.
 */
using System;
using System.Net;
using System.Text;

namespace elroDex.CPS.ReveiceSmsService
{
  public class ReceiveSmsSSLService : ReceiveSmsService
  {
    private UTF8Encoding UTF8Encoding = new UTF8Encoding();
    public ReceiveSmsSSLService(string ReceiveSmsUserIdHash) : base(ReceiveSmsUserIdHash) { }
    protected override WebRequest GetWebRequest(Uri uri)
    {
      WebRequest result = base.GetWebRequest(uri);
      if (result.PreAuthenticate)
      {

        NetworkCredential nc = result.Credentials.GetCredential(uri, "Basic");
       
        if (nc == null)
          throw new ApplicationException("No network credentials");

        // Example: user a and password b give a:b, whose UTF-8 bytes encode in base64 to YTpi, so
        // the header reads Basic YTpi.
        result.Headers["Authorization"] = "Basic " + Convert.ToBase64String(UTF8Encoding.GetBytes(nc.UserName + ":" + nc.Password));

        
      }
      return result;
    }
   

  }
}
