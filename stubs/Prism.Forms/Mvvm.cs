// Stand-in for Prism.Forms (not served by any registry): the Prism.Mvvm type the app's XAML sets.
using System;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    /// <summary>
    /// AutowireViewModel="True" makes the view's BindingContext its view model, found by name in
    /// the view's assembly: X.Views.LogInPage pairs with X.ViewModels.LogInPageViewModel, and any
    /// other X.HomePage with X.HomePageViewModel.
    /// </summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool), typeof(ViewModelLocator), false,
                propertyChanged: OnAutowireViewModelChanged);

        /// <summary>
        /// Builds the view model for a view; set by the application.
        /// </summary>
        internal static Func<BindableObject, Type, object> ViewModelFactory;

        public static bool GetAutowireViewModel(BindableObject bindable)
        {
            return (bool)bindable.GetValue(AutowireViewModelProperty);
        }

        public static void SetAutowireViewModel(BindableObject bindable, bool value)
        {
            bindable.SetValue(AutowireViewModelProperty, value);
        }

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bool)newValue)
            {
                return;
            }
            var viewType = bindable.GetType();
            var viewModelName = viewType.Namespace.EndsWith(".Views")
                ? $"{viewType.Namespace.Substring(0, viewType.Namespace.Length - ".Views".Length)}.ViewModels.{viewType.Name}ViewModel"
                : $"{viewType.FullName}ViewModel";
            bindable.BindingContext = ViewModelFactory(bindable, viewType.Assembly.GetType(viewModelName, true));
        }
    }
}
