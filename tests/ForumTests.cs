/*
 * Tests for the forum pages and for ForumManager. The pages run against the server that
 * ServerFixture starts and points the app at through VALMERIA_SERVER_URL. Each page test starts a
 * fresh app with OpenForum, signs in, and then moves through categories, forums, topics and posts
 * by running view model commands with Harness.Tap, each time waiting for the next page or count.
 * The manager test uses FakeForumService instead, whose Answer is returned cast to whatever type
 * the manager asks for, so each step sets Answer before calling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Ioc;
using ValmeRia.DataTemplateSelectors;
using ValmeRia.Factories;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.Forums;
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using ValmeRia.Services.iCentral.Forum;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels.Community.Forum;
using ValmeRia.Views;
using ValmeRia.Views.Community.Forum;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.Enums;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// The forum pages against the server stand-in.
    /// </summary>
    public class ForumTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Kept for its Port, which is needed to restore the server URL after a step points the app
        /// elsewhere.
        /// </summary>
        private readonly ServerFixture server;

        /// <summary>
        /// xUnit passes one ServerFixture instance to every test of this class.
        /// </summary>
        public ForumTests(ServerFixture server) => this.server = server;

        [Fact]
        public void BrowseFromCategoriesToPosts()
        {
            var app = OpenForum("customer1");
            var categories = Harness.ShownModel<ForumsPageViewModel>(app);
            // The title fills the categories format with the forum menu name in upper case.
            Assert.Equal(string.Format(AppResources.LabelForumsCategories, AppResources.MenuForum.ToUpper()), categories.TitleMenu);
            Assert.Equal(new[] { "Announcements", "Community", "Products" }, categories.Menu.Select(c => c.DisplayText));

            // Menu[1] is Community. The wait ends once the forum categories page is shown.
            Harness.Tap(categories.ItemTappedCommand, categories.Menu[1], () => Harness.Shown(app) is ForumCategoriesPage);
            var forums = Harness.ShownModel<ForumCategoriesPageViewModel>(app);
            Assert.Equal(new[] { "General Discussion", "Tips and Tricks", "Off Topic" }, forums.Menu.Select(c => c.DisplayText));

            Harness.Tap(forums.ItemTappedCommand, forums.Menu[0], () => Harness.Shown(app) is ForumTopicsPage);
            var topics = Harness.ShownModel<ForumTopicsPageViewModel>(app);
            var welcome = topics.TopicData.Topics[0];
            Assert.Equal(3, topics.TopicData.Topics.Count);
            Assert.Equal("Welcome to the community forum", welcome.Name);
            Assert.Equal(6, welcome.Replies);
            Assert.Equal(2210, welcome.Views);

            Harness.Tap(topics.ItemTappedCommand, welcome, () => Harness.Shown(app) is ForumPostsPage);
            var page = (ForumPostsPage)Harness.Shown(app);
            var posts = (ForumPostsPageViewModel)page.BindingContext;
            var first = posts.PostData.Posts[0];
            Assert.StartsWith("<b>Welcome!</b>", first.Text);
            Assert.Equal(ForumPostSource.Android, first.Source);
            // The selector comes from the page's own resources, so this checks the template the
            // page would really use.
            var selector = (ForumPostDataTemplateSelector)page.Resources["ForumPostDataTemplateSelector"];
            // A post whose Source is Android gets the Android template. The container argument is
            // null here.
            Assert.Same(selector.AndroidTemplate, selector.SelectTemplate(first, null));
        }

        [Fact]
        public void TopicsAndPostsPageUntilThereIsNoNextLink()
        {
            var app = OpenForum("customer1");
            var categories = Harness.ShownModel<ForumsPageViewModel>(app);
            Harness.Tap(categories.ItemTappedCommand, categories.Menu[1], () => Harness.Shown(app) is ForumCategoriesPage);
            var forums = Harness.ShownModel<ForumCategoriesPageViewModel>(app);
            Harness.Tap(forums.ItemTappedCommand, forums.Menu[0], () => Harness.Shown(app) is ForumTopicsPage);
            var topics = Harness.ShownModel<ForumTopicsPageViewModel>(app);

            // Each next page appends three topics and the last page adds one: 3, then 6, then 7.
            // Waiting for IsRefreshing to clear makes sure the load has finished before the next
            // tap.
            Harness.Tap(topics.RequestNextPageCommand, null, () => topics.TopicData.Topics.Count == 6 && !topics.IsRefreshing);
            Harness.Tap(topics.RequestNextPageCommand, null, () => topics.TopicData.Topics.Count == 7 && !topics.IsRefreshing);
            // The last page has no next link, so the command is disabled.
            Assert.False(topics.RequestNextPageCommand.CanExecute(null));

            Harness.Tap(topics.ItemTappedCommand, topics.TopicData.Topics[0], () => Harness.Shown(app) is ForumPostsPage);
            var posts = Harness.ShownModel<ForumPostsPageViewModel>(app);
            // Posts load after the page appears, so PostData and Posts may still be null at first.
            Phone.RunUntil(() => posts.PostData?.Posts?.Count == 3);
            Harness.Tap(posts.RequestNextPageCommand, null, () => posts.PostData.Posts.Count == 6 && !posts.IsRefreshing);
            Harness.Tap(posts.RequestNextPageCommand, null, () => posts.PostData.Posts.Count == 7 && !posts.IsRefreshing);
            Assert.False(posts.RequestNextPageCommand.CanExecute(null));
        }

        [Fact]
        public void NoAccessEmptyForumAndStoppedServer()
        {
            // This user signs in but has no forum access.
            var app = OpenForum("noaccess1");
            var denied = Harness.ShownModel<ForumsPageViewModel>(app);
            Phone.RunUntil(() => denied.ShowAccessDeniedMessage);
            Assert.Equal(AppResources.AlertMessageUnAuthorizedForums, denied.AccessDenied);

            // OpenForum starts a new app, so nothing from the denied session carries over.
            app = OpenForum("customer1");
            var categories = Harness.ShownModel<ForumsPageViewModel>(app);
            Harness.Tap(categories.ItemTappedCommand, categories.Menu[1], () => Harness.Shown(app) is ForumCategoriesPage);
            var forums = Harness.ShownModel<ForumCategoriesPageViewModel>(app);
            // Menu[2], Off Topic, has no topics, so the page shows the no-posts message with the
            // forum's name.
            Harness.Tap(forums.ItemTappedCommand, forums.Menu[2], () => Harness.Shown(app) is ForumTopicsPage);
            var empty = Harness.ShownModel<ForumTopicsPageViewModel>(app);
            Assert.True(empty.ShowNoResultsMessage);
            Assert.Equal(string.Format(AppResources.ForumNoPostsInThisForum, forums.Menu[2].DisplayText), empty.NoResultsMessage);
            ((NavigationPage)Harness.MainPage(app).Detail).PopAsync();
            // PopAsync's task is not awaited. Running the main thread until the categories page
            // shows completes it.
            Phone.RunUntil(() => Harness.Shown(app) is ForumCategoriesPage);

            // Alerts are counted first, so the wait below needs a new alert.
            var alerts = Phone.Alerts.Count;
            try
            {
                // The app reads the server URL from this variable, and the test expects the
                // connection to port 1 on loopback to fail.
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:1");
                // The topics page still opens, and an alert appears alongside it.
                Harness.Tap(forums.ItemTappedCommand, forums.Menu[0], () => Phone.Alerts.Count > alerts && Harness.Shown(app) is ForumTopicsPage);
            }
            finally
            {
                // Restored in finally, so later steps and tests reach the server even if the wait
                // above fails.
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:" + server.Port);
            }

            Assert.Equal(AppResources.AlertConnectionFailedMessage, Harness.LastAlert);
            ((NavigationPage)Harness.MainPage(app).Detail).PopAsync();
            // After the failure, a second attempt loads topics normally. The property pattern
            // waits until TopicData is set.
            Harness.Tap(forums.ItemTappedCommand, forums.Menu[0], () => Harness.ShownModel<object>(app) is ForumTopicsPageViewModel { TopicData: not null });
        }

        [Fact]
        public void SignInOnTheWayToAForumContinuesThereWithItsCategory()
        {
            var app = OpenForum("customer1");
            var categories = Harness.ShownModel<ForumsPageViewModel>(app);
            // The session is given an old token, refresh token "unknown" and ExpiresIn 1. After
            // this the tap leads to the login page instead of the forum list.
            app.Container.Resolve<IDorririaAuthentication>().SetTokenInfo(new TokenInfo { Token = "old", RefreshToken = "unknown", ExpiresIn = 1 });

            Harness.Tap(categories.ItemTappedCommand, categories.Menu[1], () => Harness.Shown(app) is LogIntoDorririaPage);
            // After sign-in the app goes on to the tapped category's forums rather than back to
            // the category list.
            Harness.SignIn(app, "customer1");
            var forums = Harness.ShownModel<ForumCategoriesPageViewModel>(app);
            Assert.Equal(3, forums.Menu.Count);
        }

        [Fact]
        public async Task ManagerMapsLinksIconsAndEmptyOrFailedPages()
        {
            var service = new FakeForumService();
            var manager = new ForumManager(service, new ResourceService(), new ICentralLinkFactory(), new TextConvertorService());
            // Local helper that builds a link from a rel and an href.
            Link Link(string rel, string href) => new Link { Rel = rel, Href = href };

            service.Answer = new List<ForumCategories> { new ForumCategories { Name = "Lathe", IconName = "forumlathe", Links = new List<Link> { Link("Topics", "/t"), Link("Forums", "/f") } } };
            // The manager turns the Topics and Forums link rels into TopicsUri and ForumsUri, and
            // turns IconName into a png file name.
            var forum = (await manager.GetCustomerCategoriesAsync("token", "/api/forum/categories/2/forums")).Single();
            Assert.Equal("/t", forum.TopicsUri);
            Assert.Equal("/f", forum.ForumsUri);
            Assert.Equal("forumlathe.png", forum.IconSource);
            // The same answer requested under category 4 gets iconturning.png, so for that URI the
            // icon comes from the URI, not from IconName.
            Assert.Equal("iconturning.png", (await manager.GetCustomerCategoriesAsync("token", "/api/forum/categories/4/forums")).Single().IconSource);

            service.Answer = new ForumTopics { Results = new List<ForumTopicsResult>() };
            // An empty topic list gives null, not an empty result.
            Assert.Null(await manager.GetTopicsAsync("token", "/topics"));
            service.Answer = null;
            // A null answer gives null from every getter.
            Assert.Null(await manager.GetTopicsAsync("token", "/topics"));
            Assert.Null(await manager.GetPostsAsync("token", "/posts"));
            Assert.Null(await manager.GetCategoriesAsync("token"));

            // Unlike topics, an empty post page still gives a result, carrying its Next link as
            // NextPage.
            service.Answer = new ForumPosts { Results = new List<ForumPostResult>(), Links = new List<Link> { Link("Next", "/posts?page=2") } };
            var posts = await manager.GetPostsAsync("token", "/posts");
            Assert.Empty(posts.Posts);
            Assert.Equal("/posts?page=2", posts.NextPage);

            service.Answer = new ForumPosts { Results = new List<ForumPostResult> { new ForumPostResult { Text = "  [i]hi[/i] ", Links = new List<Link> { Link("Topic", "/topic") } } } };
            var post = (await manager.GetPostsAsync("token", "/posts")).Posts.Single();
            // The text is trimmed, and [i] markup becomes <i>.
            Assert.Equal("<i>hi</i>", post.Text);
            Assert.Equal("/topic", post.TopicUri);
            // A post without avatar data gets noavatar.png.
            Assert.Equal("noavatar.png", post.IconSource);
        }

        private static App OpenForum(string user)
        {
            // Passing a user makes Harness.Open sign in on the login page that the forum menu item
            // leads to.
            return Harness.Open<ForumsPage>(CommonPageIds.Forum, user);
        }

        private class FakeForumService : IForumService
        {
            public object Answer { get; set; }

            /// <summary>
            /// Answer is cast to the requested type. A null Answer gives null for reference types,
            /// and a wrong type throws inside GetAsync itself, not through the returned task.
            /// </summary>
            public Task<T> GetAsync<T>(string token, Uri uri) => Task.FromResult((T)Answer);
        }
    }
}
