/*
 * Diet record graph page whose view model builds its items when the page appears and clears them
 * when it disappears. Navigation events from the master-detail page reach the view model only
 * while a visibility flag, set by those two handlers, is true.
 */
using Prism.Events;
using System;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class DietRecordGraphDetailPage : CustomContentPage
    {
        /// <summary>
        /// 表示中フラグ
        /// </summary>
        private bool _isVisit = false;

        public DietRecordGraphDetailPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            this.OverrideBackButton = true;
        }

        #region BindableObject method override

        /// <summary>
        /// Null when BindingContext is not a DietRecordGraphDetailPageViewModel, so that view model
        /// must be bound before the page appears or disappears.
        /// </summary>
        private ViewModels.DietRecordGraphDetailPageViewModel _viewModel
        {
            get { return this.BindingContext as ViewModels.DietRecordGraphDetailPageViewModel; }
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

        /// <summary>
        /// NavigationEvent受信時の処理
        /// </summary>
        /// <param name="pageName">ページ名</param>
        private void NavigationEventRecieve(string pageName)
        {
            // Events that arrive while the page is off screen are dropped, so a hidden page's view
            // model does not respond to navigation.
            if (_isVisit == true)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }

        #endregion
    }
}
