/*
 * Code-behind for a page whose four checkbox clicks each flip a matching boolean on its view
 * model. It also receives page names published through Prism's event aggregator and passes them to
 * the view model, but only while the page is on screen, which `_isVisit` tracks from the appearing
 * and disappearing overrides.
 */
using Prism.Events;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class RequestTestThirdPage : CustomContentPage
    {
        #region Private Member

        /// <summary>
        /// True only between OnAppearing and OnDisappearing.
        /// </summary>
        private bool _isVisit;
        #endregion

        #region Constructor

        public RequestTestThirdPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            // Every constructed instance subscribes, so the `_isVisit` check is what limits
            // handling to the shown page.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            OverrideBackButton = true;
        }
        #endregion

        #region Propeties

        /// <summary>
        /// Cast with `as`, so this yields null when BindingContext holds any other type.
        /// </summary>
        private ViewModels.RequestTestThirdPageViewModel _viewModel
        {
            get { return BindingContext as ViewModels.RequestTestThirdPageViewModel; }
        }
        #endregion

        #region Event

        private void OnIsSmokingCheckBoxClicked(object sender, System.EventArgs e)
        {
            // Flips the stored value instead of reading the checkbox; the three handlers below
            // work the same way.
            _viewModel.IsSmoking = !_viewModel.IsSmoking;
        }

        private void OnIsDrinkingCheckBoxClicked(object sender, System.EventArgs e)
        {
            _viewModel.IsDrinking = !_viewModel.IsDrinking;
        }

        private void OnIsMedicineCheckBoxClicked(object sender, System.EventArgs e)
        {
            _viewModel.IsMedicine = !_viewModel.IsMedicine;
        }

        private void OnIsAfterMealCheckBoxClicked(object sender, System.EventArgs e)
        {
            _viewModel.IsAfterMeal = !_viewModel.IsAfterMeal;
        }
        #endregion

        #region Override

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
        #endregion

        #region Navigation

        private void NavigationEventRecieve(string pageName)
        {
            // Events arriving while the page is hidden are dropped, not queued.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
        #endregion
    }
}
