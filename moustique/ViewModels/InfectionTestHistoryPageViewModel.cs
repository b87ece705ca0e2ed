using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace moustique.ViewModels
{
    public class InfectionTestHistoryPageViewModel : BaseViewModel
    {
        // 再描写防止のための、リストデータを保持しておくコレクション
        public ObservableCollection<HistoryListItem> _itemlists = new ObservableCollection<HistoryListItem>();
        public ObservableCollection<HistoryListItem> ItemList
        {
            get => _itemlists;
            set => SetProperty(ref _itemlists, value);
        }
        private HistoryListItem _selectedItem;
        public HistoryListItem SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        // アカウント名を保持しておくフィールド
        private string _accountName = string.Empty;
        public string AccountName
        {
            get => _accountName;
            set => SetProperty(ref _accountName, value);
        }

        // ステータスラベルを保持しておくフィールド
        private bool _statusLabel = false;
        public bool StatusLabel
        {
            get => _statusLabel;
            set => SetProperty(ref _statusLabel, value);
        }
        // ステータスラベルテキストを保持しておくフィールド
        private string _statusText = string.Empty;
        public string StatusText
        {
            get => _statusText;
            set => SetProperty(ref _statusText, value);
        }

        // 矢印の表示フラグを保持しておくフィールド
        private bool _isVisibleArrow = true;
        public bool IsVisibleArrow
        {
            get => _isVisibleArrow;
            set => SetProperty(ref _isVisibleArrow, value);
        }

        // ログインボタンの表示フラグを保持しておくフィールド
        private bool _loginBtnVisible;
        public bool LoginBtnVisible
        {
            get => _loginBtnVisible;
            set => SetProperty(ref _loginBtnVisible, value);
        }

        // リスト要素をタップされたらコマンドを実行するコレクション
        public DelegateCommand<HistoryListItem> ItemTappedCommand { get; set; }

        public DelegateCommand LoginButtonClickedCommand { get; set; }

        public DelegateCommand KensaRequestClickedCommand { get; set; }
        /// <summary>
        /// 画面遷移のサービスを保持しておくフィールド
        /// </summary>
        private readonly INavigationService _navigationService;
        /// <summary>
        /// ローカルDB操作のサービスを保持しておくフィールド
        /// </summary>
        private readonly IMstqContents _mstqContentsService;
        /// <summary>
        /// EventAggregatorのインターフェースを保持しておくフィールド
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// PageDialogServiceのインターフェースを保持しておくフィールド
        /// </summary>
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// テストコンテンツのコレクションを保持しておくフィールド
        /// </summary>
        private IEnumerable<MstqTestContents> _mstqContents;
        /// <summary>
        /// カテゴリーを保持しておくフィールド
        /// </summary>
        protected string _category = string.Empty;
        /// <summary>
        /// 共通処理を記載したクラスを保持しておくフィールド
        /// </summary>
        private ViewModelController _controller;

        /// <summary>
        /// 引数付きのコンストラクタ
        /// </summary>
        /// <param name="eventAggregator">イベントアグリゲーター</param>
        /// <param name="navigationService">画面遷移サービス</param>
        /// <param name="mstqContentsService">各種DB操作機能提供サービス</param>
        /// <param name="pageDialogService">アラートダイアログ表示サービス</param>
        public InfectionTestHistoryPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContentsService,
            IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _eventAggregator = eventAggregator;
            _pageDialogService = pageDialogService;

            _eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompleted);
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Subscribe(OnSelectedCategoryReceived);
            LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
            KensaRequestClickedCommand = new DelegateCommand(KensaRequestClicked);

            ItemTappedCommand = new DelegateCommand<HistoryListItem>(this.ItemTapped);

            // ログイン名を取得して、アカウントラベルとログインボタンに表示する
            var userInfo = _mstqContentsService.GetUserInfo();
            // The button visibility depends on both the stored user info and the current login
            // state.
            LoginBtnVisible = CommonDef.GetLoginButtonVisibility(userInfo, _mstqContentsService.IsLogin());
            AccountName = CommonDef.GetDisplayAccountName(userInfo);

            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

        /// <summary>
        /// 履歴一覧から検査結果のリストを作成する
        /// </summary>
        private void GetContents()
        {
            // The title is set only for the four known categories. Any other value keeps the
            // previous title and loads no contents.
            if (_category == Resources.Top_menu_infection)
            {
                Title = Resources.Top_menu_infection;
            }
            else if (_category == Resources.Top_menu_cancer)
            {
                Title = Resources.Top_menu_cancer;
            }
            else if (_category == Resources.Top_menu_biochemistry)
            {
                Title = Resources.Top_menu_biochemistry;
            }
            else if (_category == Resources.Top_menu_bloodtest)
            {
                Title = Resources.Top_menu_bloodtest;
            }

            // いったんアイテムを全部削除
            ItemList.Clear();

            // Loading runs on the thread pool so the busy indicator can be drawn first. The task
            // is discarded and its completion is only seen through IsBusy and _locker.
            _ = Task.Run(() => GetContentsImple());
        }

        /// <summary>
        /// 履歴一覧から検査結果のリストを作成する
        /// </summary>
        private async void GetContentsImple()
        {
            IsBusy = true;

            // 画面のローディング描画が終わってから実行
            await Task.Delay(250);

            if (_category == Resources.Top_menu_infection)
            {
                _mstqContents = _mstqContentsService.GetContents(CommonDef.KensaCategorize.KensaCatInfection);
            }
            else if (_category == Resources.Top_menu_cancer)
            {
                _mstqContents = _mstqContentsService.GetContents(CommonDef.KensaCategorize.KensaCatTumor);
            }
            else if (_category == Resources.Top_menu_biochemistry)
            {
                _mstqContents = _mstqContentsService.GetContents(CommonDef.KensaCategorize.KensaCatBiochemistry);
            }
            else if (_category == Resources.Top_menu_bloodtest)
            {
                _mstqContents = _mstqContentsService.GetContents(CommonDef.KensaCategorize.KensaCatLifeStyle);
            }

            // Null or empty contents leave the list empty after the Clear in GetContents. Only the
            // busy state and lock are reset.
            if (_mstqContents != null && _mstqContents.Count() > 0)
            {
                ObservableCollection<HistoryListItem> bindDataList = new ObservableCollection<HistoryListItem>();
                int countNo = 0;
                foreach (MstqTestContents data in _mstqContents)
                {
                    var listItem = new HistoryListItem();

                    // A DateTime of zero ticks is treated as "no date" and shown as a single space
                    // instead of a formatted value.
                    if (string.IsNullOrEmpty(data.GetKensaDate().ToString()) || data.GetKensaDate().Equals(new DateTime(0)))
                    {
                        listItem.DateText = " ";
                    }
                    else
                    {
                        listItem.DateText = data.GetKensaDate().ToString(Resources.Msg_FormatDate);
                    }
                    listItem.KensaKindText = data.GetKensaKind();
                    // 奇数行薄い灰色、偶数行白色
                    listItem.BackgroundColor = countNo % 2 == 1 ? "#0B000000" : "#00FFFFFF";
                    listItem.CountNo = countNo;
                    listItem.Category = _category;
                    listItem.StatusCode = data._Kensa.TestStatus;
                    int status = data._Kensa.TestStatus;   // ステータスコードを取得
                    if (status == (int)CommonDef.KensaStatus.KensaApplying) {       // 受付中ステータス
                        listItem.StatusLabel = true;
                        listItem.StatusText = Resources.Msg_StatusApplying;
                        listItem.IsVisibleArrow = false;
                    }
                    else if (status == (int)CommonDef.KensaStatus.KensaInspection) { // 検査中ステータス
                        listItem.StatusLabel = true;
                        listItem.StatusText = Resources.Msg_StatusInspecting;
                        listItem.IsVisibleArrow = false;
                    }
                    else if (status == (int)CommonDef.KensaStatus.KensaCancel) {          // 再検査中始末ステータス
                        // Status 3 entries get no row and use up no CountNo, so the
                        // Where(TestStatus != 3) lookup in ItemTapped stays aligned with the row
                        // numbers.
                        continue;
                    }
                    else if (status == (int)CommonDef.KensaStatus.KensaComplete) { // 確定ステータス
                        listItem.StatusLabel = false;
                        listItem.StatusText = string.Empty;
                        listItem.IsVisibleArrow = true;
                    }
                    else {                  // それ以外
                        listItem.StatusLabel = true;
                        listItem.StatusText = Resources.Msg_StatusNoInspection;
                        listItem.IsVisibleArrow = true;
                    }
                    if (listItem.IsVisibleArrow) {
                        listItem.IsLatest = data.GetIsUnread();
                    }
                    // The loop runs on a background thread, so each Add is queued to the main
                    // thread. ItemList is assigned the same collection instance at the end, so
                    // adds that run after that assignment still reach the bound list.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        bindDataList.Add(listItem);
                    });
                    countNo++;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    ItemList = bindDataList;
                });
            }

            // This releases the lock that CreateItems takes before loading starts. It runs even
            // when the category has no contents, so taps and back presses are unblocked once
            // loading finishes.
            Device.BeginInvokeOnMainThread(() =>
            {
                _locker = false;
                IsBusy = false;
            });
        }
        /// <summary>
        /// ログインボタンのイベント
        /// </summary>
        private async void LoginButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            await _controller.LoginButtonClickedEvent();
        }

        /// <summary>
        /// 検査依頼ボタンのイベント
        /// </summary>
        private async void KensaRequestClicked()
        {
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
        /// リストの項目タップ時のイベント
        /// </summary>
        /// <param name="menuItem">選択したリストの項目</param>
        private async void ItemTapped(HistoryListItem menuItem)
        {
            this.SelectedItem = null;
            // 検査依頼一覧、もしくはindexがnullの場合は何もしない
            if (menuItem == null || (menuItem.StatusLabel && !menuItem.IsVisibleArrow) )
            {
                return;
            }

            if (_locker)
            {
                return;
            }
            _locker = true;

            // ステータス表示あり、矢印表示の場合
            if (menuItem.StatusLabel)
            {
                // ステータスコードからダイアログ表示する文言を求める
                var dialogTxt = string.Empty;
                switch (menuItem.StatusCode)
                {
                    // 検査不備
                    case 4:
                        dialogTxt = Resources.Dlg_Msg_Kensa_Defect;
                        break;
                    // 検体不足
                    case 5:
                        dialogTxt = Resources.Dlg_Msg_Kensa_SampleShortage;
                        break;
                    // 溶血
                    case 6:
                        dialogTxt = Resources.Dlg_Msg_Kensa_Hemolysis;
                        break;
                    // 凝集
                    case 7:
                        dialogTxt = Resources.Dlg_Msg_Kensa_Aggregation;
                        break;
                    // 未検査
                    case 8:
                        dialogTxt = Resources.Dlg_Msg_Kensa_NoInspection;
                        break;
                    // それ以外
                    default:
                        dialogTxt = Resources.Dlg_Msg_Kensa_NoInspection;
                        break;
                }

                // タップした項目の新着情報消去
                var index = _itemlists.IndexOf(menuItem);
                menuItem.IsLatest = false;
                _itemlists[index] = menuItem;

                await _pageDialogService.DisplayAlert(string.Empty, dialogTxt, Resources.Msg_OK);
                _locker = false;
            }
            else
            {
                // The result page is navigated to before ResultPageEvent is published below, so
                // this order must be kept for the page to receive the data. The pages above publish
                // item names with the category event, so this page stops taking it.
                _eventAggregator.GetEvent<SelectedCategoryEvent>().Unsubscribe(OnSelectedCategoryReceived);
                await this._navigationService.NavigateAsync(_category == Resources.Top_menu_bloodtest ? "BloodTestResultPage" : "InfectionTestResultPage");
            }


            // 未検査以外は結果画面へ
            if (_mstqContents != null && _mstqContents.Count() > 0)
            {
                // 選択された検査の未読フラグをオフにする
                var publishItem = _mstqContents.Where(c => c._Kensa.TestStatus != (int)CommonDef.KensaStatus.KensaCancel).ElementAt(menuItem.CountNo);
                publishItem.SetIsUnread(false);

                // ----------トップページの「新着検査あり」フラグを最新にしておく必要あり---------- //
                menuItem.IsLatest = false;
                SetTopPageNewFlags();

                // This runs off the UI thread and is awaited, so the stored flag is off before the
                // result page event is published.
                await Task.Run(() => _mstqContentsService.SetLatestFlagOff(publishItem._Kensa.QRcode));

                // Only finished results, which have no status label, send their contents to the
                // result page. Other statuses only showed a dialog.
                if (!menuItem.StatusLabel)
                {
                    this._eventAggregator.GetEvent<ResultPageEvent>().Publish(publishItem);
                }                
            }
        }

        /// <summary>
        /// 選択されていたカテゴリに対して新着検査あるかどうかのフラグをセット
        /// </summary>
        private void SetTopPageNewFlags()
        {
            // Each category flag is reset first and then set back to true only if some row with an
            // arrow is still unread. A category whose last unread result was just opened therefore
            // ends up false.
            if (_category == Resources.Top_menu_infection)
            {
                SettingsProperties.IsNewKensaCatInfection = false;
            }
            else if (_category == Resources.Top_menu_cancer)
            {
                SettingsProperties.IsNewKensaCatTumor = false;
            }
            else if (_category == Resources.Top_menu_biochemistry)
            {
                SettingsProperties.IsNewKensaCatBiochemistry = false;
            }
            else if (_category == Resources.Top_menu_bloodtest)
            {
                SettingsProperties.IsNewKensaCatLifeStyle = false;
            }

            foreach (var item in _itemlists)
            {
                if (item.IsLatest && item.IsVisibleArrow)
                {
                    if (_category == Resources.Top_menu_infection)
                    {
                        SettingsProperties.IsNewKensaCatInfection = true;
                    }
                    else if (_category == Resources.Top_menu_cancer)
                    {
                        SettingsProperties.IsNewKensaCatTumor = true;
                    }
                    else if (_category == Resources.Top_menu_biochemistry)
                    {
                        SettingsProperties.IsNewKensaCatBiochemistry = true;
                    }
                    else if (_category == Resources.Top_menu_bloodtest)
                    {
                        SettingsProperties.IsNewKensaCatLifeStyle = true;
                    }
                }
            }
        }

        /// <summary>
        /// ログイン完了イベント登録時に使用されます
        /// </summary>
        private void LoginCompleted(UserInfoModel model)
        {
            var _userInfoModel = this._mstqContentsService.GetUserInfo();
            // A model passed with the event takes precedence over the stored user info.
            if (model != null)
            {
                _userInfoModel = model;
            }
            this.AccountName = CommonDef.GetDisplayAccountName(_userInfoModel);

            // ログイン成功時にラベルとボタンを非表示として、
            // ボタンが押された正規ログイン時のみ、アカウント情報を表示
            this.LoginBtnVisible = CommonDef.GetLoginButtonVisibility(_userInfoModel, this._mstqContentsService.IsLogin());
        }

        /// <summary>
        /// 選択されていたカテゴリを受け取る
        /// </summary>
        private void OnSelectedCategoryReceived(string category)
        {
            this._category = category;
            // The category is also stored in settings, so CreateItems can pick it up even if the
            // event arrived before it started polling.
            SettingsProperties.Category = category;
            // Taken once: the graph pages above publish item names with this event.
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Unsubscribe(OnSelectedCategoryReceived);
        }

        /// <summary>
        /// ナビゲーション後の画面からメッセージを取得する
        /// </summary>
        /// <param name="pageName">遷移先ページ名</param>
        public async void NavigationEventRecieve(string pageName)
        {
            // The lock is released here only for the top page. For any other page it stays set
            // after the controller handles the navigation.
            if (_locker)
            {
                return;
            }
            _locker = true;

            //トップページが遷移先の場合
            if (pageName == "TopPage")
            {
                IsBusy = true;
            }

            await this._controller.NavigationEventRecieved(pageName, false, false, true);

            //トップページが遷移先の場合
            if (pageName == "TopPage")
            {
                IsBusy = false;
                _locker = false;
            }
        }

        /// <summary>
        /// ヘッダーエリアのラベル、履歴検査結果一覧を作成する
        /// </summary>
        public async void CreateItems()
        {
            // The lock is held from here until GetContentsImple finishes, which blocks taps, login
            // and back presses while the list is built.
            _locker = true;
            // カテゴリーを受け取るまで待つ
            while (string.IsNullOrEmpty(_category))
            {
                _category = SettingsProperties.Category;

                await Task.Delay(50);
            }
            GetContents();
        }

        /// <summary>
        /// リスト再生成前に、すべての項目を削除する
        /// </summary>
        public void ClearItems()
        {
            _mstqContents = null;
            ItemList.Clear();
        }

        /// <summary>
        /// 戻るボタンが押されたときのイベント
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page cannot be left while loading or
            // while another action holds the lock.
            if (IsBusy || _locker)
            {
                return true;
            }
            // カテゴリーをクリアする
            _category = string.Empty;
            // Clearing the stored category makes the next CreateItems wait for a new selection
            // instead of reusing the old one.
            SettingsProperties.Category = string.Empty;

            // 選択肢のタイトル名を変更
            this._eventAggregator.GetEvent<ChangeTitleEvent>().Publish(Resources.Msg_Home);

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// プッシュメッセージを受け取ったら実行
        /// </summary>
        public async override void OnNotificationReceived()
        {
            var popup = new PushNotificationDisplayAlert(this._pageDialogService);
            var result = await popup.ShowDisplayAlertInfo();
            if (result)
            {
                // リストタブの購読解除
                this._eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);

                // NavigateAsyncから遷移後の画面のNavigatedToメソッド終了まで、待つようにする
                await this._navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage"), null, null, true);
            }
        }
    }
}
