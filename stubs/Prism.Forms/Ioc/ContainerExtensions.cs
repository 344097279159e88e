// Stand-in for Prism.Forms: the generic forms of resolving and registering, and the registration
// of pages for navigation (the key is the view's class name).
using Prism.Mvvm;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Ioc
{
    public static class ContainerExtensions
    {
        public static T Resolve<T>(this IContainerProvider containerProvider)
        {
            return (T)containerProvider.Resolve(typeof(T));
        }

        public static IContainerRegistry Register<TFrom, TTo>(this IContainerRegistry containerRegistry)
            where TTo : TFrom
        {
            return containerRegistry.Register(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry RegisterSingleton<TFrom, TTo>(this IContainerRegistry containerRegistry)
            where TTo : TFrom
        {
            return containerRegistry.RegisterSingleton(typeof(TFrom), typeof(TTo));
        }

        public static IContainerRegistry RegisterInstance<T>(this IContainerRegistry containerRegistry, T instance)
        {
            return containerRegistry.RegisterInstance(typeof(T), instance);
        }

        public static void RegisterForNavigation<TView>(this IContainerRegistry containerRegistry)
            where TView : Page
        {
            // The registry argument goes unused. Prism registers the page with the container under
            // this name, whereas here it goes into PageNavigationRegistry instead.
            PageNavigationRegistry.Register(typeof(TView).Name, typeof(TView));
        }

        public static void RegisterForNavigation<TView, TViewModel>(this IContainerRegistry containerRegistry)
            where TView : Page
            where TViewModel : class
        {
            PageNavigationRegistry.Register(typeof(TView).Name, typeof(TView));
            ViewModelLocator.Register(typeof(TView), typeof(TViewModel));
        }
    }
}
