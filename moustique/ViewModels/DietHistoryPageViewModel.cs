/*
 * Shows the diet test history as a list and handles the user's actions on it: opening, editing and
 * deleting a record, starting a new input, and navigation. CreateItems starts a background load
 * that reads the diet contents, turns each record into a HistoryListItem and replaces ItemList
 * with the result. Each row keeps its zero-based position in CountNo, and the tap, edit and delete
 * handlers use that position to look the record up again in _localContents. The shared _locker
 * flag makes handlers ignore input while another action or the load is running; some paths clear
 * it, others leave it set.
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
    public class DietHistoryPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts empty so the view can bind to it before the first load; a load replaces the whole
        /// collection rather than adding to this one.
        /// </summary>
        private ObservableCollection<HistoryListItem> _itemlists = new ObservableCollection<HistoryListItem>();
        private HistoryListItem _selectedItem = null;
        private INavigationService _navigationService;
        private ILocalContents _localContentsService;
        private IEventAggregator _eventAggregator;
        private IPageDialogService _pageDialogService;
        /// <summary>
        /// Stays a single space when no user info is found.
        /// </summary>
        private string _accountName = " ";
        /// <summary>
        /// Records in the order the local service returns them; a row's CountNo is an index into
        /// this sequence.
        /// </summary>
        private IEnumerable<MstqTestContents> _localContents;
        private ViewModelController _controller;

        public DietHistoryPageViewModel(IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContentsService,
            ILocalContents localContentsService,
            IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _localContentsService = localContentsService;
            _eventAggregator = eventAggregator;
            _pageDialogService = pageDialogService;

            ItemTappedCommand = new DelegateCommand<HistoryListItem>(ItemTapped);
            InputButtonClickedCommand = new DelegateCommand(InputButtonClicked);
            RemoveItemCommand = new DelegateCommand<HistoryListItem>(RemoveItem);
            EditItemCommand = new DelegateCommand<HistoryListItem>(EditItem);

            // Subscribed once here, for the lifetime of the view model.
            _eventAggregator.GetEvent<TestResultInputComplete>().Subscribe(OnInputCompleteReceived);

            var userInfo = mstqContentsService.GetUserInfo();
            if (userInfo != null)
            {
                // Joined as last name, a space, then first name, e.g. "Smith" and "Ann" give
                // "Smith Ann".
                AccountName = userInfo.LastName + " " + userInfo.FirstName;
            }

            // Shared navigation and input logic is delegated to this controller, built from the
            // same services.
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService,localContentsService, pageDialogService);
            
        }

        public ObservableCollection<HistoryListItem> ItemList
        {
            get { return _itemlists; }
            set { SetProperty(ref _itemlists, value); }
        }

        public HistoryListItem SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }

        public string AccountName
        {
            get { return _accountName; }
            set { SetProperty(ref _accountName, value); }
        }

        public DelegateCommand<HistoryListItem> ItemTappedCommand { get; set; }
        public DelegateCommand InputButtonClickedCommand { get; set; }
        public DelegateCommand<HistoryListItem> RemoveItemCommand { get; set; }
        public DelegateCommand<HistoryListItem> EditItemCommand { get; set; }
        
        private void GetLocalContents()
		{
			// Runs the load off the UI thread so the page stays responsive while contents are
			// read.
			System.Threading.Tasks.Task.Run(() =>
			{
				GetLocalContentsImple();
			});
		}

		private async void GetLocalContentsImple()
		{
			try
			{
				// Waits a quarter of a second before reading the stored contents.
				await Task.Delay(250);
				_localContents = _localContentsService.GetDietContents();
				// With no records, ItemList keeps its current contents, but the unlock below still
				// runs.
				if(_localContents != null && _localContents.Count() > 0)
				{
					int i = 0;
					var bindDataList = new ObservableCollection<HistoryListItem>();
					foreach (var itemData in _localContents)
					{
						i++;
						// i starts at 1 here, so SetNewListItem stores i - 1 and the first record
						// gets CountNo 0.
						SetNewListItem(itemData, i, bindDataList);
					}
					ItemList = bindDataList;
				}
				// Queued to the main thread after the row additions from SetNewListItem, so input
				// is accepted again only once those rows are queued.
				Device.BeginInvokeOnMainThread(delegate ()
				{
					_locker = false;
				});
			}
            catch (Exception ex)
            {
                throw;
            }
		}

		private async void InputButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            await _controller.InputButtonClickedEvent(isDiet: true);
        }

        private async void ItemTapped(HistoryListItem menuItem)
        {
            // Clearing the selection removes the list's highlight, so the same row can be tapped
            // again.
            SelectedItem = null;

            if (_locker)
            {
                return;
            }
            _locker = true;

            if (menuItem == null)
            {
                return;
            }
            // Navigation completes before the event is published below, so the record goes out
            // only after the record page has been navigated to.
            await _navigationService.NavigateAsync("DietRecordPage");

            if (_localContents != null && _localContents.Count() > 0)
            {
                // CountNo matches the record's position in _localContents, so the tapped row maps
                // back to its record.
                var publishItem = _localContents.ElementAt(menuItem.CountNo);
                // The unread state is cleared in both the record and the visible row, so the
                // marker disappears without a reload.
                publishItem.SetIsUnread(false);
                ItemList.ElementAt(menuItem.CountNo).IsLatest = false;
                await Task.Run(() =>
                {
                    // The stored flag is cleared on a worker thread, keyed by the record's QR
                    // code.
                    _localContentsService.SetLatestFlagOff(publishItem._Kensa.QRcode);
                });
                
                _eventAggregator.GetEvent<ResultPageEvent>().Publish(publishItem);
            }

        }

        private void OnInputCompleteReceived(string obj)
        {
            if (obj.Equals("Success"))
            {
            }

        }


        /// <summary>
        /// Builds one row from a record; count is one-based and becomes the zero-based CountNo.
        /// When bindDataList is null the row goes straight into ItemList.
        /// </summary>
        private void SetNewListItem(MstqTestContents contents, int count, ObservableCollection<HistoryListItem> bindDataList = null)
        {
            var listItem = new HistoryListItem();

            listItem.IsLatest = contents.GetIsUnread();
            listItem.KensaKindText = contents.GetKensaKind();
            
            if (!string.IsNullOrEmpty(contents.GetKensaDate().ToString()))
            {
                DateTime dt = System.TimeZoneInfo.ConvertTime(contents.GetKensaDate(), TimeZoneInfo.Local);
                
                listItem.DateText = dt.ToString(Resources.Msg_FormatDate);
            }
            else
            {
                listItem.DateText = string.Empty;
            }
            
            // Rows alternate shades: count 1 gives (0 % 2) == 0 and the second string, count 2
            // gives 1 and the first.
            listItem.BackgroundColor = ((count - 1) % 2 == 1) ? "#0B000000" : "#00FFFFFF";
            // Both the lower and upper variants of a grade share one icon; KensaResultNone leaves
            // the image path unset.
            switch (contents.CheckAllResultTypes())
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
            }
            listItem.CountNo = count-1;


            // The row is added on the main thread, because bound collections are changed from
            // there.
            Device.BeginInvokeOnMainThread(delegate ()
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

        private async void RemoveItem(HistoryListItem listItem)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;

            // Deletion goes ahead only if the user picks Yes; choosing No clears the selection and
            // releases the lock.
            var checkUserChoice = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Delete, Resources.Msg_Yes, Resources.Msg_No);
            if (!checkUserChoice)
            {
                SelectedItem = null;
                _locker = false;
                return;
            }
            // The contents are read again just before deleting, so CountNo is resolved against the
            // current stored order.
            _localContents = _localContentsService.GetDietContents();
            var removeItem = _localContents.ElementAt(listItem.CountNo);
            await _localContentsService.DeleteKensa(removeItem.GetKensaKitId());
            // Rows after the deleted one move down by one position, e.g. deleting CountNo 1 of
            // four rows turns the rows numbered 2 and 3 into 1 and 2. The bound is the count taken
            // before the delete, which is still the row count.
            for (int i = listItem.CountNo + 1; i < _localContents.Count(); i++)
            {
                var item = ItemList.ElementAt(i).CountNo = ItemList.ElementAt(i).CountNo - 1;
            }
            ItemList.Remove(listItem);
            // The contents are read again so later lookups by CountNo match the shortened list.
            _localContents = _localContentsService.GetDietContents();

            _locker = false;
        }

        private async void EditItem(HistoryListItem listItem)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            _localContents = _localContentsService.GetDietContents();
            // The record is found by the row's position, then sent to the input page after
            // navigation, for editing.
            var detailData = _localContents.ElementAt(listItem.CountNo);
            await _navigationService.NavigateAsync("DietInputPage");
            _eventAggregator.GetEvent<DataEdiEvent>().Publish(detailData);
        }

        public void CreateItems()
        {
            // Locks input before the background load starts; GetLocalContentsImple releases it
            // when it finishes.
            _locker = true;
            this.Title = Resources.Top_menu_diet;
            GetLocalContents();
        }

        /// <summary>
        /// Dropping _localContents means tap handlers skip record lookups until the next load.
        /// </summary>
        public void ClearItems()
        {
            _localContents = null;
            ItemList.Clear();
        }
        #region method communication navigation service
        public async void NavigationEventRecieve(string pageName)
        {
            if (this._locker == true)
            {
                return;
            }
            this._locker = true;
            // Only TopPage navigation shows the busy indicator and releases the lock afterwards;
            // other pages leave _locker set.
            if (pageName == "TopPage")
            {
                this.IsBusy = true;//ActivityIndicatorスタート

            }
            await this._controller.NavigationEventRecieved(pageName);
            if (pageName == "TopPage")
            {
                this.IsBusy = false;//ActivityIndicatorストップ
                this._locker = false;
            }
        }
        #endregion

        /// <summary>
        /// ハードウェアバックボタン無効化
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so nothing happens while busy or locked.
            if(IsBusy || _locker)
            {
                return true;
            }
            // Publishes the home title before the default back handling runs.
            _eventAggregator.GetEvent<ChangeTitleEvent>().Publish(Resources.Msg_Home);
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// プッシュ通知受信時処理
        /// </summary>
        public override async void OnNotificationReceived()
        {
            var alert = new PushNotificationDisplayAlert(_pageDialogService);
            var result = await alert.ShowDisplayAlertInfo();
            if (result == true)
            {
                // When the user accepts, listeners are told to unsubscribe before navigating. The
                // path starts with "/", so Prism rebuilds the navigation stack from the root down
                // to TopPage.
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                await _navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}",
                    "MyMasterDetailPage", "CustomNavigatePage", "TopPage"));
            }

        }
    }
}
