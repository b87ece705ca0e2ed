/*
 * Forwards page names from a navigation event to the view model, but only while the page is shown.
 * The constructor subscribes once, and OnAppearing and OnDisappearing toggle the flag that gates
 * forwarding.
 */
using Prism.Events;
using System;

using Xamarin.Forms;

namespace moustique.Views
{
    public partial class RequestTestFourthPage : CustomContentPage
    {
        private bool _isVisit;

        public RequestTestFourthPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        private ViewModels.RequestTestFourthPageViewModel _viewModel
        {
            // Null when BindingContext is another type, so forwarding would then throw.
            get { return BindingContext as ViewModels.RequestTestFourthPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
        }

        private void NavigationEventRecieve(string pageName)
        {
            // The subscription remains while the page is hidden, so this check stops an off-screen
            // page from reacting.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
