/*
 * Performs authenticated GET requests for the forum and knowledge-base managers and turns every
 * failure into a default(T) result plus an event. GetAsync<T> sends through a new ForumApiClient
 * built from the token and deserialises a successful body with Json.NET. Otherwise it publishes
 * events on the Prism aggregator, and it also reports thrown exceptions to App Center Crashes.
 */
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.Forums;
using ValmeRia.Models.iCentral.oAuth;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;

namespace ValmeRia.Services.iCentral.Forum
{
    public class ForumService : IForumService
    {
        private readonly IEventAggregator eventAggregator;

        public ForumService(IEventAggregator aggregator)
        {
            eventAggregator = aggregator;
        }

        private async Task<HttpResponseMessage> GetAsync(string token, Uri uri)
        {
            // A new client is created for each request, carrying the token passed in.
            var apiClient = new ForumApiClient(token, new DorririaApiAddressProvider());
            return await apiClient.GetAsync(uri).ConfigureAwait(false);
        }

        public async Task<T> GetAsync<T>(string token, Uri uri)
        {
            // Tags sent with Crashes.TrackError; only thrown exceptions are reported, while
            // non-success status codes are not.
            var properties = new Dictionary<string, string>
            {
                { "Service", nameof(ForumService) },
                { "Function", "GetAsync<T>" },
            };

            try
            {
                // Overload resolution picks the private non-generic GetAsync here, so this does
                // not call the generic method recursively.
                var response = await GetAsync(token, uri);

                if (!response.IsSuccessStatusCode)
                {
                    var alert = AppResources.AlertConnectionFailedMessage;
                    // Example: a 504 publishes ExceptionOccurredEvent with the time-out text; a
                    // 401 or 400 publishes only its own event and returns at once; any other
                    // failure code, such as 500, keeps the connection-failed text.
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.RequestTimeout:
                        case HttpStatusCode.GatewayTimeout:
                            alert = AppResources.AlertRequestTimeOutMessage;
                            break;
                        case HttpStatusCode.Unauthorized:
                            eventAggregator.GetEvent<UnAuthorizedEvent>().Publish();
                            return default;
                        case HttpStatusCode.BadRequest:
                            eventAggregator.GetEvent<BadRequestEvent>().Publish();
                            return default;
                    }

                    eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(alert);
                    return default;
                }

                // Deserialisation errors land in the general catch below and are published with
                // the exception message.
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
            catch (WebException e)
            {
                var alert = AppResources.AlertUnknownConnectionErrorMessage;

                // Only connect failures and cancellations get their own text; every other
                // WebException status uses the unknown-error message.
                switch (e.Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                        alert = AppResources.AlertConnectionFailedMessage;
                        break;

                    case WebExceptionStatus.RequestCanceled:
                        alert = AppResources.AlertRequestCancelledMessage;
                        break;
                }

                Crashes.TrackError(e, properties);
                eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(alert);
                return default;
            }
            catch (Exception e)
            {
                Crashes.TrackError(e, properties);
                eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(e.Message);
                return default;
            }
        }
    }
}
