// Stand-in for Prism.Forms: called on a new page's view model (and page) with the navigation
// parameters, before the page is shown.
using System.Threading.Tasks;

namespace Prism.Navigation
{
    public interface IInitialize
    {
        void Initialize(INavigationParameters parameters);
    }

    public interface IInitializeAsync
    {
        Task InitializeAsync(INavigationParameters parameters);
    }
}
