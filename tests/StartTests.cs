/*
 * Checks the first screen and the side menu. The app starts on a MainPage whose detail is a
 * NavigationPage rooted at HomePage, with a Home entry followed by three titled groups. Side-menu
 * taps replace the detail while keeping MainPage, and home carousel taps push onto the home stack.
 * Items that are PDFs open in the browser and leave the shown page alone. A signed-out request
 * diverts to the login page, and an offline request raises an alert instead of navigating.
 */
using System.Linq;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels;
using ValmeRia.Views;
using ValmeRia.Views.Community.NewsFeeds;
using ValmeRia.Views.ProductInformation.Products;
using ValmeRia.Views.Resources;
using ValmeRia.Views.Settings;
using Prism.Ioc;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// The start, the side menu and the home page.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartShowsTheMenuAndHomeAndSleepKeepsTheToken()
        {
            var app = Harness.StartApp();
            var main = Harness.MainPage(app);
            var menu = (MainPageViewModel)main.BindingContext;
            var home = Harness.ShownModel<HomePageViewModel>(app);

            Assert.IsType<MainPage>(main);
            Assert.IsType<HomePage>(((NavigationPage)main.Detail).RootPage);
            // The first group holds only the Home item. The titles of the other three groups are
            // compared in order.
            Assert.Equal(new[] { "Community", "Resources", "Product Information" }, menu.AllMenusGrouped.Skip(1).Select(g => g.Title));
            Assert.Equal(CommonPageIds.Home, menu.AllMenusGrouped[0].Single().PageId);
            Assert.NotEmpty(home.CommunityMenu);
            Assert.NotEmpty(home.ResourcesMenu);
            Assert.NotEmpty(home.ProductInfoMenu);

            var authentication = app.Container.Resolve<IDorririaAuthentication>();
            // On a fresh start TokenInfo becomes non-null while HasToken stays false, so TokenInfo
            // being set does not mean a token is held.
            Phone.RunUntil(() => authentication.TokenInfo != null);
            Assert.False(authentication.HasToken());

            // A token set through SetTokenInfo is the one SendSleep writes to the device, as read
            // back by a new FileStorageService.
            authentication.SetTokenInfo(new TokenInfo { Token = "kept", RefreshToken = "r", ExpiresIn = 60 });
            app.SendSleep();
            Assert.Equal("kept", new FileStorageService().ReadTokenInfoFromDevice().Token);
        }

        [Fact]
        public void SideMenuItemsBecomeTheDetailWithTheMenuKept()
        {
            var app = Harness.StartApp();
            var main = Harness.MainPage(app);
            var menu = (MainPageViewModel)main.BindingContext;
            // Looks an item up across all groups by page id. Single throws if the id is absent or
            // listed twice.
            HamburgerMenuItem Item(CommonPageIds id) => menu.AllMenusGrouped.SelectMany(g => g).Single(i => i.PageId == id);

            // A side-menu page keeps the same MainPage and closes the flyout, so IsPresented is
            // false.
            Harness.Tap(menu.ItemTappedCommand, Item(CommonPageIds.DrillTapChart), () => Harness.Shown(app) is DrillTapChartPage);
            Assert.Same(main, app.MainPage);
            Assert.False(main.IsPresented);

            Harness.Tap(menu.ItemTappedCommand, Item(CommonPageIds.Settings), () => Harness.Shown(app) is SettingsPage);
            // After another side-menu tap the detail stack holds a single page, so side-menu
            // navigation resets the stack instead of pushing onto it.
            Assert.Single(((NavigationPage)main.Detail).Navigation.NavigationStack);

            Harness.Tap(menu.ItemTappedCommand, Item(CommonPageIds.Forum), () => Harness.Shown(app) is LogIntoDorririaPage);
            Assert.Same(main, app.MainPage);

            var opened = Browser.Opened.Count;
            // The quick reference card opens as a PDF in the browser. The detail still shows the
            // login page left by the forum tap.
            Harness.Tap(menu.ItemTappedCommand, Item(CommonPageIds.QuickReferenceCard), () => Browser.Opened.Count > opened);
            Assert.EndsWith("Quick_Ref_Card.pdf", Harness.LastOpened.AbsolutePath);
            Assert.IsType<LogIntoDorririaPage>(Harness.Shown(app));

            try
            {
                Connectivity.NetworkAccess = NetworkAccess.None;
                var alerts = Phone.Alerts.Count;
                // Offline, NewsFeeds raises the no-internet alert and the login page stays shown.
                Harness.Tap(menu.ItemTappedCommand, Item(CommonPageIds.NewsFeeds), () => Phone.Alerts.Count > alerts);
                Assert.Equal(AppResources.AlertMessageNoInternetConnection, Harness.LastAlert);
                Assert.IsType<LogIntoDorririaPage>(Harness.Shown(app));
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void HomeCarouselItemsArePushedOntoHome()
        {
            var app = Harness.StartApp();
            var home = Harness.ShownModel<HomePageViewModel>(app);
            var navigation = (NavigationPage)Harness.MainPage(app).Detail;

            // Carousel items are pushed, so HomePage stays the root of the detail stack. Each test
            // pops back before the next tap.
            Harness.Tap(home.OnSelectedMenu, home.ProductInfoMenu.Single(i => i.PageId == CommonPageIds.AddOns), () => Harness.Shown(app) is AddOnsPage);
            Assert.IsType<HomePage>(navigation.RootPage);
            navigation.PopAsync();

            Harness.Tap(home.OnSelectedMenu, home.CommunityMenu.Single(i => i.PageId == CommonPageIds.NewsFeeds), () => Harness.Shown(app) is NewsFeedsPage);
            navigation.PopAsync();

            // A sign-in page opened from home leaves two pages on the stack: home and the login
            // page.
            Harness.Tap(home.OnSelectedMenu, home.ProductInfoMenu.Single(i => i.PageId == CommonPageIds.MyReseller), () => Harness.Shown(app) is LogIntoDorririaPage);
            Assert.Equal(2, navigation.Navigation.NavigationStack.Count);
            navigation.PopAsync();

            var opened = Browser.Opened.Count;
            // The what's-new gesture opens a PDF. The next condition waits for opened + 1 so it
            // detects the second, quick-reference open, and home stays on screen throughout.
            Harness.Tap(home.OnSelectedGesture, null, () => Browser.Opened.Count > opened);
            Assert.EndsWith("WhatsNew.pdf", Harness.LastOpened.AbsolutePath);
            Harness.Tap(home.OnSelectedMenu, home.ResourcesMenu.Single(i => i.PageId == CommonPageIds.QuickReferenceCard), () => Browser.Opened.Count > opened + 1);
            Assert.EndsWith("Quick_Ref_Card.pdf", Harness.LastOpened.AbsolutePath);
            Assert.IsType<HomePage>(Harness.Shown(app));
        }
    }
}
