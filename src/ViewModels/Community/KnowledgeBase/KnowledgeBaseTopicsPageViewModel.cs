/*
 * Lists the articles of one knowledge base guide or category, loads further pages on request, and
 * opens the article the user taps. InitializeAsync takes the guide or category passed under
 * "KnowledgeBaseMenuItem" and keeps its article address and name. GetArticlesAsync then loads the
 * first page into Articles and Total and keeps the next-page address. RequestNextPageCommand calls
 * GetNextArticlesAsync, which follows that address and appends to the same collection until no
 * address is left. ItemThreshold drops to -1 once a response yields nothing, and an empty first
 * page shows a no-results message instead.
 */
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.KnowledgeBase;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using ValmeRia.Services.iCentral.KnowledgeBase;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace ValmeRia.ViewModels.Community.KnowledgeBase
{
    public class KnowledgeBaseTopicsPageViewModel : AuthPageViewModelBase, INavigationAware, IInitializeAsync
    {
        private readonly IKnowledgeBaseManager knowledgeManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private readonly IEventAggregator eventAggregator;

        private string accessToken;
        private bool isRefreshing;
        private KnowledgeArticle selectedArticle;
        /// <summary>
        /// Result of the first page; its Articles collection becomes Articles, so later pages are
        /// added to it.
        /// </summary>
        private KnowledgeArticleResult datacontext;
        private ObservableCollection<KnowledgeArticle> articles;
        private string titleArticles = string.Empty;
        private int total;
        /// <summary>
        /// Address of the next page, taken from the last response; null or blank means there is
        /// nothing more to request.
        /// </summary>
        private string nextPage;
        /// <summary>
        /// First-page address and display name, taken from the guide or category in
        /// InitializeAsync.
        /// </summary>
        private string articlesPage;
        private string articlesPageName;
        private bool tapped;
        private string noResults;
        private bool showNoResultsMessage;
        private double heightRequest;
        private int itemThreshold;

        public KnowledgeBaseTopicsPageViewModel(INavigationService navigationService, IDorririaAuthentication dorriria, IKnowledgeBaseManager manager, IPageDialogService dialog, IEventAggregator aggregator, IConnectivityService connectivityService) : base(navigationService, dorriria)
        {
            dorririaAuthentication = dorriria;
            knowledgeManager = manager;
            dialogService = dialog;
            connectivity = connectivityService;
            eventAggregator = aggregator;

            Title = AppResources.LabelKnowledgebase;
            NoResultsMessageHeightRequest = 0;
            ShowNoResultsMessage = false;
            // Starts at 1; the load methods set it to -1 when a response is null or has no
            // articles.
            ItemThreshold = 1;

            ItemTappedCommand = new DelegateCommand(OnItemTappedCommand);
            RequestNextPageCommand = new DelegateCommand(OnRequestNextPageCommand, CanRequestNextPageCommand);
        }

        #region Commands

        /// <summary>
        /// Request Next Page Command.
        /// </summary>
        public DelegateCommand RequestNextPageCommand { get; }

        private async void HandleGetArticlesAsyncException(string e)
        {
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        private bool CanRequestNextPageCommand()
        {
            // A next page is requested only when an address exists, no load is running and the
            // device is online; for example, after a response with NextPageUri null this returns
            // false.
            return !string.IsNullOrWhiteSpace(this.nextPage) && !this.IsRefreshing && this.connectivity.IsConnected();
        }

        private async void OnRequestNextPageCommand()
        {
            await GetNextArticlesAsync();
        }

        public int ItemThreshold
        {
            get => itemThreshold;
            set => SetProperty(ref itemThreshold, value);
        }

        public int Total
        {
            get => total;
            set => SetProperty(ref total, value);
        }

        public KnowledgeArticleResult DataContext
        {
            get => datacontext;
            set => SetProperty(ref datacontext, value);
        }

        public ObservableCollection<KnowledgeArticle> Articles
        {
            get => articles;
            set => SetProperty(ref articles, value);
        }

        public string TitleArticles
        {
            get => titleArticles;
            set => SetProperty(ref titleArticles, value);
        }

        /// <summary>
        /// Item Tapped Command.
        /// </summary>
        public DelegateCommand ItemTappedCommand { get; }

        private async void OnItemTappedCommand()
        {
            // The article comes from the bound SelectedArticle, not from a command parameter.
            // Nothing happens when no article is selected, and that test runs before the
            // connection check.
            if (SelectedArticle == null)
                return;

            if (!connectivity.IsConnected())
            {
                await dialogService.DisplayAlertAsync(AppResources.AlertTitleInformation, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                return;
            }

            if (this.tapped)
                return;

            try
            {
                this.tapped = true;
                // The details page gets the article plus an Article type marker. SelectedArticle
                // is cleared afterwards, but the parameters already hold the article.
                var navigationParam = new NavigationParameters
                {
                    { "KnowledgeBaseType", Enums.KnowledgeBaseType.Article },
                    { "KnowledgeBaseMenuItem", SelectedArticle }
                };

                SelectedArticle = null;
                await AuthNavigateAsync("KnowledgeBaseDetailsPage", navigationParam);
            }
            finally
            {
                this.tapped = false;
            }
        }

        #endregion

        #region Methods

        //
        //  Get all the articles.
        //

        private async Task GetArticlesAsync()
        {
            try
            {
                IsRefreshing = true;

                var articleCategory = await knowledgeManager.GetArticlesAsync(accessToken, articlesPage);

                // A null result only sets ItemThreshold to -1, with no message, and leaves
                // Articles unchanged.
                if (articleCategory != null)
                {
                    // A non-null result with an empty Articles list shows the no-results message,
                    // formatted with the page Title, at a height of 20.
                    if (articleCategory.Articles.Any())
                    {
                        DataContext = articleCategory;

                        // Articles takes the result's own collection rather than a new one, and
                        // GetNextArticlesAsync appends to it.
                        Articles = DataContext?.Articles;
                        Total = DataContext.Total;
                        nextPage = DataContext?.NextPageUri;
                        // The title uses the guide or category name in upper case; for example
                        // "Setup" is inserted as "SETUP" into the resource format.
                        TitleArticles = string.Format(AppResources.LabelKnowlegdebaseTopics, articlesPageName.ToUpper());
                    }
                    else
                    {
                        NoResultsMessage = string.Format(AppResources.KnowledgeBaseNoArticles, Title);
                        ShowNoResultsMessage = true;
                        NoResultsMessageHeightRequest = 20;
                        ItemThreshold = -1;
                    }
                }
                else
                    ItemThreshold = -1;
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        /// <summary>
        /// Relies on Articles having been set by a successful GetArticlesAsync. Articles are added
        /// one at a time, so the ObservableCollection raises one change per item.
        /// </summary>
        private async Task GetNextArticlesAsync()
        {
            try
            {
                IsRefreshing = true;

                var nextArticles = await knowledgeManager.GetArticlesAsync(accessToken, nextPage);

                if (nextArticles != null)
                {
                    if (nextArticles.Articles.Any())
                    {
                        foreach (var article in nextArticles.Articles)
                        {
                            Articles.Add(article);
                        }
                    }
                    else
                        ItemThreshold = -1;

                    // The address advances even when the page was empty. A null result keeps the
                    // old address but still sets ItemThreshold to -1.
                    nextPage = nextArticles.NextPageUri;
                }
                else
                    ItemThreshold = -1;
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        #endregion

        #region Interface Implementations
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Alerts for ExceptionOccurredEvent are shown only while the page is current, and this
            // pair keeps one subscription per visit.
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleGetArticlesAsyncException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleGetArticlesAsyncException);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("KnowledgeBaseMenuItem"))
            {
                accessToken = dorririaAuthentication.TokenInfo.Token;

                // The type test is exact, so only a KnowledgeGuide or a KBCategory itself selects
                // a branch. Any other type leaves the address and name unset before the load.
                if (parameters["KnowledgeBaseMenuItem"].GetType() == typeof(KnowledgeGuide))
                {
                    var guide = (KnowledgeGuide)parameters["KnowledgeBaseMenuItem"];
                    articlesPage = guide.ArticleUri;
                    articlesPageName = guide.Name;
                }
                else if (parameters["KnowledgeBaseMenuItem"].GetType() == typeof(KBCategory))
                {
                    var category = (KBCategory)parameters["KnowledgeBaseMenuItem"];
                    articlesPage = category.ArticleUri;
                    articlesPageName = category.Name;
                }

                await GetArticlesAsync();
            }
        }
        #endregion

        #region Properties
        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public KnowledgeArticle SelectedArticle
        {
            get => selectedArticle;
            set => SetProperty(ref selectedArticle, value);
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

        /// <summary>
        /// Height for the no-results label: 0 until GetArticlesAsync finds an empty first page,
        /// then 20.
        /// </summary>
        public double NoResultsMessageHeightRequest
        {
            get => heightRequest;
            set => SetProperty(ref heightRequest, value);
        }

        #endregion
    }
}
