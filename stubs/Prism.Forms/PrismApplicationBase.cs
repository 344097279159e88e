// Stand-in for Prism.Forms: the application base that builds the container, registers Prism's own
// services, lets the platform and the app register theirs, then calls OnInitialized. The container
// itself comes from the derived class (Prism.Unity.PrismApplication hands on to Unity).
using Prism.Events;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace Prism
{
    public abstract class PrismApplicationBase : Application
    {
        protected PrismApplicationBase(IPlatformInitializer initializer)
        {
            var container = CreateContainerExtension();
            Container = container;
            ContainerLocator.Container = container;

            container.RegisterInstance(typeof(IContainerProvider), container);
            container.RegisterSingleton(typeof(IEventAggregator), typeof(EventAggregator));
            container.Register(typeof(INavigationService), typeof(PageNavigationService));
            container.Register(typeof(IPageDialogService), typeof(PageDialogService));

            initializer?.RegisterTypes(container);
            RegisterTypes(container);

            // Not bound to any page: relative navigation starts from Application.MainPage.
            NavigationService = new PageNavigationService(container);

            OnInitialized();
        }

        public IContainerProvider Container { get; }

        protected INavigationService NavigationService { get; }

        protected abstract IContainerExtension CreateContainerExtension();

        protected abstract void RegisterTypes(IContainerRegistry containerRegistry);

        protected abstract void OnInitialized();
    }
}
