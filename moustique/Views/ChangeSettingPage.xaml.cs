/*
 * Settings page code-behind that passes hamburger-menu navigation events to its view model only
 * while the page is on screen. The constructor subscribes, and the appearing and disappearing
 * overrides toggle a flag that gates forwarding.
 */
using Prism.Events;
using System;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class ChangeSettingPage : CustomContentPage
    {
        /// <summary>
        /// True between OnAppearing and OnDisappearing; set after the base calls.
        /// </summary>
        bool _isVisit;

        public ChangeSettingPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            // 戻るボタン名を変更する
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // ハンバーガーメニューから、ページ遷移するイベントを受け取る準備
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            OverrideBackButton = true;
        }

        /// <summary>
        /// Evaluated on each access; null when BindingContext is another type.
        /// </summary>
        private ViewModels.ChangeSettingPageViewModel _viewModel => BindingContext as ViewModels.ChangeSettingPageViewModel;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            _isVisit = true;

            // 連携
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _isVisit = false;
        }

        /// <summary>
        /// Events raised while another page is showing are dropped, not queued.
        /// </summary>
        void NavigationEventRecieve(string pageName)
        {
            // 同一画面の場合のみ
            if (_isVisit)
            {
                // ビューモデルに飛ばす
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
