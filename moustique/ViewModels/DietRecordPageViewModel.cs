/*
 * Shows one diet record for a test-result row chosen on another page: the date, weight, height,
 * standard weight and BMI, plus a result type and a percentage. The row arrives through a
 * ResultPageEvent subscription and is stored in _currentItem. The page calls CreateItems, which
 * waits for that row, hides the cover and then fills the bound properties on a background task,
 * passing each update to the UI thread. A shared _locker flag blocks repeated taps and back
 * presses during navigation and filling. Moving to the graph, detail or edit pages goes through
 * the navigation service or ViewModelController, and the current row is published again so that
 * listeners get it.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using static moustique.CommonDef;

namespace moustique.ViewModels
{
    public class DietRecordPageViewModel : BaseViewModel
    {
        //コンストラクタで取得
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILocalContents _localContentsService;
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// Replaced by every ResultPageEvent, including the ones this class publishes itself, and
        /// reloaded after a successful input. All displayed values are read from it, so it must be
        /// set before the fill runs.
        /// </summary>
        private MstqTestContents _currentItem = null; //Resultテーブルの選択中の行
        /// <summary>
        /// Built in the constructor from the same services. It carries out item, edit and return
        /// navigation for this page.
        /// </summary>
        private ViewModelController _controller = null;

        //カバー用（Android回転によるページ遷移時の固まる現象対策）
        private bool _isCoverVisible;

        //Binding
        private string _accountName = " ";
        private string _recordingDate = string.Empty;
        private string _resultIconPath = string.Empty;

        private string _dietRecordResultWeight = string.Empty;
        private string _dietRecordResultHeight = string.Empty;
        private string _dietRecordResultStandardWeight = string.Empty;


        /// <summary>
        /// Stays KensaResultA until SetItemsImple works out the real result type.
        /// </summary>
        private KensaResultType _kensaKindTypePath = KensaResultType.KensaResultA;
        private string _kensaItemName;
        private string _kensaResultValue ;
        private int _percentage = 0;

        //Property#region
        public string AccountName
        {
            get
            {
                return _accountName;
            }
            set
            {
                SetProperty(ref _accountName, value);
            }
        }

        public string RecordingDate
        {
            get
            {
                return _recordingDate;
            }
            set
            {
                SetProperty(ref _recordingDate, value);
            }
        }
        
        public string DietRecordResultPath
        {
            get
            {
                return _resultIconPath;
            }
            set
            {
                SetProperty(ref _resultIconPath, value);
            }
        }
        
        public string DietRecordResultWeight
        {
            get
            {
                return _dietRecordResultWeight;
            }
            set
            {
                SetProperty(ref _dietRecordResultWeight, value);
            }
        }

        public string DietRecordResultHeight

        {
            get
            {
                return _dietRecordResultHeight;
            }
            set
            {
                SetProperty(ref _dietRecordResultHeight, value);
            }
        }
        
        public string DietRecordResultStandardWeight
        {
            get
            {
                return _dietRecordResultStandardWeight;
            }
            set
            {
                SetProperty(ref _dietRecordResultStandardWeight, value);
            }
        }
        
        //Android回転による強制終了対策
        public bool CoverVisible
        {
            get
            {
                return _isCoverVisible;
            }
            set
            {
                SetProperty(ref _isCoverVisible, value);
            }
        }
        
        public KensaResultType KensaKindTypePath
        {
            get
            {
                return _kensaKindTypePath;
            }
            set
            {
                SetProperty(ref _kensaKindTypePath, value);
            }
        }
        
        public string KensaItemName
        {
            get
            {
                return _kensaItemName;
            }
            set
            {
                SetProperty(ref _kensaItemName, value);
            }
        }
        
        public string KensaResultValue
        {
            get
            {
                return _kensaResultValue;
            }
            set
            {
                SetProperty(ref _kensaResultValue, value);
            }
        }
        
        public int Percentage
        {
            get
            {
                return _percentage;
            }
            set
            {
                SetProperty(ref _percentage, value);
            }
        }
        
        public DelegateCommand EditButtonClickedCommand { get; set; }
        public DelegateCommand ResultDetailTabClickedCommand { get; set; }
        public DelegateCommand ResultGraphTabClickedCommand { get; set; }

        public DietRecordPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService, 
            IMstqContents mstqContentsService ,
            ILocalContents localContentsService,
            IPageDialogService pageDialogService)
            
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _pageDialogService = pageDialogService;
            _localContentsService = localContentsService;

            //イベント登録
            _eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            // Both subscriptions are made at construction, so a row published before the page
            // appears still lands in _currentItem, which CreateItems waits for.
            _eventAggregator.GetEvent<TestResultInputComplete>().Subscribe(OnResultInputComplete);

            ResultGraphTabClickedCommand = new DelegateCommand(GraphTabClicked);
            EditButtonClickedCommand = new DelegateCommand(EditButtonClicked);

            //氏名表示
            UserInfoModel userInfo = _mstqContentsService.GetUserInfo();
            // Without user info, AccountName keeps its default of a single space.
            if (userInfo != null)
            {
                AccountName = userInfo.LastName + " " + userInfo.FirstName;
            }
            
            //Conver Setting
            CoverVisible = true;

            // Holds the services passed to the constructor, except local contents.
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);

            Title = Resources.Msg_DietRecord;
        }

        //測定結果入力結果終了
        private void OnResultInputComplete(string obj)
        {
            //入力成功したら什器データ再取得
            if (obj.Equals("Success"))
            {
                // Only the exact string "Success" reloads the row. It is fetched again from local
                // contents by its kit id, so later display and navigation use the fresh data.
                MstqTestContents kensaKitData = _localContentsService.GetContents(_currentItem.GetKensaKitId());
                _currentItem = kensaKitData;

            }
        }
        /// <summary>
        /// Awaits the controller's navigation to the detail history page for the item code, then
        /// publishes the current row so ResultPageEvent listeners receive it after navigation.
        /// </summary>
        public async Task OnItemClicked(string itemCode)
        {
            await _controller.ResultItemClicked(nameof(Views.MedicalCheckDetailHistoryPage), itemCode);
            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
        }

        private async void EditButtonClicked()
        {
            // The lock is set before the await, so a second tap during navigation is ignored. This
            // method does not release the lock.
            if (_locker) return;    //画面遷移ロック中は何もしない
            _locker = true;         //画面遷移ロック
            await _controller.EditButtonClickEvent(_currentItem, true);
        }

        //イベント登録：フロントディスプレイで選択した列のデータを取得
        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            // Overwrites any earlier row without checking it.
            _currentItem = selectedItem;
        }

        //疾患データ作成
        private void SetItems()
        {
             // The task is not awaited, so the caller returns at once and the fill runs on a
             // thread-pool thread.
             Task.Run(() => { SetItemsImple(); });
        }

        //項目追加
        private async void SetItemsImple()
        {
            // Waits 250 ms before filling the fields. The lock set by CreateItems stays on during
            // this wait, so taps and the back button are ignored until the fill ends.
            await Task.Delay(250);

            if (_currentItem != null)
            {
                //最新の知識一覧に表示する年月日
                var gmttime = TimeZoneInfo.ConvertTime(_currentItem.GetKensaDate(), TimeZoneInfo.Local);

                //UI Thread
                Device.BeginInvokeOnMainThread(() =>
                {
                    // These assignments run inside BeginInvokeOnMainThread because the method runs
                    // off the UI thread. The record date is converted to local time before it is
                    // formatted.
                    RecordingDate = gmttime.ToString(Resources.Msg_FormatDate2);
                    // Weight and standard weight both use the format derived from Msg_StdWeight,
                    // and the unit is added as literal text. For example, with a one-decimal
                    // format, 60.5 shows as "60.5kg".
                    DietRecordResultWeight = _currentItem._Kensa.Weight.ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_StdWeight)) + "kg";
                    DietRecordResultHeight = _currentItem._Kensa.Height.ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_Height)) + "cm";
                    DietRecordResultStandardWeight = _currentItem._checkResultContents.STDW.ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_StdWeight)) + "kg";

                    // The result type must be assigned first, because Percentage is computed from
                    // the value just set.
                    KensaKindTypePath = _currentItem.CheckAllResultTypes();
                    Percentage = _currentItem.CheckResultPercent(KensaKindTypePath);

                    // BMI uses its own format and gets no unit.
                    KensaResultValue = _currentItem._checkResultContents.BMI.ToString(CommonDef.ItemNameToValueFormat(Resources.Msg_BMI));
                });
            }
            // The lock is released on the UI thread even when there is no row. It is queued after
            // the field updates, so it clears only after they are posted.
            Device.BeginInvokeOnMainThread(() =>
            {
                _locker = false;
            });
        }

        //グラフ表示
        private void GraphTabClicked()
        {
            // NavigateAsync is not awaited, so the row is published while navigation is still
            // starting. The lock stays set after this method returns.
            if (_locker) return;    //画面遷移ロック中は何もしない
            _locker = true;         //画面遷移ロック
            // ページ遷移
            _navigationService.NavigateAsync(nameof(Views.DietRecordGraphPage), null, false, false);

            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
        }
        

        /// <summary>
        /// 他画面からの戻り時処理
        /// </summary> 
        public async void NavigationEventRecieve(string pageName)
        {
            // Only a return to TopPage shows the busy state and clears the lock after the
            // controller finishes. For any other page the lock stays set.
            if (_locker) return;    //画面遷移ロック中は何もしない
            _locker = true;         //画面遷移ロック

            if (pageName == nameof(Views.TopPage))
            {
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName, false, false, true);
            if (pageName == nameof(Views.TopPage))
            {
                //回転対策終わり
                IsBusy = false;
                _locker = false;    //ロック解除
            }
        }
        

        /// <summary>
        /// 画面遷移時にタブが出るため、それを回避するメソッド
        /// </summary>
        public async void CreateItems()
        {
            //選択データ受信待ち
            while (_currentItem == null)
            {
                // Polls every 50 ms, with no time limit, until a row arrives through
                // ResultPageEvent.
                await Task.Delay(50);
            }

            // The lock blocks input until SetItemsImple clears it. Setting CoverVisible to false
            // removes the cover that has been shown since construction.
            _locker = true;
            CoverVisible = false;
            SetItems();

        }

        public void ClearItems()
        {
        }

        public override bool OnBackButtonPressed()
        {
            //画面遷移ロック中は何もしない
            if (IsBusy || _locker)
            {
                // Returning true consumes the back press while the page is busy or locked.
                return true;    
            }
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// プッシュ通知受信時処理
        /// </summary>
        public async override void OnNotificationReceived()
        {
            // If the user opens the notification details, the master-detail page is told to
            // unsubscribe. The stack is then reset by an absolute path to MyMasterDetailPage,
            // CustomNavigatePage and TopPage, so the open page is replaced on either side.
            var resultAlert = new PushNotificationDisplayAlert(_pageDialogService);
            bool result = await resultAlert.ShowDisplayAlertInfo();
            //プッシュ通知詳細からのページ遷移の場合
            if (result)
            {
                //マスターページからトップページを選択したのと同じ挙動にする。
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);

                //逆側もトップページ以外になっている可能性があるため
                string partName = string.Format("/{0}/{1}/{2}", nameof(Views.MyMasterDetailPage), nameof(Helper.CustomNavigatePage), nameof(Views.TopPage));
                await _navigationService.NavigateAsync(partName, animated: true);
            }
        }
    }
}
