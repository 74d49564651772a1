// Stands in for Prism.Forms' ViewModelLocator and Prism.Core's view model location.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    /// <summary>
    /// Attached property that sets a view's BindingContext to its view model, created at once from
    /// the container. The view model type is the one registered for the view, else by convention
    /// "….Views.X" gives "….ViewModels.XViewModel" in the view's assembly.
    /// </summary>
    public static class ViewModelLocator
    {
        private static readonly Dictionary<Type, Type> _viewModelTypes = new Dictionary<Type, Type>();

        /// <summary>
        /// Creates the view model for a view; the application sets it before any page exists.
        /// </summary>
        internal static Func<object, Type, object> ViewModelFactory { get; set; } = (view, type) => Activator.CreateInstance(type);

        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireViewModelChanged);

        public static bool? GetAutowireViewModel(BindableObject bindable)
        {
            return (bool?)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool? value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        internal static void Register(Type viewType, Type viewModelType)
        {
            _viewModelTypes[viewType] = viewModelType;
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!((bool?)newValue ?? false))
                return;

            var viewModelType = GetViewModelType(bindable.GetType());
            if (viewModelType == null)
                return;

            bindable.BindingContext = ViewModelFactory(bindable, viewModelType);
        }

        private static Type GetViewModelType(Type viewType)
        {
            if (_viewModelTypes.TryGetValue(viewType, out var viewModelType))
                return viewModelType;

            var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
            var suffix = viewName.EndsWith("View") ? "Model" : "ViewModel";

            return viewType.Assembly.GetType(viewName + suffix);
        }
    }
}
