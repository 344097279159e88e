/*
 * Wraps HTTP calls. Each public method creates a client from the injected factory, sends one
 * request and, only on a 200 status, returns the body as text or deserialized from JSON. Any other
 * status returns default without reporting anything. An exception is logged to App Center Crashes
 * with the service and method name, and an ExceptionOccurredEvent carrying the connection-failed
 * text is published; the forum view models show that text as an alert. Callers therefore see null
 * both for failures and for non-OK answers.
 */
using Microsoft.AppCenter.Crashes;
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.Restful;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ValmeRia.Services
{
    public class RestService : IRestService
    {
        private readonly IEventAggregator eventAggregator;

        public RestService(IEventAggregator aggregator, IApiClientFactory clientFactory)
        {
            ClientFactory = clientFactory;
            eventAggregator = aggregator;
        }

        protected IApiClientFactory ClientFactory { get; }

        public async Task<T> GetAsync<T>(
            string endpoint,
            IEnumerable<KeyValuePair<string, string>> parameters = null)
        {
            try
            {
                var client = ClientFactory.CreateClient();

                // Query parameters are appended here; with null parameters the endpoint is used
                // unchanged.
                var address = await FormAddressWithQueryParamsAsync(endpoint, parameters);

                // After this await the method may continue off the UI thread, and the event in the
                // catch is published from whatever thread it is then on.
                var response = await client.GetAsync(address).ConfigureAwait(false);

                // Only exactly 200 counts as success; 201 or 204 fall through to return default.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var content = await response.Content.ReadAsStringAsync();

                    return JsonConvert.DeserializeObject<T>(content);
                }
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string> { { "Services", nameof(RestService) }, { "Function", nameof(GetAsync) } };
                Crashes.TrackError(e, properties);

                eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(AppResources.AlertConnectionFailedMessage);
            }

            return default;
        }

        public async Task<T> PostAsync<T>(string endpoint, HttpContent content)
        {
            try
            {
                // Unlike GetAsync, no query string is built; the endpoint is sent as given.
                var response = await ClientFactory.CreateClient().PostAsync(endpoint, content).ConfigureAwait(false);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var output = await response.Content.ReadAsStringAsync();

                    return JsonConvert.DeserializeObject<T>(output);
                }
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string> { { "Services", nameof(RestService) }, { "Function", nameof(PostAsync) } };
                Crashes.TrackError(e, properties);
                eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(AppResources.AlertConnectionFailedMessage);
            }

            return default;
        }

        public async Task<string> DownloadStringAsync(string uri)
        {
            try
            {
                var response = await ClientFactory.CreateClient().GetAsync(uri).ConfigureAwait(false);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (Exception e)
            {
                var properties = new Dictionary<string, string> { { "Services", nameof(RestService) }, { "Function", nameof(DownloadStringAsync) } };
                Crashes.TrackError(e, properties);
                eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(AppResources.AlertConnectionFailedMessage);
            }
            // Null, not an empty string, signals both an exception and a non-OK status.
            return null;
        }

        private static async Task<string> FormAddressWithQueryParamsAsync(string endpointAddress, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            var qParams = string.Empty;
            if (parameters is not null)
            {
                // FormUrlEncodedContent percent-encodes keys and values, so the pairs ('q', 'a b')
                // and ('page', '2') give '?q=a+b&page=2'. An empty but non-null sequence gives a
                // bare '?'.
                qParams = "?" + await new FormUrlEncodedContent(parameters).ReadAsStringAsync();
            }
            return endpointAddress + qParams;
        }

        /// <summary>
        /// Picks the alert text for a status code: both timeouts share one message, 401 and 404
        /// each have their own, and anything else keeps the connection-failed text.
        /// </summary>
        private static string FormErrorCodeMessage(HttpStatusCode errorCode)
        {
            var message = AppResources.AlertConnectionFailedMessage;
            switch (errorCode)
            {
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.GatewayTimeout:
                    message = AppResources.AlertRequestTimeOutMessage;
                    break;
                case HttpStatusCode.Unauthorized:
                    message = AppResources.AlertUnAuthorizedMessage;
                    break;
                case HttpStatusCode.NotFound:
                    message = AppResources.AlertMissingContent;
                    break;
            }


            return message;
        }
    }
}
