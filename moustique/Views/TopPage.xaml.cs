/*
 * Code-behind for the top page: it records whether the page is on screen and forwards
 * back-navigation events published from the master-detail page to its view model. Appearing and
 * disappearing are also passed on to the view model.
 */
using Prism.Events;
using Xamarin.Forms;

namespace moustique.Views
{
	public partial class TopPage : CustomContentPage
    {
        /// <summary>
        /// Set to true in OnAppearing and to false in OnDisappearing. NavigationEventRecieve reads
        /// it to tell whether the page is currently shown.
        /// </summary>
        bool _isVisit;

        public TopPage(IEventAggregator eventAggregator)
		{
            InitializeComponent();

            //戻るボタンの文言を変更します
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // MasterDetailからの戻るボタンのイベントの受け取り
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
        }

        moustique.ViewModels.TopPageViewModel _viewModel
        {
            get { return BindingContext as moustique.ViewModels.TopPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
            _viewModel.OnDisappearing();
        }

        void NavigationEventRecieve(string pageName) {
            // 画面が表示中またはTopPage以外の場合は戻るボタンの処理を呼ぶ
            if (_isVisit || !_viewModel.IsTopVisible())
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
	}
}
