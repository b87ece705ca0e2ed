/*
 * Code-behind for the medical check history page. It passes page-name navigation events to its
 * view model only while the page is on screen, and rebuilds the list items each time the page
 * appears.
 */
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
	/// <summary>
	/// 健診歴画面クラスを実装します。
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedicalCheckHistoryPage
	    : CustomContentPage
    {
        /// <summary>
        /// True only between OnAppearing and OnDisappearing, so a hidden page ignores navigation
        /// events.
        /// </summary>
        bool _isVisit = false;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="eventAggregator">イベント</param>
		public MedicalCheckHistoryPage(IEventAggregator eventAggregator)
        {
			InitializeComponent();

            // 次画面には戻るを全てに明記する
            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

			// ナビゲーションイベント登録
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            OverrideBackButton = true;
		}
			
		/// <summary>
		/// ViewModel
		/// </summary>
		ViewModels.MedicalCheckHistoryPageViewModel _viewModel
		{
			// Null when BindingContext is another type, and callers use it without a check.
			get { return BindingContext as ViewModels.MedicalCheckHistoryPageViewModel; }
		}

		/// <summary>
		/// OnAppearing
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
            _isVisit = true;

			// 一覧の項目を作成する
			_viewModel.CreateItems();

			// Shows the list again only after the items have been rebuilt.
			listView.Opacity = 1;
		}

		/// <summary>
		/// OnDisappearing
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_isVisit = false;

			listView.Opacity = 0;
		}

		/// <summary>
		/// ナビゲーションイベント受信
		/// </summary>
		/// <param name="pageName">画面名</param>
		void NavigationEventRecieve(string pageName)
		{
			// The subscription stays active while the page is hidden, so this flag does the
			// filtering.
			if (_isVisit)
			{
				_viewModel.NavigationEventRecieve(pageName);
			}
		}
	}
}
