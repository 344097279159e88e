/*
 * Shows the signed-in user's reseller contact details and lets the user open the web page, phone
 * dialer or mail client from them. InitializeAsync copies the access token from the authentication
 * service, then loads: it fetches the reseller record and reads the user type from the token's JWT
 * payload. The user type decides what is shown: the fetched record, a fixed label, or a not-found
 * message with a find-a-reseller button. While the page is shown, the view model listens for
 * ExceptionOccurredEvent and shows its message in an alert.
 */
namespace ValmeRia.ViewModels.ProductInformation
{
    using ValmeRia.Events;
    using ValmeRia.Localization.Resx;
    using ValmeRia.Models.iCentral.MyReseller;
    using ValmeRia.Models.iCentral.oAuth;
    using ValmeRia.Services;
    using ValmeRia.Services.iCentral.MyReseller;
    using Microsoft.AppCenter.Crashes;
    using Prism.Commands;
    using Prism.Events;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.IdentityModel.Tokens.Jwt;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Xamarin.Essentials;

    public class MyResellerPageViewModel : ViewModelBase, INavigationAware, IInitializeAsync
    {
        private readonly IMyResellerManager myResellerManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IConnectivityService connectivityService;
        private readonly IPageDialogService dialogService;
        private readonly IEventAggregator eventAggregator;
        private string accessToken;
        private MyResellerInformation myresellerInformation;
        private bool busy;
        private bool showButton;
        private Enums.UserType user;
        private bool showResellerInfo;

        public MyResellerPageViewModel(IMyResellerManager myreseller, IDorririaAuthentication dorriria, IConnectivityService connectivityService, IPageDialogService dialog, IEventAggregator aggregator)
        {
            this.myResellerManager = myreseller;
            this.dorririaAuthentication = dorriria;
            this.connectivityService = connectivityService;
            this.dialogService = dialog;
            this.eventAggregator = aggregator;
            this.Title = AppResources.MenuMyReseller;
            this.IsBusy = false;
            this.ShowButton = false;
            // Starts visible; only the Reseller and CncEmployee branches hide it, and the unknown
            // branch leaves it unchanged.
            this.ShowResellerInformation = true;
            this.WebUrlTappedCommand = new DelegateCommand(this.OnWebUrlTappedCommand);
            this.PhoneTappedCommand = new DelegateCommand(this.OnPhoneTappedCommand);
            this.EmailTappedCommand = new DelegateCommand(this.OnEmailTappedCommand);
            this.OnFindResellerButtonClickedCommand = new DelegateCommand(this.OnFindAReseller);
        }

        public DelegateCommand WebUrlTappedCommand { get; private set; }

        public DelegateCommand PhoneTappedCommand { get; private set; }

        public DelegateCommand EmailTappedCommand { get; private set; }

        public ICommand OnFindResellerButtonClickedCommand { get; set; }

        public bool ShowResellerInformation
        {
            get => this.showResellerInfo;
            set => this.SetProperty(ref this.showResellerInfo, value);
        }

        public bool ShowButton
        {
            get => this.showButton;
            set => this.SetProperty(ref this.showButton, value);
        }

        public MyResellerInformation MyResellerInformation
        {
            get => this.myresellerInformation;
            set => this.SetProperty(ref this.myresellerInformation, value);
        }

        public bool IsBusy
        {
            get => this.busy;
            set => this.SetProperty(ref this.busy, value);
        }

