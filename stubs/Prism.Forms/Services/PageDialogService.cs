// Stand-in for Prism.Forms: Page.DisplayAlert on the displayed page (through the modal stack,
// MasterDetailPage.Detail and NavigationPage.CurrentPage), else on Application.Current.MainPage.
using System;
using System.Threading.Tasks;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Services
{
    public class PageDialogService : IPageDialogService
    {
        public Task DisplayAlertAsync(string title, string message, string cancelButton)
        {
            return GetPage().DisplayAlert(title, message, cancelButton);
        }

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton)
        {
            return GetPage().DisplayAlert(title, message, acceptButton, cancelButton);
        }

        private static Page GetPage()
        {
            var mainPage = Application.Current?.MainPage
                ?? throw new InvalidOperationException("There is no page to show an alert on.");
            return PageNavigationService.GetDisplayedPage(mainPage) ?? mainPage;
        }
    }
}
