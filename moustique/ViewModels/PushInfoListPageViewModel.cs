/*
 * Loads push-info records into a bindable list and opens a detail page for a tapped record. The
 * constructor sets a busy lock, and CreateItems starts a background load that copies the service
 * results into a new collection and then clears the lock on the main thread. An empty result
 * publishes GetPushInfoListCompletedEvent, which this view model subscribes to itself: it shows an
 * alert once and navigates back. A tap navigates to the detail page and hands the record over
 * through InfoDetailEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class PushInfoListPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Public backing field of PushInfoList; assigning the field directly skips SetProperty and
        /// raises no change notification.
        /// </summary>
        public ObservableCollection<PushInfoListItem> _itemlists = new ObservableCollection<PushInfoListItem>();

        private PushInfoListItem _selectedItem;

        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPageDialogService _pageDialogService;

        private IEnumerable<PushInfoListItem> _pushInfoContents;
        /// <summary>
        /// Set on the first completion event so the alert and back navigation run only once.
        /// </summary>
        private bool _getPushInfoListCompleted;

        /// <summary>
        /// Subscribing here, before CreateItems runs, ensures the empty-list event published by
        /// this instance's own load is received.
        /// </summary>
        public PushInfoListPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _pageDialogService = pageDialogService;

            // プッシュ情報取得の完了イベントを購読する
            _eventAggregator.GetEvent<GetPushInfoListCompletedEvent>().Subscribe(GetPushInfoListCompleted);

            ItemTappedCommand = new DelegateCommand<PushInfoListItem>(ItemTapped);

            Title = Resources.Msg_Notice;

            // 処理中ロック
            _locker = true;

            // 処理中フラグ
            IsBusy = true;
        }
        

        public ObservableCollection<PushInfoListItem> PushInfoList
        {
            get { return _itemlists; }
            set { SetProperty(ref _itemlists, value); }
        }

        public PushInfoListItem SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }

        public DelegateCommand<PushInfoListItem> ItemTappedCommand { get; set; }

        // プッシュ情報のコンテンツ生成
        public void CreateItems()
        {
            // The async void load starts on a pool thread, so CreateItems returns at once and
            // neither waits for the load nor sees its errors.
            Task.Run(() =>
            {
                GetContentsImple();
            });
        }

        private async void GetContentsImple()
        {
            // ポップアニメーション時間分Sleep
            await Task.Delay(250);

            _pushInfoContents = await _mstqContentsService.GetPushInfoList();

            var bindDataList = new ObservableCollection<PushInfoListItem>();

            // 取得したデータを追加
            foreach (var result in _pushInfoContents)
            {
                // Each record is copied into a new item, so the bound list holds objects separate
                // from those the service returned.
                var listItem = new PushInfoListItem
                {
                    PushInfoNo         = result.PushInfoNo,
                    PushInfoDeviceKind = result.PushInfoDeviceKind,
                    PushInfoAppNo      = result.PushInfoAppNo,
                    PushInfoUserId     = result.PushInfoUserId,
                    PushInfoTitle      = result.PushInfoTitle,
                    PushInfoText       = result.PushInfoText,
                    PushInfoDate       = result.PushInfoDate
                };

                // Adds are queued to the main thread because the list is bound to the UI. The
                // collection is assigned to PushInfoList below, possibly before these adds have
                // run, and items then appear as the queued adds execute.
                Device.BeginInvokeOnMainThread(() =>
                {
                    bindDataList.Add(listItem);
                });
            }
            PushInfoList = bindDataList;

            Device.BeginInvokeOnMainThread(() =>
            {
                // 処理解除
                _locker = false;
                IsBusy = false;

                // データなしを通知
                if (bindDataList.Count == 0)
                {
                    _eventAggregator.GetEvent<GetPushInfoListCompletedEvent>().Publish(true);
                }
            });
        }

        // 各ボタンのタップイベント
        private void ItemTapped(PushInfoListItem listItem)
        {
            // Taps are ignored while the initial load or an earlier tap holds the lock. The lock
            // is set here and not cleared in this method. Navigation is started without awaiting,
            // and the tapped item is published right after it.
            if (listItem == null || _locker)
                return;

            // 処理中ロック
            _locker = true;

            // 戻り値はあとからトリックで渡す。
            _navigationService.NavigateAsync("PushInfoDetailPage");

            // イベント発行
            _eventAggregator.GetEvent<InfoDetailEvent>().Publish(listItem);
        }

        // バックボタン処理
        public override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page stays while a load or
            // navigation is in progress.
            if (_locker || IsBusy)
            {
                return true;
            }

            return base.OnBackButtonPressed();
        }

        // プッシュ情報取得の完了イベント
        private async void GetPushInfoListCompleted(bool result)
        {
            // 初回のみの購読
            if (_getPushInfoListCompleted == false)
            {
                _getPushInfoListCompleted = true;
                // Unsubscribing here stops later publishes from showing the alert again. The bool
                // payload is not read.
                _eventAggregator.GetEvent<GetPushInfoListCompletedEvent>().Unsubscribe(GetPushInfoListCompleted);

                // The alert has an empty title. Going back waits until the user dismisses it.
                await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_No_PushInfoList, Resources.Msg_OK);
                await _navigationService.GoBackAsync();
            }
        }

        // プッシュ通知受信時の処理
        public async override void OnNotificationReceived()
        {
            // ダイアログ処理
            var pushdialog = new PushNotificationDisplayAlert(_pageDialogService);
            var result = await pushdialog.ShowDisplayAlertInfo();

            // はいを押した場合、MasterDetailPage配下のCustomNavigatePage配下のTopPageに遷移する
            if (result)
            {
                // Published before the reset so listeners can detach. The leading slash in the
                // path "/MyMasterDetailPage/CustomNavigatePage/TopPage" makes Prism replace the
                // whole navigation stack instead of pushing onto it.
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);

                var path = string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage");
                await _navigationService.NavigateAsync(path);
            }
        }
    }
}
