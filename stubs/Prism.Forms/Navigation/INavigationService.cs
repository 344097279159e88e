// Stand-in for Prism.Forms: navigation by path. A leading "/" rebuilds Application.MainPage; any
// other path goes on from the page the service is bound to. Failures never throw: they come back
// as a result with Success false and the exception.
using System;
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface INavigationService
    {
        Task<INavigationResult> NavigateAsync(string name);

        Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters);

        Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters);

        Task<INavigationResult> GoBackAsync();
    }
}
