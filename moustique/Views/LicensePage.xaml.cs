/*
 * Shows the license page and passes string payloads published on
 * NavigationFromMasterDetailPageEvent to its view model, but only while the page is visible;
 * OnAppearing and OnDisappearing switch the flag that gates this.
 */
using moustique.Helper;
using moustique.ViewModels;
using Prism.Events;
using System;
using Xamarin.Forms;

namespace moustique.Views {
    public partial class LicensePage : CustomContentPage {
        /// <summary>
        /// True only between OnAppearing and OnDisappearing, so events published while the page is
        /// hidden are ignored.
        /// </summary>
        private bool _isVisit = false;
        public LicensePage(IEventAggregator eventAggregator) {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            //戻るボタンハンドル差し替え。
            this.OverrideBackButton = true;
        }

        private LicensePageViewModel _viewModel
        {
            get
            {
                // Null when the binding context is not a LicensePageViewModel.
                return this.BindingContext as LicensePageViewModel;
            }
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            _isVisit = true;
            if (_viewModel != null) {
                _viewModel.OnAppearing();
            }
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            _isVisit = false;
        }

        private void NavigationEventRecieve(string pageName) {
            if (_isVisit) {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
