/*
 * Tests for the knowledge base: guides, categories, article lists, details and comments on the
 * pages, and the links and pages that IKnowledgeBaseManager maps. Declaring
 * IClassFixture<ServerFixture> starts the server and sets VALMERIA_SERVER_URL before these tests
 * run. Page tests sign in through the side menu with SignInFromSideMenu, then move by running
 * commands, by setting SelectedItem on named collection views (Select) and by clicking buttons,
 * each time waiting until the expected page shows. The manager test gets a token straight from the
 * authentication service and calls the manager with it, using Harness.Await to run the main thread
 * until each call completes.
 */
using System.Linq;
using System.Threading.Tasks;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services.iCentral.KnowledgeBase;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels;
using ValmeRia.ViewModels.Community.KnowledgeBase;
using ValmeRia.Views;
using ValmeRia.Views.Community.KnowledgeBase;
using Prism.Ioc;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// The knowledge base: guides, categories, articles, details and comments, on the server stand-in.
    /// </summary>
    public class KnowledgeBaseTests : IClassFixture<ServerFixture>
    {
        [Fact]
        public void GuidesLeadToCategoriesOrArticlesAndAnArticleToItsText()
        {
            var app = SignInFromSideMenu("customer1");
            var guidesPage = (KnowledgeBasePage)Harness.Shown(app);
            var guides = (KnowledgeBasePageViewModel)guidesPage.BindingContext;
            Assert.Equal(new[] { "Getting Started", "Products", "Licensing" }, guides.Menu.Select(g => g.Name));
            Assert.Equal(AppResources.LabelKnowledgebaseGuide, guides.TitleMenu);
            // The page binds the view model's Menu instance itself, not a copy.
            Assert.Same(guides.Menu, guidesPage.FindByName<CollectionView>("CollectionView").ItemsSource);

            // Products has categories as well as articles, so it opens the combined page.
            Harness.Tap(guides.ItemTappedCommand, guides.Menu[1], () => Harness.Shown(app) is KnowledgeBaseCategoriesAndTopicsPage);
            var products = Harness.ShownModel<KnowledgeBaseCategoriesAndTopicsPageViewModel>(app);
            Assert.Equal(new[] { "Mill", "Lathe" }, products.Categories.Select(c => c.Name));
            Assert.Equal(new[] { 2001, 2002 }, products.Articles.Select(a => a.Id));

            // Setting SelectedItem on the named list stands in for a tap, and the page navigates
            // on that selection.
            Select(app, "CategoriesCollectionView", products.Categories[0]);
            Harness.WaitFor<KnowledgeBaseTopicsPage>(app);
            var mill = Harness.ShownModel<KnowledgeBaseTopicsPageViewModel>(app);
            Assert.Equal(new[] { 2101, 2102, 2103 }, mill.Articles.Select(a => a.Id));

            Select(app, "ArticlesListView", mill.Articles[0]);
            Harness.WaitFor<KnowledgeBaseDetailsPage>(app);
            var detail = Harness.ShownModel<KnowledgeBaseDetailsPageViewModel>(app);
            // The article body is shown as HTML through the web view's source.
            var text = (HtmlWebViewSource)Harness.Shown(app).FindByName<WebView>("TextWebView").Source;
            Assert.Equal("Rest machining after a roughing pass", detail.TitleArticle);
            Assert.StartsWith("<h2>Rest machining</h2><p>Select the roughing operation", text.Html);

            ((NavigationPage)Harness.MainPage(app).Detail).PopToRootAsync();
            // Getting Started has no categories, so its tap goes straight to the article list.
            Harness.Tap(guides.ItemTappedCommand, guides.Menu[0], () => Harness.Shown(app) is KnowledgeBaseTopicsPage);
            var gettingStarted = Harness.ShownModel<KnowledgeBaseTopicsPageViewModel>(app);
            Assert.Equal(new[] { 1001, 1002, 1003 }, gettingStarted.Articles.Select(a => a.Id));
        }

        [Fact]
        public void ArticleListsAppendTheNextPageUntilThereIsNone()
        {
            var app = SignInFromSideMenu("customer1");
            var guides = Harness.ShownModel<KnowledgeBasePageViewModel>(app);
            Harness.Tap(guides.ItemTappedCommand, guides.Menu[0], () => Harness.Shown(app) is KnowledgeBaseTopicsPage);
            var topics = Harness.ShownModel<KnowledgeBaseTopicsPageViewModel>(app);
            var list = Harness.Shown(app).FindByName<CollectionView>("ArticlesListView");
            var articles = topics.Articles;
            Assert.Equal(3, articles.Count);

            // Raising the threshold event acts like scrolling near the end, and it loads and
            // appends page 2.
            list.SendRemainingItemsThresholdReached();
            Phone.RunUntil(() => articles.Count == 5 && !topics.IsRefreshing);
            Assert.Equal(new[] { 1001, 1002, 1003, 1004, 1005 }, articles.Select(a => a.Id));
            // The new articles are added to the same collection, which is still the list's items
            // source.
            Assert.Same(articles, list.ItemsSource);

            // With no next page the command is disabled, so firing the event again starts no load.
            // The count is checked at once, without running the main thread.
            Assert.False(topics.RequestNextPageCommand.CanExecute(null));
            list.SendRemainingItemsThresholdReached();
            Assert.False(topics.IsRefreshing);
            Assert.Equal(5, articles.Count);
        }

        [Fact]
        public void AnArticleWithCommentsOpensThemAndOneWithoutOffersNone()
        {
            var app = SignInFromSideMenu("customer1");
            var guides = Harness.ShownModel<KnowledgeBasePageViewModel>(app);
            Harness.Tap(guides.ItemTappedCommand, guides.Menu[0], () => Harness.Shown(app) is KnowledgeBaseTopicsPage);
            var topics = Harness.ShownModel<KnowledgeBaseTopicsPageViewModel>(app);

            // Article 1001 has two comments, and its button shows that count.
            Select(app, "ArticlesListView", topics.Articles.Single(a => a.Id == 1001));
            Harness.WaitFor<KnowledgeBaseDetailsPage>(app);
            var comments = Harness.Shown(app).FindByName<Button>("CommentsButton");
            Assert.True(comments.IsEnabled);
            Assert.True(comments.IsVisible);
            Assert.Equal(string.Format(AppResources.KnowledgeBaseUserCommentsFormatString, 2), comments.Text);

            ((IButtonController)comments).SendClicked();
            Harness.WaitFor<KnowledgeBaseCommentsPage>(app);
            var shown = Harness.ShownModel<KnowledgeBaseCommentsPageViewModel>(app);
            Assert.Equal(2, shown.NumberOfComments);
            Assert.Equal(new[] { "Clear and short, thank you.", "Worked on Windows 11 without any trouble." }, shown.Comments.Select(c => c.Text));
            Assert.Equal("Installing the software", shown.TitleArticle);

            // Two pops go from comments, through details, back to the article list.
            var navigation = (NavigationPage)Harness.MainPage(app).Detail;
            navigation.PopAsync();
            navigation.PopAsync();
            Harness.WaitFor<KnowledgeBaseTopicsPage>(app);
            Select(app, "ArticlesListView", topics.Articles.Single(a => a.Id == 1002));
            Harness.WaitFor<KnowledgeBaseDetailsPage>(app);
            var none = Harness.Shown(app).FindByName<Button>("CommentsButton");
            Assert.Equal("Activating your licence", Harness.ShownModel<KnowledgeBaseDetailsPageViewModel>(app).TitleArticle);
            // Article 1002 has no comments, so its button is both disabled and hidden.
            Assert.False(none.IsEnabled);
            Assert.False(none.IsVisible);
        }

        [Fact]
        public void NoAccessShowsTheDeniedMessageOnTheGuidesAndAFailedDetailOnItsPage()
        {
            // Here the knowledge base is reached from the home page's community menu instead of
            // the side menu.
            var app = Harness.StartApp();
            var home = Harness.ShownModel<HomePageViewModel>(app);
            Harness.Tap(home.OnSelectedMenu, home.CommunityMenu.Single(i => i.PageId == CommonPageIds.KnowledgeBase), () => Harness.Shown(app) is LogIntoDorririaPage);
            Harness.SignIn(app, "noaccess1");
            var denied = Harness.Shown(app).FindByName<Label>("AccessDeniedLabel");
            // The denied label shows only after the guides request returns, so the test waits for
            // it.
            Phone.RunUntil(() => denied.IsVisible);
            Assert.Equal(AppResources.AlertMessageUnAuthorizedKnowledgeBase, denied.Text);
            // On denial no guides are set.
            Assert.Null(Harness.ShownModel<KnowledgeBasePageViewModel>(app).Menu);

            // A fresh app with an allowed user has the denied label hidden.
            app = SignInFromSideMenu("customer1");
            var guides = Harness.ShownModel<KnowledgeBasePageViewModel>(app);
            Assert.False(Harness.Shown(app).FindByName<Label>("AccessDeniedLabel").IsVisible);
            Harness.Tap(guides.ItemTappedCommand, guides.Menu[0], () => Harness.Shown(app) is KnowledgeBaseTopicsPage);
            var topics = Harness.ShownModel<KnowledgeBaseTopicsPageViewModel>(app);

            // The server stops accepting the session's token.
            app.Container.Resolve<IDorririaAuthentication>().TokenInfo.Token = "revoked";
            // The details request uses the revoked token, and the details page shows the denied
            // label instead of the article.
            Select(app, "ArticlesListView", topics.Articles[0]);
            Harness.WaitFor<KnowledgeBaseDetailsPage>(app);
            var page = Harness.Shown(app);
            Assert.True(page.FindByName<Label>("AccessDeniedLabel").IsVisible);
            Assert.Equal(AppResources.AlertMessageUnAuthorizedKnowledgeBase, page.FindByName<Label>("AccessDeniedLabel").Text);
            // The comments button stays hidden when the details fail.
            Assert.False(page.FindByName<Button>("CommentsButton").IsVisible);
        }

        [Fact]
        public void ManagerMapsLinksPagesWithoutResultsAndCommentCounts()
        {
            var app = Harness.StartApp();
            var authentication = app.Container.Resolve<IDorririaAuthentication>();
            authentication.UpdateUserCredentials(new UserCredentials { User = "customer1", Password = "customer1-pass" });
            // Harness.Await runs the main thread until the token request completes.
            Harness.Await(authentication.GetToken());
            var token = authentication.TokenInfo.Token;
            var manager = app.Container.Resolve<IKnowledgeBaseManager>();

            var guides = Harness.Await(manager.GetKnowledgeGuideAsync(token));
            Assert.Equal("/api/kb/categories/1/articles", guides[0].ArticleUri);
            // The first guide links directly to articles and has no categories.
            Assert.Null(guides[0].Categories);

            var products = Harness.Await(manager.GetCategoriesAndTopicsAsync(token, guides[1]));
            Assert.Equal(new[] { "/api/kb/categories/21/articles", "/api/kb/categories/22/articles" }, products.Categories.Select(c => c.ArticleUri));
            Assert.Equal("/api/kb/articles/2001", products.ArticleResults[0].DetailsUri);
            // The Products page of categories and articles has no next link.
            Assert.Null(products.NextPageUri);

            var first = Harness.Await(manager.GetArticlesAsync(token, guides[0].ArticleUri));
            // The first page links to page 2, while CategoryUri keeps the list URI without the
            // page query.
            Assert.Equal("/api/kb/categories/1/articles?page=2", first.NextPageUri);
            Assert.Equal("/api/kb/categories/1/articles", first.CategoryUri);
            Assert.Equal("/api/kb/categories/1/articles", first.Articles[0].CategoryUri);
            Assert.Null(first.Articles[0].AllCategoriesUri);
            Assert.Null(Harness.Await(manager.GetNextArticlesAsync(token, first.NextPageUri)).NextPageUri);

            // Asking past the last page still gives the total of 5, with an empty article list
            // rather than null.
            var pastTheEnd = Harness.Await(manager.GetNextArticlesAsync(token, "/api/kb/categories/1/articles?page=3"));
            Assert.Equal(5, pastTheEnd.Total);
            Assert.Empty(pastTheEnd.Articles);

            var withComments = Harness.Await(manager.GetDetailAsync(token, "/api/kb/articles/2101"));
            Assert.Equal(3, withComments.NumberOfComments);
            Assert.Equal(new[] { 50101, 50102, 50103 }, withComments.Comments.Select(c => c.Id));
            // Every comment carries the id of the article it belongs to.
            Assert.All(withComments.Comments, c => Assert.Equal(2101, c.ArticleId));
            Assert.Equal(0, Harness.Await(manager.GetDetailAsync(token, "/api/kb/articles/1002")).NumberOfComments);
            // A non-numeric article id gives null instead of details.
            Assert.Null(Harness.Await(manager.GetDetailAsync(token, "/api/kb/articles/abc")));
        }

        /// <summary>
        /// Opens the knowledge base from the side menu and signs in on the login page it leads to.
        /// </summary>
        private static App SignInFromSideMenu(string user)
        {
            // Harness.Open starts a fresh app, opens the menu item, signs in as the user and waits
            // for the guides page.
            return Harness.Open<KnowledgeBasePage>(CommonPageIds.KnowledgeBase, user);
        }

        /// <summary>
        /// Selects an item of the shown page's list, as a tap on it does.
        /// </summary>
        private static void Select(App app, string list, object item)
        {
            // Throws if the shown page has no collection view with this name.
            Harness.Shown(app).FindByName<CollectionView>(list).SelectedItem = item;
        }
    }
}
