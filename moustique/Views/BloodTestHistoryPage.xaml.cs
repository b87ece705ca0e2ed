/*
 * The page's code-behind rebuilds its view model's items each time the page appears and passes
 * master-detail navigation events to the view model only while the page is on screen. OnAppearing
 * sets _isVisit and OnDisappearing clears it, and that flag gates the forwarding. The list view is
 * made visible on appear and invisible on disappear.
 */
using System;
using Xamarin.Forms;
using Prism.Events;
using moustique.ViewModels;

namespace moustique.Views
{
    public partial class BloodTestHistoryPage : CustomContentPage
    {
        private bool _isVisit;

        public BloodTestHistoryPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // Events from this subscription can arrive while the page is hidden, so
            // NavigationEventRecieve checks _isVisit before acting.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            OverrideBackButton = true; //バックボタン（デバイス標準）押下時イベントを使用する
        }

        /// <summary>
        /// The as cast gives null for any other binding context, and the members below use it
        /// without a check, so BindingContext must be this view model.
        /// </summary>
        private BloodTestHistoryPageViewModel _viewModel => BindingContext as BloodTestHistoryPageViewModel;

        //描画前処理
        protected override void OnAppearing() 
        {
            base.OnAppearing();
            _isVisit = true; //画面遷移状態フラグ用（MasterDetailPage.Isresent通知イベントが常に通るのでガードが必要）
            // The items are rebuilt on every appearance, so returning to the page refreshes the
            // list.
            _viewModel.CreateItems();

            //高速表示防止対応
            listView.Opacity = 1;
        }

        //画面を抜ける際の後処理
        protected override void OnDisappearing() 
        {
            base.OnDisappearing();
            _isVisit = false; //画面遷移状態フラグ用（MasterDetailPage.Isresent通知イベントが常に通るのでガードが必要）

            //高速表示防止対応
            listView.Opacity = 0;
        }

        //　masterDetailPage.IsPresented = false を検出して押した
        private void NavigationEventRecieve(string pageName)
        {
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
