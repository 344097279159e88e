// Stand-in for Prism.Unity.Forms: Prism's registrations and resolutions handed on to Unity.
// Unregistered concrete classes (pages, view models) are built by constructor injection.
using System;
using System.Linq;
using Prism.Ioc;
using Unity;
using Unity.Injection;
using Unity.Resolution;
using Xamarin.Forms;

namespace Prism.Unity
{
    internal class UnityContainerExtension : IContainerExtension
    {
        private readonly IUnityContainer container = new UnityContainer();

        public UnityContainerExtension()
        {
            // Unity would pick NavigationPage(Page root) and build a bare Page for it.
            container.RegisterType<NavigationPage>(new InjectionConstructor());
        }

        public IContainerRegistry Register(Type from, Type to)
        {
            container.RegisterType(from, to);
            return this;
        }

        public IContainerRegistry RegisterSingleton(Type from, Type to)
        {
            container.RegisterSingleton(from, to);
            return this;
        }

        public IContainerRegistry RegisterInstance(Type type, object instance)
        {
            container.RegisterInstance(type, instance);
            return this;
        }

        public object Resolve(Type type)
        {
            return container.Resolve(type);
        }

        public object Resolve(Type type, params (Type Type, object Instance)[] parameters)
        {
            var overrides = parameters
                .Select(parameter => (ResolverOverride)new DependencyOverride(parameter.Type, parameter.Instance))
                .ToArray();
            return container.Resolve(type, overrides);
        }
    }
}
