/*
 * Backs the page listing the posts of one forum topic and loads them page by page. Prism passes
 * the tapped ForumTopicItem under 'ForumMenuItem'; InitializeAsync loads the first page into
 * PostData and records the next-page link. RequestNextPageCommand then appends further pages to
 * PostData.Posts until a load returns no posts or no link. While the page is shown it listens to
 * ExceptionOccurredEvent, so any failed request published there appears as an alert.
 */
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.Forums;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using ValmeRia.Services.iCentral.Forum;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ValmeRia.ViewModels.Community.Forum
{
    public class ForumPostsPageViewModel : AuthPageViewModelBase, INavigationAware, IInitializeAsync
    {
        private readonly IForumManager forumManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly IConnectivityService connectivity;
        private bool isRefreshing;
        private ForumPost postData;
        /// <summary>
        /// Copied once in InitializeAsync and passed to every page request of this view model.
        /// </summary>
        private string accessToken;
        private string topic;
        /// <summary>
        /// Link to the next page of posts; a null or whitespace value disables
        /// RequestNextPageCommand.
        /// </summary>
        private string nextPage;
        /// <summary>
        /// Starts at 1 and drops to -1 when a load yields no data; this class never reads it back.
        /// </summary>
        private int itemThreshold;

        /// <summary>
        /// Constructor
        /// </summary>
        public ForumPostsPageViewModel(
            IForumManager forum,
            IDorririaAuthentication dorriria,
            IPageDialogService dialog,
            IEventAggregator aggregator,
            INavigationService navigationService,
            IConnectivityService connectivityService)
            : base(navigationService, dorriria)
        {
            forumManager = forum;
            dorririaAuthentication = dorriria;
            dialogService = dialog;
            eventAggregator = aggregator;
            connectivity = connectivityService;
            Title = AppResources.MenuForum;
            ItemThreshold = 1;
            RequestNextPageCommand = new DelegateCommand(OnRequestNextPageCommand, CanRequestNextPageCommand);
        }

        public DelegateCommand RequestNextPageCommand { get; }

        public int ItemThreshold
        {
            get { return itemThreshold; }
            set { SetProperty(ref itemThreshold, value); }
        }

        /// <summary>
        /// Posts on a topic
        /// </summary>
        public ForumPost PostData
        {
            get => postData;
            set => SetProperty(ref postData, value);
        }

        /// <summary>
        /// Topic title
        /// </summary>
        public string Topic
        {
            get => topic;
            set => SetProperty(ref topic, value);
        }

        /// <summary>
        /// IsRefreshing
        /// </summary>
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Without the 'ForumMenuItem' key nothing loads and PostData stays as it was. The
            // value is cast directly, so any other type under that key throws
            // InvalidCastException.
            if (parameters.ContainsKey("ForumMenuItem"))
            {
                PostData = new ForumPost();
                accessToken = dorririaAuthentication.TokenInfo.Token;
                var forumTopicItem = (ForumTopicItem)parameters["ForumMenuItem"];
                Topic = forumTopicItem.Name;

                await LoadPostsAsync(forumTopicItem.PostsUri);
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Pairs with the subscription in OnNavigatedTo, so a page that is no longer shown
            // raises no alerts. Clearing PostData drops the loaded posts.
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleLoadPostsAsyncException);
            PostData = null;
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleLoadPostsAsyncException);
        }

        /// <summary>
        /// Handle the ExceptionOccurredEvent that is broadcast when a request
        /// to the forum service fails
        /// </summary>
        /// <param name="e">The error message to show</param>
        private async void HandleLoadPostsAsyncException(string e)
        {
            // Declared async void because the event's handler is an Action<string>; no caller
            // observes an exception from the dialog.
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        /// <summary>
        /// CanExecute get next page
        /// </summary>
        /// <returns>Bool</returns>
        private bool CanRequestNextPageCommand()
        {
            // All three conditions must hold: a non-blank link, no load in progress, and internet
            // access. The IsRefreshing test stops a second page request from starting while one is
            // running.
            return !string.IsNullOrWhiteSpace(nextPage) && !IsRefreshing && connectivity.IsConnected();
        }

        /// <summary>
        /// Get next page
        /// </summary>
        private async void OnRequestNextPageCommand()
        {
            // Errors are caught and logged inside LoadNextPostsAsync, not here.
            await LoadNextPostsAsync();
        }

        /// <summary>
        /// Loads Posts for a sub
        /// </summary>
        /// <param name="href">The next page link to call.</param>
        private async Task LoadPostsAsync(string href)
        {
            var properties = new Dictionary<string, string>
            {
                {"ViewModel", nameof(ForumPostsPageViewModel)},
                {"Function", nameof(LoadPostsAsync)}
            };

            try
            {
                IsRefreshing = true;

                // A failure either throws, which the catch below handles, or yields null, which
                // sets ItemThreshold to -1.
                var posts = await forumManager.GetPostsAsync(accessToken, href);

                if (posts != null)
                {
                    PostData = posts;
                    if (PostData != null)
                    {
                        // Keeps the server's link to the following page; a missing link leaves
                        // RequestNextPageCommand disabled.
                        nextPage = PostData?.NextPage;
                    }
                    else
                    {
                        ItemThreshold = -1;
                    }
                }
                else
                {
                    ItemThreshold = -1;
                }

            }
            catch(Exception e)
            {
                // Errors are only logged, and the finally block still resets IsRefreshing so the
                // command can run again.
                Crashes.TrackError(e, properties);
            }
            finally
            {
                IsRefreshing = false;
            }

        }

        /// <summary>
        /// Gets the next page of posts and appends it to the list
        /// </summary>
        private async Task LoadNextPostsAsync()
        {
            var properties = new Dictionary<string, string>
            {
                {"ViewModel", nameof(ForumPostsPageViewModel)},
                {"Function", nameof(LoadNextPostsAsync)}
            };

            try
            {
                IsRefreshing = true;

                var posts = await forumManager.GetNextPostsAsync(accessToken, nextPage);

                if (posts != null)
                {
                    // A null Posts list would throw here and be logged by the catch below.
                    if (posts.Posts.Any())
                    {
                       foreach(var post in posts.Posts)
                        {
                            // Posts are appended to the list already held by PostData instead of
                            // replacing it. If OnNavigatedFrom has set PostData to null, this
                            // throws and is only logged.
                            PostData.Posts.Add(post);
                        }
                        // The link advances only when posts came back; an empty page leaves the
                        // old link in place and sets ItemThreshold to -1.
                        nextPage = posts.NextPage;
                    }
                    else
                    {
                        ItemThreshold = -1;
                    }
                }
                else
                {
                    ItemThreshold = -1;
                }

            }
            catch (Exception e)
            {
                Crashes.TrackError(e, properties);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

    }
}
