/*
 * Shows a list of past meals, rebuilding it from the view model each time the page appears and
 * hiding it while the page is off screen. A navigation event from Prism's event aggregator is
 * passed on with its page name to the view model only while the page is shown; the _isVisit flag,
 * set on appearing and cleared on disappearing, tracks this.
 */
using System;
using Xamarin.Forms;
using Prism.Events;
using Prism.Mvvm;
using moustique.ViewModels;

namespace moustique.Views
{
    /// <summary>
    /// 食べた食事履歴画面.
    /// </summary>
    public partial class DietHistoryPage : CustomContentPage
    {
        /// <summary>
        /// 画面が表示されたか.
        /// </summary>
        private bool _isVisit;

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="eventAggregator">イベント通知</param>
        public DietHistoryPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            // This subscription is made once and outlives each visible period, so
            // NavigationEventRecieve checks _isVisit before acting.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        /// <summary>
        /// ViewModel取得
        /// </summary>
        DietHistoryPageViewModel _viewModel
        {
            // Yields null when BindingContext is another type, which would make the calls below
            // throw.
            get { return BindingContext as DietHistoryPageViewModel; } 
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;

            // Items are rebuilt on every appearance, not only the first.
            _viewModel.CreateItems();

            listView.Opacity = 1d;
            InvalidateMeasure();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;

            // Opacity 1 is set again in OnAppearing.
            listView.Opacity = 0d;
        }

        /// <summary>
        /// 画面遷移通知受信.
        /// </summary>
        /// <param name="pageName">遷移先画面名</param>
        private void NavigationEventRecieve(string pageName)
        {
            // 表示中の場合
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
