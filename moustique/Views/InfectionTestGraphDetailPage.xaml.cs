/*
 * Fills the view model's items while the page is shown and clears them when it hides, and passes
 * names from the subscribed navigation event to the view model only while the page is on screen.
 */
using Prism.Events;
using System;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class InfectionTestGraphDetailPage : CustomContentPage
    {
        /// <summary>
        /// Set by OnAppearing and OnDisappearing; gates event forwarding.
        /// </summary>
        bool _isVisit = false;

        public InfectionTestGraphDetailPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // The subscription lasts beyond visibility, so events can arrive while hidden.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe((pageName) => NavigationEventRecieve(pageName));

            OverrideBackButton = true;
        }

        private moustique.ViewModels.InfectionTestGraphDetailPageViewModel _viewModel
        {
            get
            {
                // Null when BindingContext is another type.
                return BindingContext as moustique.ViewModels.InfectionTestGraphDetailPageViewModel;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;
            _viewModel.CreateItems();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
            _viewModel.ClearItems();
        }

        void NavigationEventRecieve(string pageName)
        {
            // Drops events received while the page is hidden.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
