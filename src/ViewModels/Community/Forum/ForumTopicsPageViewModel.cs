/*
 * Backs the page listing the topics of one forum category, with paging and navigation to a topic's
 * posts. InitializeAsync takes the ForumCategory passed under 'ForumMenuItem', keeps its topics
 * link and loads the first page into TopicData. RequestNextPageCommand appends later pages using
 * the stored nextPage link. Tapping a topic navigates to ForumPostsPage with the topic under the
 * same key, which that page reads in its InitializeAsync. When the first load returns null, a
 * no-results message is shown instead of the title.
 */
using Microsoft.AppCenter.Crashes;
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.Forums;
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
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
    public class ForumTopicsPageViewModel : AuthPageViewModelBase, INavigationAware, IInitializeAsync
    {
        private readonly IForumManager forumManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private readonly IEventAggregator eventAggregator;

        private string titleMenu = string.Empty;
        private ForumTopicItem selectedItem;
        private ForumTopic topicData;
        private ForumCategory category;
        private string accessToken;
        private bool isRefreshing;
        private string nextPage;
        /// <summary>
        /// Address of the first topics page, taken from the category's TopicsUri.
        /// </summary>
        private string page;
        /// <summary>
        /// True while a tap-started navigation is awaiting; further taps are ignored during that
        /// time.
        /// </summary>
        private bool tapped;
        private string noResults;
        private bool showNoResultsMessage;
        /// <summary>
        /// Height for the no-results label; both the constructor and the empty case set it to 20.
        /// </summary>
        private double heightRequest;
        /// <summary>
        /// Starts at 1 and is set to -1 when a load yields no data; this class never reads it back.
        /// </summary>
        private int itemThreshold;

        /// <summary>
        /// Constructor
        /// </summary>
        public ForumTopicsPageViewModel(
            IForumManager forum,
            INavigationService navigationService,
            IDorririaAuthentication dorriria,
            IPageDialogService dialog,
            IEventAggregator aggregator,
            IConnectivityService connectivityService)
            : base(navigationService, dorriria)
        {
            forumManager = forum;
            dorririaAuthentication = dorriria;
            dialogService = dialog;
            connectivity = connectivityService;
            eventAggregator = aggregator;
            ShowNoResultsMessage = false;
            NoResultsMessageHeightRequest = 20;
            ItemThreshold = 1;
            Title = AppResources.MenuForum;
            ItemTappedCommand = new DelegateCommand<ForumTopicItem>(OnItemTappedCommand);
            RequestNextPageCommand = new DelegateCommand(OnRequestNextPageCommand, CanRequestNextPageCommand);
        }

        public DelegateCommand<ForumTopicItem> ItemTappedCommand { get; }

        public DelegateCommand RequestNextPageCommand { get; }

        public int ItemThreshold
        {
            get { return itemThreshold; }
            set { SetProperty(ref itemThreshold, value); }
        }
        public ForumTopic TopicData
        {
            get => topicData;
            set => SetProperty(ref topicData, value);
        }

        public string TitleMenu
        {
            get => titleMenu;
            set => SetProperty(ref titleMenu, value);
        }

        public ForumTopicItem SelectedItem
        {
            get => selectedItem;
            set => SetProperty(ref selectedItem, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public string NoResultsMessage
        {
            get => noResults;
            set => SetProperty(ref noResults, value);
        }

        public bool ShowNoResultsMessage
        {
            get => showNoResultsMessage;
            set => SetProperty(ref showNoResultsMessage, value);
        }

        public double NoResultsMessageHeightRequest
        {
            get => heightRequest;
            set => SetProperty(ref heightRequest, value);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleGetTopicsAsyncException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            // Because Prism calls InitializeAsync before OnNavigatedTo, failures published during
            // the first topic load reach no handler of this page.
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleGetTopicsAsyncException);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("ForumMenuItem"))
            {
                // The token is read once here and reused for every request. The cast throws if the
                // value under the key is not a ForumCategory.
                accessToken = dorririaAuthentication.TokenInfo.Token;
                category = (ForumCategory)parameters["ForumMenuItem"];
                page = category.TopicsUri;

               await GetTopicsAsync();
            }
        }

        /// <summary>
        /// Handle the ExceptionOccurredEvent that is broadcast when a request
        /// to the forum service fails
        /// </summary>
        /// <param name="e">The error message to show</param>
        private async void HandleGetTopicsAsyncException(string e)
        {
            // Declared async void because the event's handler is an Action<string>; the alert
            // shows the message carried by the event.
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        /// <summary>
        /// CanExecute get next page
        /// </summary>
        /// <returns>Bool</returns>
        private bool CanRequestNextPageCommand()
        {
            // Same rule as on the posts page: a non-blank link, no load running, and internet
            // access.
            return !string.IsNullOrWhiteSpace(nextPage) && !IsRefreshing && connectivity.IsConnected();
        }

        /// <summary>
        /// Get next page
        /// </summary>
        private async void OnRequestNextPageCommand()
        {
            await GetNextTopicsAsync();
        }

        /// <summary>
        /// Listview Item Selected Command
        /// </summary>
        /// <param name="topicItem">Selected ForumTopicItem</param>
        private async void OnItemTappedCommand(ForumTopicItem topicItem)
        {
            // The connection check comes before the null check, so a null tap while offline still
            // shows the no-connection alert.
            if (!connectivity.IsConnected())
            {
                await dialogService.DisplayAlertAsync(AppResources.AlertTitleInformation, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                return;
            }

            if (topicItem is null)
            {
                return;
            }

            // Blocks a second navigation while the first is awaiting. The flag is reset in finally
            // even if navigation throws, so taps work again afterwards.
            if (tapped)
            {
                return;
            }

            try
            {
                tapped = true;

                var navParams = new NavigationParameters { { "ForumMenuItem", topicItem } };
                // Reset to null before navigating, which raises a property change for any binding
                // on SelectedItem.
                SelectedItem = null;

                 // The key must be 'ForumMenuItem' because ForumPostsPageViewModel.InitializeAsync
                 // checks for exactly that key and loads nothing otherwise.
                 await AuthNavigateAsync("ForumPostsPage", navParams);


            }
            finally
            {
                tapped = false;
            }
        }

        /// <summary>
        /// Gets the forum topics based on category selection.
        /// </summary>
        private async Task GetTopicsAsync()
        {
            var properties = new Dictionary<string, string>
            {
                {
                    "ViewModel",
                    nameof(ForumTopicsPageViewModel)
                },
                {
                    "Function",
                    nameof(GetTopicsAsync)
                }
            };

            try
            {
                IsRefreshing = true;

                // TopicData is replaced by the result. Null means no topics and shows the
                // no-results message instead of the title.
                TopicData = await forumManager.GetTopicsAsync(accessToken, page);

                if (TopicData is not null)
                {
                    nextPage = TopicData?.NextPage;
                    // For a category whose DisplayText is 'General', the format receives
                    // 'GENERAL'.
                    TitleMenu = string.Format(AppResources.LabelForumsTopicsContent, category.DisplayText.ToUpper());
                }
                else
                {
                    NoResultsMessage = string.Format(AppResources.ForumNoPostsInThisForum, category.DisplayText);
                    ShowNoResultsMessage = true;
                    NoResultsMessageHeightRequest = 20;
                    // Paging stops as well, since even the first page is missing and nextPage
                    // stays null, which keeps the command disabled.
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

        private async Task GetNextTopicsAsync()
        {
            var properties = new Dictionary<string, string>
            {
                {
                    "ViewModel",
                    nameof(ForumTopicsPageViewModel)
                },
                {
                    "Function",
                    nameof(GetNextTopicsAsync)
                }
            };

            try
            {
                IsRefreshing = true;

                // Uses the link recorded by the previous load; the command's CanExecute requires
                // it to be non-blank.
                var topics = await forumManager.GetNextTopicsAsync(accessToken, nextPage);

                if (topics is not null)
                {
                    // A null Topics list would throw here and be logged by the catch below.
                    if (topics.Topics.Any())
                    {
                        foreach (var item in topics.Topics)
                        {
                            // Appends to the topics already loaded rather than replacing
                            // TopicData. If TopicData is null this throws and is only logged.
                            TopicData.Topics.Add(item);
                        }
                    }
                    else
                    {
                        ItemThreshold = -1;
                    }

                    // Unlike the posts page, the link is updated even for an empty page, so a null
                    // link from the server disables further requests.
                    nextPage = topics.NextPage;
                }
                else
                {
                    ItemThreshold = -1;
                }

            }
            catch (Exception e)
            {
                // Failures are only logged; the finally block resets IsRefreshing so the command
                // is not left blocked.
                Crashes.TrackError(e, properties);
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
