/*
 * Backs a knowledge base page that shows a guide's categories and its first page of articles, then
 * grows the article list one page at a time. InitializeAsync reads the guide passed under
 * "KnowledgeBaseMenuItem", builds both section titles and calls GetCategoriesAndTopicsAsync, which
 * fills Articles, Categories and the nextPage link from one manager call. RequestNextPageCommand
 * appends later pages through GetNextTopicsAsync while a next-page link exists, and sets
 * ItemThreshold to -1 once a page comes back empty or missing. Tapping an item opens the details
 * page for an article or the topics page for a category. Exception alerts are subscribed in
 * OnNavigatedTo and unsubscribed in OnNavigatedFrom.
 */
using static ValmeRia.Enums;
using ValmeRia.Events;
using ValmeRia.Extensions;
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
    public class KnowledgeBaseCategoriesAndTopicsPageViewModel : AuthPageViewModelBase, INavigationAware, INavigatedAware, IInitializeAsync
    {
        private readonly IKnowledgeBaseManager knowledgeManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Bearer token read once in InitializeAsync and reused for both the first load and every
        /// next-page request.
        /// </summary>
        private string accessToken;
        private bool isRefreshing;

        private KnowledgeArticle selectedArticle;
        private KBCategory selectedCategory;
        private KnowledgeGuide guide;

        private ObservableCollection<KnowledgeArticle> articles;
        private ObservableCollection<KBCategory> categories;

        private string titleCategories = string.Empty;
        private string titleArticles = string.Empty;

        /// <summary>
        /// Last full response from the first load; Articles, Categories and nextPage are all taken
        /// from it.
        /// </summary>
        private KnowledgeCategory datacontext;

        /// <summary>
        /// Link to the next article page as returned by the service; when it is null or whitespace,
        /// CanRequestNextPageCommand returns false.
        /// </summary>
        private string nextPage;
        /// <summary>
        /// Re-entry guard so a second tap during an in-flight navigation is ignored instead of
        /// pushing a second page.
        /// </summary>
        private bool tapped;
        /// <summary>
        /// Paging threshold exposed to the view; GetNextTopicsAsync lowers it to -1 when no more
        /// articles arrive.
        /// </summary>
        private int itemThreshold;

        public KnowledgeBaseCategoriesAndTopicsPageViewModel(INavigationService navigationService, IDorririaAuthentication dorriria,
                                                        IKnowledgeBaseManager manager, IPageDialogService dialog,
                                                        IEventAggregator aggregator, IConnectivityService connectivityService)
            : base(navigationService, dorriria)
        {
            dorririaAuthentication = dorriria;
            knowledgeManager = manager;
            dialogService = dialog;
            connectivity = connectivityService;
            eventAggregator = aggregator;

            // Paging starts with a threshold of 1 and is only ever lowered to -1, never raised
            // again by this class.
            ItemThreshold = 1;

            Title = AppResources.LabelKnowledgebase;
            ItemTappedCommand = new DelegateCommand(OnItemTappedCommand);
            // The next-page command needs a next-page link, no load in progress and a network
            // connection; see CanRequestNextPageCommand.
            RequestNextPageCommand = new DelegateCommand(OnRequestNextPageCommand, CanRequestNextPageCommand);
        }

        public DelegateCommand ItemTappedCommand { get; }
        public DelegateCommand RequestNextPageCommand { get; }

        public int ItemThreshold
        {
            get => itemThreshold;
            set => SetProperty(ref itemThreshold, value);
        }

        public ObservableCollection<KnowledgeArticle> Articles
        {
            get => articles;
            set => SetProperty(ref articles, value);
        }

        public ObservableCollection<KBCategory> Categories
        {
            get => categories;
            set => SetProperty(ref categories, value);
        }

        public string TitleCategories
        {
            get => titleCategories;
            set => SetProperty(ref titleCategories, value);
        }

        public string TitleArticles
        {
            get => titleArticles;
            set => SetProperty(ref titleArticles, value);
        }

        public KnowledgeCategory DataContext
        {
            get => datacontext;
            set => SetProperty(ref datacontext, value);
        }

        public KBCategory SelectedCategory
        {
            get => selectedCategory;
            set => SetProperty(ref selectedCategory, value);
        }

        public KnowledgeArticle SelectedArticle
        {
            get => selectedArticle;
            set => SetProperty(ref selectedArticle, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Without the guide parameter nothing is loaded, and Articles and Categories stay
            // null.
            if (parameters.ContainsKey("KnowledgeBaseMenuItem"))
            {
                // The user must already be signed in here, since the token is read straight from
                // the authentication service.
                accessToken = dorririaAuthentication.TokenInfo.Token;

                guide = (KnowledgeGuide)parameters["KnowledgeBaseMenuItem"];

                // The guide name is upper-cased into both localized format strings, so a guide
                // named "Setup" puts "SETUP" into each title's placeholder.
                TitleCategories = string.Format(AppResources.LabelKnowlegdebaseCategories, guide.Name.ToUpper());
                TitleArticles = string.Format(AppResources.LabelKnowlegdebaseTopics, guide.Name.ToUpper());

                await GetCategoriesAndTopicsAsync();
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Clears both selections when leaving so no item is still selected when the page is
            // shown again.
            SelectedArticle = null;
            SelectedCategory = null;
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleGetCategoriesAndTopicsAsyncException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleGetCategoriesAndTopicsAsyncException);
        }

        /// <summary>
        /// Shows the message carried by ExceptionOccurredEvent in an alert; async void because it
        /// is used as an event callback.
        /// </summary>
        private async void HandleGetCategoriesAndTopicsAsyncException(string e)
        {
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        private async void OnItemTappedCommand()
        {
            // The connectivity check runs before the tap guard, so every tap while offline shows
            // the alert.
            if (!connectivity.IsConnected())
            {
                await dialogService.DisplayAlertAsync(AppResources.AlertTitleInformation, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                return;
            }

            if (tapped)
                return;

            try
            {
                tapped = true;

                var parameters = new NavigationParameters();

                // An article selection takes priority; the category branch runs only when no
                // article is selected, and then passes SelectedCategory even if it is null.
                if (SelectedArticle != null)
                {
                    parameters.Add("KnowledgeBaseType", KnowledgeBaseType.Article);
                    parameters.Add("KnowledgeBaseMenuItem", SelectedArticle);

                    // The selection is cleared before awaiting navigation; the parameters already
                    // hold the selected object.
                    SelectedArticle = null;

                    await AuthNavigateAsync("KnowledgeBaseDetailsPage", parameters);
                    return;
                }

                parameters.Add("KnowledgeBaseType", KnowledgeBaseType.Category);
                parameters.Add("KnowledgeBaseMenuItem", SelectedCategory);

                SelectedCategory = null;

                await AuthNavigateAsync("KnowledgeBaseTopicsPage", parameters);
            }
            finally
            {
                // Reset in finally so a failed navigation does not leave taps blocked for good.
                tapped = false;
            }
        }

        private bool CanRequestNextPageCommand()
        {
            // E.g. with a next-page link set, IsRefreshing false and a connection, the command can
            // run; a load in progress or an empty link disables it.
            return !string.IsNullOrWhiteSpace(nextPage) && !IsRefreshing && connectivity.IsConnected();
        }

        private async void OnRequestNextPageCommand()
        {
            await GetNextTopicsAsync();
        }

        private async Task GetCategoriesAndTopicsAsync()
        {
            try
            {
                IsRefreshing = true;

                // If the manager returns null, the null-conditionals set Articles, Categories and
                // nextPage to null, which also stops paging.
                DataContext = await knowledgeManager.GetCategoriesAndTopicsAsync(accessToken, guide);
                Articles = DataContext?.ArticleResults;
                Categories = DataContext?.Categories;
                nextPage = DataContext?.NextPageUri;
            }
            finally
            {
                IsRefreshing = false;
            }
        }


        private async Task GetNextTopicsAsync()
        {
            try
            {
                IsRefreshing = true;

                // Each request uses the link stored by the previous load, so pages are fetched
                // strictly in order.
                var next = await knowledgeManager.GetNextArticlesAsync(accessToken, nextPage);

                if (next != null)
                {
                    // Items are appended one by one to the existing collection so the bound list
                    // grows in place rather than being replaced.
                    if (next.Articles.Any())
                    {
                        foreach (var item in next.Articles)
                        {
                            Articles.Add(item);
                        }
                    }
                    else
                    {
                        // An empty page ends paging through ItemThreshold, while nextPage is still
                        // updated below.
                        ItemThreshold = -1;
                    }

                    nextPage = next.NextPageUri;
                    return;
                }

                // A null response also ends paging; nextPage keeps its previous value.
                ItemThreshold = -1;
            }
            finally
            {
                IsRefreshing = false;
            }
        }
    }
}
