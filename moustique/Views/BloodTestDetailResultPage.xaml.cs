/*
 * Rebuilds the view model's list items each time the page appears and shows the list only while it
 * is visible. A flag set on appear and cleared on disappear decides whether navigation events from
 * the aggregator reach the view model.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Events;

namespace moustique.Views
{
    public partial class BloodTestDetailResultPage : CustomContentPage
    {
        /// <summary>
        /// True only between OnAppearing and OnDisappearing.
        /// </summary>
        private bool _isVisit;

        public BloodTestDetailResultPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            this.OverrideBackButton = true;
        }

        private ViewModels.BloodTestDetailResultPageViewModel _viewModel
        {
            // Null when BindingContext is another type, and the calls below would then throw.
            get { return this.BindingContext as ViewModels.BloodTestDetailResultPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // フェードイン効果
            this.listView.Opacity = 1;
            _isVisit = true;

            // 表示内容更新
            _viewModel.CreateItems();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;

            // ちらつき防止対策
            this.listView.Opacity = 0;
        }


        /// <summary>
        /// Hidden instances stay subscribed but ignore the event.
        /// </summary>
        private void NavigationEventRecieve(string pageName)
        {
            //MasterDetailPageすべて倒すイベント
            if (_isVisit == true)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
	}
}
