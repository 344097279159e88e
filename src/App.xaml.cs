/*
 * Sets up the Prism application. RegisterTypes maps service interfaces and navigable pages into
 * the container. OnInitialized applies the device culture, records the screen size and navigates
 * to the home page. The authentication object is registered as a singleton, so the instance that
 * OnStart fills with credentials and a saved token is the same one OnSleep later reads. On start,
 * a token stored on the device is read back and applied, and on sleep the current token, if any,
 * is written out, so a sign-in can carry over to the next start.
 */
using ValmeRia.Localization;
using ValmeRia.Localization.Resx;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Prism;
using Prism.Ioc;
using ValmeRia.Services;
using ValmeRia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using ValmeRia.Models.iCentral.oAuth;
using System;
using ValmeRia.Services.iCentral;


using Xamarin.Forms.Xaml;
using Prism.Unity;
using ValmeRia.Factories;
using ValmeRia.Services.iCentral.Forum;
using ValmeRia.Services.iCentral.KnowledgeBase;
using ValmeRia.Services.iCentral.MyReseller;
using ValmeRia.Services.NewsFeeds.Product;
using ValmeRia.Services.Videos;
using ValmeRia.Services.Videos.YouTube;
using ValmeRia.ViewModels;
using ValmeRia.Views.Community.Forum;
using ValmeRia.Views.Community.KnowledgeBase;
using ValmeRia.Views.Community.NewsFeeds;
using ValmeRia.Views.Community.Videos;
using ValmeRia.Views.ProductInformation;
using ValmeRia.Views.ProductInformation.Products;
using ValmeRia.Views.Resources;
using ValmeRia.Views.Resources.Tutorials;
using ValmeRia.Views.Settings;

namespace ValmeRia
{
    public partial class App : PrismApplication
    {
        public App(IPlatformInitializer initializer) : base(initializer) { }

        /// <summary>
        /// Both sizes are set once in OnInitialized from the display service, and the private
        /// setters leave other code only able to read them.
        /// </summary>
        public static int ScreenHeight { get; private set; }
        public static int ScreenWidth { get; private set; }

        protected override void OnStart()
        {
            base.OnStart();
            // Starts AppCenter with the Analytics and Crashes modules; the one string holds a key
            // per platform, each entry ending in a semicolon.
            AppCenter.Start("android={android-app-secret};" + "ios={ios-app-secret};", typeof(Analytics), typeof(Crashes));
            
            // Called without await, so OnStart returns while credentials are still loading, and
            // the saved token is applied only after that load completes.
            InitializeDorririaAuthenticationAsync();
        }

        protected override void OnSleep()
        {
            base.OnSleep();
            // Writes the token out on each suspend so the next OnStart can read it back.
            SerializeDorririaAuthentication();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        protected async override void OnInitialized()
        {
            InitializeComponent();


            // Check for translation...
            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                // Only iOS and Android are asked for a culture; on other platforms no ILocalize
                // service is looked up and AppResources keeps its default culture.
                var culture = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                // Setting the resx culture before the navigation below means pages created
                // afterwards look up their strings in this culture.
                AppResources.Culture = culture;

                DependencyService.Get<ILocalize>().SetLocale(culture);
            }


            // Kept in static properties so other code can read the screen size without resolving
            // the service.
            ScreenHeight = Container.Resolve<IDisplaySettingsService>().GetHeight();
            ScreenWidth = Container.Resolve<IDisplaySettingsService>().GetWidth();

            // The leading slash makes this absolute navigation that replaces the root page; each
            // segment must match a name registered for navigation in RegisterTypes.
            await NavigationService.NavigateAsync("/MainPage/NavigationPage/HomePage");
        }


        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // As a singleton, every resolve returns the same authentication object, which lets the
            // token restored at start be read again at sleep; the plain Register calls below give
            // a new instance on each resolve.
            containerRegistry.RegisterSingleton<IDorririaAuthentication, DorririaAuthentication>();
            containerRegistry.Register<IConnectivityService, ConnectivityService>();
            containerRegistry.Register<ICrossSettingsManager, CrossSettingsManager>();
            containerRegistry.Register<IResourceService, ResourceService>();
            containerRegistry.Register<ITextConvertorService, TextConvertorService>();
            containerRegistry.Register<IFileStorageService, FileStorageService>();
            containerRegistry.Register<IAppSecretService, AppSecretService>();
            containerRegistry.Register<IForumService, ForumService>();
            containerRegistry.Register<IForumManager, ForumManager>();
            containerRegistry.Register<IKnowledgeBaseManager, KnowledgeBaseManager>();
            containerRegistry.Register<IMyResellerService, MyResellerService>();
            containerRegistry.Register<IMyResellerManager, MyResellerManager>();
            containerRegistry.Register<IYouTubeService, YouTubeService>();
            containerRegistry.Register<IVideosManager, VideosManager>();
            containerRegistry.Register<IProductService, ProductService>();
            containerRegistry.Register<IProductManager, ProductManager>();
            containerRegistry.Register<ILoginVerificationFactory, LoginVerificationFactory>();
            containerRegistry.Register<IInternetVerificationFactory, InternetVerificationFactory>();
            containerRegistry.Register<IICentralLinkFactory, ICentralLinkFactory>();
            containerRegistry.Register<INavigationParametersFactory, NavigationParametersFactory>();

