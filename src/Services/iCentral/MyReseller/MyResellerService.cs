using ValmeRia.Events;
using ValmeRia.Models.iCentral.MyReseller;
using ValmeRia.Models.Restful;
using Microsoft.AppCenter.Crashes;
using ValmeRia.Localization.Resx;
using Newtonsoft.Json;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace ValmeRia.Services.iCentral.MyReseller
{
    /// <summary>
    ///   Provides a class to represent a MyReseller service.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.iCentral.MyReseller.IMyResellerService" />
    /// <inheritdoc cref="ValmeRia.Services.iCentral.MyReseller.IMyResellerService" />
    public class MyResellerService : IMyResellerService
    {
        #region Fields.
        private readonly IEventAggregator eventAggregator;
        #endregion

        #region Constructors.
        /// <summary>
        ///   Initializes a new instance of the <see cref="MyResellerService" /> class.
        /// </summary>
        /// <param name="aggregator">The aggregator.</param>
        public MyResellerService(IEventAggregator aggregator) => this.eventAggregator = aggregator;
        #endregion

        #region Supporting Methods.
        /// <summary>
        ///   Gets asynchronously.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="uri">The URI.</param>
        /// <returns>A task with the generics response.</returns>
        /// <exception cref="System.UriFormatException"> The URI string contains a relative URI and <see cref="P:System.Net.Http.HttpClient.BaseAddress" /> is <see langword="null" /></exception>
        /// <exception cref="System.ArgumentNullException">request</exception>
        /// <exception cref="System.Net.Http.HttpRequestException">The request failed due to an underlying issue such as network connectivity, DNS failure, server certificate validation or timeout.</exception>
        private async Task<HttpResponseMessage> GetAsync(string token, Uri uri)
        {
            // A new client, carrying this call's token, is built for every request.
            var client = new MyResellerApiClient(token, new Models.iCentral.oAuth.DorririaApiAddressProvider());

            return (await client.GetAsync(uri).ConfigureAwait(false));
        }
        #endregion

        #region IMyResellerService Methods.
        /// <summary>
        ///   Gets the asynchronous.
        /// </summary>
        /// <typeparam name="T">The type of response.</typeparam>
        /// <param name="token">The token.</param>
        /// <param name="uri">The URI.</param>
        /// <returns>A task with the generics response.</returns>
        /// <seealso cref="ValmeRia.Services.iCentral.MyReseller.IMyResellerService.GetAsync{T}(string, Uri)" />
        public async Task<T> GetAsync<T>(string token, Uri uri)
        {
            // These properties are built before the try so that both catch blocks can attach them
            // to the tracked error.
            var properties = new Dictionary<string, string> { { "Service", nameof(MyResellerService) }, { "Function", "GetAsync<T>" } };

            try
            {
                var response = await this.GetAsync(token, uri);

                // No failure escapes this method: every failure publishes an event and returns
                // default, which is null for reference types.
                if (!response.IsSuccessStatusCode)
                {
                    var message = AppResources.AlertConnectionFailedMessage;

                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.RequestTimeout:
                        case HttpStatusCode.GatewayTimeout:
                            message = AppResources.AlertRequestTimeOutMessage;
                            break;

                        // A 401 publishes only UnAuthorizedEvent, with no error message. This lets
                        // subscribers handle sign-in, apart from the connection alerts.
                        case HttpStatusCode.Unauthorized:
                            this.eventAggregator.GetEvent<UnAuthorizedEvent>().Publish();
                            return (default);
                    }

                    // Statuses other than 401, 408 and 504 use the generic connection-failed
                    // message.
                    this.eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(message);
                    return (default);
                }

                // An empty or unmatched body may deserialize to null, or to an object with unset
                // fields, rather than throwing.
                return (JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync()));
            }
            catch (WebException ex)
            {
                var message = AppResources.AlertUnknownConnectionErrorMessage;

                switch (ex.Status)
                {
                    case WebExceptionStatus.ConnectFailure:
                        message = AppResources.AlertConnectionFailedMessage;
                        break;

                    case WebExceptionStatus.RequestCanceled:
                        message = AppResources.AlertRequestCancelledMessage;
                        break;
                }

                // WebException is tracked and mapped to a friendlier message. Statuses not listed
                // get the unknown-error text.
                Crashes.TrackError(ex, properties);
                this.eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(message);
                return (default);
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex, properties);
                // Other exceptions show their raw message to the user, not a localized one.
                this.eventAggregator.GetEvent<ExceptionOccurredEvent>().Publish(ex.Message);
                return (default);
            }
        }
        #endregion
    }
}
