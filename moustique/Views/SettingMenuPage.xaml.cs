/*
 * Shows the settings menu and passes navigation events from Prism's event aggregator to its view
 * model, but only while the page is on screen. OnAppearing and OnDisappearing toggle a flag so
 * events arriving while the page is hidden are dropped.
 */
using moustique.Converters;
using moustique.ViewModels;
using Prism.Events;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingMenuPage : CustomContentPage
    {
        public SettingMenuPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        /// <summary>
        /// Null when BindingContext is not a SettingMenuPageViewModel, so OnAppearing needs that
        /// binding already set.
        /// </summary>
        private SettingMenuPageViewModel _viewModel { get => BindingContext as SettingMenuPageViewModel; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
        }

        private void NavigationEventRecieve(string pageName)
        {
            if (_isVisit)
            {
                // Runs only between OnAppearing and OnDisappearing.
                _viewModel.NavigationEventRecieve(pageName);
            }
        }

        /// <summary>
        /// False until the first OnAppearing.
        /// </summary>
        bool _isVisit;
    }
}
