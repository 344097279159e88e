/*
 * For a page id, answers whether navigating to a page that needs internet can go ahead.
 */
namespace ValmeRia.Factories
{
    public interface IInternetVerificationFactory
    {
        bool CanNavigateToPageThatRequiresInternet(PageIds.CommonPageIds id);
    }
}
