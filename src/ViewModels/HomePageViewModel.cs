/*
 * Backs the home page with fixed menu items, each pairing a localized label, a page id and a
 * resolved icon image. The items are exposed both as single properties and as three grouped
 * collections for binding. Every menu tap runs one handler. The handler checks whether the page
 * needs the internet, opens the quick reference card as an external document, or gets the target's
 * parameters from the navigation parameters factory and navigates. Pages the login verification
 * factory marks as gated go through the inherited token-checked path. IsSelected is shared state
 * that drops further taps while one is still being handled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ValmeRia.Factories;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ValmeRia.ViewModels
{
    public class HomePageViewModel : AuthPageViewModelBase
    {
        /// <summary>
        /// Used to navigate straight to pages that need no login. Gated pages go through the base
        /// class's AuthNavigateAsync instead.
        /// </summary>
        private readonly INavigationService navigationService;
        /// <summary>
        /// Turns image file names into ImageSource values for the header and every menu icon.
        /// </summary>
        private readonly IResourceService resolverService;
        private readonly ILoginVerificationFactory loginVerificationFactory;
        private readonly INavigationParametersFactory navigationParamsFactory;
        private readonly IInternetVerificationFactory internetVerificationFactory;
        private readonly IPageDialogService dialogService;

        private ImageSource header;
        /// <summary>
        /// Backing fields for the standalone items set by CreateIconMenu. They are separate
        /// instances from those in the grouped collections, even where the label, page id and icon
        /// match.
        /// </summary>
        private HamburgerMenuItem newsFeedsItem;
        private HamburgerMenuItem videosItem;
        private HamburgerMenuItem forumItem;
        private HamburgerMenuItem kbItem;
        private HamburgerMenuItem drillTapItem;
        private HamburgerMenuItem quickReferenceItem;
        private HamburgerMenuItem rctItem;
        private HamburgerMenuItem tutorialsItem;
        private HamburgerMenuItem productsItem;
        private HamburgerMenuItem myResellerItem;
        private HamburgerMenuItem settingsItem;
        private HamburgerMenuItem whatsNewItem;
        private HamburgerMenuItem dynamicItem;
        private List<HamburgerMenuItem> categories;
        /// <summary>
        /// Backing fields for the grouped menus. Each is replaced whole by its
        /// Create...MenuItemSource method rather than filled item by item.
        /// </summary>
        private ObservableCollection<HamburgerMenuItem> collectionViewCommunity;
        private ObservableCollection<HamburgerMenuItem> collectionViewResource;
        private ObservableCollection<HamburgerMenuItem> collectionViewProductInfo;
        /// <summary>
        /// Guard for CarouselItemSelectedAsync, true while a tap is being handled.
        /// </summary>
        private bool isSelected;

        public HomePageViewModel(
            INavigationService navigationService,
            IResourceService imagePathResolverService,
            ILoginVerificationFactory loginVerification,
            INavigationParametersFactory navigationParametersFactory,
            IDorririaAuthentication authentication,
            IInternetVerificationFactory internetVerification,
            IPageDialogService dialog)
            : base(navigationService, authentication)
        {
            // The resolver must be assigned before the Create... calls below, because every menu
            // item resolves its icon through it during construction.
            this.navigationService = navigationService;
            resolverService = imagePathResolverService;
            loginVerificationFactory = loginVerification;
            navigationParamsFactory = navigationParametersFactory;
            internetVerificationFactory = internetVerification;
            dialogService = dialog;

            // Starts false so the first tap is handled.
            IsSelected = false;

            CreateIconMenu();
            CreateCommunityMenuItemSource();
            CreateResourcesMenuItemSource();
            CreateProductInformationMenuItemSource();

            // DelegateCommand wraps async void handlers, so the command returns at each handler's
            // first await. The handlers report their own errors through alerts.
            OnSelectedGesture = new DelegateCommand(ImageHeaderSelectedAsync);
            OnSelectedMenu = new DelegateCommand<HamburgerMenuItem>(CarouselItemSelectedAsync);

            Title = AppResources.MenuHome;
            // The same image name is used for the login page's image.
            Header = resolverService.ResolveImage("icondorriria.png");
        }

        /// <summary>
        /// Bound to the header tap, which opens the what's-new document.
        /// </summary>
        public ICommand OnSelectedGesture { get; }

        /// <summary>
        /// Receives the tapped HamburgerMenuItem as its command parameter and hands it to
        /// CarouselItemSelectedAsync.
        /// </summary>
        public ICommand OnSelectedMenu { get; }

        /// <summary>
        /// Holds four items in list order: news feed, videos, knowledge base and forum.
        /// </summary>
        public ObservableCollection<HamburgerMenuItem> CommunityMenu
        {
            get => collectionViewCommunity;
            set => SetProperty(ref collectionViewCommunity, value);
        }

        /// <summary>
        /// Holds five items, from the dynamic calculator through to the drill tap chart.
        /// </summary>
        public ObservableCollection<HamburgerMenuItem> ResourcesMenu
        {
            get => collectionViewResource;
            set => SetProperty(ref collectionViewResource, value);
        }

        /// <summary>
        /// Holds four items: products, add-ons, third-party add-ons and the reseller entry.
        /// </summary>
        public ObservableCollection<HamburgerMenuItem> ProductInfoMenu
        {
            get => collectionViewProductInfo;
            set => SetProperty(ref collectionViewProductInfo, value);
        }

        public List<HamburgerMenuItem> Categories
        {
            get => categories;
            set => SetProperty(ref categories, value);
        }

        /// <summary>
        /// The standalone items below are each built once by CreateIconMenu and bound one by one.
        /// </summary>
        public HamburgerMenuItem NewsFeeds
        {
            get => newsFeedsItem;
            set => SetProperty(ref newsFeedsItem, value);
        }

        public HamburgerMenuItem Videos
        {
            get => videosItem;
            set => SetProperty(ref videosItem, value);
        }

        public HamburgerMenuItem Forums
        {
            get => forumItem;
            set => SetProperty(ref forumItem, value);
        }

        public HamburgerMenuItem KnowledgeBase
        {
            get => kbItem;
            set => SetProperty(ref kbItem, value);
        }

        public HamburgerMenuItem DrillTapChart
        {
            get => drillTapItem;
            set => SetProperty(ref drillTapItem, value);
        }

        public HamburgerMenuItem QuickReferenceCard
        {
            get => quickReferenceItem;
            set => SetProperty(ref quickReferenceItem, value);
        }

        public HamburgerMenuItem RctCalculator
        {
            get => rctItem;
            set => SetProperty(ref rctItem, value);
        }

        public HamburgerMenuItem Tutorials
        {
            get => tutorialsItem;
            set => SetProperty(ref tutorialsItem, value);
        }

        public HamburgerMenuItem Products
        {
            get => productsItem;
            set => SetProperty(ref productsItem, value);
        }

        public HamburgerMenuItem MyReseller
        {
            get => myResellerItem;
            set => SetProperty(ref myResellerItem, value);
        }

        public HamburgerMenuItem Settings
        {
            get => settingsItem;
            set => SetProperty(ref settingsItem, value);
        }

        public HamburgerMenuItem WhatsNew
        {
            get => whatsNewItem;
            set => SetProperty(ref whatsNewItem, value);
        }

        public HamburgerMenuItem Dynamic
        {
            get => dynamicItem;
            set => SetProperty(ref dynamicItem, value);
        }

        /// <summary>
        /// Set once in the constructor from the resolved header image.
        /// </summary>
        public ImageSource Header
        {
            get => header;
            set => SetProperty(ref header, value);
        }

        /// <summary>
        /// Public so a view can bind to it. The same value decides whether
        /// CarouselItemSelectedAsync acts on a tap.
        /// </summary>
        public bool IsSelected
        {
            get => isSelected;
            set => SetProperty(ref isSelected, value);
        }

        /// <summary>
        /// Builds a plain list first, then wraps it in a new ObservableCollection. The
        /// ProductInfoMenu setter therefore runs once with all four items, rather than the
        /// collection changing once per added item.
        /// </summary>
        private void CreateProductInformationMenuItemSource()
        {
            var productInfoMenu = new List<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProduct,
                    PageId = PageIds.CommonPageIds.Products,
                    IconSource = resolverService.ResolveImage("product.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuAddOns,
                    PageId = PageIds.CommonPageIds.AddOns,
                    IconSource = resolverService.ResolveImage("addons.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuThirdPartyAddOns,
                    PageId = PageIds.CommonPageIds.ThirdPartyAddOns,
                    IconSource = resolverService.ResolveImage("SDKicon"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuMyReseller,
                    PageId = PageIds.CommonPageIds.MyReseller,
                    IconSource = resolverService.ResolveImage("iconreseller.png"),
                },
            };

            ProductInfoMenu = new ObservableCollection<HamburgerMenuItem>(productInfoMenu);
        }

        /// <summary>
        /// Same pattern as the product menu. List order is the order the bound view receives the
        /// five items in.
        /// </summary>
        private void CreateResourcesMenuItemSource()
        {
            var resourceMenu = new List<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuDynamicCalculator,
                    PageId = PageIds.CommonPageIds.DynamicCalculator,
                    IconSource = resolverService.ResolveImage("icondynamiccutparameters.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuRadialChipThinningCalc,
                    PageId = PageIds.CommonPageIds.RctCalculator,
                    IconSource = resolverService.ResolveImage("iconradialchipthinning.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuTutorial,
                    PageId = PageIds.CommonPageIds.Tutorials,
                    IconSource = resolverService.ResolveImage("tutorial.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuQuickReference,
                    PageId = PageIds.CommonPageIds.QuickReferenceCard,
                    IconSource = resolverService.ResolveImage("iconquickreference.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuDrillTapChart,
                    PageId = PageIds.CommonPageIds.DrillTapChart,
                    IconSource = resolverService.ResolveImage("icondrilltapchart.png"),
                },
            };

            ResourcesMenu = new ObservableCollection<HamburgerMenuItem>(resourceMenu);
        }

        /// <summary>
        /// Same pattern for the four community items. Their page ids match the standalone
        /// NewsFeeds, Videos, KnowledgeBase and Forums items.
        /// </summary>
        private void CreateCommunityMenuItemSource()
        {
            var communityMenu = new List<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuNewsFeed,
                    PageId = PageIds.CommonPageIds.NewsFeeds,
                    IconSource = resolverService.ResolveImage("iconnewsfeed.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuVideo,
                    PageId = PageIds.CommonPageIds.Videos,
                    IconSource = resolverService.ResolveImage("iconyoutube.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuKnowledgeBase,
                    PageId = PageIds.CommonPageIds.KnowledgeBase,
                    IconSource = resolverService.ResolveImage("iconknowledgebase.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuForum,
                    PageId = PageIds.CommonPageIds.Forum,
                    IconSource = resolverService.ResolveImage("iconforum.png"),
                },
            };

            CommunityMenu = new ObservableCollection<HamburgerMenuItem>(communityMenu);
        }

        /// <summary>
        /// Creates each standalone item through its property setter. WhatsNew gets only a PageId,
        /// with no label or icon.
        /// </summary>
        private void CreateIconMenu()
        {
            WhatsNew = new HamburgerMenuItem
            {
                PageId = PageIds.CommonPageIds.WhatsNew,
            };

            NewsFeeds = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuNewsFeed,
                PageId = PageIds.CommonPageIds.NewsFeeds,
                IconSource = resolverService.ResolveImage("iconnewsfeed.png"),
            };

            Videos = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuVideo,
                PageId = PageIds.CommonPageIds.Videos,
                IconSource = resolverService.ResolveImage("iconyoutube.png"),
            };

            Forums = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuForum,
                PageId = PageIds.CommonPageIds.Forum,
                IconSource = resolverService.ResolveImage("iconforum.png"),
            };

            KnowledgeBase = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuKnowledgeBase,
                PageId = PageIds.CommonPageIds.KnowledgeBase,
                IconSource = resolverService.ResolveImage("iconknowledgebase.png"),
            };

            DrillTapChart = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuDrillTapChart,
                PageId = PageIds.CommonPageIds.DrillTapChart,
                IconSource = resolverService.ResolveImage("icondrilltapchart.png"),
            };

            QuickReferenceCard = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuQuickReference,
                PageId = PageIds.CommonPageIds.QuickReferenceCard,
                IconSource = resolverService.ResolveImage("iconquickreference.png"),
            };

            RctCalculator = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuRadialChipThinningCalc,
                PageId = PageIds.CommonPageIds.RctCalculator,
                IconSource = resolverService.ResolveImage("iconradialchipthinning.png"),
            };

            Tutorials = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuTutorial,
                PageId = PageIds.CommonPageIds.Tutorials,
                IconSource = resolverService.ResolveImage("tutorial.png"),
            };

            Products = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuProduct,
                PageId = PageIds.CommonPageIds.Products,
                IconSource = resolverService.ResolveImage("product.png"),
            };

            MyReseller = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuMyReseller,
                PageId = PageIds.CommonPageIds.MyReseller,
                IconSource = resolverService.ResolveImage("iconreseller.png"),
            };

            Dynamic = new HamburgerMenuItem
            {
                DisplayText = AppResources.MenuDynamicCalculator,
                PageId = PageIds.CommonPageIds.DynamicCalculator,
                IconSource = resolverService.ResolveImage("icondynamiccutparameters.png"),
            };
        }

        /// <summary>
        /// Logs the tap to App Center analytics, then opens the document. LaunchExternalDocument
        /// catches browser failures, so they show as an alert rather than escaping this async void
        /// method.
        /// </summary>
        private async void ImageHeaderSelectedAsync()
        {
            Analytics.TrackEvent("Whats New clicked");
            await LaunchExternalDocument(new Uri("https://whatsnew.vendor.example/WhatsNew.pdf"));
        }

        private async void CarouselItemSelectedAsync(HamburgerMenuItem item)
        {
            // A tap that arrives while IsSelected is true is dropped, so a double tap cannot start
            // two navigations.
            if (IsSelected)
            {
                return;
            }

            // Every path after this point passes through the finally block that clears the flag,
            // including the early returns and any exception.
            IsSelected = true;

            try
            {
                // A null item throws here, and the catch block below reports it as an alert.
                var pageId = item.PageId;

                // Stops with a no-internet alert when the internet verification factory says this
                // page id cannot be reached now.
                if (!internetVerificationFactory.CanNavigateToPageThatRequiresInternet(pageId))
                {
                    await dialogService.DisplayAlertAsync(AppResources.AlertTitleLogin, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                    return;
                }

                // The quick reference card is not an app page. It opens an external document and
                // skips the parameter lookup and the login check.
                if (pageId == PageIds.CommonPageIds.QuickReferenceCard)
                {
                    Analytics.TrackEvent("Quick Reference Card clicked");
                    await LaunchExternalDocument(new Uri("https://whatsnew.vendor.example/Quick_Ref_Card.pdf"));
                    return;
                }

                // The parameters come from the factory for each page id. They go to the target
                // page directly or, via the login page, are forwarded after sign-in.
                var parameters = navigationParamsFactory.GetNavigationParameters(pageId);
                // The factory's parameters carry the target page name under "pageName"; a missing
                // key gives null, and a non-string value throws here and ends in the alert below.
                var navigationPath = (string)parameters["pageName"];

                // Gated pages go through AuthNavigateAsync, which may show the login page instead
                // of the target.
                if (loginVerificationFactory.PageAccessLoginRequired(pageId))
                {
                    await AuthNavigateAsync(navigationPath, parameters);
                }
                else
                {
                    // Prism reports navigation failures in the result, so the result is checked.
                    // Its exception message is shown, and that message is null when no exception
                    // is attached.
                    var result = await navigationService.NavigateAsync(navigationPath, parameters);
                    if (!result.Success)
                    {
                        await dialogService.DisplayAlertAsync(AppResources.AlertTitleLogin, result.Exception?.Message, AppResources.AlertOkButtonText);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from the factories, the cast above or the navigation ends here as
                // an alert showing its message.
                await dialogService.DisplayAlertAsync(AppResources.AlertTitleLogin, ex.Message, AppResources.AlertOkButtonText);
            }
            finally
            {
                // Cleared in finally, so a failed or abandoned tap does not leave the menus
                // ignoring later taps.
                IsSelected = false;
            }
        }

        /// <summary>
        /// Opens the URI with the Xamarin.Essentials Browser. A failure becomes an alert titled
        /// with the generic error text and is not passed on to the caller.
        /// </summary>
        private async Task LaunchExternalDocument(Uri uri)
        {
            try
            {
                await Browser.OpenAsync(uri);
            }
            catch (Exception ex)
            {
                await dialogService.DisplayAlertAsync(AppResources.AlertExceptionError, ex.Message, AppResources.AlertOkButtonText);
            }
        }
    }
}
