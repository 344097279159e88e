/*
 * Shows the top-level knowledge base guides and opens the one the user taps. InitializeAsync reads
 * the access token and attaches the event handlers. It then loads the guides through
 * GetGuidesAsync into Menu and TitleMenu, and detaches the handlers again. If UnAuthorizedEvent or
 * BadRequestEvent is published, the handlers fill AccessDenied and give the message label a height
 * of 20 so it appears; messages published with ExceptionOccurredEvent become alerts. A tapped
 * guide goes either to the topics page or to the categories-and-topics page, depending on whether
 * it has subcategories.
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
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ValmeRia.ViewModels.Community.KnowledgeBase
{
    public class KnowledgeBasePageViewModel : AuthPageViewModelBase, INavigationAware, IInitializeAsync
    {
        private readonly IKnowledgeBaseManager knowledgeManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private readonly IEventAggregator eventAggregator;

        public KnowledgeBasePageViewModel(INavigationService navigationService, IDorririaAuthentication dorriria, IKnowledgeBaseManager manager, IPageDialogService dialog, IEventAggregator aggregator, IConnectivityService connectivityService) : base(navigationService, dorriria)
        {
            dorririaAuthentication = dorriria;
            knowledgeManager = manager;
            dialogService = dialog;
            connectivity = connectivityService;
            eventAggregator = aggregator;

            Title = AppResources.LabelKnowledgebase;
            // The access-denied label starts hidden and with zero height; the two event handlers
            // below are the only code that shows it.
            AccessDeniedMessageHeightRequest = 0;
            ShowAccessDeniedMessage = false;

            ItemTappedCommand = new DelegateCommand<KnowledgeGuide>(OnItemTappedCommand);
        }

        #region Events

        /// <summary>
        /// Bad request and unauthorized answers are handled the same way: the same message is made
        /// visible with a height of 20.
        /// </summary>
        private void HandleBadRequestEventException()
        {
            AccessDenied = AppResources.AlertMessageUnAuthorizedKnowledgeBase;
            ShowAccessDeniedMessage = true;
            AccessDeniedMessageHeightRequest = 20;
        }

        private void HandleUnAuthorizedEventException()
        {
            AccessDenied = AppResources.AlertMessageUnAuthorizedKnowledgeBase;
            ShowAccessDeniedMessage = true;
            AccessDeniedMessageHeightRequest = 20;
        }

        private async void HandleGetGuidesAsyncException(string e)
        {
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Item Tapped Command.
        /// </summary>
        public DelegateCommand<KnowledgeGuide> ItemTappedCommand { get; }

        /// <summary>
        /// Here the busy flag is checked before the null test, and both return without an alert.
        /// The flag is cleared in finally, so a failed navigation does not lock the list.
        /// </summary>
        private async void OnItemTappedCommand(KnowledgeGuide guide)
        {
            if (!connectivity.IsConnected())
            {
                await dialogService.DisplayAlertAsync(AppResources.AlertTitleInformation, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                return;
            }

            if (this.tapped)
                return;

            if (guide == null)
                return;

            try
            {
                this.tapped = true;
                var navigationParam = new NavigationParameters();

                // A guide with no Categories list holds articles directly and opens the topics
                // page. Any non-null list, even an empty one, opens the page that shows categories
                // and topics. Both pages receive the guide under the same key, and
                // KnowledgeBaseTopicsPageViewModel checks that value for a KnowledgeGuide.
                if (guide.Categories == null)
                {
                    navigationParam.Add("KnowledgeBaseMenuItem", guide);
                    SelectedItem = null;
                    await AuthNavigateAsync("KnowledgeBaseTopicsPage", navigationParam);
                }
                else
                {
                    navigationParam.Add("KnowledgeBaseMenuItem", guide);
                    SelectedItem = null;
                    await AuthNavigateAsync("KnowledgeBaseCategoriesAndTopicsPage", navigationParam);
                }
            }
            finally
            {
                this.tapped = false;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Has no catch, so a failure from the manager propagates out of InitializeAsync;
        /// IsRefreshing is still reset in finally.
        /// </summary>
        private async Task GetGuidesAsync()
        {
            try
            {
                IsRefreshing = true;

                var guides = await knowledgeManager.GetKnowledgeGuideAsync(accessToken);

                // A null or empty result leaves Menu and TitleMenu unchanged, which is null and
                // empty on the first load.
                if (guides != null && guides.Any())
                {
                    Menu = guides;
                    TitleMenu = AppResources.LabelKnowledgebaseGuide;
                }
            }
            finally
            {
                IsRefreshing = false;
            }
        }

        #endregion

        #region Interface Implementations
        public async Task InitializeAsync(INavigationParameters parameters)
        {
            accessToken = dorririaAuthentication.TokenInfo.Token;
            // The guides load before the page is shown and OnNavigatedTo runs, so the handlers
            // are attached for the load too, or an access-denied answer would go unseen.
            OnNavigatedTo(parameters);
            await GetGuidesAsync();
            // Detaching after the load means the later OnNavigatedTo call from Prism subscribes
            // each handler once rather than twice.
            OnNavigatedFrom(parameters);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleGetGuidesAsyncException);
            eventAggregator.GetEvent<UnAuthorizedEvent>().Unsubscribe(HandleUnAuthorizedEventException);
            eventAggregator.GetEvent<BadRequestEvent>().Unsubscribe(HandleBadRequestEventException);
        }

        /// <summary>
        /// The handlers stay attached while the page is current, so events published during that
        /// time also show the message or alert.
        /// </summary>
        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleGetGuidesAsyncException);
            eventAggregator.GetEvent<UnAuthorizedEvent>().Subscribe(HandleUnAuthorizedEventException);
            eventAggregator.GetEvent<BadRequestEvent>().Subscribe(HandleBadRequestEventException);
        }
        #endregion

        #region Properties
        private string accessToken;
        private bool isRefreshing;
        private List<KnowledgeGuide> menu;
        private string titleMenu = string.Empty;
        private KnowledgeGuide selectedItem;
        /// <summary>
        /// Busy flag that guards OnItemTappedCommand against a second navigation.
        /// </summary>
        private bool tapped;
        /// <summary>
        /// Text for the access-denied label, set only by the two event handlers.
        /// </summary>
        private string accessDenied;
        private bool showAccessDeniedMessage;
        /// <summary>
        /// Height for the access-denied label: 0 keeps it collapsed and 20 shows it.
        /// </summary>
        private double accessDeniedMessageHeightRequest;

        public List<KnowledgeGuide> Menu
        {
            get => menu;
            set => SetProperty(ref menu, value);
        }

        public string TitleMenu
        {
            get => titleMenu;
            set => SetProperty(ref titleMenu, value);
        }

        public KnowledgeGuide SelectedItem
        {
            get => selectedItem;
            set => SetProperty(ref selectedItem, value);
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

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

        #endregion
    }
}
