/*
 * Medical check graph page built the same way: its view model creates items on appearing and
 * clears them on disappearing. Navigation events from the master-detail page are forwarded to it
 * only while a flag, set by those two handlers, is true.
 */
using Prism.Events;
using System;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class MedicalCheckGraphDetailPage : CustomContentPage
    {
        /// <summary>
        /// 表示中フラグ
        /// </summary>
        private bool _isVisit = false;

        public MedicalCheckGraphDetailPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            this.OverrideBackButton = true;
        }

        #region BindableObject method override

        /// <summary>
        /// The as cast yields null unless BindingContext is a MedicalCheckGraphDetailPageViewModel,
        /// so that binding must exist before the appearing handlers run.
        /// </summary>
        private ViewModels.MedicalCheckGraphDetailPageViewModel _viewModel
        {
            get { return this.BindingContext as ViewModels.MedicalCheckGraphDetailPageViewModel; }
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
            // Between OnDisappearing and the next OnAppearing the flag is false, so received page
            // names are ignored here.
            if (_isVisit == true)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }

        #endregion
    }
}
