/*
 * Code-behind that builds the view model's items when the page appears, clears them when it
 * leaves, and forwards master-detail navigation events to the view model only while the page is
 * shown.
 */
using moustique.ViewModels;
using OxyPlot.Xamarin.Forms;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BloodTestGraphDetailPage : CustomContentPage
    {
        /// <summary>
        /// True from OnAppearing until OnDisappearing; navigation events are forwarded only while
        /// it is set.
        /// </summary>
        private bool _isVisit;

		public BloodTestGraphDetailPage(IEventAggregator eventAggregator)
		{
			InitializeComponent();
		    NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            OverrideBackButton = true;
        }

        private BloodTestGraphDetailPageViewModel _viewModel
        {
            // Yields null when the BindingContext is not this view model type.
            get { return BindingContext as BloodTestGraphDetailPageViewModel; }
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

        private void NavigationEventRecieve(string pageName)
        {
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
