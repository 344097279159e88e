// Stand-in for Prism.Forms: the AutowireViewModel attached property. When set to true on a view,
// the view's BindingContext becomes its view model, resolved from the application's container
// with an INavigationService bound to that page. The view model is the one registered for the
// view, else by convention "A.Views.B.X" -> "A.ViewModels.B.XViewModel" in the view's assembly.
using System;
using System.Collections.Generic;
using Prism.Ioc;
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutowireViewModelChanged);

        private static readonly Dictionary<Type, Type> registeredViewModels = new Dictionary<Type, Type>();

        public static bool GetAutowireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        internal static void Register(Type viewType, Type viewModelType)
        {
            lock (registeredViewModels)
            {
                registeredViewModels[viewType] = viewModelType;
            }
        }

        /// <summary>
        /// Sets the view's BindingContext to its view model; leaves it alone when the view has none.
        /// </summary>
        internal static void Autowire(BindableObject view)
        {
            var viewModelType = GetViewModelType(view.GetType());
            if (viewModelType == null)
            {
                return;
            }

            var container = ContainerLocator.Container
                ?? throw new InvalidOperationException("No Prism application has created a container yet.");
            var navigationService = PageNavigationService.ForPage(container, view as Page);
            view.BindingContext = container.Resolve(viewModelType, (typeof(INavigationService), navigationService));
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if ((bool)newValue)
            {
                Autowire(bindable);
            }
        }

        private static Type GetViewModelType(Type viewType)
        {
            lock (registeredViewModels)
            {
                if (registeredViewModels.TryGetValue(viewType, out var registered))
                {
                    return registered;
                }
            }

            var viewName = viewType.FullName;
            if (viewName == null || !viewName.Contains(".Views."))
            {
                return null;
            }

            return viewType.Assembly.GetType(viewName.Replace(".Views.", ".ViewModels.") + "ViewModel");
        }
    }
}
