using moustique.ViewModels;
using Prism.Events;
using Xamarin.Forms;

namespace moustique.Views
{
	/// <summary>
	/// 採血依頼5ページ
	/// </summary>
    public partial class RequestTestFifthPage : CustomContentPage
	{
		/// <summary>
		/// 画面が遷移しているフラグ
		/// </summary>
		bool _isVisit;

		/// <summary>
		/// Initializes a new instance of the <see cref="RequestTestFifthPage"/> class.
		/// </summary>
		/// <param name="eventAggregator">Event aggregator.</param>
		public RequestTestFifthPage(IEventAggregator eventAggregator)
		{
			// Builds the page from its XAML; AutowireViewModel there makes Prism set the view
			// model as BindingContext.
			InitializeComponent();

		    // This title shows on the back button of the next page pushed over this one.
		    NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

			// MaterDetailページ経由でのナビゲーション開始通知を受け取る為にイベントを設定する
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

			// バックボタンが押されたらOnBackButtonPressedメソッドが呼ばれます。
			OverrideBackButton = true;
		}

		/// <summary>
		/// Gets the view model.
		/// </summary>
		/// <value>The view model.</value>
		RequestTestFifthPageViewModel _viewModel 
		{
			get
			{
				// Null while the BindingContext is not a RequestTestFifthPageViewModel.
				return BindingContext as RequestTestFifthPageViewModel;
			}
		}

		/// <summary>
		/// 表示された時にコールされる処理
		/// </summary>
		protected override void OnAppearing()
		{	
			base.OnAppearing();

			// 画面遷移フラグをONにする
			_isVisit = true;
		}

		/// <summary>
		/// 非表示になった時にコールされる処理
		/// </summary>
		protected override void OnDisappearing()
		{	
			// Clearing the flag stops side-menu notices from reaching the view model while another
			// page covers this one.
			base.OnDisappearing();

			// 画面遷移フラグをOFFにする
			_isVisit = false;
		}		

		/// <summary>
        /// ページ遷遷移イベント受信処理
		/// </summary>
		/// <param name="pageName">ページ名</param>
        private void NavigationEventRecieve(string pageName)
        {
			// 表示中だったら、リレゼントナビゲーション開始通知を送って、そうでなかったら何もしない
			if (_isVisit)
			{
				// ViewModel側に送る
				_viewModel.NavigationEventRecieve(pageName);
			}
		}
	}
}
