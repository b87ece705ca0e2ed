/*
 * Code-behind for a help page that passes master-detail navigation events to its view model only
 * while the page is on screen; OnAppearing sets the _isVisit flag, OnDisappearing clears it, and
 * the event handler checks it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Events;
using moustique.ViewModels;

namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : CustomContentPage
    {
        /// <summary>
        /// Starts false, so events published before the first OnAppearing are ignored.
        /// </summary>
        private bool _isVisit = false;

        public HelpPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        private HelpPageViewModel _viewModel { get { return BindingContext as HelpPageViewModel; } }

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
            // When the page is hidden, the page name is dropped rather than queued.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
