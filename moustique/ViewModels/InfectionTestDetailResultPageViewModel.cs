/*
 * Shows the result history of one blood test item for the current test kind, along with login
 * state for the header. Two Prism events feed it: SelectedTestItemEvent supplies the item name and
 * title, and TestKindNotifyEvent supplies the kind and the description. CreateItems then fills
 * HistoryItems on a background task once both values have arrived. A shared _locker flag is set by
 * the button handlers, by navigation and by list building. While it is set, further taps return
 * early and OnBackButtonPressed returns true.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using moustique.Messages;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace moustique.ViewModels
{
	/// <summary>
	/// InfectionTestDetailResultPageViewModel
	/// </summary>
	public class InfectionTestDetailResultPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Written only by the SelectedItem setter, which always stores null.
        /// </summary>
        private DetailHistoryItem _selectedItem;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMstqContents _mstqContentsService;
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private ViewModelController _controller;
        /// <summary>
        /// Kind text from the latest TestKindNotifyEvent; SetToListImple waits until this and Name
        /// are both non-empty.
        /// </summary>
        private string _currentTestKind;

        private ObservableCollection<DetailHistoryItem> _historyItems = new ObservableCollection<DetailHistoryItem>();

        /// <summary>
        /// Name
        /// </summary>
        private string _name = string.Empty;

        /// <summary>
        /// AccountName
        /// </summary>
        private string _accountName = string.Empty;

        /// <summary>
        /// LoginButtonText
        /// </summary>
        private string _loginButtonText = string.Empty;

        /// <summary>
        /// LoginBtnVisible
        /// </summary>
        private bool _loginBtnVisible = true;

        /// <summary>
        /// Description
        /// </summary>
        private string _description = string.Empty;

        public InfectionTestDetailResultPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContentsService,
            IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _mstqContentsService = mstqContentsService;
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            // Prism pub/sub events do not replay earlier publications, so these handlers see only
            // events published after construction.
            _eventAggregator.GetEvent<SelectedTestItemEvent>().Subscribe(OnSelectedTestItemEventReceived);
            _eventAggregator.GetEvent<TestKindNotifyEvent>().Subscribe(OnCurrentTestKindEventReceived);
            _eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompleted);
            KensaRequestClickedCommand = new DelegateCommand(KensaRequestClicked);

            // The login button and account name start from the stored user info; LoginCompleted
            // refreshes them later.
            var userInfo = _mstqContentsService.GetUserInfo();
            LoginBtnVisible = CommonDef.GetLoginButtonVisibility(userInfo, _mstqContentsService.IsLogin());
            AccountName = CommonDef.GetDisplayAccountName(userInfo);

            // Login, test request and page navigation are handed to this controller, which is
            // built from the same four services.
            _controller = new ViewModelController(eventAggregator,navigationService,mstqContentsService,pageDialogService);
            LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);

            Title = Resources.Msg_BloodTestResult;
        }
        public ObservableCollection<DetailHistoryItem> HistoryItems
        {
            get => _historyItems;
            set => SetProperty(ref _historyItems, value);
        }
        /// <summary>
        /// The getter always returns null and the setter stores null whatever is passed, so a
        /// tapped row never stays selected.
        /// </summary>
        public DetailHistoryItem SelectedItem
        {
            get => null; 
            set => SetProperty(ref _selectedItem, null);
        }
        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get => _name;
            set
            {
                SetProperty(ref _name, value, nameof(Name));
            }
        }

        /// <summary>
        /// AccountName
        /// </summary>
        public string AccountName
        {
            get => _accountName;
            set
            {
                SetProperty(ref _accountName, value, nameof(AccountName));
            }
        }

        /// <summary>
        /// LoginButtonText
        /// </summary>
        public string LoginButtonText
        {
            get => _loginButtonText;
            set
            {
                SetProperty(ref _loginButtonText, value, nameof(LoginButtonText));
            }
        }

        /// <summary>
        /// LoginBtnVisible
        /// </summary>
        public bool LoginBtnVisible
        {
            get => _loginBtnVisible;
            set
            {
                SetProperty(ref _loginBtnVisible, value, nameof(LoginBtnVisible));
            }
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get => _description;
            set
            {
                SetProperty(ref _description, value, nameof(Description));
            }
        }
        public DelegateCommand LoginButtonClickedCommand
        {
            get;
            set;
        }
        public DelegateCommand KensaRequestClickedCommand
        {
            get;
            set;
        }

        /// <summary>
        /// OnSelectedTestItemEventReceived
        /// </summary>
        /// <param name="itemName">検査項目名</param>
        private void OnSelectedTestItemEventReceived(string itemName)
        {
            Name = itemName;

            // The title shows the item name through the DetailContentName format string.
            Title = string.Format(Resources.DetailContentName, Name);
        }
        private void OnCurrentTestKindEventReceived(MstqTestContents contents)
        {
            _currentTestKind = contents.GetKensaKind();

            // Description is set only here, so it fills only if SelectedTestItemEvent has already
            // delivered Name. If the kind arrives first, Description keeps its earlier text.
            if (!string.IsNullOrEmpty(Name))
            {
                // The sex from contents._Kensa is passed along with the item name to pick the
                // description.
                Description = CommonDef.GetItemNameDescription(Name, contents._Kensa.Sex);
            }
        }
        /// <summary>
        /// LoginCompleted
        /// </summary>
        /// <param name="model">UserInfoModel</param>
        private void LoginCompleted(UserInfoModel model)
        {

            // The login button is hidden only when both the stored user info and the published
            // model are non-null. If either is null, the button and the default account name are
            // restored.
            var userInfo = _mstqContentsService.GetUserInfo();
            if (userInfo != null)
            {
                if (model != null)
                {
                    // Shown as last name, a space, then first name.
                    AccountName = model.LastName + " " + model.FirstName;
                    LoginBtnVisible = false;
                }
                else
                {
                    LoginBtnVisible = true;
                    AccountName = Resources.AccountDefault;
                }
            }
            else
            {
                LoginBtnVisible = true;
                AccountName = Resources.AccountDefault;
            }
        }

        /// <summary>
        /// LoginButtonClicked
        /// </summary>
        private async void LoginButtonClicked()
        {
            // Ignores the tap while another action holds _locker.
            if (_locker)
            {
				return;
			}
			_locker = true;
			await _controller.LoginButtonClickedEvent();

        }
        /// <summary>
        /// KensaRequestClicked
        /// </summary>
        private async void KensaRequestClicked()
        {
            // Ignores the tap while another action holds _locker.
            if (_locker)
            {
				return;
			}
			_locker = true;
			await _controller.KensaRequestClickedEvent();
			// After No or an error nothing navigates away, so the buttons are released here.
			_locker = false;
        }
        /// <summary>
        /// NavigationEvent
        /// </summary>
        /// <param name="pageName"></param>
        public async void NavigationEventRecieve(string pageName)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            // Only the TopPage destination shows the busy indicator, and only that destination
            // clears _locker after the controller returns.
            if (pageName == NavigationParam.UpperLayerPageName.TopPage.ToString())
            { 
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName, false, false, true);

            if (pageName == NavigationParam.UpperLayerPageName.TopPage.ToString())
            {
                IsBusy = false;
                _locker = false;
            }

        }
        /// <summary>
        /// CreateItems
        /// </summary>
        public void CreateItems()
        {
            // Locks before filling starts; SetToListImple clears the lock when done, so taps and
            // back presses are refused in the meantime.
            _locker = true;
            SetToList();
        }
        private void SetToList()
        {
            // Empties the bound list on the calling thread, then runs the rebuild on a worker
            // thread.
            this.HistoryItems.Clear();
            Task.Run(() =>
            {
                SetToListImple();
            });
        }
        private async void SetToListImple()
        {
            await Task.Delay(250);
            //table描画アニメーションが終わってからobservablecollectionに値を入れる
			while (string.IsNullOrEmpty(Name) || string.IsNullOrEmpty(_currentTestKind))
			{
				// Polls every 50 ms until both events have supplied the item name and the kind,
				// since the history query needs both.
				await Task.Delay(50);
			}

			// Fetches the result records for this kind and item; each record becomes one row
			// below.
			var kensaGraphInfo = _mstqContentsService.GetKensaResultItemPick(_currentTestKind, Name, true);

			var historyCount = 0;
			var bindDataList = new ObservableCollection<DetailHistoryItem>();
			foreach (var contents in kensaGraphInfo)
			{
				// The date uses Resources.Msg_FormatDate2, and the value uses the per-item numeric
				// format from CommonDef.ItemNameToValueFormat. The background color alternates by
				// row: rows 0, 2, 4 take the first color string and rows 1, 3 take the second.
				var item = new DetailHistoryItem
				{
					KensaDate = contents.TestDate.ToString(Resources.Msg_FormatDate2),
					ResultValue = contents.TestItemValue.ToString((CommonDef.ItemNameToValueFormat(Name))),
					Unit = contents.TestItemUnit,
					KensaKindType = contents.KensaKindType,
					QRCode = contents.QRCode,
					BackgroundColor = (historyCount % 2 == 0) ? "#0B000000" : "#00FFFFFF",
				};

				// Adds are queued to the main thread because this loop runs on a worker thread and
				// the collection is bound to the view once assigned.
				Device.BeginInvokeOnMainThread(() => { bindDataList.Add(item); });

				historyCount++;
			}

			// The new collection is bound at once, so rows queued above may still be arriving
			// after this assignment.
			HistoryItems = bindDataList;

			// The lock is released on the main thread, queued after all the row adds.
			Device.BeginInvokeOnMainThread(() => { _locker = false; });

        }
        /// <summary>
        /// ClearItems
        /// </summary>
        public void ClearItems()
        {
            // Empties the bound collection in place and leaves _locker unchanged.
            HistoryItems.Clear();
        }
        /// <summary>
        /// OnBackButtonPressed
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // While busy or locked, returns true instead of passing the back press to the base
            // handler.
            if (this.IsBusy || _locker)
            { 
                return true;
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Push配信通知受信
        /// </summary>
        public async override void OnNotificationReceived()
        {
            var pushNotificationDisplayAlert = new PushNotificationDisplayAlert(_pageDialogService);
            // Navigates only when the alert reports true.
            var dispResult = await pushNotificationDisplayAlert.ShowDisplayAlertInfo();
            if (dispResult)
            {
                // もっと検診の旅TOP画面を表示する
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                // The leading slash makes Prism navigate absolutely, replacing the stack with the
                // master-detail page, the custom navigation page and TopPage. The unsubscribe
                // event above is published before this navigation.
                var path = $"/{NavigationParam.UpperLayerPageName.MyMasterDetailPage.ToString()}/{NavigationParam.UpperLayerPageName.CustomNavigatePage.ToString()}/{NavigationParam.UpperLayerPageName.TopPage.ToString()}";
                await _navigationService.NavigateAsync(path);
            }
        }
    }
}
