/*
 * Backs a knowledge base page listing the articles of one guide, loaded in a single request with
 * no paging. InitializeAsync takes the guide from "KnowledgeBaseMenuItem", reads the auth token
 * and calls GetArticlesAsync, which stores the response in DataContext, copies its Total and
 * appends its articles to the collection created in the constructor. Tapping an article passes it
 * to the details page as an Article item. Exception alerts are shown only while the page is
 * subscribed between OnNavigatedTo and OnNavigatedFrom.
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
using System.Threading.Tasks;

namespace ValmeRia.ViewModels.Community.KnowledgeBase
{
    public class KnowledgeBaseCategoriesPageViewModel : AuthPageViewModelBase, INavigationAware, INavigatedAware, IInitializeAsync
    {
        private readonly IKnowledgeBaseManager knowledgeManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private readonly IEventAggregator eventAggregator;

        private string accessToken;
        private bool isRefreshing;

        private KnowledgeArticle selectedArticle;
        private KnowledgeGuide guide;

        private ObservableCollection<KnowledgeArticle> articles;

        private string titleArticle = string.Empty;

        private KnowledgeArticleResult datacontext;

        /// <summary>
        /// Re-entry guard so a second tap during an in-flight navigation is ignored.
        /// </summary>
        private bool tapped;
        /// <summary>
        /// Count reported by the service response, not computed from the Articles collection.
        /// </summary>
        private int total;

        public KnowledgeBaseCategoriesPageViewModel(INavigationService navigationService, IDorririaAuthentication dorriria,
                                                IKnowledgeBaseManager manager, IPageDialogService dialog, IEventAggregator aggregator,
                                                IConnectivityService connectivityService)
            : base(navigationService, dorriria)
        {
            dorririaAuthentication = dorriria;
            knowledgeManager = manager;
            dialogService = dialog;
            connectivity = connectivityService;
            eventAggregator = aggregator;

            // Created once here so GetArticlesAsync can append to it; the list stays empty if no
            // response arrives.
            Articles = new ObservableCollection<KnowledgeArticle>();

            Title = AppResources.LabelKnowledgebase;
            ItemTappedCommand = new DelegateCommand(OnItemTappedCommand);
        }

        public DelegateCommand ItemTappedCommand { get; }

        public string TitleArticle
        {
            get => titleArticle;
            set => SetProperty(ref titleArticle, value);
        }

        public int Total
        {
            get => total;
            set => SetProperty(ref total, value);
        }

        public ObservableCollection<KnowledgeArticle> Articles
        {
            get => articles;
            set => SetProperty(ref articles, value);
        }

        public KnowledgeArticleResult DataContext
        {
            get => datacontext;
            set => SetProperty(ref datacontext, value);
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
            if (parameters.ContainsKey("KnowledgeBaseMenuItem"))
            {
                // Requires a signed-in user, since the token is taken directly from the
                // authentication service.
                accessToken = dorririaAuthentication.TokenInfo.Token;

                guide = (KnowledgeGuide)parameters["KnowledgeBaseMenuItem"];

                // Articles are loaded from the guide's ArticleUri; without the guide parameter
                // nothing is loaded.
                await GetArticlesAsync();
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleGetArticlesAsyncException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleGetArticlesAsyncException);
        }

        private async void HandleGetArticlesAsyncException(string e)
        {
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        private async void OnItemTappedCommand()
        {
            // The connectivity check runs before the tap guard, so every offline tap shows the
            // alert.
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

                // The parameter keys and Article type tell the details page which kind of item it
                // received.
                var parameters = new NavigationParameters
                {
                    { "KnowledgeBaseType", KnowledgeBaseType.Article },
                    { "KnowledgeBaseMenuItem", SelectedArticle }
                };

                // The selection is cleared before navigating; the parameters already hold the
                // article.
                SelectedArticle = null;
                await AuthNavigateAsync("KnowledgeBaseDetailsPage", parameters);
            }
            finally
            {
                // Reset in finally so a failed navigation does not leave taps blocked.
                tapped = false;
            }
        }

        private async Task GetArticlesAsync()
        {
            try
            {
                IsRefreshing = true;

                var response = await knowledgeManager.GetArticlesAsync(accessToken, guide.ArticleUri);

                // On a null response DataContext and Total keep their previous values and Articles
                // stays as it was.
                if (response != null)
                {
                    DataContext = response;
                    Total = response.Total;

                    // Items are added one at a time to the existing collection so the bound list
                    // updates in place.
                    foreach (var item in DataContext?.Articles)
                        Articles.Add(item);
                }
            }
            finally
            {
                // Cleared in finally so the refresh state ends even when the request throws.
                IsRefreshing = false;
            }
        }
    }
}
