/*
 * Code-behind for a diet graph page: the view model rebuilds its items each time the page appears
 * and clears them when it is hidden. Graph taps and master-detail navigation events go to the view
 * model, but navigation events only while the page is on screen.
 */
using moustique.ViewModels;
using Prism.Events;
using System;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class DietRecordGraphPage : CustomContentPage
    {
        // 結果照会画面がVisibleどうか
        private bool _isVisit = false;

        // コンストラクタ
        public DietRecordGraphPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // ナビゲーションのイベントを追加
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
        
            OverrideBackButton = true;
        }

        // バインドしているViewModel
        private DietRecordGraphPageViewModel _viewModel
        {
            // The BindingContext must already be a DietRecordGraphPageViewModel before the page
            // appears, because the "as" cast yields null otherwise.
            get { return BindingContext as DietRecordGraphPageViewModel; }
        }

        // 画面表示時の処理
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;

            // リストを再表示する
            _viewModel.CreateItems();
        }

        // 画面が非表示になるタイミングの処理
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;

            // リストをクリアする
            _viewModel.ClearItems();

        }

        private async void OnGraphClicked(object sender, EventArgs e)
        {
            // The cast requires the tap to arrive as TappedEventArgs; its parameter is passed to
            // the view model as a string.
            await _viewModel.GraphItemTapped(((TappedEventArgs)e).Parameter.ToString());
        }

        // ナビゲーションでMasterDetailが表示されたときのイベント
        private void NavigationEventRecieve(string pageName)
        {
            // The subscription stays active while the page is hidden, so this flag keeps a hidden
            // page from acting on the event.
            if (_isVisit == true)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }

    }
}
