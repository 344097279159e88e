/*
 * Shows one tutorial and opens its document link in the system browser. OnNavigatedTo fills the
 * text, link and title from navigation parameters and always resolves the same icon. The view
 * command then relies on Url having been set there. It checks connectivity first; when offline, or
 * when anything throws, the user gets an alert instead of the browser.
 */
using System;
using ValmeRia.Localization.Resx;
using ValmeRia.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;

namespace ValmeRia.ViewModels.Resources.Tutorials
{
    public class TutorialContentPageViewModel : ViewModelBase, INavigationAware
    {
        private readonly IResourceService resourceService;
        private readonly IConnectivityService connectivityService;
        private readonly IPageDialogService dialogService;

        private string content;
        private string url;
        private string icon;
        private string name;

        public TutorialContentPageViewModel(
            IResourceService resource,
            IConnectivityService internet,
            IPageDialogService dialog)
        {
            this.resourceService = resource;
            this.connectivityService = internet;
            this.dialogService = dialog;
            this.Title = AppResources.TutorialPageTitle;

            this.ViewTutorialCommand = new DelegateCommand(this.OnViewTutorialCommand);
        }

        public DelegateCommand ViewTutorialCommand { get; }

        public string Content
        {
            get => content;
            set => SetProperty(ref content, value);
        }

        public string Url
        {
            get => url;
            set => SetProperty(ref url, value);
        }

        public string TutorialName
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public string IconSource
        {
            get => icon;
            set => SetProperty(ref icon, value);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        { }

        /// <summary>
        /// An absent key leaves the previous value in place; a present value that is not a string
        /// makes the cast throw.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("content"))
            {
                this.Content = (string)parameters["content"];
            }

            if (parameters.ContainsKey("PDFDocument"))
            {
                this.Url = (string)parameters["PDFDocument"];
            }

            if (parameters.ContainsKey("title"))
            {
                this.TutorialName = (string)parameters["title"];
            }

            this.IconSource = this.resourceService.ResolveImage("icondorriria.png");
        }

        /// <summary>
        /// Being async void, any exception not caught here cannot reach the caller. A null or
        /// relative Url makes new Uri throw, which lands in the catch below and is shown as an
        /// alert.
        /// </summary>
        private async void OnViewTutorialCommand()
        {
            try
            {
                if (this.connectivityService.IsConnected())
                {
                    await Browser.OpenAsync(new Uri(this.Url), BrowserLaunchMode.SystemPreferred);
                }
                else
                {
                    await this.dialogService.DisplayAlertAsync(AppResources.AlertTitleInformation, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                }
            }
            catch (Exception ex)
            {
                await this.dialogService.DisplayAlertAsync(AppResources.AlertExceptionError, ex.Message, AppResources.AlertOkButtonText);
            }
        }
    }
}
