// Stand-in for Prism.Forms: navigation over Xamarin.Forms pages. Each service is bound to a page
// (the view model's own page) or, for the application's service, to none (it then starts from
// Application.MainPage).
// - "/A/B/C" builds A, B and C and makes A the MainPage; "B/C" goes on from the bound page.
// - A page added under a MasterDetailPage (a FlyoutPage) becomes its Detail (IsPresented then
//   comes from IMasterDetailPageOptions.IsPresentedAfterNavigation); under a NavigationPage it is
//   pushed (the first one becomes its root); under any other page it is pushed onto the
//   NavigationPage that page is in.
// - Each new page is created through the container, autowired if it has no BindingContext, and
//   initialized (IInitialize, IInitializeAsync) before it is added; once all are shown, the page
//   left gets OnNavigatedFrom and each new page OnNavigatedTo.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Ioc;
using Prism.Mvvm;
using Xamarin.Forms;

namespace Prism.Navigation
{
    public class PageNavigationService : INavigationService
    {
        private readonly IContainerProvider container;
        private Page page;

        public PageNavigationService(IContainerProvider container)
        {
            this.container = container;
        }

        /// <summary>
        /// A service bound to the page (not a second constructor: Unity would pick it and build a
        /// bare Page for it).
        /// </summary>
        internal static PageNavigationService ForPage(IContainerProvider container, Page page)
        {
            return new PageNavigationService(container) { page = page };
        }

        public Task<INavigationResult> NavigateAsync(string name)
        {
            return NavigateAsync(name, null);
        }

        public Task<INavigationResult> NavigateAsync(Uri uri, INavigationParameters parameters)
        {
            return NavigateAsync(uri?.OriginalString, parameters);
        }

        public async Task<INavigationResult> NavigateAsync(string name, INavigationParameters parameters)
        {
            try
            {
                await NavigatePathAsync(name, parameters as NavigationParameters ?? new NavigationParameters());
                return new NavigationResult(null);
            }
            catch (Exception ex)
            {
                return new NavigationResult(ex);
            }
        }

        /// <summary>
        /// Pops the NavigationPage the bound page is in; fails when there is nothing to pop.
        /// </summary>
        public async Task<INavigationResult> GoBackAsync()
        {
            try
            {
                var origin = page ?? Application.Current?.MainPage
                    ?? throw new InvalidOperationException("There is no page to go back from.");
                var navigationPage = origin as NavigationPage
                    ?? (origin as FlyoutPage)?.Detail as NavigationPage
                    ?? FindNavigationPage(origin);

                if (navigationPage == null || navigationPage.Navigation.NavigationStack.Count < 2)
                {
                    throw new InvalidOperationException("There is no page to go back to.");
                }

                var popped = navigationPage.CurrentPage;
                await navigationPage.PopAsync(false);

                var parameters = new NavigationParameters();
                NotifyNavigatedFrom(popped, parameters);
                NotifyNavigatedTo(navigationPage.CurrentPage, parameters);
                return new NavigationResult(null);
            }
            catch (Exception ex)
            {
                return new NavigationResult(ex);
            }
        }

        /// <summary>
        /// The page the user sees: through the modal stack, MasterDetailPage (FlyoutPage).Detail and
        /// NavigationPage.CurrentPage.
        /// </summary>
        internal static Page GetDisplayedPage(Page root)
        {
            var current = root;
            if (current == null)
            {
                return null;
            }

            var modals = current.Navigation.ModalStack;
            if (modals.Count > 0)
            {
                current = modals[modals.Count - 1];
            }

            while (true)
            {
                if (current is FlyoutPage flyout && flyout.Detail != null)
                {
                    current = flyout.Detail;
                }
                else if (current is NavigationPage navigationPage && navigationPage.CurrentPage != null)
                {
                    current = navigationPage.CurrentPage;
                }
                else
                {
                    return current;
                }
            }
        }

        private async Task NavigatePathAsync(string path, NavigationParameters parameters)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new ArgumentException("The navigation path is empty.", nameof(path));
            }

            var application = Application.Current
                ?? throw new InvalidOperationException("There is no running application.");
            var absolute = path.StartsWith("/", StringComparison.Ordinal);
            var names = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 0)
            {
                throw new ArgumentException($"The navigation path '{path}' names no page.", nameof(path));
            }

            var left = GetDisplayedPage(application.MainPage);
            Page parent = null;
            if (!absolute)
            {
                parent = page ?? application.MainPage
                    ?? throw new InvalidOperationException($"There is no page to navigate to '{path}' from.");
            }

            Page root = null;
            var shown = new List<Page>();
            foreach (var name in names)
            {
                var next = CreatePage(name);
                await InitializeAsync(next, parameters);

                if (parent == null)
                {
                    root = next;
                }
                else
                {
                    await AddPageAsync(parent, next);
                }

                shown.Add(next);
                parent = next;
            }

            if (root != null)
            {
                application.MainPage = root;
            }

            if (left != null)
            {
                NotifyNavigatedFrom(left, parameters);
            }

            foreach (var shownPage in shown)
            {
                NotifyNavigatedTo(shownPage, parameters);
            }
        }

        private Page CreatePage(string name)
        {
            var viewType = PageNavigationRegistry.GetViewType(name);
            var created = (Page)container.Resolve(viewType);
            if (created.BindingContext == null)
            {
                ViewModelLocator.Autowire(created);
            }

            return created;
        }

        private static async Task AddPageAsync(Page parent, Page child)
        {
            if (parent is FlyoutPage flyout)
            {
                flyout.Detail = child;
                flyout.IsPresented = flyout is IMasterDetailPageOptions options && options.IsPresentedAfterNavigation;
                return;
            }

            var navigationPage = parent as NavigationPage ?? FindNavigationPage(parent);
            if (navigationPage == null || child is NavigationPage)
            {
                throw new NotSupportedException(
                    $"Cannot navigate to {child.GetType().Name} from {parent.GetType().Name}: a page can only be set as a MasterDetailPage's (FlyoutPage's) Detail or pushed onto a NavigationPage.");
            }

            await navigationPage.PushAsync(child, false);
        }

        private static NavigationPage FindNavigationPage(Page start)
        {
            for (var element = start.Parent; element != null; element = element.Parent)
            {
                if (element is NavigationPage navigationPage)
                {
                    return navigationPage;
                }
            }

            return null;
        }

        private static async Task InitializeAsync(Page target, INavigationParameters parameters)
        {
            foreach (var item in Participants(target))
            {
                (item as IInitialize)?.Initialize(parameters);
                if (item is IInitializeAsync initializeAsync)
                {
                    await initializeAsync.InitializeAsync(parameters);
                }
            }
        }

        private static void NotifyNavigatedFrom(Page target, INavigationParameters parameters)
        {
            foreach (var item in Participants(target))
            {
                (item as INavigatedAware)?.OnNavigatedFrom(parameters);
            }
        }

        private static void NotifyNavigatedTo(Page target, INavigationParameters parameters)
        {
            foreach (var item in Participants(target))
            {
                (item as INavigatedAware)?.OnNavigatedTo(parameters);
            }
        }

        /// <summary>
        /// The page and its own view model; a BindingContext the page only inherits from its parent
        /// (a NavigationPage under MainPage, say) is not the page's view model.
        /// </summary>
        private static IEnumerable<object> Participants(Page target)
        {
            yield return target;

            var viewModel = target.BindingContext;
            if (viewModel != null && !(target.Parent is BindableObject parent && ReferenceEquals(parent.BindingContext, viewModel)))
            {
                yield return viewModel;
            }
        }
    }
}
