/*
 * Backs the page that shows one infection test result as a list of graded items. A ResultPageEvent
 * delivers the selected MstqTestContents into _currentItem, and CreateItems waits for it, fills
 * the header and starts a background build of ItemList. The _locker flag blocks taps, navigation
 * and the back button from CreateItems until SetToListImple clears it, and each navigation handler
 * sets it again. Login state comes from the contents service at construction and is refreshed by
 * LoginCompletedEvent. GetPercentage and GetKensaKindTypePath grade each item against its
 * LowStandard and HighStandard range.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

using moustique.Messages;

namespace moustique.ViewModels
{
    public class InfectionTestResultPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Replaced wholesale by SetToListImple rather than cleared and refilled, so bindings see a
        /// new collection through SetProperty.
        /// </summary>
        private ObservableCollection<ResultListItem> _itemlists = new ObservableCollection<ResultListItem>();

        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IPageDialogService _pageDialogService;
        /// <summary>
        /// Set only through OnResultPageEventReceived; CreateItems polls it until it is non-null.
        /// </summary>
        private MstqTestContents _currentItem;
        public ObservableCollection<ResultListItem> ItemList
        {
            get { return _itemlists; }
            set { SetProperty(ref _itemlists, value); }
        }

        /// <summary>
        /// Item Selected
        /// </summary>
        private ResultListItem _selectedItem;
        public ResultListItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                SetProperty(ref _selectedItem, value);
            }
        }

        private string _accountName = string.Empty;
        public string AccountName
        {
            get { return _accountName; }
            set { SetProperty(ref _accountName, value); }
        }

        /// <summary>
        /// Keeps its previous value when the current item has no _checkResultContents, so an old
        /// list can be rebuilt.
        /// </summary>
        private ObservableCollection<ResultListItem> _displayItems;

        /// <summary>
        /// 検査日付
        /// </summary>
        private string _testDateText = string.Empty;
        public string TestDateText
        {
            get { return _testDateText; }
            set { SetProperty(ref _testDateText, value); }
        }



        private bool _loginBtnVisible = true;
        public bool LoginBtnVisible
        {
            get { return _loginBtnVisible; }
            set { SetProperty(ref _loginBtnVisible, value); }
        }
        private MstqTestContents.ResultCategorize _currentCategory;
        public MstqTestContents.ResultCategorize CurrentCategory
        {
            get { return _currentCategory; }
            set { SetProperty(ref _currentCategory, value); }
        }
        
        private bool _resultViewVisible;

        public bool ResultViewVisible
        {
            get { return _resultViewVisible; }
            set { SetProperty(ref _resultViewVisible, value); }
        }

        // Command
        public DelegateCommand LoginButtonClickedCommand { get; set; }
        public DelegateCommand ResultGraphTabClickedCommand { get; set; }
        public DelegateCommand<ResultListItem> ItemTappedCommand { get; set; }


        private ViewModelController _controller;

        /// Constractor
        public InfectionTestResultPageViewModel(
                    IEventAggregator eventAggregator,
                    INavigationService navigationService,
                    IMstqContents mstqContentsService,
                    IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _pageDialogService = pageDialogService;

            // Subscribing here lets the page receive the test contents published before or during
            // navigation to it.
            _eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            _eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompleted);

            LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
            ResultGraphTabClickedCommand = new DelegateCommand(GraphTabClicked);
            ItemTappedCommand = new DelegateCommand<ResultListItem>(ItemTapped);


            if (_currentItem != null)
            {
                _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryTumorMaker;
            }

            ResultViewVisible = false;

            UserInfoModel mo = _mstqContentsService.GetUserInfo();
            // The button visibility and account name both come from the same user info snapshot
            // taken once here.
            LoginBtnVisible = CommonDef.GetLoginButtonVisibility(mo, _mstqContentsService.IsLogin());

            AccountName = CommonDef.GetDisplayAccountName(mo);

            _controller = new ViewModelController(_eventAggregator,
                    _navigationService,
                    _mstqContentsService,
                    _pageDialogService);
        }

        /// Command methods
        private async void LoginButtonClicked()
        {
            // Returning early drops repeated taps; the flag stays set after the controller call,
            // so it is cleared only by a later list build.
            if (_locker == true)
            {
                return;
            }
            _locker = true;

            await _controller.LoginButtonClickedEvent();
        }

        /// <summary>
        /// 結果リスト選択
        /// </summary>
        /// <param name="listItem"></param>
        private void ItemTapped(ResultListItem listItem)
        {
            // 表示位置リセット
            SelectedItem = null;

            // 画面遷移制御
            if (_locker == true)
            {
                return;
            }
            _locker = true;

            // 画面遷移
            _navigationService.NavigateAsync("InfectionTestDetailResultPage");

            // 選択された値を通知する。
            _eventAggregator.GetEvent<SelectedTestItemEvent>().Publish(listItem.KensaItemName);

            // Both events are published right after starting navigation, without awaiting it, so
            // the detail page receives the item name and the test contents in that order.
            _eventAggregator.GetEvent<TestKindNotifyEvent>().Publish(_currentItem);
            
        }


        /// <summary>
        /// 検査履歴情報表示
        /// </summary>
        void GraphTabClicked()
        {
            // 画面遷移制御
            if (_locker == true)
            {
                return;
            }
            _locker = true;

            // Navigation uses the page stack without modal presentation and without animation.
            _navigationService.NavigateAsync("InfectionTestGraphPage", useModalNavigation: false, animated: false); //選択肢が増えたのでページ遷移時、ページをスタックするように変更、ただしそのままだと、使いにくいので、ModalNavigationをoffに変更

            // 選択された値を通知する。
            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
        }

        // ログイン完了(ログイン画面からの通知)
        void LoginCompleted(UserInfoModel model)
        {
            // The stored user info is checked first; if it is null the default account name is
            // shown whatever model arrives.
            UserInfoModel _model = _mstqContentsService.GetUserInfo();

            if (_model != null)
            {
                if (model != null)
                {
                    // Name is shown as last name, a space, then first name.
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


        void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            _currentItem = selectedItem;
        }

        /// <summary>
        /// ナビゲーション遷移通知受信
        /// </summary>
        public async void NavigationEventRecieve(String pageName)
        {
            if (_locker == true)
            {
                return;
            }
            _locker = true;

            // Only TopPage shows the busy state, and only that case releases the lock afterwards;
            // for any other page name _locker stays set.
            if(pageName == "TopPage")
            {
                IsBusy = true;

            }
            await _controller.NavigationEventRecieved(pageName);


            if (pageName == "TopPage")
            {
                IsBusy = false;
                _locker = false;
            }

        }


        /// <summary>
        /// 結果表示画面　生成
        /// </summary>
        public async void CreateItems()
        {
            // Checks every 50 ms without limit until _currentItem is set, so if no ResultPageEvent
            // arrives the loop never ends.
            await Task.Delay(50);
            while (true)
            {
                if (_currentItem != null)
                {
                    break;
                }
                await Task.Delay(50);
            }

            //おそらくWindows Phoneの環境で、ロックを外部で行わないと正常に遷移しない。
            //Windows Phoneの環境では、IsBusyがfalseとなるが、ロック外部で行うと、それは反映されない。
            //ロック機能ではなく、IsBusyを消してあげるなら、高速で連打された時に、制御できない不具合を防ぎつつ、正常にロックできましたが、
            //同時に、後日修正した同時に来たメール受信のロックを対処できないので、こちらは使えません。
            _locker = true;
            {
                Title = _currentItem.GetKensaKind();

                TestDateText = _currentItem.GetKensaDate().ToString(Resources.Msg_FormatDate2);

                CurrentCategory = _currentItem._currentCategorize;

                ResultViewVisible = true;
                // Header properties are set on the calling thread before the list is built in the
                // background.
                SetToList();
            }
        }

        /// <summary>
        /// リスト作成
        /// </summary>
        private void SetToList()
        {
            // The build runs on a thread pool thread, so item changes reach the UI through
            // BeginInvokeOnMainThread.
            Task.Run(() =>
            {
                SetToListImple();

            });
        }
        private async void SetToListImple()
        {
            // Waits 250 ms before reading the contents.
            await Task.Delay(250);
            if (_currentItem._checkResultContents != null)
            {
                _displayItems = _currentItem._checkResultContents.GetEnableResults();
            }
            ObservableCollection<ResultListItem> bindDataList = new ObservableCollection<ResultListItem>();


            if (_displayItems != null)
            {
                foreach (var item in _displayItems)
                {
                    double val = 0;
                    // TryParse leaves val at 0 when the text is not a number, so unparsable values
                    // still pass the filter below and are shown.
                    Double.TryParse(item.KensaResultValue, out val);

                    // Only negative numeric results are dropped.
                    if (val >= 0)
                    {
                        item.KensaKindTypePath = GetKensaKindTypePath(item);
                        item.Percentage = GetPercentage(item);

                        // Adds are queued to the main thread, so the list fills after ItemList is
                        // assigned below.
                        Device.BeginInvokeOnMainThread(() => { bindDataList.Add(item); });
                    }
                }
                ItemList = bindDataList;
            }

            // Queued after every add, so the lock is released only once the queued items have been
            // added.
            Device.BeginInvokeOnMainThread(() => { _locker = false; });

        }

        /// <summary>
        /// リスト クリア
        /// </summary>
        public void ClearItems()
        {
            ItemList.Clear();
        }


        /// <summary>
        /// バックボタン イベント
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // Returning true handles the back press and keeps the page while a build or navigation
            // is in progress.
            if (IsBusy || _locker == true)
            {
                return true;
            }
            return base.OnBackButtonPressed(); ;
        }

        /// <summary>
        /// プッシュ通知イベント
        /// </summary>
        public override async void OnNotificationReceived()
        {
            PushNotificationDisplayAlert alertService = new PushNotificationDisplayAlert(_pageDialogService);
            if (await alertService.ShowDisplayAlertInfo() == true)
            {
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                //画面遷移制御
                await _navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}",
                    "MyMasterDetailPage", "CustomNavigatePage", "TopPage"));
            }
        }

        /// <summary>
        /// Maps the value onto a 0 to 9 scale: below the range as a fraction of LowStandard, inside
        /// the range as position between the bounds, above it as the excess over half of
        /// HighStandard. With Low 10 and High 20, 15 gives 0.5 and 5; 5 gives 0.5 and 5; 30 gives
        /// 1.0, floored to 10 and clamped to 9. An unparsable value returns 0.
        /// </summary>
        private int GetPercentage(ResultListItem item)
        {
            double retval = 0;
            double p = 0;

            if (Double.TryParse(item.KensaResultValue, out p))
            {
                double result = 0;

                if (item.LowStandard > p)
                {
                    result = p / item.LowStandard;
                }
                else if (item.HighStandard < p)
                {
                    result = (p - item.HighStandard) / (item.HighStandard / 2);
                }
                else
                {
                    result = (p - item.LowStandard) / (item.HighStandard - item.LowStandard);
                }
                retval = Math.Floor(result * 10);
                if (retval > 9)
                {
                    retval = 9;
                }
            }

            return (int)retval;
        }



        /// <summary>
        /// Grades a parsable value; unparsable text yields KensaResultNone. With a positive
        /// LowStandard, values below it give D_Lower, above HighStandard give D_Upper and the rest
        /// A. With LowStandard at or below zero only HighStandard is used: at or below it gives A,
        /// above it gives D_Lower.
        /// </summary>
        private CommonDef.KensaResultType GetKensaKindTypePath(ResultListItem item)
        {
            CommonDef.KensaResultType retVal = CommonDef.KensaResultType.KensaResultNone;
            double val = 0;

            if (Double.TryParse(item.KensaResultValue, out val))
            {
                if (0 < item.LowStandard)
                {
                    // 下限値以上／上限値以下の場合、Aから忖度していく
                    if (item.LowStandard > val)
                    {
                        retVal = CommonDef.KensaResultType.KensaResultD_Lower;
                    }
                    else if (item.HighStandard < val)
                    {
                        retVal = CommonDef.KensaResultType.KensaResultD_Upper;
                    }
                    else
                    {
                        retVal = CommonDef.KensaResultType.KensaResultA;
                    }
                }
                else
                {
                    // 上限値（以上の）比較
                    if (item.HighStandard >= val)
                    {
                        retVal = CommonDef.KensaResultType.KensaResultA;
                    }
                    else
                    {
                        retVal = CommonDef.KensaResultType.KensaResultD_Lower;
                    }
                }
            }


            return retVal;
        }

    }
}
