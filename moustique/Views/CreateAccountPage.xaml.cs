using moustique.Helper;
using moustique.ViewModels;
using Prism.Events;
using System;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class CreateAccountPage : CustomContentPage
    {
        /// <summary> 表示中はtrue </summary>
        private bool _isVisit;




        /// <summary>
        /// コンストラクター
        /// </summary>
        public CreateAccountPage(IEventAggregator eventAggregator) : base()
        {
            // Builds the XAML-defined layout first, before the back-button title and the event
            // subscription are set up.
            InitializeComponent();

            // タブ戻る際に「戻る」と表示させる
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // ナビゲーション
            eventAggregator
                .GetEvent<NavigationFromMasterDetailPageEvent>()
                .Subscribe(NavigationEventRecieve);

            // バックキーを押したときは自身のページを強制的に閉じる
            OverrideBackButton = true;
        }





        /// <summary>
        /// ビューモデルを取得します
        /// </summary>
        private CreateAccountPageViewModel _viewModel
        {
            // The cast yields null when the BindingContext is not a CreateAccountPageViewModel, so
            // the calls through this property would throw a NullReferenceException in that case.
            get { return this.BindingContext as CreateAccountPageViewModel; }
        }





        /// <summary>
        /// ビューが表示されたときの処理を実装します
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The flag set here lets NavigationEventRecieve forward events only while this page is
            // on screen.
            _isVisit = true;
            _viewModel.OnAppearing();
        }

        /// <summary>
        /// ビューが非表示になるときの処理を実装します
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The subscription stays in place while the page is hidden, so clearing the flag is
            // what stops events from reaching the view model.
            _isVisit = false;
            _viewModel.OnAppearing();
        }

        /// <summary>
        /// 表示中の場合にナビゲーションの終了イベントを受信します
        /// </summary>
        /// <param name="pageName">ページ名</param>
        private void NavigationEventRecieve(string pageName)
        {
            // The constructor subscribes once and the page does not unsubscribe, so events arrive
            // whether or not the page is showing, and this check filters them.
            if (_isVisit == true)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
