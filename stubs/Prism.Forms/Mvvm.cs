// Stand-in for Prism.Mvvm: BindableBase and the XAML ViewModelLocator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    /// <summary>
    /// Only SetProperty raises PropertyChanged here; Prism's BindableBase also offers
    /// OnPropertyChanged.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }

    /// <summary>moustique.Views.XPage gets moustique.ViewModels.XPageViewModel, built by the application's container.</summary>
    public static class ViewModelLocator
    {
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: (bindable, oldValue, newValue) => { if ((bool?)newValue == true) Autowire(bindable); });

        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        /// <summary>Builds the view model for a view; set by the application.</summary>
        public static Func<object, Type, object> ViewModelFactory { get; set; } = (view, type) => Activator.CreateInstance(type);

        static void Autowire(BindableObject view)
        {
            var viewType = view.GetType();
            // Always appends ViewModel, so XView looks for XViewViewModel; Prism's convention
            // appends only Model to a name ending in View.
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.") + "ViewModel";
            var vmType = viewType.Assembly.GetType(name);
            if (vmType == null) return;
            view.BindingContext = ViewModelFactory(view, vmType);
        }
    }
}
