/*
 * Backs the forum start page that lists the categories returned for the user's token.
 * InitializeAsync reads the token and runs the single categories load with the event handlers
 * attached, then detaches them; OnNavigatedTo attaches them again while the page is visible. An
 * UnAuthorizedEvent shows an access-denied message and an ExceptionOccurredEvent shows an alert.
 * Tapping a category navigates on with it under 'ForumMenuItem'.
 */
using Microsoft.AppCenter.Analytics;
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
    public class ForumsPageViewModel : AuthPageViewModelBase, INavigationAware, IInitializeAsync
    {
        #region fields
        private readonly IForumManager forumManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private readonly IEventAggregator eventAggregator;
        private string titleMenu = string.Empty;
        private List<ForumCategory> menu;
        private ForumCategory selectedItem;
        /// <summary>
        /// Read from the authentication service in InitializeAsync and used for the categories
        /// request.
        /// </summary>
        private string accessToken;
        /// <summary>
        /// True while a tap-started navigation is still awaiting; further taps are ignored during
        /// that time.
        /// </summary>
        private bool tapped;
        private string accessDenied;
        private bool showAccessDeniedMessage;
        /// <summary>
        /// Zero, which hides the message, until an UnAuthorizedEvent sets it to 20.
        /// </summary>
        private double accessDeniedMessageHeightRequest;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ForumsPageViewModel(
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
            Title = AppResources.MenuForum;
            AccessDeniedMessageHeightRequest = 0;
            ShowAccessDeniedMessage = false;
            ItemTappedCommand = new DelegateCommand<ForumCategory>(OnItemTappedCommand);
        }

        public DelegateCommand<ForumCategory> ItemTappedCommand { get; }

        public List<ForumCategory> Menu
        {
            get => menu;
            set => SetProperty(ref menu, value);
        }

        public string TitleMenu
        {
            get => titleMenu;
            set => SetProperty(ref titleMenu, value);
        }

        public ForumCategory SelectedItem
        {
            get => selectedItem;
            set => SetProperty(ref selectedItem, value);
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

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            accessToken = dorririaAuthentication.TokenInfo.Token;
            // The categories load before the page is shown and OnNavigatedTo runs, so the handlers
            // are attached for the load too, or an access-denied answer would go unseen.
            OnNavigatedTo(parameters);
            await GetCategoriesAsync();
            // Detaching here leaves the OnNavigatedTo subscription as the only one once the page
            // is shown, so each event runs each handler once.
            OnNavigatedFrom(parameters);
        }

        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleGetCategoriesAsyncException);
            eventAggregator.GetEvent<UnAuthorizedEvent>().Unsubscribe(HandleUnAuthorizedEventException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleGetCategoriesAsyncException);
            eventAggregator.GetEvent<UnAuthorizedEvent>().Subscribe(HandleUnAuthorizedEventException);
        }

        /// <summary>
        /// Shows the access-denied text by turning the flag on and giving the message a height of
        /// 20. Nothing in this class hides it again.
        /// </summary>
        private void HandleUnAuthorizedEventException()
        {
            AccessDenied = AppResources.AlertMessageUnAuthorizedForums;
            ShowAccessDeniedMessage = true;
            AccessDeniedMessageHeightRequest = 20;
        }

        /// <summary>
        /// Handle the ExceptionOccurredEvent that is broadcast when a request
        /// to the forum service fails
        /// </summary>
        /// <param name="e">The error message to show</param>
        private async void HandleGetCategoriesAsyncException(string e)
        {
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }

        /// <summary>
        /// Listview Item Selected Command
        /// </summary>
        /// <param name="forumCategory">Selected ForumCategory</param>
        private async void OnItemTappedCommand(ForumCategory forumCategory)
        {
            // Here the null check runs before the connectivity check, so a null tap while offline
            // returns silently, unlike on the topics page.
            if (forumCategory is null)
            {
                return;
            }

            if (!connectivity.IsConnected())
            {
                await dialogService.DisplayAlertAsync(AppResources.AlertTitleInformation, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                return;
            }

            if (tapped)
            {
                return;
            }

            try
            {
                tapped = true;

                var navParams = new NavigationParameters { { "ForumMenuItem", forumCategory } };
                SelectedItem = null;

                // The category goes under 'ForumMenuItem', the key under which
                // ForumTopicsPageViewModel reads a ForumCategory. The route used is
                // 'ForumCategoriesPage'.
                await AuthNavigateAsync("ForumCategoriesPage", navParams);

               
            }
            finally
            {
                // Reset in finally so a failed navigation does not block later taps.
                tapped = false;
            }
        }

        private async Task GetCategoriesAsync()
        {
            // Unlike the other forum loads, this call is not wrapped in try/catch, so an exception
            // from the manager propagates to InitializeAsync's caller. ConfigureAwait(true)
            // resumes on the captured context, where Menu and TitleMenu are set.
            var categories = await forumManager.GetCategoriesAsync(accessToken).ConfigureAwait(true);

            // A null or empty result leaves Menu null and TitleMenu empty, so the page lists no
            // categories. Any access-denied message arrives through the UnAuthorizedEvent instead.
            if (categories is not null && categories.Any())
            {
                Menu = categories;
                // The page Title, set from AppResources.MenuForum, is upper-cased and used as the
                // format argument.
                TitleMenu = string.Format(AppResources.LabelForumsCategories, Title.ToUpper());
            }
        }
    }
}
