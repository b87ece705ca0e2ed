/*
 * Keeps the list of past medical checks from the local store and handles taps, swipe edit and
 * delete, import, navigation and push alerts for it. CreateItems starts a background load that
 * builds one list item per stored record, where each item's CountNo is its zero-based position in
 * the cached record sequence. Tap, edit and delete use that CountNo to find the matching record
 * again. All user actions share the _locker flag, so only one runs at a time. Some handlers leave
 * the flag set, and the next load's SetLocker callback clears it.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class MedicalCheckHistoryPageViewModel : BaseViewModel
    {
        private HistoryListItem _selectedItem = null;

        private readonly INavigationService _navigationService;
        private readonly ILocalContents _localContentsService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPageDialogService _pageDialogService;
        /// <summary>
        /// Cached records in stored order. ItemTapped reads the record at a list item's CountNo
        /// from here, and ClearItems sets it to null so taps stop finding records.
        /// </summary>
        private IEnumerable<MstqTestContents> _localContents;

        /// <summary>
        /// Built from the same services, it carries out the import, edit and page-change steps.
        /// </summary>
        private ViewModelController _controller;
        private ObservableCollection<HistoryListItem> _itemlists = new ObservableCollection<HistoryListItem>();
        /// <summary>
        /// Keeps the space until user info is found; the constructor then sets it to last name, a
        /// space, then first name.
        /// </summary>
        private string _accountName = " ";
        public MedicalCheckHistoryPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContentsService,
            ILocalContents localContentsService,
            IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _localContentsService = localContentsService;
            _mstqContentsService = mstqContentsService;
            _eventAggregator = eventAggregator;

            _pageDialogService = pageDialogService;


            ItemTappedCommand = new DelegateCommand<HistoryListItem>(this.ItemTapped);
            InputButtonClickedCommand = new DelegateCommand(InputButtonClicked);
            RemoveItemCommand = new DelegateCommand<HistoryListItem>(RemoveItem);
            EditItemCommand = new DelegateCommand<HistoryListItem>(EditItem);



            // When no user info is returned, the name stays as its initial value.
            UserInfoModel appUserInfo = _mstqContentsService.GetUserInfo();
            if (appUserInfo != null)
            {
                AccountName = appUserInfo.LastName + " " + appUserInfo.FirstName;
            }
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

        /// <summary>
        /// リスト
        /// </summary>
        public ObservableCollection<HistoryListItem> ItemList
        {
            get { return _itemlists; }
            set
            {
                SetProperty(ref _itemlists, value);
            }
        }

        /// <summary>
        /// 選択項目
        /// </summary>
        public HistoryListItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                SetProperty(ref _selectedItem, value);
            }
        }

        /// <summary>
        /// アカウント名
        /// </summary>
        public string AccountName
        {
            get { return _accountName; }
            set
            {
                SetProperty(ref _accountName, value);
            }
        }

        /// <summary>
        /// リストタップ時の処理
        /// </summary>
        public DelegateCommand<HistoryListItem> ItemTappedCommand { get; set; }

        /// <summary>
        /// リストボタン押下時の処理
        /// </summary>
        public DelegateCommand InputButtonClickedCommand { get; set; }

        public DelegateCommand<HistoryListItem> RemoveItemCommand { get; set; }

        public DelegateCommand<HistoryListItem> EditItemCommand { get; set; }

        //ここから先はロジック

        /// <summary>
        /// ローカルDBから検査情報を取得する
        /// </summary>
        private void GetLocalContents()
        {
            // The load runs off the UI thread. Task.Run returns once the async void method reaches
            // its first await, so nothing here waits for the load to finish.
            Task.Run(() =>
            {
                GetLocalContentsImple();
            });
        }

        /// <summary>
        /// ローカルDBから検査情報を取得する
        /// </summary>
        private async void GetLocalContentsImple()
        {
            // Waits 250 ms before reading the store.
            await Task.Delay(250);
            _localContents = _localContentsService.GetContents();

            // When there are no records, ItemList is left as it was, but the lock is still
            // released below.
            if (_localContents != null && _localContents.Count() > 0)
            {
                // count starts at 1 for the first record, and SetNewListItem stores count - 1, so
                // CountNo matches the record's index in _localContents.
                int count = 0;
                var work = new ObservableCollection<HistoryListItem>();

                foreach (var content in _localContents)
                {
                    ++count;
                    SetNewListItem(content, count, work);
                }
                // Each row is added to work later by a main-thread callback, so this collection
                // can fill after it is assigned; because it is observable, the view shows the rows
                // as they arrive.
                ItemList = work;
            }
            // Queued after every row-adding callback, so the lock is released only after those
            // callbacks.
            Device.BeginInvokeOnMainThread(SetLocker);
        }

        /// <summary>
        /// 取込ボタン押下時の処理
        /// </summary>
        private async void InputButtonClicked()
        {
            // Returns without acting while another action holds the lock; the lock is not released
            // here after the controller call.
            if (_locker)
            {
                return;
            }
            _locker = true;
            await _controller.InputButtonClickedEvent();
        }

        /// <summary>
        /// リスト項目選択時の処理。
        /// </summary>
        private async void ItemTapped(HistoryListItem menuItem)
        {

            // Clears the selection on every tap, including ones that are then ignored.
            SelectedItem = null;

            // A null item returns before the lock is taken.
            if (menuItem == null)
            {
                return;
            }
            if (_locker)
            {
                return;
            }
            _locker = true;

            // The record is marked read and published only after navigation finishes, so the
            // result page gets it through ResultPageEvent. _locker stays set afterwards.
            await _navigationService.NavigateAsync("MedicalCheckResultPage");

            if (_localContents != null && _localContents.Count() > 0)
            {
                // CountNo is a direct index. For example, the third row has CountNo 2 and maps to
                // the third cached record.
                var cont = _localContents.ElementAt(menuItem.CountNo);

                cont.SetIsUnread(false);
                menuItem.IsLatest = false;
                // The read state is changed in three places: the cached record, the visible row,
                // and the store, which is keyed by the record's QR code.
                _localContentsService.SetLatestFlagOff(cont._Kensa.QRcode);
                _eventAggregator.GetEvent<ResultPageEvent>().Publish(cont);
            }
        }


        /// <summary>
        /// リストに表示するアイテムの作成
        /// </summary>
        private void SetNewListItem(MstqTestContents contents, int count, ObservableCollection<HistoryListItem> bindDataList = null)
        {
            var listItem = new HistoryListItem();
            listItem.IsLatest = contents.GetIsUnread();
            listItem.KensaKindText = contents.GetKensaKind();

            // 表示上のタイムゾーンを取得し、検査日のタイムゾーンから変換する。

            if (!string.IsNullOrEmpty(contents.GetKensaDate().ToString()))
            {
                // The record's date is converted to the device's local time zone and formatted
                // with Msg_FormatDate.
                var kensaDate = TimeZoneInfo.ConvertTime(contents.GetKensaDate(), TimeZoneInfo.Local);
                listItem.DateText = kensaDate.ToString(Resources.Msg_FormatDate);
            }
            else
            {
                listItem.DateText = string.Empty;
            }

            // Row shading alternates. For count 1, (0 % 2 == 1) is false, so the row gets the
            // second value. For count 2, 1 % 2 is 1, so it gets the first value.
            listItem.BackgroundColor = ((count - 1) % 2 == 1) ? "#0B000000" : "#00FFFFFF";
            // Lower and Upper variants of B, C and D share one icon per letter. KensaResultNone
            // and any other value leave the image path unset.
            switch (contents.GetKensaResultType())
            {
                case CommonDef.KensaResultType.KensaResultA:
                    listItem.KensaResultImgPath = "list_detail_jadge_icon_1.png";
                    break;
                case CommonDef.KensaResultType.KensaResultB_Lower:
                case CommonDef.KensaResultType.KensaResultB_Upper:
                    listItem.KensaResultImgPath = "list_detail_jadge_icon_2.png";
                    break;
                case CommonDef.KensaResultType.KensaResultC_Lower:
                case CommonDef.KensaResultType.KensaResultC_Upper:
                    listItem.KensaResultImgPath = "list_detail_jadge_icon_3.png";
                    break;
                case CommonDef.KensaResultType.KensaResultD_Lower:
                case CommonDef.KensaResultType.KensaResultD_Upper:
                    listItem.KensaResultImgPath = "list_detail_jadge_icon_4.png";
                    break;
                case CommonDef.KensaResultType.KensaResultNone:
                    break;
                default:
                    break;
            }
            listItem.CountNo = count - 1;

            // Adding on the main thread keeps changes to the bound collection off the background
            // loader's thread. With no target list, the item goes straight into ItemList.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (bindDataList != null)
                {
                    bindDataList.Add(listItem);
                }
                else
                {
                    ItemList.Add(listItem);
                }


            });
        }

        /// <summary>
        /// 斜めスワイプ削除メソッド
        /// </summary>
        private async void RemoveItem(HistoryListItem listItem)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;


            SelectedItem = listItem;
            // The lock stays held while the confirmation dialog is open. Both answers release it.
            var result = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Delete, Resources.Msg_Yes, Resources.Msg_No);
            if (result)
            {
                // The records are read again before the delete, so the index lookup uses the
                // store's current order.
                _localContents = _localContentsService.GetContents();
                var delContent = _localContents.ElementAt(listItem.CountNo);
                await _localContentsService.DeleteKensa(delContent.GetKensaKitId());

                // Rows after the removed one shift down by one so their CountNo still equals their
                // index once the record is gone. For example, with 5 rows and CountNo 2 deleted,
                // the rows at indexes 3 and 4 become 2 and 3. This relies on ItemList being in the
                // same order as the records.
                for (int i = listItem.CountNo + 1; i < _localContents.Count(); i++)
                {
                    ItemList.ElementAt(i).CountNo = ItemList.ElementAt(i).CountNo - 1;
                }
                ItemList.Remove(listItem);

                // Refreshes the cache so later taps index the shortened sequence.
                _localContents = _localContentsService.GetContents();


                _locker = false;

            }
            else
            {

                SelectedItem = null;

                _locker = false;

            }
        }

        /// <summary>
        /// 斜めスワイプ編集
        /// </summary>
        private async void EditItem(HistoryListItem listItem)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            SelectedItem = listItem;
            // Reads the record from the store, not from the cache. The lock is left for the
            // controller flow and the next reload to clear.
            var _TestContents = _localContentsService.GetContents().ElementAt(listItem.CountNo);
            await _controller.EditButtonClickEvent(_TestContents);
        }


        /// <summary>
        /// 指定ページへの遷移
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            // Only TopPage shows the busy state and releases the lock after navigation. For other
            // pages the lock stays set.
            if (pageName == "TopPage")
            {
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName, false);
            if (pageName == "TopPage")
            {
                IsBusy = false;
                _locker = false;
            }
        }

        public void CreateItems()
        {
            // The lock is set before the load starts and is released by SetLocker when the load
            // completes. This stops taps on a partly built list.
            _locker = true;
            SelectedItem = null;
            this.Title = Resources.Top_menu_medical;
            GetLocalContents();
        }

        public void ClearItems()
        {
            _localContents = null;
            ItemList.Clear();
        }

        /// <summary>
        /// Returning true marks the back press as handled, so back is ignored while busy or locked.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (IsBusy || _locker)
            {
                return true;
            }
            // Before normal back handling, announces that the title should become the home label.
            _eventAggregator.GetEvent<ChangeTitleEvent>().Publish(Resources.Msg_Home);
            return base.OnBackButtonPressed();
        }
        public async override void OnNotificationReceived()
        {
            var info = new PushNotificationDisplayAlert(_pageDialogService);
            var isPush = await info.ShowDisplayAlertInfo();
            if (isPush)
            {
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                // The path starts with a slash, so Prism builds a new navigation stack:
                // master-detail page, navigation page, then TopPage.
                await _navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}",
                    "MyMasterDetailPage",
                    "CustomNavigatePage",
                    "TopPage"));
            }
        }
        /// <summary>
        /// Runs on the main thread at the end of GetLocalContentsImple.
        /// </summary>
        void SetLocker()
        {
            _locker = false;
        }
    }

}