            // Each page is registered under its type name for URI navigation, and Prism pairs it
            // with its view model by naming convention unless one is given.
            containerRegistry.RegisterForNavigation<NavigationPage>();
            containerRegistry.RegisterForNavigation<MainPage>();
            containerRegistry.RegisterForNavigation<HomePage>();
            containerRegistry.RegisterForNavigation<LogIntoDorririaPage>();
            containerRegistry.RegisterForNavigation<SettingsPage>();
            containerRegistry.RegisterForNavigation<ForumsPage>();
            containerRegistry.RegisterForNavigation<ForumCategoriesPage>();
            containerRegistry.RegisterForNavigation<ForumTopicsPage>();
            containerRegistry.RegisterForNavigation<ForumPostsPage>();
            containerRegistry.RegisterForNavigation<KnowledgeBasePage>();
            containerRegistry.RegisterForNavigation<KnowledgeBaseCategoriesAndTopicsPage>();
            containerRegistry.RegisterForNavigation<KnowledgeBaseTopicsPage>();
            containerRegistry.RegisterForNavigation<KnowledgeBaseDetailsPage>();
            containerRegistry.RegisterForNavigation<KnowledgeBaseCommentsPage>();
            containerRegistry.RegisterForNavigation<NewsFeedsPage>();
            containerRegistry.RegisterForNavigation<VideosPage>();
            containerRegistry.RegisterForNavigation<VideosResultsPage>();
            containerRegistry.RegisterForNavigation<MyResellerPage>();
            containerRegistry.RegisterForNavigation<ProductsPage>();
            containerRegistry.RegisterForNavigation<AddOnsPage>();
            // This page's view model is given explicitly rather than found by convention.
            containerRegistry.RegisterForNavigation<ThirdPartyAddOnsPage, ThirdPartyAddOnsPageViewModel>();
            containerRegistry.RegisterForNavigation<DrillTapChartPage>();
            containerRegistry.RegisterForNavigation<DynamicCalculatorPage>();
            containerRegistry.RegisterForNavigation<RctCalculatorPage>();
            containerRegistry.RegisterForNavigation<TutorialsPage>();
            containerRegistry.RegisterForNavigation<TutorialContentPage>();
        }
       

        /// <summary>
        /// Loads credentials, passes them to Init, then reads any saved token from the device; with
        /// no saved token the object holds only the credentials.
        /// </summary>
        private async void InitializeDorririaAuthenticationAsync()
        {
            var dorririaCredentials = await this.Container.Resolve<IAppSecretService>().GetDorririaCredentialsAsync();
            IDorririaAuthentication dorririaAuth = this.Container.Resolve<IDorririaAuthentication>();
            dorririaAuth.Init(dorririaCredentials);
            TokenInfo tokenInfo = this.Container.Resolve<IFileStorageService>().ReadTokenInfoFromDevice();

            if (tokenInfo != null)
            {
                dorririaAuth.SetTokenInfo(tokenInfo);
            }
        }


        /// <summary>
        /// Writes the token only when one is present; with a null token nothing is written.
        /// </summary>
        private void SerializeDorririaAuthentication()
        {
            IDorririaAuthentication dorririaAuth = this.Container.Resolve<IDorririaAuthentication>();
            if (dorririaAuth.TokenInfo != null)
            {
                this.Container.Resolve<IFileStorageService>().WriteTokenInfoToDevice(dorririaAuth.TokenInfo);
            }
        }

    }
}
