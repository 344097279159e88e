/*
 * For a page id, answers whether that page requires login.
 */
namespace ValmeRia.Factories
{
    public interface ILoginVerificationFactory
    {
        bool PageAccessLoginRequired(PageIds.CommonPageIds id);
    }
}
