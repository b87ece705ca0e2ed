using Prism.Events;

using Xamarin.Forms;

namespace moustique.Views
{
    public partial class RequestTestFirstPage : CustomContentPage
    {
        /// <summary>
        /// True only between OnAppearing and OnDisappearing, so navigation events that arrive while
        /// the page is off screen are ignored.
        /// </summary>
        private bool _isVisit = false;

        public RequestTestFirstPage(IEventAggregator eventAggregator)
        {

            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // Each event published with a page name is routed to NavigationEventRecieve, which
            // forwards it only while _isVisit is set.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        /// <summary>
        /// Yields null when BindingContext is unset or of another type.
        /// </summary>
        ViewModels.RequestTestFirstPageViewModel _viewModel => BindingContext as ViewModels.RequestTestFirstPageViewModel;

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
            if (_isVisit)
            {
                // Hands the received page name to the view model.
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
