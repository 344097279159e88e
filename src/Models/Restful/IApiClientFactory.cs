/*
 * Creates an IApiClient through its one CreateClient method.
 */
namespace ValmeRia.Models.Restful
{
    public interface IApiClientFactory
    {
        IApiClient CreateClient();
    }
}
