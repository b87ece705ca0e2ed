/*
 * Backs a settings screen with one switch that writes straight through to
 * SettingsProperties.IsShowTutorial, and passes push-notification events on. The switch setter
 * calls ChangeSetting after SetProperty, so every assignment, including the one in the
 * constructor, stores the value. Page-name events are handed to ViewModelController. A
 * notification-on alert, once confirmed, publishes MasterDetailUnsubscribeEvent and then resets
 * navigation to TopPage.
 */
using Prism.Navigation;
using Prism.Events;
using Prism.Services;

namespace moustique.ViewModels
{
	public class SettingTutorialPageViewModel : BaseViewModel
	{
		/// <summary>
		/// スイッチ状態フラグ
		/// </summary>
		private bool _isSwitch;

		private readonly INavigationService _navigationService;
		private readonly IEventAggregator _eventAggregator;
		private readonly IPageDialogService _pageDialogService;
		private ViewModelController _controller;


		/// <summary>
		/// スイッチ状態変更通知プロパティ
		/// </summary>
		public bool IsSwitch
		{
			get { return _isSwitch; }
			set
			{
				// ChangeSetting runs on every set, even when SetProperty finds the value
				// unchanged.
				SetProperty(ref _isSwitch, value);
				//チュートリアル再表示設定の変更
				ChangeSetting();
			}
		}

		/// <summary>
		/// チュートリアル再表示設定の変更
		/// </summary>
		private void ChangeSetting()
		{
			SettingsProperties.IsShowTutorial = IsSwitch;
		}

		/// <summary>
		/// プッシュ通知（NavigatePage以外）受信時
		/// </summary>
		/// <param name="pageName">プッシュ通知対象の画面名</param>
		public async void NavigationEventRecieve(string pageName)
		{
			// A dialog is shown by default. Only a target of this same page,
			// "SettingTutorialPage", turns it off.
			var isDialog = true;
			//チュートリアル画面開いている場合、ダイアログ表示しない
			if (pageName == "SettingTutorialPage")
			{
				isDialog = false;
			}
			await _controller.NavigationEventRecieved(pageName, false, true, isDialog);
		}

		/// <summary>
		/// SettingTutorialPageViewModelクラスのコンストラクタ
		/// </summary>
		/// <param name="eventAggregator"></param>
		/// <param name="navigationService"></param>
		/// <param name="pageDialogService"></param>
		/// <param name="mstqContents"></param>
		public SettingTutorialPageViewModel(
			IEventAggregator eventAggregator,
			INavigationService navigationService,
			IPageDialogService pageDialogService,
			IMstqContents mstqContents
		)
		{
			this._eventAggregator = eventAggregator;
			this._navigationService = navigationService;
			this._pageDialogService = pageDialogService;
			// Assigning through the property makes ChangeSetting write the loaded value straight
			// back to SettingsProperties.
			IsSwitch = SettingsProperties.IsShowTutorial;
			Title = Resources.Msg_Tutorial;
			// _controller stays null until this line, and NavigationEventRecieve depends on it.
			_controller = new ViewModelController(
				eventAggregator,
				navigationService,
				mstqContents,
				pageDialogService
			);
		}

		public void OnAppearing()
		{
		}

		public override void OnNavigatedFrom(NavigationParameters parameters)
		{
			base.OnNavigatedFrom(parameters);
		}

		/// <summary>
		///ハードボタン（手動戻る）押下時
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			// While IsBusy is true, this returns true so the back press is consumed. Otherwise the
			// base class decides.
			return IsBusy ? true : base.OnBackButtonPressed();
		}

		/// <summary>
		/// プッシュ通知(通知オン)受信時
		/// </summary>
		public async override void OnNotificationReceived()
		{
			//アラート表示
			var pushNotificationDisplayAlert = new PushNotificationDisplayAlert(_pageDialogService);
			// A false result means the user cancelled.
			var ret = await pushNotificationDisplayAlert.ShowDisplayAlertInfo();
			//キャンセル押下の場合、何もしない
			if (ret == false) return;

			//TopPageへ遷移
			_eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
			// The leading slash makes this an absolute Prism navigation, which replaces the
			// navigation stack with MyMasterDetailPage, CustomNavigatePage and TopPage.
			await _navigationService.NavigateAsync(
				string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage"),
				null, null, true
			);
		}
	}
}
