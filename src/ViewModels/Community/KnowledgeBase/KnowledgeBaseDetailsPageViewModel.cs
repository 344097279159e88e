/*
 * Loads one knowledge base article's details and lets the user open its comments. InitializeAsync
 * reads the token and fetches the detail from the article's DetailsUri into tempDetail through
 * GetDetailsAsync. SetContent then either publishes the HTML, title and comments or, when nothing
 * came back, shows an access-denied message. The detail field is set only when SetContent accepts
 * a response, and CanItemTappedCommand relies on that field. Exception alerts are subscribed while
 * the page is shown.
 */
using ValmeRia.Events;
using ValmeRia.Extensions;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.KnowledgeBase;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services.iCentral.KnowledgeBase;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ValmeRia.ViewModels.Community.KnowledgeBase
{
    public class KnowledgeBaseDetailsPageViewModel : ViewModelBase, INavigationAware, INavigatedAware, IInitializeAsync
    {
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IKnowledgeBaseManager knowledgeBaseManager;
        private readonly IPageDialogService dialogService;
        private readonly IEventAggregator eventAggregator;
        private readonly INavigationService navigation;

        private bool isRefreshing;

        private string accessToken;

        /// <summary>
        /// Accepted detail that drives the command state, while tempDetail holds the raw fetch
        /// result until SetContent checks it.
        /// </summary>
        private KnowledgeDetailResult detail;
        private KnowledgeDetailResult tempDetail;

        private string html = string.Empty;
        private string titleArticle = string.Empty;
        private List<KnowledgeComment> comments;
        private bool tapped;
        /// <summary>
        /// Access-denied message text, its visibility and its height start hidden and are set
        /// together in SetContent.
        /// </summary>
        private string accessDenied;
        private bool showAccessDeniedMessage;
        private double accessDeniedMessageHeightRequest;

        public KnowledgeBaseDetailsPageViewModel(INavigationService navigationService, IDorririaAuthentication dorriria,
                                             IKnowledgeBaseManager manager, IPageDialogService dialog, IEventAggregator aggregator)
        {
            dorririaAuthentication = dorriria;
            knowledgeBaseManager = manager;
            dialogService = dialog;
            eventAggregator = aggregator;
            navigation = navigationService;
            // The message row starts hidden with zero height and is shown only when no detail is
            // returned.
            AccessDeniedMessageHeightRequest = 0;
            ShowAccessDeniedMessage = false;

            Title = AppResources.LabelKnowledgebase;

            // Starts disabled, because detail is null until SetContent runs.
            ItemTappedCommand = new DelegateCommand(OnUserCommentTappedCommand, CanItemTappedCommand);
        }

        public DelegateCommand ItemTappedCommand { get; }

        public string AccessDenied
        {
            get => accessDenied;
            set => SetProperty(ref accessDenied, value);
        }

        public bool ShowAccessDeniedMessage
        {
            get => showAccessDeniedMessage;
            set => SetProperty(ref showAccessDeniedMessage, value);
        }

        public double AccessDeniedMessageHeightRequest
        {
            get => accessDeniedMessageHeightRequest;
            set => SetProperty(ref accessDeniedMessageHeightRequest, value);
        }

        public string TitleArticle
        {
            get => titleArticle;
            set => SetProperty(ref titleArticle, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public string Html
        {
            get => html;
            set => SetProperty(ref html, value);
        }

        public List<KnowledgeComment> Comments
        {
            get => comments;
            set => SetProperty(ref comments, value);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            if (parameters.ContainsKey("KnowledgeBaseMenuItem"))
            {
                accessToken = dorririaAuthentication.TokenInfo.Token;

                // The parameter must be a KnowledgeArticle; its DetailsUri is the address fetched.
                var article = (KnowledgeArticle)parameters["KnowledgeBaseMenuItem"];
                await GetDetailsAsync(article.DetailsUri);

                // Runs after the fetch completes so SetContent sees the final tempDetail.
                SetContent();
            }
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleGetDetailsAsyncException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleGetDetailsAsyncException);
        }

        private bool CanItemTappedCommand()
        {
            // The command is enabled only once a loaded detail has comments; SetContent re-raises
            // CanExecuteChanged once the detail is set.
            return detail?.NumberOfComments > 0 && !IsRefreshing;
        }

        private async void OnUserCommentTappedCommand()
        {
            if (tapped)
                return;

            try
            {
                tapped = true;

                // These keys match the ones the comments page reads in its Initialize.
                var parameters = new NavigationParameters
                {
                    { "KnowledgeBaseComments", Comments },
                    { "KnowledgeBaseTitleArticle", TitleArticle }
                };

                // Uses the plain navigation service passed to the constructor, not an
                // authenticated navigation helper.
                await navigation.NavigateAsync("KnowledgeBaseCommentsPage", parameters);
            }
            finally
            {
                tapped = false;
            }
        }

        private async void HandleGetDetailsAsyncException(string e)
        {
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        private async Task GetDetailsAsync(string page)
        {
            try
            {
                IsRefreshing = true;

                // The result is kept in tempDetail so a null response does not overwrite detail.
                tempDetail = await knowledgeBaseManager.GetDetailAsync(accessToken, page);
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        private void SetContent()
        {
            // A null result is treated as not authorized: the message is shown and the HTML, title
            // and comments stay as they were.
            if (tempDetail == null)
            {
                AccessDenied = AppResources.AlertMessageUnAuthorizedKnowledgeBase;
                ShowAccessDeniedMessage = true;
                // A height of 20 gives the message row room to appear, replacing the 0 set in the
                // constructor.
                AccessDeniedMessageHeightRequest = 20;

                return;
            }

            detail = tempDetail;
            // The display text is trimmed before it is bound as HTML.
            Html = detail?.Detail.DisplayText.Trim();
            TitleArticle = detail?.Detail.DisplayTitle;
            Comments = detail?.Comments;
            // Re-evaluates CanItemTappedCommand now that detail is set, enabling the command when
            // there are comments.
            ItemTappedCommand.RaiseCanExecuteChanged();
        }
    }
}
