/*
 * Sends GET and POST requests through one HttpClient per instance, which is built at the first
 * request. String URIs become Uri objects. Each request then goes through Resolve just before it
 * is sent, and SendAsync turns transport failures into WebException.
 */
namespace ValmeRia.Models.Restful
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using ValmeRia.Logging;

    /// <summary>
    /// Sends requests to the provider's base address. When the environment variable
    /// VALMERIA_SERVER_URL is set, every request keeps its path and query but goes to that
    /// scheme, host and port instead. A request that gets no answer throws a WebException, with
    /// ConnectFailure or, when it was cancelled or timed out, RequestCanceled.
    /// </summary>
    public class GenericApiClient : IApiClient
    {
        private const string ServerUrlSetting = "VALMERIA_SERVER_URL";

        private readonly IBaseAddressProvider addressProvider;
        private readonly ILogger logger;
        /// <summary>
        /// Stays null until the first request. After that it holds the HttpClient that every call
        /// from this instance reuses.
        /// </summary>
        private HttpClientConnection connection;

        public GenericApiClient(IBaseAddressProvider addressProvider)
            : this(addressProvider, null)
        {
        }

        public GenericApiClient(IBaseAddressProvider addressProvider, ILogger logger)
        {
            this.addressProvider = addressProvider;
            // A missing logger is replaced by a NullLogger, so LogMessage never has to check for
            // null.
            this.logger = logger ?? new NullLogger();
        }

        /// <summary>
        /// Built at the first request, so subclasses configure it after their constructors ran.
        /// </summary>
        private HttpClient Client
        {
            get
            {
                if (connection == null)
                {
                    connection = new HttpClientConnection();
                    // ConfigureClient runs once on the new connection, before any request uses it.
                    // AccessTokenApiClient adds its Bearer header here.
                    ConfigureClient(connection);
                }

                return connection.Client;
            }
        }

        public Task<HttpResponseMessage> GetAsync(string requestUri) => GetAsync(ToUri(requestUri));

        /// <summary>
        /// Resolve runs inside the lambda, so the environment variable is read on every send, not
        /// just once.
        /// </summary>
        public Task<HttpResponseMessage> GetAsync(Uri requestUri) => SendAsync(() => Client.GetAsync(Resolve(requestUri)));

        public Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content) => PostAsync(ToUri(requestUri), content);

        public Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content) => SendAsync(() => Client.PostAsync(Resolve(requestUri), content));

        protected virtual void ConfigureClient(IHttpClient client)
        {
            LogMessage("Configuring client for " + addressProvider.BaseAddress);
        }

        protected void LogMessage(string message)
        {
            logger.LogMessage(message);
        }

        private static async Task<HttpResponseMessage> SendAsync(Func<Task<HttpResponseMessage>> send)
        {
            try
            {
                return await send().ConfigureAwait(false);
            }
            catch (HttpRequestException ex)
            {
                // Failures such as DNS errors or refused connections become ConnectFailure, and
                // the original exception is kept as the inner exception.
                throw new WebException(ex.Message, ex, WebExceptionStatus.ConnectFailure, null);
            }
            catch (TaskCanceledException ex)
            {
                // HttpClient reports timeouts as TaskCanceledException, so timeouts also end up
                // here as RequestCanceled.
                throw new WebException(ex.Message, ex, WebExceptionStatus.RequestCanceled, null);
            }
        }

        private static Uri ToUri(string requestUri)
        {
            return Uri.TryCreate(requestUri, UriKind.Absolute, out var absolute) && !absolute.IsFile
                ? absolute
                : new Uri(requestUri, UriKind.Relative);
        }

        private Uri Resolve(Uri requestUri)
        {
            // Standard joining rules apply: base ".../v1/" with "items" gives ".../v1/items", but
            // base ".../v1" without the slash gives ".../items".
            var address = requestUri.IsAbsoluteUri ? requestUri : new Uri(new Uri(addressProvider.BaseAddress), requestUri);
            var server = Environment.GetEnvironmentVariable(ServerUrlSetting);

            if (string.IsNullOrEmpty(server))
            {
                return address;
            }

            var target = new Uri(server);
            // Only scheme, host and port come from the variable; path and query stay as resolved.
            // new Uri throws if the variable is not an absolute URI.
            return new UriBuilder(address) { Scheme = target.Scheme, Host = target.Host, Port = target.Port }.Uri;
        }

        private class HttpClientConnection : IHttpClient
        {
            public HttpClient Client { get; } = new HttpClient();

            public void SetAuthorizationHeader(AuthenticationHeaderValue header)
            {
                // Sets the default Authorization header, which is then sent with every request
                // from this client.
                Client.DefaultRequestHeaders.Authorization = header;
            }
        }
    }
}
