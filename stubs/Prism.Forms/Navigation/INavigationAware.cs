// Stand-in for Prism.Forms: called once a navigation has shown its pages, on the view model (and
// page) left and on each page shown.
namespace Prism.Navigation
{
    public interface INavigatedAware
    {
        void OnNavigatedFrom(INavigationParameters parameters);

        void OnNavigatedTo(INavigationParameters parameters);
    }

    public interface INavigationAware : INavigatedAware
    {
    }
}
