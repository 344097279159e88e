/*
 * Tests drive the app end to end through Harness and Phone. They start the app, open the videos
 * page from the menu and wait until the model's WebData has loaded and refreshing has stopped.
 * They then raise list, refresh and selection events and check the model, the opened browser
 * address and the alerts shown. Tests that point VALMERIA_SERVER_URL at a closed port, or that
 * take the network offline, restore the fixture's address or Internet access in finally blocks so
 * later tests still reach the server. The mapping done by VideosManager is checked directly
 * against an in-memory IYouTubeService.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using ValmeRia.CustomControls;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.YouTube.DataTransferObjects;
using ValmeRia.Services.iCentral;
using ValmeRia.Services.Videos;
using ValmeRia.Services.Videos.YouTube;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels;
using ValmeRia.ViewModels.Community.Videos;
using ValmeRia.Views;
using ValmeRia.Views.Community.Videos;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// The channel's videos from the YouTube stand-in, the popup player and the app's secrets.
    /// </summary>
    public class VideosTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Shared by every test in the class; its Port is what the server address is reset to after
        /// a test redirects it.
        /// </summary>
        private readonly ServerFixture server;

        public VideosTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void VideosAreListedPagedRefreshedAndOpenedInTheBrowser()
        {
            // OpenVideos returns only after the first page has loaded, so WebData is non-null
            // here.
            var (page, model) = OpenVideos(Harness.StartApp());
            var list = page.FindByName<CollectionView>("VideosCollectionView");

            Assert.Same(model.WebData, list.ItemsSource);
            // The first page holds 50 videos sorted newest first, with ids from VRcam000056 down
            // to VRcam000007.
            Assert.Equal(50, model.WebData.Count);
            Assert.Equal("VRcam000056", model.WebData[0].VideoId);
            Assert.Equal("VRcam000007", model.WebData[49].VideoId);
            Assert.Equal(model.WebData.OrderByDescending(v => v.CreatedDate), model.WebData);
            Assert.Equal(("Getting started with 2D contours #57", 1373, new TimeSpan(0, 11, 7)), (model.WebData[0].Title, model.WebData[0].Views, model.WebData[0].Duration));

            // Reaching the threshold requests the next page, which adds the remaining 7 videos (50
            // + 7 = 57) and ends with VRcam000000.
            list.SendRemainingItemsThresholdReached();
            Phone.RunUntil(() => model.WebData.Count == 57 && !model.IsRefreshing);
            Assert.Equal("VRcam000000", model.WebData[56].VideoId);

            list.SendRemainingItemsThresholdReached();
            // A further request past the last page sets RemainingItemsThreshold to -1, which stops
            // incremental loading; the extra second checks that no late items arrive.
            Phone.RunUntil(() => list.RemainingItemsThreshold == -1);
            Harness.RunFor(TimeSpan.FromSeconds(1));
            Assert.Equal(57, model.WebData.Count);

            var refresh = page.FindByName<RefreshView>("VideosRefreshView");
            ((IElementController)refresh).SetValueFromRenderer(RefreshView.IsRefreshingProperty, true);
            // A refresh reloads only the first page, so the count drops back from 57 to 50 and the
            // threshold is restored to 1.
            Phone.RunUntil(() => model.WebData.Count == 50 && !refresh.IsRefreshing);
            Assert.Equal(1, list.RemainingItemsThreshold);

            // The count taken before selecting lets the wait detect exactly one new browser open.
            var opened = Browser.Opened.Count;
            // Selecting the second item opens the watch address for its id, and the model's
            // selected video is reset to null afterwards.
            list.SelectedItem = model.WebData[1];
            Phone.RunUntil(() => Browser.Opened.Count > opened);
            Assert.Equal(new Uri("https://www.youtube.com/watch?v=VRcam000055"), Harness.LastOpened);
            Assert.Null(model.SelectedVideo);
        }

        [Fact]
        public void OfflineRefreshPagingAndTappingShowTheNoConnectionAlert()
        {
            var (page, model) = OpenVideos(Harness.StartApp());
            var list = page.FindByName<CollectionView>("VideosCollectionView");
            var opened = Browser.Opened.Count;

            try
            {
                // With no network, refresh, paging and tapping each add one alert; each step waits
                // for its own alert, so the counts +1, +2 and +3 tie one alert to each action.
                Connectivity.NetworkAccess = NetworkAccess.None;
                var alerts = Phone.Alerts.Count;
                Harness.Tap(model.RefreshCommand, null, () => Phone.Alerts.Count == alerts + 1);
                Harness.Tap(model.RequestNextPageCommand, null, () => Phone.Alerts.Count == alerts + 2);
                list.SelectedItem = model.WebData[0];
                Phone.RunUntil(() => Phone.Alerts.Count == alerts + 3);

                // Skip(alerts) limits the check to the alerts raised in this test, leaving out any
                // shown earlier.
                Assert.All(Phone.Alerts.Skip(alerts), alert => Assert.Equal(AppResources.AlertMessageNoInternetConnection, alert.Message));
                // None of the three actions changes the loaded list or opens the browser.
                Assert.Equal(50, model.WebData.Count);
                Assert.Equal(opened, Browser.Opened.Count);
            }
            finally
            {
                // Restores Internet access so later tests are not left offline.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void WithTheServerStoppedVideosShowTheConnectionFailedAlert()
        {
            try
            {
                // The address is set before StartApp, so the app's first load goes to a loopback
                // port with no listener.
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:" + ClosedPort());
                var app = Harness.StartApp();
                var alerts = Phone.Alerts.Count;
                ShowVideos(app);
                Phone.RunUntil(() => Phone.Alerts.Count > alerts);
                // The extra second confirms that the failed load raises only one alert.
                Harness.RunFor(TimeSpan.FromSeconds(1));

                Assert.Equal(alerts + 1, Phone.Alerts.Count);
                Assert.Equal(AppResources.AlertConnectionFailedMessage, Harness.LastAlert);
                // When the initial load fails, WebData stays null rather than becoming an empty
                // list.
                Assert.Null(Harness.ShownModel<VideosPageViewModel>(app).WebData);
            }
            finally
            {
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:" + server.Port);
            }
        }

        [Fact]
        public void ANextPageThatFailsKeepsTheListShown()
        {
            var (page, model) = OpenVideos(Harness.StartApp());

            try
            {
                // The first page has already loaded from the fixture's server, and only the
                // following page request is expected to fail.
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:" + ClosedPort());
                var alerts = Phone.Alerts.Count;
                page.FindByName<CollectionView>("VideosCollectionView").SendRemainingItemsThresholdReached();
                Phone.RunUntil(() => Phone.Alerts.Count > alerts && !model.IsRefreshing);
                Harness.RunFor(TimeSpan.FromSeconds(1));

                Assert.Equal(AppResources.AlertConnectionFailedMessage, Harness.LastAlert);
                // After the failed page request, the 50 videos already shown stay in the list.
                Assert.Equal(50, model.WebData.Count);
            }
            finally
            {
                Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:" + server.Port);
            }
        }

        [Fact]
        public void ThePopupPlayerPlaysTheVideoSourceAndStopsWhenClosed()
        {
            var app = Harness.StartApp();
            // The videoSource parameter names the video that VideosResultsPage plays.
            var parameters = new NavigationParameters { { "videoSource", "VRcam000056" } };

            var result = Harness.Await(app.Container.Resolve<INavigationService>().NavigateAsync("NavigationPage/HomePage/VideosResultsPage", parameters));
            var page = Assert.IsType<VideosResultsPage>(Harness.Shown(app));
            // The page content is an AbsoluteLayout whose only child is the player; Single throws
            // if there is any other count.
            var player = (YouTubePlayerWebView)((AbsoluteLayout)page.Content).Children.Single();

            Assert.True(result.Success);
            Assert.Equal("VRcam000056", player.VideoId);
            // The player's source is HTML that embeds the YouTube embed address for that id.
            Assert.Contains("https://www.youtube.com/embed/VRcam000056", ((HtmlWebViewSource)player.Source).Html);

            // Going back to HomePage sets StopPlayback and clears Source on the player.
            page.SendBackButtonPressed();
            Harness.WaitFor<HomePage>(app);
            Assert.True(player.StopPlayback);
            Assert.Null(player.Source);
        }

        [Fact]
        public void SecretsComeFromTheEmbeddedData()
        {
            // Each secret is read through the app's own container, so the registered
            // IAppSecretService is the one checked.
            var secrets = Harness.StartApp().Container.Resolve<IAppSecretService>();

            var android = Harness.Await(secrets.GetDorririaCredentialsAsync());
            var facebook = Harness.Await(secrets.GetFacebookCredentialsAsync());
            var twitter = Harness.Await(secrets.GetTwitterCredentialsAsync());

            Assert.Equal("youtube-key-5c0e2d", Harness.Await(secrets.GetYouTubeKeyAsync()));
            Assert.Equal(("valmeria-android", "android-secret-2c84e5"), (android.ClientId, android.Secret));
            Assert.Equal(("facebook-client-4417", "facebook-secret-93ab"), (facebook.ClientId, facebook.Secret));
            Assert.Equal(("twitter-client-2208", "twitter-secret-61fe"), (twitter.ClientId, twitter.Secret));
        }

        [Fact]
        public void VideosManagerMapsDurationViewsAndMissingSnippets()
        {
            // The publish time is given in UTC, while CreatedDate is expected to hold the same
            // instant in local time.
            var published = new DateTime(2024, 5, 1, 12, 0, 0, DateTimeKind.Utc);
            // The three inputs cover a complete result, a result with no snippet and a view count
            // that is not a number, and a result with a snippet but no thumbnails or statistics.
            var youTube = new FakeYouTube(
                new VideoResult
                {
                    Id = "full",
                    Snippet = new Snippet { PublishedAt = published, Title = "Full", Thumbnails = new Thumbnails { Medium = new Thumbnail { Url = "https://i.ytimg.com/vi/full/mqdefault.jpg" } } },
                    ContentDetails = new VideoContentDetails { Duration = "PT1H2M3S" },
                    Statistics = new VideoStatistics { ViewCount = "1234" },
                    Player = new Player { EmbedHtml = "<iframe/>" }
                },
                new VideoResult
                {
                    Id = "bare",
                    ContentDetails = new VideoContentDetails { Duration = "PT45S" },
                    Statistics = new VideoStatistics { ViewCount = "not a number" }
                },
                new VideoResult
                {
                    Id = "noThumbnail",
                    Snippet = new Snippet { Title = "No thumbnail" },
                    ContentDetails = new VideoContentDetails { Duration = "PT4M" }
                });

            var videos = Harness.Await(new VideosManager(youTube).GetVideosAsync()).ToList();

            Assert.Equal(("full", "Full", published.ToLocalTime()), (videos[0].VideoId, videos[0].Title, videos[0].CreatedDate));
            Assert.Equal(new Uri("https://i.ytimg.com/vi/full/mqdefault.jpg"), videos[0].ThumbnailSource);
            // The ISO 8601 duration PT1H2M3S maps to 1:02:03, and the view count string "1234"
            // maps to 1234.
            Assert.Equal((new TimeSpan(1, 2, 3), 1234, "<iframe/>"), (videos[0].Duration, videos[0].Views, videos[0].EmbedHtml));
            // With no snippet, VideoId, Title and ThumbnailSource are all null, even though the
            // result's Id is "bare".
            Assert.Equal(((string)null, (string)null, (Uri)null), (videos[1].VideoId, videos[1].Title, videos[1].ThumbnailSource));
            // PT45S maps to 45 seconds, and the unparsable view count becomes 0.
            Assert.Equal((TimeSpan.FromSeconds(45), 0), (videos[1].Duration, videos[1].Views));
            // Missing statistics give 0 views, and missing thumbnails give a null ThumbnailSource.
            Assert.Equal(("noThumbnail", (Uri)null, TimeSpan.FromMinutes(4), 0), (videos[2].VideoId, videos[2].ThumbnailSource, videos[2].Duration, videos[2].Views));
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick a free loopback port, and stopping the listener frees
        /// it again, so connections there are refused unless another listener takes the port in the
        /// meantime.
        /// </summary>
        private static int ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void ShowVideos(App app)
        {
            Harness.TapMenu(app, CommonPageIds.Videos);
            Harness.WaitFor<VideosPage>(app);
        }

        private static (VideosPage Page, VideosPageViewModel Model) OpenVideos(App app)
        {
            ShowVideos(app);
            var model = Harness.ShownModel<VideosPageViewModel>(app);
            // Waits until the first load has finished, that is, WebData is set and refreshing has
            // stopped.
            Phone.RunUntil(() => model.WebData != null && !model.IsRefreshing);
            return ((VideosPage)Harness.Shown(app), model);
        }

        /// <summary>
        /// One page of search results whose videos are the given ones.
        /// </summary>
        private sealed class FakeYouTube : IYouTubeService
        {
            private readonly VideoResult[] videos;

            public FakeYouTube(params VideoResult[] videos)
            {
                this.videos = videos;
            }

            /// <summary>
            /// Each video becomes a search result that carries only its id, so the feed has the
            /// same order and count as the given videos.
            /// </summary>
            public Task<SearchResults> GetFeedAsync()
            {
                var items = videos.Select(v => new SearchResult { Id = new Id { VideoId = v.Id } }).ToList();
                return Task.FromResult(new SearchResults { Items = items });
            }

            /// <summary>
            /// Throws on any paging call, so the mapping test works with a single page only.
            /// </summary>
            public Task<SearchResults> GetNextFeedAsync(SearchResults currentFeed) => throw new NotSupportedException();

            /// <summary>
            /// Ignores the search it is given and returns all of the given videos.
            /// </summary>
            public Task<VideoResults> GetVideoDataAsync(SearchResults search) => Task.FromResult(new VideoResults { Items = videos });
        }
    }
}
