/*
 * Passes this page's lifecycle events and the navigation events from the event aggregator on to
 * the bound view model. The visibility flag, set on appearing and cleared on disappearing, makes
 * only a page on screen act on those navigation events.
 */
using moustique.ViewModels;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DietInputPage : CustomContentPage
    {
        private bool _isVisit;

        public DietInputPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            // The subscription lasts as long as the page, so events also arrive while it is
            // hidden.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        /// <summary>
        /// Null when BindingContext is unset or of another type.
        /// </summary>
        DietInputPageViewModel _viewModel { get { return BindingContext as DietInputPageViewModel; } }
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
            _viewModel.OnAppearing();
        }
        private void NavigationEventRecieve(string pageName)
        {
            // Drops events received while the page is not on screen.
            if (!_isVisit) return;
            _viewModel.NavigationEventRecieve(pageName);
        }
    }
}
