/*
 * Backs the home screen: a fixed six-entry menu whose last four entries carry "new" badges copied
 * from SettingsProperties, plus the account name and login button state. Construction subscribes
 * to login-completed and title-change events, sets the login button and account name from stored
 * user info, and starts an automatic login from the last saved token. Button, tap, refresh and
 * pushed-navigation handlers share one lock flag that is set before they start. Sync paths clear
 * it when they finish, while navigating handlers leave it set until OnAppearing clears it on
 * return. A static flag, raised when the page disappears or the title leaves the home title, makes
 * pushed navigation requests be ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using moustique.Helper;

namespace moustique.ViewModels
{
	public class TopPageViewModel : BaseViewModel, INavigationAware
	{
		/// <summary>
		/// Static, so every instance of this view model shares it; while true,
		/// NavigationEventRecieve does nothing.
		/// </summary>
		private static bool _navigationCheck = false;
		/// <summary>
		/// メニュー一覧
		/// </summary>
		public ObservableCollection<TopPageMenuItem> _menus = new ObservableCollection<TopPageMenuItem> {
			new TopPageMenuItem{ ItemText= Resources.Top_menu_medical, PageName="MedicalCheckHistoryPage", ImagePath="list_health_icon.png", BackgroundColor = "#F39C12",IsNew = false },
			new TopPageMenuItem{ ItemText= Resources.Top_menu_diet, PageName="DietHistoryPage", ImagePath="list_bmi_icon.png", BackgroundColor = "#F39C12",IsNew = false },
			new TopPageMenuItem{ ItemText= Resources.Top_menu_bloodtest, PageName="BloodTestHistoryPage", ImagePath="list_fat_icon.png", BackgroundColor = "#219980",IsNew = false },
			new TopPageMenuItem{ ItemText= Resources.Top_menu_cancer, PageName="InfectionTestHistoryPage", ImagePath="list_canser_icon.png", BackgroundColor = "#219980",IsNew = false },
			new TopPageMenuItem{ ItemText= Resources.Top_menu_infection, PageName="InfectionTestHistoryPage", ImagePath="list_ctype_icon.png", BackgroundColor = "#219980", IsNew = false},
			new TopPageMenuItem{ ItemText= Resources.Top_menu_biochemistry, PageName="InfectionTestHistoryPage", ImagePath="list_biochemistry_icon.png", BackgroundColor = "#219980", IsNew = false},
		};

		/// <summary>
		/// メニュー一覧
		/// </summary>
		public ObservableCollection<TopPageMenuItem> Menus
		{
			get { return _menus; }
			set { SetProperty(ref _menus, value); }
		}

		private TopPageMenuItem _selectedItem;

		/// <summary>
		/// 選択されたメニュー
		/// </summary>
		public TopPageMenuItem SelectedItem
		{
			get { return _selectedItem; }
			set { SetProperty(ref _selectedItem, value); }
		}

		private string _accountName = string.Empty;

		/// <summary>
		/// 画面に表示するアカウント名
		/// </summary>
		public string AccountName
		{
			get { return _accountName; }
			set { SetProperty(ref _accountName, value); }
		}

		private bool _loginBtnVisible;

		/// <summary>
		/// ログインボタンの表示非表示のフラグ
		/// </summary>
		public bool LoginBtnVisible
		{
			get { return _loginBtnVisible; }
			set { SetProperty(ref _loginBtnVisible, value); }
		}

		private bool _isRefresing;

		/// <summary>
		/// 結果照会取得中くるくるのフラグ
		/// </summary>
		public bool IsRefresing
		{
			get { return _isRefresing; }
			set { SetProperty(ref _isRefresing, value); }
		}

		private readonly INavigationService _navigationService;
		private readonly IMstqContents _mstqContentsService;
		private readonly IEventAggregator _eventAggregator;
		private readonly IPageDialogService _pageDialogService;

		/// <summary>
		/// Indices into Menus used by IsNewContents: 2 is the blood-test entry, 3 cancer, 4
		/// infection and 5 biochemistry. The last three all open InfectionTestHistoryPage, and
		/// ItemTapped tells them apart only by publishing the entry's ItemText. Menus must keep at
		/// least six entries or IsNewContents throws an index error.
		/// </summary>
		private const int LifeStyleIndex = 2;
		private const int TumorIndex = 3;
		private const int InfectionIndex = 4;
		private const int BiochemistryIndex = 5;

		/// <summary>
		/// Created at the end of the constructor; the login, inspection-request and
		/// pushed-navigation flows are delegated to it.
		/// </summary>
		private ViewModelController _controller;

		public TopPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, IPageDialogService pageDialogService)
		{
			this._navigationService = navigationService;
			this._mstqContentsService = mstqContentsService;
			this._eventAggregator = eventAggregator;
			this._pageDialogService = pageDialogService;

			// Both subscriptions are made before AutoLoginChallenge runs, because an already
			// logged-in user is handled by publishing LoginCompletedEvent back to this same
			// instance.
			this._eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompleted);
			this._eventAggregator.GetEvent<ChangeTitleEvent>().Subscribe(ChangeTitleEventReceive);

			//コマンドセット
			LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
			ItemTappedCommand = new DelegateCommand<TopPageMenuItem>(ItemTapped);
			RefreshCommand = DelegateCommand.FromAsyncHandler(Refresh);
			KensaRequestClickedCommand = new DelegateCommand(KensaRequestClicked);

			// 現在ログインしているかチェックする
			var data = _mstqContentsService.GetUserInfo();
			// AutoLoginChallenge reads LoginBtnVisible right after this, so it must be set first.
			LoginBtnVisible = CommonDef.GetLoginButtonVisibility(data, _mstqContentsService.IsLogin());
			// 以前自動ログイン
			AutoLoginChallenge();

			AccountName = CommonDef.GetDisplayAccountName(data);

			Title = Resources.Msg_Home;

			_controller = new ViewModelController( eventAggregator,  navigationService,  mstqContentsService,  pageDialogService);
		}

		/// <summary>
		/// プルトゥ・リフレッシュのコマンド
		/// </summary>
		public DelegateCommand RefreshCommand { get; set; }

		private async Task Refresh()
		{
			// Ends the pull-to-refresh spinner at once; the busy indicator is shown instead while
			// syncing.
			IsRefresing = false;
			// 連続押下防止
			if (!_locker) {
				// When logged out, or when another action holds the lock, the pull simply ends
				// with no sync.
				if (_mstqContentsService.IsLogin()) {
					_locker = true;
					// Waits 800 ms on iOS or 150 ms on Android, and not at all elsewhere, before
					// showing the busy indicator.
					if (Device.OS == TargetPlatform.iOS){
						await Task.Delay(800);
					} else if (Device.OS == TargetPlatform.Android) {
						await Task.Delay(150);
					}
					IsBusy = true;
					await Task.Run(() => { RefreshImple(); });
				}
			}
		}
		private async Task RefreshImple()
		{
			try {
				// The finally block runs whether or not Sync throws, so badges, busy flag and lock
				// are restored in every case.
				await _mstqContentsService.Sync();
			} finally {
				// Menus, IsBusy and _locker are updated on the main thread because RefreshImple
				// runs from Task.Run on a worker thread.
				Device.BeginInvokeOnMainThread(() => {
					IsNewContents();
					IsBusy = false;
					_locker = false;
				});
			}
		}

		/// <summary>
		/// メニュータップ時のコマンド
		/// </summary>
		public DelegateCommand<TopPageMenuItem> ItemTappedCommand { get; set; }


		private async void ItemTapped(TopPageMenuItem menuItem)
		{
			// 連続押下防止
			if (_locker == true)
				return;
			// The lock is not released here; it stays set while the new page is shown, and
			// OnAppearing clears it when this page returns.
			_locker = true;
			//Viewを消す、他のボタン押下を無効化する
			SelectedItem = null;
			await _navigationService.NavigateAsync(menuItem.PageName);

			//タブタイトル選択イベント発行
			_eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(menuItem.ItemText);
		}

		/// <summary>
		/// ログインボタンのクリック時のコマンド
		/// </summary>
		public DelegateCommand LoginButtonClickedCommand { get; set; }

		/// <summary>
		/// ログインボタン押下時の処理
		/// </summary>
		private async void LoginButtonClicked()
		{
			// 連続押下防止
			if (_locker == true)
				return;
			// As in ItemTapped, the lock stays set after the login flow until OnAppearing clears
			// it.
			_locker = true;
			await _controller.LoginButtonClickedEvent();
		}

		/// <summary>
		/// 検査依頼ボタンのクリック時のコマンド
		/// </summary>
		public DelegateCommand KensaRequestClickedCommand { get; set; }

		private async void KensaRequestClicked()
		{
			// 連続押下防止
			if (_locker == true)
				return;
			_locker = true;
			await _controller.KensaRequestClickedEvent();
			// After No or an error nothing navigates away, so the buttons are released here.
			_locker = false;
		}

		/// <summary>
		/// Handles LoginCompletedEvent. A non-null model means a fresh login, so the last and first
		/// names are shown separated by one space and the login button is hidden. A null model, or
		/// no stored user info, shows the default account name with the button visible.
		/// </summary>
		private void LoginCompleted(UserInfoModel model)
		{
			// The badges are refreshed first, whichever branch follows.
			IsNewContents();

			UserInfoModel userInfo = _mstqContentsService.GetUserInfo();
			if (userInfo != null)
			{
				if (model != null)
				{//はじめてログイン
					AccountName = model.LastName + " " + model.FirstName;
					LoginBtnVisible = false;
				}
				else
				{//TopPageに戻ってきた時
					LoginBtnVisible = true;
					AccountName = Resources.AccountDefault;

				}
			}
			else {
				LoginBtnVisible = true;
				AccountName = Resources.AccountDefault;
			}

		}

		private void IsNewContents()
		{
			// The copy holds the same item objects, so setting IsNew changes the shown item too.
			// Writing it back into Menus at its index raises a replace notification so the list
			// redraws that row. Example: if IsNewKensaCatTumor becomes true while entry 3 shows
			// false, only entry 3 is updated and replaced; unchanged entries raise nothing.
			ObservableCollection<TopPageMenuItem> tempMenu = new ObservableCollection<TopPageMenuItem>(Menus);
			//生活習慣カテゴリ
			if (tempMenu [LifeStyleIndex].IsNew != SettingsProperties.IsNewKensaCatLifeStyle) {
				tempMenu[LifeStyleIndex].IsNew = SettingsProperties.IsNewKensaCatLifeStyle;
				Menus [LifeStyleIndex] = tempMenu [LifeStyleIndex];
			}

			//腫瘍カテゴリ
			if (tempMenu [TumorIndex].IsNew != SettingsProperties.IsNewKensaCatTumor) {
				tempMenu[TumorIndex].IsNew = SettingsProperties.IsNewKensaCatTumor;
				Menus [TumorIndex] = tempMenu [TumorIndex];
			}

			//感染症カテゴリ
			if (tempMenu [InfectionIndex].IsNew != SettingsProperties.IsNewKensaCatInfection) {
				tempMenu[InfectionIndex].IsNew = SettingsProperties.IsNewKensaCatInfection;
				Menus [InfectionIndex] = tempMenu [InfectionIndex];
			}

			//生化学カテゴリ
			if (tempMenu [BiochemistryIndex].IsNew != SettingsProperties.IsNewKensaCatBiochemistry) {
				tempMenu [BiochemistryIndex].IsNew = SettingsProperties.IsNewKensaCatBiochemistry;
				Menus [BiochemistryIndex] = tempMenu [BiochemistryIndex];
			}
		}

		/// <summary>
		/// ページの最初に表示する前処理
		/// </summary>
		public void OnAppearing()
		{
			// While an automatic login is in progress, the lock and busy flag are left as they
			// are; otherwise returning to this page releases the lock a button or tap handler
			// took.
			if (!_isAutoLogin) {
				//ボタン押下時のロックを外す
				_locker = false;
				IsBusy = false;
			}
			//起動画面での処理結果を更新
			SettingsProperties.IsLaunchedPush = false;
			//画面遷移時に処理しないようにフラグを下げとく
			_navigationCheck = false;

			// Syncs only when logged in and a result sync has been flagged. The flag is cleared
			// first so the sync runs once; otherwise only the badges are refreshed from stored
			// settings.
			if (_mstqContentsService.IsLogin () && !SettingsProperties.IsLaunchedPush && SettingsProperties.IsSyncKensaResult) {
				SettingsProperties.IsSyncKensaResult = false;
				Sync ();
			}
			else {
				IsNewContents();
			}

			// The notice-menu flag is republished on every appearance.
			_eventAggregator.GetEvent<NotificationReceivedEvent>().Publish(SettingsProperties.IsMenuInfoNew);
		}

		/// <summary>
		/// 初回アプリ起動後の結果照会
		/// </summary>
		/// <returns></returns>
		private async Task Sync()
		{
			// Holds the lock and busy flag for the whole sync, then clears both together after the
			// badges are updated.
			_locker = true;
			IsBusy = true;
			await _mstqContentsService.Sync();
			IsNewContents();
			_locker = IsBusy = false;
		}

		/// <summary>
		/// 以前自動ログイン
		/// </summary>
		/// <returns></returns>
		private async Task AutoLoginChallenge()
		{
			// ログイン済みならなにもしない
			if (_mstqContentsService.IsLogin ()) {
				// Already logged in: if the login button is still showing, the stored user info is
				// published so LoginCompleted sets the name and hides the button.
				_isAutoLogin = false;
				if (LoginBtnVisible) {
					_eventAggregator.GetEvent<LoginCompletedEvent>().Publish(_mstqContentsService.GetUserInfo());
				}
				return;
			}

			// 直近で成功したログインアカウント情報を取得する
			ResponceTokenModel data = SQLiteClient.getInstance ().GetResponseToken ();

			// Badges are refreshed before the saved-token check, so they are current on both
			// paths.
			IsNewContents();
			// ログインデータがなければ終わり
			if (data == null) {
				//ボタン押下時のロックを外す
				_locker = false;
				IsBusy = false;
                _isAutoLogin = false;
				// With no saved token, the device is registered on a worker thread. On first
				// launch the notice list is then fetched in the background, and a non-empty list
				// marks the notice menu as new and publishes that. IsFirstLaunched is cleared only
				// after the fetch finishes.
				await Task.Run (() => {
					_mstqContentsService.RegistDevice ();
				});

				if (SettingsProperties.IsFirstLaunched) {
					Task.Run (async() => {
						//お知らせの取得　
						IEnumerable<PushInfoListItem> tempPushList = await _mstqContentsService.GetPushInfoList();
						ObservableCollection<PushInfoListItem> pushList = new ObservableCollection<PushInfoListItem> ();
						foreach (var item in tempPushList) {
							pushList.Add (item);
						}
						if (pushList.Count > 0) {
							SettingsProperties.IsMenuInfoNew = true;
							_eventAggregator.GetEvent<NotificationReceivedEvent>().Publish(SettingsProperties.IsMenuInfoNew);
						}
						SettingsProperties.IsFirstLaunched = false;
					});
				}

				return;
			}
			//ロック開始
			_locker = true;
			//自動ログイン
			await LoginProc (data.Account, data.Qualification, false, false, _eventAggregator, _navigationService, _mstqContentsService, _pageDialogService);

		}

		/// <summary>
		/// ページが画面から消えた時の処理。
		/// </summary>
		public void OnDisappearing()
		{
			//画面遷移時に処理しないようにフラグを上げる(NavigateToNewLogin用に）
			_navigationCheck = true;
		}

		/// <summary>
		/// 工程の途中でパラメータを受け取る
		/// </summary>
		/// <param name="parameters"></param>
		public void OnNavigateTo(NavigationParameters parameters)
		{
			if (parameters.ContainsKey ("title")) {
				
			}
		}

		/// <summary>
		/// NavigateFromから起こるイベント処理
		/// </summary>
		/// <param name="parameters"></param>
		public void OnNavigateFrom (NavigationParameters parameters) 
		{
			if (parameters.ContainsKey ("title")) {
				
			}
		}

		/// <summary>
		/// プッシュ通知等によるページ遷移のメソッド
		/// </summary>
		/// <param name="pageName"></param>
		public async void NavigationEventRecieve(string pageName)
		{
			// Requests are ignored while the page is away or titled other than home, and while
			// another action holds the lock.
			if (_navigationCheck)
				return;
			if (_locker)
				return;
			_locker = true;
			// A request for TopPage itself keeps the page busy and blocks further requests until
			// the controller returns, then releases all three flags. For any other page the lock
			// stays set until OnAppearing clears it.
			if (pageName == "TopPage")
			{
				IsBusy = true;
				_navigationCheck = true;
			}
			await _controller.NavigationEventRecieved(pageName, false, false, true);

			if (pageName == "TopPage")
			{
				IsBusy = false;
				_navigationCheck = false;
				_locker = false;
			}
		}

		/// <summary>
		/// 端末のバックボタン押下時の挙動
		/// </summary>
		/// <returns>falseだと戻す、trueだと止める</returns>
		public override bool OnBackButtonPressed()
		{
			// 連続押下防止
			if (IsBusy)
				return true;
			// Reached only when not busy; while busy, true is returned and the back press is
			// stopped.
			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// 通知受信時のアクション
		/// </summary>
		public override async void OnNotificationReceived()
		{
			// A pending result sync asks the user first and refreshes only on a true answer;
			// Refresh still does nothing when logged out or locked. Otherwise only the notice-menu
			// flag is republished.
			if (SettingsProperties.IsSyncKensaResult)
			{
				// Cleared before the dialog opens, so a second notification arriving meanwhile
				// takes the other branch.
				SettingsProperties.IsSyncKensaResult = false;

				var dlg = new PushNotificationDisplayAlert(_pageDialogService);
				var diag = await dlg.ShowDisplayAlertTopKensaResult();
				if (diag == true)
				{
					await Refresh();
				}
			}
			else
			{
				_eventAggregator.GetEvent<NotificationReceivedEvent>().Publish(SettingsProperties.IsMenuInfoNew);
			}
		}

		private void ChangeTitleEventReceive(string title)
		{
			Title = title;
			// Any title other than the home title raises the shared flag, so pushed navigation is
			// ignored while another title is shown; the home title lowers it again.
			_navigationCheck = (Title == Resources.Msg_Home) ? false : true;

		}

		/// <summary>
		/// Returns the shared flag as it stands: true after OnDisappearing or a non-home title,
		/// false after OnAppearing or the home title.
		/// </summary>
		public bool IsTopVisible()
		{
			return _navigationCheck;
		}
	}
}
