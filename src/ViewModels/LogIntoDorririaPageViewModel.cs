/*
 * Runs the sign-in page. The login command hands the entered username and password to the
 * authentication service and asks for a token. On success it navigates to the target recorded in
 * Initialize, or to the home page when there is none, and passes the kept parameters along.
 * Initialize must run before a login for the target and its parameters to be known. Busy is read
 * both by the command's enable check and by the handler, and the password is cleared after each
 * attempt.
 */
using System;
using System.Windows.Input;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;

namespace ValmeRia.ViewModels
{
    public class LogIntoDorririaPageViewModel : ViewModelBase, IInitialize
    {
        private readonly INavigationService navigationService;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService pageDialogService;
        private readonly IConnectivityService connectivityService;
        private string user;
        private string password;
        /// <summary>
        /// Parameters passed on to the page reached after login.
        /// </summary>
        private NavigationParameters navigationParams;
        private bool busy;
        private string image;
        private bool showFindAReseller;
        /// <summary>
        /// Page name from the AuthPageTarget key. When it is null or empty, the user goes to the
        /// home page after login.
        /// </summary>
        private string pageToNavigate;

        public LogIntoDorririaPageViewModel(INavigationService navigationService, IDorririaAuthentication dorriria, IPageDialogService dialogService, IResourceService resource, IConnectivityService connectivityService)
        {
            this.navigationService = navigationService;
            this.dorririaAuthentication = dorriria;
            this.pageDialogService = dialogService;
            this.connectivityService = connectivityService;

            Title = AppResources.MenuLogInToDorriria;
            ImageSource = resource.ResolveImage("icondorriria.png");
            Username = string.Empty;
            Password = string.Empty;
            ShowFindAReseller = false;

            // Enabled only when not busy and both fields hold non-whitespace text.
            // ObservesProperty re-evaluates this whenever any of the three properties changes. For
            // example, typing the first password character enables the button if a username is
            // already set.
            OnLoginButtonClickedCommand = new DelegateCommand(OnLogIn, () => !Busy && !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password))
                .ObservesProperty(() => Busy)
                .ObservesProperty(() => Username)
                .ObservesProperty(() => Password);

            OnFindResellerButtonClickedCommand = new DelegateCommand(OnFindAReseller);
        }

        public ICommand OnLoginButtonClickedCommand { get; set; }

        public ICommand OnFindResellerButtonClickedCommand { get; set; }

        public string Username
        {
            get => user;
            set => SetProperty(ref user, value);
        }

        public bool Busy
        {
            get => busy;
            set => SetProperty(ref busy, value);
        }

        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        public string ImageSource
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        public bool ShowFindAReseller
        {
            get => showFindAReseller;
            // Only Initialize sets this value.
            private set => SetProperty(ref showFindAReseller, value);
        }

        /// <summary>
        /// Keeps the target's own parameters when they are given, otherwise the incoming ones, so
        /// they are forwarded to whichever page follows the login.
        /// </summary>
        public void Initialize(INavigationParameters parameters)
        {
            Busy = false;
            navigationParams = parameters["AuthPageTargetParams"] as NavigationParameters ?? (NavigationParameters)parameters;

            if (parameters.ContainsKey("AuthPageTarget"))
            {
                pageToNavigate = parameters.GetValue<string>("AuthPageTarget");
                // A target containing MyResellerPage shows the find-a-reseller button, and any
                // other target hides it. Without the key, the value stays false from the
                // constructor.
                ShowFindAReseller = pageToNavigate.Contains("MyResellerPage");
            }
        }

        private async void OnLogIn()
        {
            // Drops a second call while a login is still running, on top of the command's enable
            // check.
            if (Busy)
            {
                return;
            }

            try
            {
                Analytics.TrackEvent("Dorriria Login clicked");

                Busy = true;

                var credentials = new UserCredentials
                {
                    User = Username,
                    Password = Password,
                };

                // GetToken takes no arguments, so the credentials are set on the service first.
                dorririaAuthentication.UpdateUserCredentials(credentials);

                await dorririaAuthentication.GetToken();

                // Success is judged by HasToken after the call, since GetToken returns no value
                // here.
                if (!dorririaAuthentication.HasToken())
                {
                    Busy = false;
                    await pageDialogService.DisplayAlertAsync(
                        AppResources.AlertTitleLogin,
                        AppResources.AlertMessageDorririaLoginFailed,
                        AppResources.AlertOkButtonText,
                        AppResources.AlertCancelButtonText);

                    dorririaAuthentication.ClearTokenInfo();

                    return;
                }

                // A path starting with / is absolute in Prism, so the stack is rebuilt from
                // MainPage. For example, the target MyResellerPage gives
                // /MainPage/NavigationPage/MyResellerPage.
                if (string.IsNullOrEmpty(pageToNavigate))
                {
                    await navigationService.NavigateAsync("/MainPage/NavigationPage/HomePage", navigationParams);
                }
                else
                {
                    await navigationService.NavigateAsync("/MainPage/NavigationPage/" + pageToNavigate, navigationParams);
                }
            }
            catch (Exception ex)
            {
                await pageDialogService.DisplayAlertAsync(AppResources.AlertTitleLogin, $"{AppResources.AlertExceptionError} : {ex.Message}", AppResources.AlertOkButtonText);
                dorririaAuthentication.ClearTokenInfo();
            }
            finally
            {
                // Runs on every outcome. Busy drops so the button can be enabled again, and only
                // the password is cleared, leaving the username in place.
                Busy = false;
                ClearUserCredentials();
            }
        }

        private void ClearUserCredentials() => Password = string.Empty;

        private async void OnFindAReseller()
        {
            // Without a connection the tap does nothing and shows no alert.
            if (connectivityService.IsConnected())
            {
                Analytics.TrackEvent("Find Reseller clicked");
                await Browser.OpenAsync(new Uri("https://www.vendor.example/en-us/Communities/Find-A-Reseller"));
            }
        }
    }
}
