/*
 * Shows the list of forum categories below one parent category and opens the one the user taps.
 * Prism calls InitializeAsync with the parent passed under "ForumMenuItem". It stores the access
 * token and that parent, then GetCustomerCategoriesAsync fetches the child list into Menu and
 * builds TitleMenu, with IsRefreshing true while the call runs. A tap on a row goes through
 * OnItemTappedCommand, which checks the connection and a busy flag before navigating to
 * ForumTopicsPage with that row. While the page is current, messages published with
 * ExceptionOccurredEvent are shown as alerts.
 */
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.Forums.DataTransferObjects;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using ValmeRia.Services.iCentral.Forum;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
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
    public class ForumCategoriesPageViewModel : AuthPageViewModelBase, IInitializeAsync, INavigationAware, INavigatedAware
    {
        private readonly IForumManager forumManager;
        private readonly IDorririaAuthentication dorririaAuthentication;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private readonly IEventAggregator eventAggregator;
        public ForumCategoriesPageViewModel(IForumManager forum, INavigationService navigationService, IDorririaAuthentication dorriria, IPageDialogService dialog, IEventAggregator aggregator, IConnectivityService connectivityService) : base(navigationService, dorriria)
        {
            forumManager = forum;
            dorririaAuthentication = dorriria;
            dialogService = dialog;
            connectivity = connectivityService;
            eventAggregator = aggregator;

            Title = AppResources.MenuForum;

            ItemTappedCommand = new DelegateCommand<ForumCategory>(OnItemTappedCommand);
        }

        #region Events

        /// <summary>
        /// Receives the message string published with ExceptionOccurredEvent and shows it in an
        /// alert; it is attached only between OnNavigatedTo and OnNavigatedFrom.
        /// </summary>
        private async void HandleForumCategoriesAsyncException(string e)
        {
            await dialogService.DisplayAlertAsync(AppResources.AlertExceptionTitle, e, AppResources.AlertOkButtonText);
        }
        #endregion

        #region Commands

        /// <summary>
        /// Item Tapped Command.
        /// </summary>
        public DelegateCommand<ForumCategory> ItemTappedCommand { get; }

        /// <summary>
        /// Without a connection the user gets an alert, even for a null row. A null row, or a tap
        /// while an earlier navigation is still awaited, is ignored. The flag is reset in finally,
        /// so a failed navigation does not block later taps.
        /// </summary>
        private async void OnItemTappedCommand(ForumCategory category)
        {
            if (!connectivity.IsConnected())
            {
                await dialogService.DisplayAlertAsync(AppResources.AlertTitleInformation, AppResources.AlertMessageNoInternetConnection, AppResources.AlertOkButtonText);
                return;
            }

            if (category == null)
                return;

            if (this.tapped)
                return;

            try
            {
                this.tapped = true;
                var navigationParam = new NavigationParameters
                {
                    { "ForumMenuItem", category }
                };

                // Clears the selection before navigating, so the list shows no highlighted row on
                // return and the same row can be tapped again.
                SelectedItem = null;
                await AuthNavigateAsync("ForumTopicsPage", navigationParam);
            }
            finally
            {
                this.tapped = false;
            }
        }
        #endregion

        #region Methods

        //
        //  Get all the customer categories.
        //
        private async Task GetCustomerCategoriesAsync()
        {
            // Tags sent with any caught error, so the crash report names the view model and method
            // that failed.
            var properties = new Dictionary<string, string>
            {{ "ViewModel", "ForumCategoriesPageViewModel" }, { "Function", "GetCustomerCategoriesAsync" }};

            try
            {
                IsRefreshing = true;

                // Menu takes the result as returned, so a null or empty list leaves Menu null or
                // empty.
                Menu = await forumManager.GetCustomerCategoriesAsync(accessToken, category.ForumsUri);

                // The title is built only for a non-empty result, from the parent's display text
                // in upper case; for example "General" is inserted as "GENERAL" into the resource
                // format.
                if (Menu != null && Menu.Any())
                    TitleMenu = string.Format(AppResources.LabelForumsCategoriesContent, category.DisplayText.ToUpper());
            }
            catch (Exception ex)
            {
                // Errors are reported and swallowed, so InitializeAsync finishes normally and the
                // page keeps whatever Menu held.
                Crashes.TrackError(ex, properties);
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
            // Prism's Unsubscribe removes the subscription made with the same method in
            // OnNavigatedTo, so each visit holds one subscription.
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(HandleForumCategoriesAsyncException);
        }

        public void OnNavigatedTo(INavigationParameters parameters)
        {
            eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(HandleForumCategoriesAsyncException);
        }

        public async Task InitializeAsync(INavigationParameters parameters)
        {
            // Without the key nothing is loaded. The token is read once here and reused for the
            // call. The cast throws if the value under the key is not a ForumCategory.
            if (parameters.ContainsKey("ForumMenuItem"))
            {
                accessToken = dorririaAuthentication.TokenInfo.Token;
                category = (ForumCategory)parameters["ForumMenuItem"];

                await GetCustomerCategoriesAsync();
            }
        }
        #endregion

        #region Properties
        private List<ForumCategory> menu;
        /// <summary>
        /// Token copied in InitializeAsync and passed to the manager call.
        /// </summary>
        private string accessToken;
        /// <summary>
        /// Parent category; its ForumsUri drives the load and its DisplayText drives the title.
        /// </summary>
        private ForumCategory category;
        private ForumCategory selectedItem;
        private bool isRefreshing;
        /// <summary>
        /// Busy flag that stops a second navigation while one is still awaited.
        /// </summary>
        private bool tapped;
        private string titleMenu = string.Empty;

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

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }
        #endregion
    }
}
