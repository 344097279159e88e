/*
 * Decides whether a page may be opened given the device's current connectivity. Pages needing
 * login, plus a fixed set of content pages, count as needing internet, and only for those is the
 * connectivity service asked.
 */
using ValmeRia.Services;

namespace ValmeRia.Factories
{
    public class InternetVerificationFactory : IInternetVerificationFactory
    {
        private readonly IConnectivityService connectivityService;
        private readonly ILoginVerificationFactory loginVerificationFactory;

        public InternetVerificationFactory(IConnectivityService connectivity, ILoginVerificationFactory loginVerification)
        {
            connectivityService = connectivity;
            loginVerificationFactory = loginVerification;
        }

        /// <summary>
        /// Returns true when the page needs no internet or the device reports being connected.
        /// </summary>
        public bool CanNavigateToPageThatRequiresInternet(PageIds.CommonPageIds id)
        {
            var requiresInternet = loginVerificationFactory.PageAccessLoginRequired(id);

            switch (id)
            {
                case PageIds.CommonPageIds.NewsFeeds:
                case PageIds.CommonPageIds.Products:
                case PageIds.CommonPageIds.Tutorials:
                case PageIds.CommonPageIds.Videos:
                case PageIds.CommonPageIds.WhatsNew:
                case PageIds.CommonPageIds.QuickReferenceCard:
                    requiresInternet = true;
                    break;
            }

            // Short-circuits, so IsConnected is called only for pages that need internet.
            return !requiresInternet || connectivityService.IsConnected();
        }
    }
}
