/*
 * Turns the reseller record returned by the MyReseller service into display-ready information,
 * using localized placeholder text wherever the record leaves a field blank. GetMyResellerAsync
 * supplies the fixed endpoint, and GetResellerAsync fetches the record with the caller's token,
 * fills the contact fields and picks one address to show. When the service yields no record, as it
 * does after a failed or unauthorized request, the result is null.
 */
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.MyReseller;
using ValmeRia.Models.iCentral.MyReseller.DataTransferObjects;
using ValmeRia.Models.iCentral.oAuth;
using DataTransfer = ValmeRia.Models.iCentral.MyReseller.DataTransferObjects;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ValmeRia.Services.iCentral.MyReseller
{
    /// <summary>
    ///   Provides a class that represents the MyReseller service API end point.
    /// </summary>
    /// <seealso cref="ValmeRia.Services.iCentral.MyReseller.IMyResellerManager" />
    /// <inheritdoc cref="ValmeRia.Services.iCentral.MyReseller.IMyResellerManager" />
    public class MyResellerManager : IMyResellerManager
    {
        #region Fields.

        private readonly IMyResellerService myresellerService;

        #endregion

        #region Constructors.
        /// <summary>
        ///   Initializes a new instance of the <see cref="MyResellerManager" /> class.
        /// </summary>
        /// <param name="service">The service.</param>
        public MyResellerManager(IMyResellerService service) => this.myresellerService = service;
        #endregion

        #region Supporting Methods.
        /// <summary>
        ///   Gets all mReseller asynchronous.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="uri">The URI.</param>
        /// <returns>A task with the MyReseller information.</returns>
        private async Task<MyResellerInformation> GetResellerAsync(string token, Uri uri)
        {
            // MyResellerService.GetAsync returns default after publishing an event on any
            // non-success status or exception, so null here means the failure has already been
            // reported.
            var dto = await this.myresellerService.GetAsync<DataTransfer.MyReseller>(token, uri);

            if (dto is null)
                return (null);

            // Blank or whitespace values become placeholders, except Name, which is copied as
            // received. The address starts as the missing-address placeholder with empty parts, so
            // a record without addresses still renders.
            var result = new MyResellerInformation
            {
                Name = dto.Reseller,
                EmailAddress = string.IsNullOrWhiteSpace(dto.WebEmail) ? AppResources.MyResellerPageMissingEmailAddress : dto.WebEmail,
                PhoneNumber = string.IsNullOrWhiteSpace(dto.ResellerContactPhone) ? AppResources.MyResellerPageMissingPhoneNumber : dto.ResellerContactPhone,
                WebUrl = string.IsNullOrWhiteSpace(dto.WebUrl) ? AppResources.MyResellerPageMissingWebUrl : dto.WebUrl,
                LeadContactName = string.IsNullOrWhiteSpace(dto.ResellerContactName) ? AppResources.MyResellerPageMissingContact : dto.ResellerContactName,
                AddressPart1 = AppResources.MyResellerPageMissingAddress,
                AddressPart2 = string.Empty,
                AddressPart3 = string.Empty,
                AddressPart4 = string.Empty,
                AddressPart5 = string.Empty
            };

            // A null or empty address list skips selection and keeps the defaults above.
            if (dto.ResellerAddresses?.Any() ?? false)
            {
                // Prefers the entry whose description, trimmed and compared ignoring case, equals
                // the main-address constant, so surrounding spaces or different casing still
                // match. When none matches, the first non-null entry is used, whatever its
                // description says.
                var address = dto.ResellerAddresses?.FirstOrDefault(a => (a != null) && (string.Compare(a.Description?.Trim(), ConstStrings.MyResellerStrings.MainAddress, StringComparison.OrdinalIgnoreCase) == 0)) ?? dto.ResellerAddresses?.FirstOrDefault(a => a != null);

                // If every entry is null, the placeholders remain.
                if (address is not null)
                {
                    result.AddressPart1 = string.IsNullOrWhiteSpace(address.Part1) ? AppResources.MyResellerPageMissingAddress : address.Part1;
                    result.AddressPart2 = string.IsNullOrWhiteSpace(address.Part2) ? string.Empty : address.Part2;
                    result.AddressPart3 = string.IsNullOrWhiteSpace(address.Part3) ? string.Empty : address.Part3;
                    result.AddressPart4 = string.IsNullOrWhiteSpace(address.Part4) ? string.Empty : address.Part4;
                    // The last line is always built from the format resource, even when city,
                    // state, zip and country are all null or blank.
                    result.AddressPart5 = string.Format(AppResources.MyResellerPageAddressFormat, address.City, address.State, address.Zip, address.Country);
                }
            }

            return (result);
        }
        #endregion
        #region IMyResellerManager Methods.
        /// <summary>
        ///   Gets my reseller asynchronous.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>A task with the MyReseller information.</returns>
        /// <seealso cref="ValmeRia.Services.iCentral.MyReseller.IMyResellerManager.GetMyResellerAsync"/>
        public async Task<MyResellerInformation> GetMyResellerAsync(string token)
        {
            // The path is relative, so it is resolved against the base address of the API client
            // that MyResellerService creates for each request.
            var uri = new Uri("api/dorriria/user-info", UriKind.Relative);

            return (await this.GetResellerAsync(token, uri));
        }
        #endregion
    }
}
