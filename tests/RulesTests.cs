/*
 * Tests rules that run without the app, the harness or the server. It covers which pages need
 * sign-in or internet, how a link is picked from a list by its rel text, how BBCode becomes HTML,
 * and how image names map to file names. Each object is created directly with new. The
 * connectivity test changes the static Connectivity.NetworkAccess and puts it back in finally.
 */
using System.Collections.Generic;
using ValmeRia.Factories;
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using ValmeRia.Services;
using Xamarin.Essentials;
using Xunit;
using static ValmeRia.Enums;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// The rules in the app's own code that the pages rest on.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void SignInPagesNeedTheInternetAndOtherPagesOpenOffline()
        {
            var login = new LoginVerificationFactory();
            // The internet factory is built on top of the login factory. The test checks each of
            // them through its own method.
            var internet = new InternetVerificationFactory(new ConnectivityService(), login);

            // Forum and MyReseller need sign-in, while Videos and the drill and tap chart do not.
            Assert.True(login.PageAccessLoginRequired(CommonPageIds.Forum));
            Assert.True(login.PageAccessLoginRequired(CommonPageIds.MyReseller));
            Assert.False(login.PageAccessLoginRequired(CommonPageIds.Videos));
            Assert.False(login.PageAccessLoginRequired(CommonPageIds.DrillTapChart));

            try
            {
                // Offline, the knowledge base, videos and quick reference card are refused, while
                // the calculator and settings still open. The answer therefore depends on the page
                // id as well as on the network.
                Connectivity.NetworkAccess = NetworkAccess.None;
                Assert.False(internet.CanNavigateToPageThatRequiresInternet(CommonPageIds.KnowledgeBase));
                Assert.False(internet.CanNavigateToPageThatRequiresInternet(CommonPageIds.Videos));
                Assert.False(internet.CanNavigateToPageThatRequiresInternet(CommonPageIds.QuickReferenceCard));
                Assert.True(internet.CanNavigateToPageThatRequiresInternet(CommonPageIds.RctCalculator));
                Assert.True(internet.CanNavigateToPageThatRequiresInternet(CommonPageIds.Settings));

                // The same factory instance now allows the knowledge base. This shows the network
                // state is read on each call rather than kept from construction.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
                Assert.True(internet.CanNavigateToPageThatRequiresInternet(CommonPageIds.KnowledgeBase));
            }
            finally
            {
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void LinksAreFoundByTheKeywordInTheirRel()
        {
            var factory = new ICentralLinkFactory();
            var links = new List<Link>
            {
                new Link { Rel = "Topics", Href = "/topics" },
                new Link { Rel = "Next page", Href = "/next" },
                new Link { Rel = "All Categories", Href = "/all" },
                new Link { Rel = "Category", Href = "/category" },
            };

            // Each LinkType matches a keyword in Rel. "Next page" answers Next, "All Categories"
            // answers AllCategories and "Category" answers Category, so the two category links are
            // told apart.
            Assert.Equal("/topics", factory.GetHref(LinkType.Topic, links));
            Assert.Equal("/next", factory.GetHref(LinkType.Next, links));
            Assert.Equal("/all", factory.GetHref(LinkType.AllCategories, links));
            Assert.Equal("/category", factory.GetHref(LinkType.Category, links));
            // A type with no matching rel, an empty list and a null list all give null rather than
            // throwing.
            Assert.Null(factory.GetHref(LinkType.Posts, links));
            Assert.Null(factory.GetHref(LinkType.Next, new List<Link>()));
            Assert.Null(factory.GetHref(LinkType.Next, null));
        }

        [Fact]
        public void BBCodeBecomesHtml()
        {
            var convertor = new TextConvertorService();

            // b, i and u become their HTML tags, quote becomes blockquote, hr becomes a
            // self-closed hr, and img becomes an img tag with the URL as src.
            Assert.Equal("<b>bold</b> <i>it</i> <u>u</u>", convertor.BBCodeToHTML("[b]bold[/b] [i]it[/i] [u]u[/u]"));
            Assert.Equal("<blockquote>q</blockquote><hr/>", convertor.BBCodeToHTML("[quote]q[/quote][hr]"));
            Assert.Equal("<img src=\"https://cdn.example/a.png\"/>", convertor.BBCodeToHTML("[img]https://cdn.example/a.png[/img]"));
            // Null input gives null, while an empty string gives an empty string.
            Assert.Null(convertor.BBCodeToHTML(null));
            Assert.Equal(string.Empty, convertor.BBCodeToHTML(string.Empty));
        }

        [Fact]
        public void ImageNamesResolveToFiles()
        {
            var resources = new ResourceService();

            // A name without an extension gets .png, a name with one is kept, and null gives an
            // empty string.
            Assert.Equal("logo.png", resources.ResolveImage("logo"));
            Assert.Equal("photo.jpg", resources.ResolveImage("photo.jpg"));
            Assert.Equal(string.Empty, resources.ResolveImage(null));
            // The topic image switches at 10: 9 gives forumtopic.png and 10 gives
            // forumtopichot.png.
            Assert.Equal("forumtopic.png", resources.ResolveForumTopicImage(9));
            Assert.Equal("forumtopichot.png", resources.ResolveForumTopicImage(10));
            // The avatar name "me.png" still resolves to noavatar.png.
            Assert.Equal("noavatar.png", resources.ResolveForumUserAvatar("me.png"));
            // "Lathe" maps to the turning icon, any other name to the default icon, and an empty
            // name to an empty string.
            Assert.Equal("iconturning.png", resources.ResolveImageByName("Lathe"));
            Assert.Equal("icondorriria.png", resources.ResolveImageByName("Something else"));
            Assert.Equal(string.Empty, resources.ResolveImageByName(string.Empty));
        }
    }
}
