using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ValmeRia.Events;
using ValmeRia.Localization.Resx;
using ValmeRia.Services;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace ValmeRia.ViewModels
{
    /// <summary>
    /// Base for pages that show a refreshable web list loaded page by page; subclasses supply the
    /// first page, the next pages and the tap action.
    /// </summary>
    public abstract class WebDataPageViewModelBase<T> : ViewModelBase, INavigationAware
    {
        private readonly IEventAggregator eventAggregator;
        private readonly IPageDialogService dialogService;
        private readonly IConnectivityService connectivity;
        private ObservableCollection<T> webData;
        private bool isRefreshing;

        /// <summary>
        /// Initializes a new instance of the <see cref="WebDataPageViewModelBase{T}"/> class.
        /// </summary>
        /// <param name="eventAggregator">Instance of <see cref="IEventAggregator"/></param>
        /// <param name="dialogService">Instance of <see cref="IPageDialogService"/></param>
        /// <param name="connectivityService">Instance of <see cref="IConnectivityService"/></param>
        public WebDataPageViewModelBase(
            IEventAggregator eventAggregator,
            IPageDialogService dialogService,
            IConnectivityService connectivityService)
        {
            this.eventAggregator = eventAggregator;
            this.dialogService = dialogService;
            this.connectivity = connectivityService;

            this.RefreshCommand = new DelegateCommand(this.OnRefreshCommand);
            this.RequestNextPageCommand = new DelegateCommand(this.OnRequestNextPageCommand);
            this.ItemTappedCommand = new DelegateCommand(this.OnItemTappedCommand);

            this.isRefreshing = false;
        }

        /// <summary>
        /// Gets the refresh command.
        /// </summary>
        public DelegateCommand RefreshCommand { get; private set; }

        /// <summary>
        /// Gets the request next page command.
        /// </summary>
        public DelegateCommand RequestNextPageCommand { get; private set; }

        /// <summary>
        /// Gets the item tapped command.
        /// </summary>
        public DelegateCommand ItemTappedCommand { get; private set; }

        /// <summary>
        /// Gets or sets the web data contents.
        /// </summary>
        public ObservableCollection<T> WebData
        {
            get => this.webData;
            set => this.SetProperty(ref this.webData, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the screen is refreshing.
        /// </summary>
        public bool IsRefreshing
        {
            get => this.isRefreshing;
            set => this.SetProperty(ref this.isRefreshing, value);
        }

        /// <summary>
        /// Method that is executed when navigating away from the page.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public void OnNavigatedFrom(INavigationParameters parameters)
        {
            // Paired with the subscription in OnNavigatedTo so a hidden page shows no error alerts
            // and each visit holds only one subscription.
            this.eventAggregator.GetEvent<ExceptionOccurredEvent>().Unsubscribe(this.HandleGetWebDataAsyncException);
        }

        /// <summary>
        /// Method that is executed when navigated to the page.
        /// </summary>
        /// <param name="parameters">Navigation parameters.</param>
        public async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Subscribes on every arrival; without the matching unsubscribe, alerts would be shown
            // once per earlier visit.
            this.eventAggregator.GetEvent<ExceptionOccurredEvent>().Subscribe(this.HandleGetWebDataAsyncException);

            // Loads only on the first visit; returning to the page keeps the existing list and
            // scroll state.
            if (this.WebData == null)
            {
                await this.ReloadWebDataAsync();
            }
        }

        /// <summary>
        /// Gets the web data contents.
        /// </summary>
        /// <returns>Asynchronous method task with the contents for the ViewModel.</returns>
        protected abstract Task<ICollection<T>> GetWebDataAsync();

        /// <summary>
        /// Gets the next page of web data contents.
        /// </summary>
        /// <returns>Asynchronous method task with the content for the ViewModel.</returns>
        protected abstract Task<ICollection<T>> GetWebDataNextPageAsync();

        /// <summary>
        /// Method that is executed when an item is tapped.
        /// </summary>
        protected abstract void HandleItemTapped();

        /// <summary>
        /// Method that is executed when the refresh command is executed.
        /// </summary>
        private async void OnRefreshCommand()
        {
            // A load sets IsRefreshing, which makes the page's RefreshView run this command: skip
            // that run. A pull leaves IsRefreshing false (the page binds it one way).
            if (this.IsRefreshing)
            {
                return;
            }

            // Unlike the first load, a manual refresh checks the connection and alerts the user
            // first.
            if (!this.connectivity.IsConnected())
            {
                await this.dialogService.DisplayAlertAsync(
                    AppResources.AlertTitleInformation,
                    AppResources.AlertMessageNoInternetConnection,
                    AppResources.AlertOkButtonText);

                return;
            }

            await this.ReloadWebDataAsync();
        }

        /// <summary>
        /// Method that is executed when the request next page command is executed.
        /// </summary>
        private async void OnRequestNextPageCommand()
        {
            if (!this.connectivity.IsConnected())
            {
                await this.dialogService.DisplayAlertAsync(
                    AppResources.AlertTitleInformation,
                    AppResources.AlertMessageNoInternetConnection,
                    AppResources.AlertOkButtonText);

                return;
            }

            try
            {
                this.IsRefreshing = true;

                // Appends to the existing list. If WebData is still null because the first load
                // failed, or the request for the page failed, the catch below ends the command.
                foreach (var item in await this.GetWebDataNextPageAsync())
                {
                    this.WebData.Add(item);
                }
            }
            catch
            {
                // prevent unhandled exception, the user already receives an alert from another class
                // when a web data error occurs
            }
            finally
            {
                this.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Method that is executed when an item is tapped.
        /// </summary>
        private async void OnItemTappedCommand()
        {
            if (!this.connectivity.IsConnected())
            {
                await this.dialogService.DisplayAlertAsync(
                    AppResources.AlertTitleInformation,
                    AppResources.AlertMessageNoInternetConnection,
                    AppResources.AlertOkButtonText);

                return;
            }

            this.HandleItemTapped();
        }

        /// <summary>
        /// Reload the web data.
        /// </summary>
        private async Task ReloadWebDataAsync()
        {
            try
            {
                this.IsRefreshing = true;

                var items = await this.GetWebDataAsync();

                // A new collection replaces the old one, so a refresh discards pages loaded
                // earlier.
                this.WebData = new ObservableCollection<T>(items);
            }
            catch
            {
                // prevent unhandled exception, the user already receives an alert from another class
                // when a web data error occurs
            }
            finally
            {
                this.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Handles the get web data async exception.
        /// </summary>
        /// <param name="e">The alert text.</param>
        private async void HandleGetWebDataAsyncException(string e)
        {
            await this.dialogService.DisplayAlertAsync(
                AppResources.AlertExceptionTitle,
                e,
                AppResources.AlertOkButtonText);
        }
    }
}
