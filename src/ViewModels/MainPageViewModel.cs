/*
 * Builds the grouped side menu and turns a tapped menu item into navigation. The constructor fills
 * four item lists, copies each into a ListViewGrouping with a title and a one-letter key, and
 * publishes them through AllMenusGrouped for the view to bind. A tap first checks the item's
 * PageId against the internet requirement. It then opens the item in the system browser, navigates
 * through the base class's login flow, or navigates directly using the path from BuildPagePath.
 * Errors while opening the browser are reported to App Center and shown in an alert.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Input;
using Microsoft.AppCenter.Crashes;
using ValmeRia.Events;
using ValmeRia.Factories;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;

namespace ValmeRia.ViewModels
{
    /// <summary>
    /// The base receives the same navigation service and the authentication object and supplies
    /// AuthNavigateAsync, which is used for pages that need a login first.
    /// </summary>
    public class MainPageViewModel : AuthPageViewModelBase
    {
        // Services
        private readonly IResourceService resourceService;

        // Factories
        private readonly ILoginVerificationFactory loginVerificationFactory;
        /// <summary>
        /// Same instance that is passed to the base constructor; used here for direct navigation to
        /// pages that need no login.
        /// </summary>
        private readonly INavigationService navigationService;
        /// <summary>
        /// Maps a PageId to navigation parameters; the handler reads the target page name from the
        /// "pageName" entry of the result.
        /// </summary>
        private readonly INavigationParametersFactory parametersFactory;
        /// <summary>
        /// Shows both the no-internet alert and browser launch errors.
        /// </summary>
        private readonly IPageDialogService dialogService;
        /// <summary>
        /// Decides per PageId whether the page can be opened in the current connection state.
        /// </summary>
        private readonly IInternetVerificationFactory internetVerification;

        // Fields
        private HamburgerMenuItem selectedItem;
        /// <summary>
        /// Source lists for the four menu groups, filled by the Create*MenuItems methods before
        /// CreateNavigationMenu copies them into groupings.
        /// </summary>
        private ObservableCollection<HamburgerMenuItem> menuHome;
        private ObservableCollection<HamburgerMenuItem> menuCommunity;
        private ObservableCollection<HamburgerMenuItem> menuResources;
        private ObservableCollection<HamburgerMenuItem> menuProductInformation;
        /// <summary>
        /// Backing field for AllMenusGrouped, assigned once while the constructor runs.
        /// </summary>
        private ObservableCollection<ListViewGrouping<HamburgerMenuItem>> grouping;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPageViewModel"/> class.
        /// </summary>
        /// <param name="navigationService">Instance of <see cref="INavigationService"/></param>
        /// <param name="resource">Instance of <see cref="IResourceService"/></param>
        /// <param name="loginVerification">Instance of <see cref="ILoginVerificationFactory"/></param>
        /// <param name="authentication">Instance of <see cref="IDorririaAuthentication"/></param>
        /// <param name="navigationParametersFactory">Instance of <see cref="INavigationParametersFactory"/></param>
        /// <param name="dialog">Instance of <see cref="IPageDialogService"/></param>
        /// <param name="internetVerification">Instance of <see cref="IInternetVerificationFactory"/></param>
        public MainPageViewModel(
            INavigationService navigationService,
            IResourceService resource,
            ILoginVerificationFactory loginVerification,
            IDorririaAuthentication authentication,
            INavigationParametersFactory navigationParametersFactory,
            IPageDialogService dialog,
            IInternetVerificationFactory internetVerification)
            : base(navigationService, authentication)
        {
            // All dependencies are stored before the menu is built and the command is created.
            this.navigationService = navigationService;
            this.resourceService = resource;
            this.loginVerificationFactory = loginVerification;
            this.parametersFactory = navigationParametersFactory;
            this.dialogService = dialog;
            this.internetVerification = internetVerification;

            // The menu is built in the constructor, so AllMenusGrouped already holds all four
            // groups when the view first binds.
            this.CreateNavigationMenu();
            // The command passes the tapped HamburgerMenuItem as its parameter;
            // OnItemTappedCommand ignores a null parameter.
            this.ItemTappedCommand = new DelegateCommand<HamburgerMenuItem>(this.OnItemTappedCommand);
        }

        /// <summary>
        /// Gets the command that is executed when a menu item is tapped.
        /// </summary>
        public ICommand ItemTappedCommand { get; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public HamburgerMenuItem SelectedItem
        {
            // The selection is only stored here; navigation is driven by ItemTappedCommand, not by
            // setting this property.
            get => this.selectedItem;
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => this.SetProperty(ref this.selectedItem, value);
        }

        /// <summary>
        /// Gets or sets all the groupings.
        /// </summary>
        public ObservableCollection<ListViewGrouping<HamburgerMenuItem>> AllMenusGrouped
        {
            // Exposes the four groups in the order built by CreateNavigationMenu.
            get => this.grouping;
            set => this.SetProperty(ref this.grouping, value);
        }

        /// <summary>
        /// Builds the page path using the provided name.
        /// </summary>
        /// <param name="pageName">Name of the page to build a path for.</param>
        /// <returns>URI value of path.</returns>
        protected override Uri BuildPagePath(string pageName)
        {
            // Wraps the target in a NavigationPage that becomes the new detail page, keeping the
            // menu, so the detail page gets its own navigation bar and back stack.
            return new Uri($"NavigationPage/{pageName}", UriKind.Relative);
        }

        /// <summary>
        /// Called when a menu item is tapped.
        /// </summary>
        /// <param name="item">Instance of tapped <see cref="HamburgerMenuItem"/></param>
        private async void OnItemTappedCommand(HamburgerMenuItem item)
        {
            // A null item ends the handler with no alert and no navigation.
            if (item == null)
            {
                return;
            }

            // validate the internet connection before navigation
            var id = item.PageId;

            // This check runs before every other branch, so when it fails even the quick reference
            // document is not opened.
            if (!this.internetVerification.CanNavigateToPageThatRequiresInternet(id))
            {
                // The alert is awaited, and the tap then ends without navigating.
                await this.dialogService.DisplayAlertAsync(
                    AppResources.AlertTitleLogin,
                    AppResources.AlertMessageNoInternetConnection,
                    AppResources.AlertOkButtonText);

                return;
            }

            // handle the special case for an external link
            if (id == PageIds.CommonPageIds.QuickReferenceCard)
            {
                // This entry has no in-app page; the document opens in the system browser.
                // LaunchExternalDocument is async void, so this handler returns without waiting
                // for the browser.
                this.LaunchExternalDocument(new Uri("https://whatsnew.camvendor.example/Quick_Ref_Card.pdf"));

                return;
            }

            // handle all other pages
            var parameters = this.parametersFactory.GetNavigationParameters(id);
            // The same parameters object is passed on below, so the target page receives the
            // factory's entries, including pageName.
            var pageName = (string)parameters["pageName"];

            // some pages need to be navigated to after the user logs in
            if (this.loginVerificationFactory.PageAccessLoginRequired(id))
            {
                // login before navigating to the page
                await this.AuthNavigateAsync(pageName, parameters);
            }
            else
            {
                // navigate to the page
                await this.navigationService.NavigateAsync(this.BuildPagePath(pageName), parameters);
            }
        }

        /// <summary>
        /// Creates the navigation menu items.
        /// </summary>
        private void CreateNavigationMenu()
        {
            // Each list must exist before its group copies it below, so these four calls come
            // first.
            this.CreateHomeMenuItems();
            this.CreateCommunityMenuItems();
            this.CreateResourcesMenuItems();
            this.CreateProductInformationMenuItems();

            // The home group gets a null title, unlike the other three groups, which use localized
            // labels; the second argument is its one-letter key.
            var homeMenu = new ListViewGrouping<HamburgerMenuItem>(null, "H");
            homeMenu.AddRange(this.menuHome);

            var communityMenu = new ListViewGrouping<HamburgerMenuItem>(AppResources.LabelCommunity, "C");
            communityMenu.AddRange(this.menuCommunity);

            var resourcesMenu = new ListViewGrouping<HamburgerMenuItem>(AppResources.LabelResources, "R");
            resourcesMenu.AddRange(this.menuResources);

            var productInformationMenu = new ListViewGrouping<HamburgerMenuItem>(AppResources.LabelProductInformation, "P");
            productInformationMenu.AddRange(this.menuProductInformation);

            // The order of this collection sets the menu order: home, community, resources, then
            // product information.
            var grouping = new ObservableCollection<ListViewGrouping<HamburgerMenuItem>>
            {
                homeMenu,
                communityMenu,
                resourcesMenu,
                productInformationMenu,
            };

            // Assigned through the property rather than the field, so bound views get a
            // PropertyChanged notification.
            this.AllMenusGrouped = grouping;
        }

        /// <summary>
        /// Creates the home menu items.
        /// </summary>
        private void CreateHomeMenuItems()
        {
            // The home group holds a single entry.
            this.menuHome = new ObservableCollection<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    // Icon file names are used as given, not resolved through IResourceService;
                    // IconSourceDark holds the _w variant of each icon.
                    DisplayText = AppResources.MenuHome,
                    PageId = PageIds.CommonPageIds.Home,
                    IconSource = "menuhome.png",
                    IconSourceDark = "menuhome_w.png"
                }
            };
        }

        /// <summary>
        /// Creates the community menu items.
        /// </summary>
        private void CreateCommunityMenuItems()
        {
            // Four community entries; each one is routed by its PageId in OnItemTappedCommand.
            this.menuCommunity = new ObservableCollection<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuNewsFeed,
                    PageId = PageIds.CommonPageIds.NewsFeeds,
                    IconSource = "menunewsfeed.png",
                    IconSourceDark = "menunewsfeed_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuVideo,
                    PageId = PageIds.CommonPageIds.Videos,
                    IconSource = "menuyoutube.png",
                    IconSourceDark = "menuyoutube_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuForum,
                    PageId = PageIds.CommonPageIds.Forum,
                    IconSource = "menuforum.png",
                    IconSourceDark = "menuforum_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuKnowledgeBase,
                    PageId = PageIds.CommonPageIds.KnowledgeBase,
                    IconSource = "menuknowledgebase.png",
                    IconSourceDark = "menuknowledgebase_w.png"
                }
            };
        }

        /// <summary>
        /// Creates the resources menus item.
        /// </summary>
        private void CreateResourcesMenuItems()
        {
            this.menuResources = new ObservableCollection<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    // The QuickReferenceCard entry in this group is the only PageId that the tap
                    // handler sends to the browser instead of navigating.
                    DisplayText = AppResources.MenuDrillTapChart,
                    PageId = PageIds.CommonPageIds.DrillTapChart,
                    IconSource = "menudrilltapchart.png",
                    IconSourceDark = "menudrilltapchart_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuQuickReference,
                    PageId = PageIds.CommonPageIds.QuickReferenceCard,
                    IconSource = "menuquickreference.png",
                    IconSourceDark = "menuquickreference_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuRadialChipThinningCalc,
                    PageId = PageIds.CommonPageIds.RctCalculator,
                    IconSource = "menuradialchipthinning.png",
                    IconSourceDark = "menuradialchipthinning_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuDynamicCalculator,
                    PageId = PageIds.CommonPageIds.DynamicCalculator,
                    IconSource = "menudynamiccutparameters.png",
                    IconSourceDark = "menudynamiccutparameters_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuTutorial,
                    PageId = PageIds.CommonPageIds.Tutorials,
                    IconSource = "menututorial.png",
                    IconSourceDark = "menututorial_w.png"
                },
            };
        }

        /// <summary>
        /// Creates the product information menu items.
        /// </summary>
        private void CreateProductInformationMenuItems()
        {
            // Three entries; the Settings entry goes through the same internet and login checks as
            // every other PageId.
            this.menuProductInformation = new ObservableCollection<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProduct,
                    PageId = PageIds.CommonPageIds.Products,
                    IconSource = "menuproduct.png",
                    IconSourceDark = "menuproduct_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuMyReseller,
                    PageId = PageIds.CommonPageIds.MyReseller,
                    IconSource = "menureseller.png",
                    IconSourceDark = "menureseller_w.png"
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuSetting,
                    PageId = PageIds.CommonPageIds.Settings,
                    IconSource = "menusetting.png",
                    IconSourceDark = "menusetting_w.png"
                },
            };
        }

        /// <summary>
        /// Launches external document.
        /// </summary>
        /// <param name="uri">URI to the document.</param>
        private async void LaunchExternalDocument(Uri uri)
        {
            // Errors are caught here because an exception escaping this async void method would
            // have no caller to handle it.
            try
            {
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                // The properties name this class and method and carry the document address, so the
                // error report can be traced to this launch.
                var properties = new Dictionary<string, string>
                                     {
                                         { nameof(MainPageViewModel), nameof(this.LaunchExternalDocument) },
                                         { "URI", uri.OriginalString },
                                     };

                // The error is reported before the alert is shown, so it is recorded even while
                // the alert stays open.
                Crashes.TrackError(ex, properties);

                // The exception's own message is shown as the alert text.
                await this.dialogService.DisplayAlertAsync(AppResources.AlertExceptionError, ex.Message, AppResources.AlertOkButtonText);
            }
        }
    }
}
