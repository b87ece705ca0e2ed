/*
 * Shows a list page whose rows the view model rebuilds each time the page appears. OnAppearing and
 * OnDisappearing set a visited flag and show or hide the list. The navigation handler, subscribed
 * in the constructor, passes a page name to the view model only while that flag is set, so a page
 * that is not showing ignores the event.
 */
using System;
using moustique;
using moustique.ViewModels;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class InfectionTestDetailResultPage : CustomContentPage
    {
        #region フィールド

        /// <summary>
        /// 表示済みフラグ
        /// </summary>
        private bool _isVisit;

        #endregion

        #region コンストラクタ
        public InfectionTestDetailResultPage(Prism.Events.IEventAggregator eventAggregator)
        {
            InitializeComponent();

            //バックボタンタイトル最小化
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            //navigation event受信
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(this.NavigationEventRecieve);

            OverrideBackButton = true;
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// ViewModel
        /// </summary>
        private InfectionTestDetailResultPageViewModel _viewModel
        {
            get
            {
                return this.BindingContext as InfectionTestDetailResultPageViewModel;
            }
        }
        #endregion

        #region イベント

        protected override void OnAppearing()
        {
            base.OnAppearing();
            //選択済み
            _isVisit = true;

            //リスト作成
            _viewModel.CreateItems();

            // Restored to full opacity after the items are rebuilt, undoing the 0 that
            // OnDisappearing sets.
            listView.Opacity = 1;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            //未選択
            _isVisit = false;

            listView.Opacity = 0;
        }


        #endregion

        #region 内部イベント

        private void NavigationEventRecieve(string pageName)
        {
            // False before the first OnAppearing and after each OnDisappearing, so the event is
            // dropped in those states.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }

        #endregion
    }
}
