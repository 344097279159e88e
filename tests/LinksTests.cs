/*
 * Exercises the app's link pages through Harness. Each test opens a page, picks a menu item the
 * way its list would, and checks the result: either a new page on screen or the last address
 * recorded in Harness.LastOpened. Select puts the item into the page's CollectionView and hands a
 * condition to Phone.RunUntil. OpenHome goes back to the home page, because add-on pages are
 * reached from its product carousel. The shared ServerFixture supplies the port that restores the
 * server address after one test points it at a dead port.
 */
using System;
using System.Linq;
using Prism.Events;
using Prism.Ioc;
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Services.NewsFeeds.Product;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels;
using ValmeRia.ViewModels.Community.NewsFeeds;
using ValmeRia.ViewModels.ProductInformation.Products;
using ValmeRia.ViewModels.Resources.Tutorials;
using ValmeRia.Views;
using ValmeRia.Views.Community.NewsFeeds;
using ValmeRia.Views.ProductInformation.Products;
using ValmeRia.Views.Resources.Tutorials;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// News feeds, products, add-ons, tutorials and the vendor's documents.
    /// </summary>
    public class LinksTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Used only for its Port, which the enhancements test needs in order to set
        /// VALMERIA_SERVER_URL back to the fixture after aiming it elsewhere.
        /// </summary>
        private readonly ServerFixture server;

        public LinksTests(ServerFixture server) => this.server = server;

        [Fact]
        public void NewsFeedsListTheChannelsAndOpenThem()
        {
            var app = Harness.Open<NewsFeedsPage>(CommonPageIds.NewsFeeds);
            var feeds = Harness.ShownModel<NewsFeedsPageViewModel>(app);

            // The four channel names are compared in order, so a renamed or reordered menu fails
            // here, and every icon must be a .png file name.
            Assert.Equal(new[] { "Facebook", "Instagram", "LinkedIn", "Twitter" }, feeds.Menu.Select(m => m.DisplayText));
            Assert.All(feeds.Menu, m => Assert.EndsWith(".png", m.IconSource));
            // LinkedIn is matched by host alone. The next assertion checks that SelectedMenu is
            // cleared back to null once the page has been opened.
            Select(app, feeds.Menu.Single(m => m.DisplayText == "LinkedIn"), () => Harness.LastOpened?.Host == "www.linkedin.com");
            Assert.Null(feeds.SelectedMenu);
        }

        [Fact]
        public void ProductPagesOpenTheirItemsWebPages()
        {
            var app = Harness.Open<ProductsPage>(CommonPageIds.Products);
            var products = Harness.ShownModel<ProductsPageViewModel>(app);
            // Ten product items are expected, so adding or removing one changes this count.
            Assert.Equal(10, products.Menu.Count);
            Select(app, products.Menu.Single(m => m.PageId == CommonPageIds.ProductWire), () => Harness.LastOpened?.AbsolutePath == "/solutions/wire/");

            // Setting a selection whose PageId is Home, which is not one of this list's product
            // pages, must clear SelectedMenu without opening anything. The browser count taken
            // here must therefore be unchanged afterwards.
            var opened = Browser.Opened.Count;
            Harness.Shown(app).FindByName<CollectionView>("ListViewMenu").SelectedItem = new HamburgerMenuItem { PageId = CommonPageIds.Home };
            Phone.RunUntil(() => products.SelectedMenu == null);
            Assert.Equal(opened, Browser.Opened.Count);

            // Add-ons and third-party add-ons come from the home page's product carousel, so the
            // test returns home before each one and taps through OnSelectedMenu.
            var home = OpenHome(app);
            Harness.Tap(home.OnSelectedMenu, home.ProductInfoMenu.Single(i => i.PageId == CommonPageIds.AddOns), () => Harness.Shown(app) is AddOnsPage);
            var addOns = Harness.ShownModel<AddOnsPageViewModel>(app);
            Select(app, addOns.Menu.Single(m => m.PageId == CommonPageIds.AddOnsArt), () => Harness.LastOpened?.AbsolutePath == "/solutions/art/");

            home = OpenHome(app);
            Harness.Tap(home.OnSelectedMenu, home.ProductInfoMenu.Single(i => i.PageId == CommonPageIds.ThirdPartyAddOns), () => Harness.Shown(app) is ThirdPartyAddOnsPage);
            var thirdParty = Harness.ShownModel<ThirdPartyAddOnsPageViewModel>(app);
            Select(app, thirdParty.Menu.Single(m => m.PageId == CommonPageIds.ProductInspection), () => Harness.LastOpened?.AbsolutePath == "/solutions/inspection/");
        }

        [Fact]
        public void TutorialsOpenTheirContentAndTheirDocument()
        {
            var app = Harness.Open<TutorialsPage>(CommonPageIds.Tutorials, "customer1");
            var tutorials = Harness.ShownModel<TutorialsPageViewModel>(app);
            Assert.Equal(20, tutorials.Menu.Count);
            // The menu must already be sorted by display text. It is compared element by element
            // with an OrderBy copy of its own texts.
            Assert.Equal(tutorials.Menu.Select(m => m.DisplayText).OrderBy(t => t), tutorials.Menu.Select(m => m.DisplayText));

            var wire = tutorials.Menu.Single(m => m.PageId == CommonPageIds.TutorialWire);
            // Selecting the wire tutorial opens a content page inside the app rather than the
            // browser. Its name and text come from the localized resources.
            Select(app, wire, () => Harness.Shown(app) is TutorialContentPage);
            var content = Harness.ShownModel<TutorialContentPageViewModel>(app);
            Assert.Equal(AppResources.MenuTutorialDorririaWire, content.TutorialName);
            Assert.Equal(AppResources.TutorialContentDorririaWire, content.Content);

            // With internet available, ViewTutorialCommand opens the tutorial PDF address from
            // ConstStrings.PDF, compared as the exact original string.
            Harness.Tap(content.ViewTutorialCommand, null, () => Harness.LastOpened?.OriginalString == ConstStrings.PDF.DorririaWireTutorialUri);

            // The alert count is taken before going offline, so the condition can detect the new
            // alert the command raises instead of opening the PDF.
            var alerts = Phone.Alerts.Count;
            try
            {
                Connectivity.NetworkAccess = NetworkAccess.None;
                Harness.Tap(content.ViewTutorialCommand, null, () => Phone.Alerts.Count > alerts);
                Assert.Equal(AppResources.AlertMessageNoInternetConnection, Harness.LastAlert);
            }
            finally
            {
                // Connectivity.NetworkAccess is static, so finally restores Internet even if an
                // assertion above fails; other tests read it.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void LatestEnhancementsComeFromTheServerOrNullWhenItIsDown()
        {
            var app = Harness.StartApp();
            // The manager is resolved from the app's container, so it uses the configured server
            // address. A reachable server returns HTML containing the What's new heading.
            var enhancements = app.Container.Resolve<IProductManager>();
            Assert.Contains("<h1>What's new", Harness.Await(enhancements.DownloadLatestEnhancementsAsync()));

            string published = null;
            // The subscription is made before the failing call so that it captures the message
            // published through ExceptionOccurredEvent. A later message would overwrite an earlier
            // one.
            app.Container.Resolve<IEventAggregator>().GetEvent<ExceptionOccurredEvent>().Subscribe(message => published = message);
            try
            {
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:1");
                // Nothing answers on port 1 of the loopback address. The assertion shows the
                // download returns null instead of throwing.
                Assert.Null(Harness.Await(enhancements.DownloadLatestEnhancementsAsync()));
            }
            finally
            {
                // Restores the fixture's address in finally, so tests that read this environment
                // variable reach the server even if the assertion above fails.
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:" + server.Port);
            }

            Assert.Equal(AppResources.AlertConnectionFailedMessage, published);
        }

        /// <summary>
        /// Taps an item of the page's list as the user does: the list's selection changes.
        /// </summary>
        private static void Select(App app, object item, Func<bool> until)
        {
            var page = Harness.Shown(app);
            // Pages name their list either ListViewMenu or CollectionViewMenu, and the first name
            // found is used.
            var list = page.FindByName<CollectionView>("ListViewMenu") ?? page.FindByName<CollectionView>("CollectionViewMenu");
            list.SelectedItem = item;
            Phone.RunUntil(until);
        }

        /// <summary>
        /// Taps the Home side-menu entry and waits for HomePage before reading its view model. This
        /// way the returned model belongs to the page actually shown.
        /// </summary>
        private static HomePageViewModel OpenHome(App app)
        {
            Harness.TapMenu(app, CommonPageIds.Home);
            Harness.WaitFor<HomePage>(app);
            return Harness.ShownModel<HomePageViewModel>(app);
        }
    }
}