        public Enums.UserType UserType
        {
            get => this.user;
            set => this.SetProperty(ref this.user, value);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Assigned before loading because LoadMyResellerAsync passes this field to the manager
            // and also decodes it for the user type.
            this.accessToken = this.dorririaAuthentication.TokenInfo.Token;

            await this.LoadMyResellerAsync();
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Pairs with the subscription in OnNavigatedTo, so exceptions raised elsewhere while
            // this page is not shown trigger no alert here.
            this.eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(this.HandleLoadMyResellerAsyncException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            this.eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(this.HandleLoadMyResellerAsyncException);
        }

        /// <summary>
        /// Receives the event's string payload and shows it as the alert body.
        /// </summary>
        private async void HandleLoadMyResellerAsyncException(string e)
        {
            await this.dialogService.DisplayAlertAsync(
                AppResources.AlertExceptionTitle,
                e,
                AppResources.AlertOkButtonText);
        }

        private async Task LoadMyResellerAsync()
        {
            try
            {
                // The button stays hidden during the load, and only the unknown user type turns it
                // back on.
                this.IsBusy = true;
                this.ShowButton = false;

                // The record is fetched for every user type, but only the Customer branch shows
                // it; the other branches replace it with a label.
                var myresellerInfo = await this.myResellerManager.GetMyResellerAsync(this.accessToken);
                // Sets UserType as a side effect, and the switch below reads it.
                this.GetUserTypeFromAccessToken();

                switch (this.UserType)
                {
                    case Enums.UserType.Reseller:
                        this.MyResellerInformation = new MyResellerInformation() { Name = AppResources.UserReseller };
                        this.ShowResellerInformation = false;
                        break;
                    case Enums.UserType.Customer:
                        this.MyResellerInformation = myresellerInfo;
                        this.ShowResellerInformation = true;
                        break;
                    case Enums.UserType.CncEmployee:
                        this.MyResellerInformation = new MyResellerInformation() { Name = AppResources.UserCNCEmployee };
                        this.ShowResellerInformation = false;
                        break;
                    // Unknown, including any token that could not be decoded, shows the not-found
                    // message and the find-a-reseller button.
                    default:
                        this.MyResellerInformation = new MyResellerInformation() { Name = AppResources.AlertMessageNoResellerFound };
                        this.ShowButton = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure from the fetch or the property updates is reported to App Center,
                // with the class and method name as properties. The page keeps whatever was set
                // before the throw, and no alert is shown.
                var dict = new Dictionary<string, string>()
                {
                    { "MyResellerPageViewModel", "LoadMyResellerAsync" },
                };
                Crashes.TrackError(ex, dict);
            }
            finally
            {
                // Runs on success and failure alike, so the busy indicator is switched off after
                // every load.
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Parses the token without validating it and maps the lower-cased "user_type" claim, so
        /// "Customer" and "customer" both give Customer.
        /// </summary>
        private void GetUserTypeFromAccessToken()
        {
            try
            {
                var jwt = new JwtSecurityTokenHandler().ReadJwtToken(this.accessToken);
                // A missing claim throws KeyNotFoundException here, and a null value throws on
                // ToString; both land in the catch below.
                var clientType = jwt.Payload["user_type"].ToString().ToLower();

                switch (clientType)
                {
                    case "reseller":
                        this.UserType = Enums.UserType.Reseller;
                        break;
                    case "customer":
                        this.UserType = Enums.UserType.Customer;
                        break;
                    case "cnc":
                        this.UserType = Enums.UserType.CncEmployee;
                        break;
                    default:
                        this.UserType = Enums.UserType.Unknown;
                        break;
                }
            }
            catch
            {
                // A malformed token, a missing claim or a null claim value all fall back to
                // Unknown.
                this.UserType = Enums.UserType.Unknown;
            }
        }

        private async void OnWebUrlTappedCommand()
        {
            // Requires a connection and a non-empty URL; the null-conditional also covers a load
            // that left the information unset.
            if (this.connectivityService.IsConnected() && !string.IsNullOrEmpty(this.MyResellerInformation?.WebUrl))
            {
                var webUrl = this.MyResellerInformation.WebUrl;
                // A URL with no scheme gets https prepended, so a bare host name becomes an
                // absolute URI that the Uri constructor accepts.
                if (!this.MyResellerInformation.WebUrl.StartsWith("http://") && !this.MyResellerInformation.WebUrl.StartsWith("https://"))
                {
                    webUrl = "https://" + this.MyResellerInformation.WebUrl;
                }

                await Browser.OpenAsync(new Uri(webUrl), BrowserLaunchMode.SystemPreferred);
            }
        }

        private async void OnPhoneTappedCommand()
        {
            // The dialer and mail client are opened through tel: and mailto: URIs built from the
            // raw field, behind the same connectivity check as the web link.
            if (this.connectivityService.IsConnected() && !string.IsNullOrEmpty(this.MyResellerInformation?.PhoneNumber))
            {
                await Launcher.OpenAsync(new Uri("tel:" + this.MyResellerInformation.PhoneNumber));
            }
        }

        private async void OnEmailTappedCommand()
        {
            if (this.connectivityService.IsConnected() && !string.IsNullOrEmpty(this.MyResellerInformation?.EmailAddress))
            {
                await Launcher.OpenAsync(new Uri("mailto:" + this.MyResellerInformation.EmailAddress));
            }
        }

        private async void OnFindAReseller()
        {
            // Opens the fixed reseller search page in the system browser, but only when connected.
            if (this.connectivityService.IsConnected())
            {
                await Browser.OpenAsync(new Uri("https://www.dorriria.example/en-us/Communities/Find-A-Reseller"), BrowserLaunchMode.SystemPreferred);
            }
        }
    }
}
