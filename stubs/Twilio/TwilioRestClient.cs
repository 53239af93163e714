// Stands in for the Twilio helper library 3.x (TwilioRestClient, Account, SMSMessage, RestException) that
// 016_torneLioTwilio calls; NuGet serves only Twilio 8.x, which lacks these members. The calls are handed on to
// the served package. The environment setting TWILIO_API_URL, when set, is the REST API's base URL in place of the
// Twilio host (e.g. http://127.0.0.1:PORT/ for the stand-in in stubs/TwilioServer).
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Twilio.Exceptions;
using Twilio.Http;
using Twilio.Rest.Api.V2010;
using Twilio.Rest.Api.V2010.Account;
using Twilio.Types;

namespace Twilio
{
    /// <summary>
    /// An error the REST API answered: its message and the link to its description.
    /// </summary>
    public class RestException
    {
        public string Message { get; set; }
        public string MoreInfo { get; set; }
    }

    public class Account
    {
        public string Status { get; set; }
        public RestException RestException { get; set; }
    }

    public class SMSMessage
    {
        public string Status { get; set; }
        public RestException RestException { get; set; }
    }

    /// <summary>
    /// Client of one account (sid and auth token). Errors are not thrown: they come back in the
    /// result's RestException.
    /// </summary>
    public class TwilioRestClient
    {
        public const string BaseUrlSetting = "TWILIO_API_URL";
        private readonly string accountSid;
        private readonly Clients.TwilioRestClient client;

        public TwilioRestClient(string accountSid, string authToken)
        {
            this.accountSid = accountSid;
            string baseUrl = Environment.GetEnvironmentVariable(BaseUrlSetting);
            System.Net.Http.HttpClient http = string.IsNullOrEmpty(baseUrl)
                ? new System.Net.Http.HttpClient()
                : new System.Net.Http.HttpClient(new BaseUrlHandler(new Uri(baseUrl.TrimEnd('/') + "/")));
            client = new Clients.TwilioRestClient(accountSid, authToken, accountSid, null, new SystemNetHttpClient(http), null);
        }

        public Account GetAccount()
        {
            try
            {
                return new Account { Status = AccountResource.Fetch(accountSid, client).Status.ToString() };
            }
            catch (Exception e)
            {
                return new Account { RestException = ToRestException(e) };
            }
        }

        public SMSMessage SendSmsMessage(string from, string to, string body)
        {
            try
            {
                MessageResource message = MessageResource.Create(new CreateMessageOptions(new PhoneNumber(to)) { From = new PhoneNumber(from), Body = body }, client);
                return new SMSMessage { Status = message.Status.ToString() };
            }
            catch (Exception e)
            {
                return new SMSMessage { RestException = ToRestException(e) };
            }
        }

        private static RestException ToRestException(Exception e)
        {
            ApiException api = e as ApiException;
            return new RestException { Message = e.Message, MoreInfo = api != null ? api.MoreInfo : "" };
        }

        /// <summary>
        /// Sends each request to the same path under the configured base URL.
        /// </summary>
        private class BaseUrlHandler : DelegatingHandler
        {
            private readonly Uri baseUrl;

            public BaseUrlHandler(Uri baseUrl) : base(new HttpClientHandler())
            {
                this.baseUrl = baseUrl;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                request.RequestUri = new Uri(baseUrl, request.RequestUri.PathAndQuery.TrimStart('/'));
                return base.SendAsync(request, cancellationToken);
            }
        }
    }
}
