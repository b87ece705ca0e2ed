/*
 * Code-behind for a page that has its view model build its items when shown, clear them when
 * hidden, and handle item taps. A visibility flag set in those two overrides limits master-detail
 * navigation events to while the page is shown.
 */
using System;
using Prism.Events;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class DietRecordPage : CustomContentPage
    {
        private bool _isVisit;
        public DietRecordPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            // Events that arrive while the page is hidden are dropped by NavigationEventRecieve,
            // not queued.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            OverrideBackButton = true;
        }
        private moustique.ViewModels.DietRecordPageViewModel _viewModel
        {
            get
            {
                return BindingContext as moustique.ViewModels.DietRecordPageViewModel;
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

        private async void OnItemClickedCommand(object sender, EventArgs e)
        {
            // Casting to TappedEventArgs throws for any other argument type, and a null Parameter
            // throws when converted to a string.
            await _viewModel.OnItemClicked(((TappedEventArgs)e).Parameter.ToString());
        }

        private void NavigationEventRecieve(string pageName)
        {
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
