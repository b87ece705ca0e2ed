/*
 * Backs the page that lists the past results for one blood test item. Two aggregator events must
 * both arrive before anything is listed: the selected category sets Name and the title, and the
 * test-kind event sets the kind and, if Name is already known, the description. CreateItems waits
 * for both values, then builds the rows on a worker thread and hands each row to the main thread.
 * The shared _locker flag refuses taps, back presses and navigation while a list build, request or
 * navigation runs. It is set before that work and cleared on only some paths. Login, request and
 * navigation work is handed to a ViewModelController.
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
    public class BloodTestDetailResultPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;

        private readonly IMstqContents _mstqContentsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPageDialogService _pageDialogService;

        private ViewModelController _controller;

        /// <summary>
        /// SetToListImple replaces this instance with a new collection, so bindings must follow the
        /// property rather than this first object.
        /// </summary>
        private ObservableCollection<DetailHistoryItem> _historyItems = new ObservableCollection<DetailHistoryItem>();

        private DetailHistoryItem _selectedItem = null;
        /// <summary>
        /// CreateItems waits until this is non-empty.
        /// </summary>
        private string _currentTestKind = null;

        private string _name = string.Empty;
        private string _accountName = string.Empty;
        private string _loginButtonText = string.Empty;
        private bool _loginBtnVisible = true;
        private string _description = string.Empty;
        private bool _isHbA1CContent = false;
        private string _valueComment = string.Empty;

        public ObservableCollection<DetailHistoryItem> HistoryItems
        {
            get { return _historyItems; }
            set { SetProperty(ref _historyItems, value); }
        }

        public DetailHistoryItem SelectedItem
        {
            // The getter always returns null and the setter stores null whatever is passed, so
            // this property never reports a selected row.
            get { return null; }
            set { SetProperty(ref _selectedItem, null); }
        }

        public string Name 
        { 
            get { return _name; }
            set { SetProperty(ref _name, value); }
        }

        public string AccountName
        {
            get { return _accountName; }
            set { SetProperty(ref _accountName, value); }
        }

        public string LoginButtonText
        {
            get { return _loginButtonText; }
            set { SetProperty(ref _loginButtonText, value); }
        }

        public bool LoginBtnVisible
        {
            get { return _loginBtnVisible; }
            set { SetProperty(ref _loginBtnVisible, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public bool IsHbA1CContent
        {
            get { return _isHbA1CContent; }
            set { SetProperty(ref _isHbA1CContent, value); }
        }

        public string ValueComment
        {
            get { return _valueComment; }
            set { SetProperty(ref _valueComment, value); }
        }

        public DelegateCommand LoginButtonClickedCommand { get; set; }

        public DelegateCommand KensaRequestClickedCommand { get; set; }

        public BloodTestDetailResultPageViewModel(
            IEventAggregator eventAggregator
          , INavigationService navigationService
          , IMstqContents mstqContentsService
          , ILocalContents localContentsService
          , IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;

            _mstqContentsService = mstqContentsService;

            _eventAggregator = eventAggregator;

            _pageDialogService = pageDialogService;

            // Events published before these subscriptions are made are not received here.
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Subscribe(OnSelectedCategoryEventReceived);
            _eventAggregator.GetEvent<TestKindNotifyEvent>().Subscribe(OnCurrentTestKindEventReceived);
            _eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompleted);
            KensaRequestClickedCommand = new DelegateCommand(KensaRequestClicked);

            UserInfoModel userInfo = _mstqContentsService.GetUserInfo();

            // Visibility depends on both the stored user info and the current login state.
            LoginBtnVisible = CommonDef.GetLoginButtonVisibility(userInfo, _mstqContentsService.IsLogin());

            AccountName = CommonDef.GetDisplayAccountName(userInfo);

            // localContentsService is kept only by the controller, not by this view model.
            _controller = new ViewModelController(
                    this._eventAggregator
                  , this._navigationService
                  , this._mstqContentsService
                  , localContentsService
                  , this._pageDialogService
				  );

            // This is a placeholder title until OnSelectedCategoryEventReceived replaces it with
            // the DetailContentName format.
            Title = Resources.Msg_BloodTestResult;
        }

        private void OnSelectedCategoryEventReceived(string itemName)
        {
            Name = itemName;
            Title = string.Format(Resources.DetailContentName, Name);
        }

        private void OnCurrentTestKindEventReceived(MstqTestContents contents)
        {
            _currentTestKind = contents.GetKensaKind();

            // The description needs Name. If this event comes before the category event,
            // Description stays empty, though _currentTestKind is still set.
            if (!string.IsNullOrEmpty(Name))
            {
                Description = CommonDef.GetItemNameDescription(Name, contents._Kensa.Sex);
            }
        }

        private void LoginCompleted(UserInfoModel model)
        {
            UserInfoModel userInfo = _mstqContentsService.GetUserInfo();

            // The account is shown only when both the stored info and the event model are
            // non-null. Any null restores the default name and shows the login button.
            if (userInfo != null)
            {
                if (model != null)
                {
                    // For example, LastName "A" and FirstName "B" display as "A B".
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

        private async void LoginButtonClicked()
        {
            // The tap is ignored while another guarded action is running.
            if (_locker)
                return;

            _locker = true;

            await this._controller.LoginButtonClickedEvent();
        }

        private async void KensaRequestClicked()
        {
            if (_locker)
                return;

            _locker = true;

            await this._controller.KensaRequestClickedEvent();
            // After No or an error nothing navigates away, so the buttons are released here.
            _locker = false;
        }

        public async void NavigationEventRecieve(string pageName)
        {
            if (_locker)
                return;

            _locker = true;

            // Only TopPage marks the page busy and releases the lock afterwards. For any other
            // page the lock stays set after the controller returns.
            if (pageName == "TopPage")
            {
                this.IsBusy = true;
            }

            await this._controller.NavigationEventRecieved(pageName);

            if (pageName == "TopPage")
            {
                this.IsBusy = false;
                _locker = false;
            }
        }

        public async void CreateItems()
        {
            // This polls every 50 ms until both events have supplied values, with no timeout.
            while (string.IsNullOrEmpty(_name) || string.IsNullOrEmpty (_currentTestKind))
            {
                await Task.Delay(50);
            }

            // The lock is taken before clearing, so back presses and taps are refused until the
            // final rows are posted.
            _locker = true;

            HistoryItems.Clear();

            SetToList();
        }

        private void SetToList()
        {
			// This is fire-and-forget: CreateItems returns before any row exists, and failures are
			// caught inside SetToListImple.
			Task.Run(() => SetToListImple());
        }

        private void SetToListImple()
        {
            try
            {
                var kensaResultItemPickData = this._mstqContentsService.GetKensaResultItemPickForDetail(_currentTestKind, Name, true);

                int count = 0;

                // HbA1c and glucose both set IsHbA1CContent and differ only in the comment text.
                // Other items leave both properties unchanged.
                if (Name.Equals(Resources.Msg_HbA1c))
                {
                    IsHbA1CContent = true;
                    ValueComment = Resources.Msg_DetailListComment;
                }
                else if (Name.Equals(Resources.Msg_Glucose))
                {
                    IsHbA1CContent = true;
                    ValueComment = Resources.Msg_DetailListComment2;
                }

                ObservableCollection<DetailHistoryItem> bindDataList = new ObservableCollection<DetailHistoryItem>();

                foreach (var data in kensaResultItemPickData)
                {
                    DetailHistoryItem detailHistoryItem = new DetailHistoryItem();
                    detailHistoryItem.KensaDate = data.TestDate.ToString(Resources.Msg_FormatDate2);
                    // The number format is chosen by the item name.
                    detailHistoryItem.ResultValue = data.TestItemValue.ToString(CommonDef.ItemNameToValueFormat(Name));
                    detailHistoryItem.Unit = data.TestItemUnit;
                    detailHistoryItem.KensaKindType = data.KensaKindType;
                    detailHistoryItem.QRCode = data.QRCode;
                    // Rows alternate: rows 0, 2, 4 get the first colour and odd rows get the
                    // second.
                    detailHistoryItem.BackgroundColor = (count % 2 == 0) ? "#0B000000" : "#00FFFFFF";

                    // Each iteration declares its own detailHistoryItem, so each queued add
                    // captures its own row.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        bindDataList.Add(detailHistoryItem);
                    });

                    count++;
                }

                // The collection is assigned at once while the adds are still queued. The bound
                // list fills as the main thread runs them.
                HistoryItems = bindDataList;

                // This is queued after every add, so the lock lifts only once the main thread has
                // processed the rows.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _locker = false;
                });
            }
            catch (Exception)
            {
                // On any failure the lock is released directly from the worker thread. If the
                // failure happens before HistoryItems is replaced, the page keeps the cleared
                // list.
                _locker = false;
            }
        }

        public void ClearItems()
        {
            this.HistoryItems.Clear();
        }

        public override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays while it is locked
            // or busy.
            if (_locker || IsBusy)
                return true;

            return base.OnBackButtonPressed();
        }

        public async override void OnNotificationReceived()
        {
            PushNotificationDisplayAlert pushNotificationDisplayAlert = new PushNotificationDisplayAlert(this._pageDialogService);

            var result = await pushNotificationDisplayAlert.ShowDisplayAlertInfo();

            // A false result means the alert was declined, so nothing is published and nothing
            // navigates.
            if (!result)
                return;

            // The unsubscribe event is published before navigating away.
            this._eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);

            // The leading slash makes Prism navigate absolutely, rebuilding the stack as
            // MyMasterDetailPage, then CustomNavigatePage, then TopPage.
            String navigateUri = string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage");
            await this._navigationService.NavigateAsync(navigateUri);
        }

    }
}
