using System.Threading.Tasks;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using Prism.Commands;
using Prism.Navigation;

namespace ValmeRia.ViewModels.Settings
{
    /// <summary>
    /// Settings page that shows sign-in state and toggles between logging in and logging out.
    /// </summary>
    public class SettingsPageViewModel : ViewModelBase, INavigationAware, IInitializeAsync
    {
        private readonly INavigationService navigationService;
        private readonly IDorririaAuthentication authentication;
        private readonly ICrossSettingsManager crossSettingsManager;

        public SettingsPageViewModel(INavigationService navigationService, IDorririaAuthentication authentication, ICrossSettingsManager crossSettings)
        {
            this.navigationService = navigationService;
            this.authentication = authentication;
            this.crossSettingsManager = crossSettings;

            this.Title = AppResources.MenuSetting;
            this.LoginTappedCommand = new DelegateCommand(this.OnLoginTappedCommand);
        }

        /// <summary>
        /// Gets the command that is executed when the login button is clicked.
        /// </summary>
        public DelegateCommand LoginTappedCommand { get; private set; }

        /// <summary>
        /// Gets the login label text.
        /// </summary>
        public string LoginLabelText
        {
            // Shown as logged in only when a token exists and has not expired.
            get => this.IsLoggedIn
                       ? string.Format(AppResources.SettingsPageDorririaLogoutLabelText, this.crossSettingsManager.UserName)
                       : AppResources.SettingsPageDorririaLoginLabelText;
        }

        /// <summary>
        /// Gets the login button text.
        /// </summary>
        public string LoginButtonText
        {
            get => this.IsLoggedIn
                       ? AppResources.SettingsPageLogoutButtonText
                       : AppResources.SettingsPageLoginButtonText;
        }

        /// <summary>
        /// Gets a value indicating whether user is logged in.
        /// </summary>
        protected bool IsLoggedIn => this.authentication.HasToken() && !this.authentication.IsExpired();

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        /// <param name="parameters">Parameters of the view model.</param>
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // when the stored token is expired, renew it so the page shows the logged in state
            if (this.authentication.HasToken() && this.authentication.IsExpired())
            {
                // Runs before OnNavigatedTo, so the labels raised there already reflect the
                // renewed token.
                await this.authentication.GetToken();
            }
        }

        /// <summary>
        /// Method that is executed when navigating away from the page.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
        }

        /// <summary>
        /// Method that is executed when navigated to the page.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // update the page label and button text
            this.RaisePropertyChanged(nameof(this.LoginLabelText));
            // The label and button texts are computed properties, so they must be raised by hand
            // whenever the token state may have changed.
            this.RaisePropertyChanged(nameof(this.LoginButtonText));
        }

        /// <summary>
        /// Method that is executed when the login button is tapped.
        /// </summary>
        private async void OnLoginTappedCommand()
        {
            if (this.IsLoggedIn)
            {
                // Clearing the token makes IsLoggedIn false, so the raised texts switch to the
                // login wording.
                this.authentication.ClearTokenInfo();

                // update the page label and button text
                this.RaisePropertyChanged(nameof(this.LoginLabelText));
                this.RaisePropertyChanged(nameof(this.LoginButtonText));
            }
            else
            {
                // create the login navigation parameter for the remaining pages
                var parameters = new NavigationParameters { { "AuthPageTarget", "SettingsPage" } };

                // The "AuthPageTarget" parameter tells the login page to return to Settings after
                // signing in.
                await this.navigationService.NavigateAsync("LogIntoDorririaPage", parameters);
            }
        }
    }
}
