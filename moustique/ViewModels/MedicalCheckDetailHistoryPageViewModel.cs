namespace moustique.ViewModels
{
    using Prism.Commands;
    using Prism.Events;
    using Prism.Navigation;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using Xamarin.Forms;

    /// <summary>
    /// Shows the result history of the single test item named by Name. SelectedCategoryEvent sets
    /// Name and the title; rows are built in the background, guarded by _locker.
    /// </summary>
    public class MedicalCheckDetailHistoryPageViewModel : BaseViewModel
    {
        private DetailHistoryItem _selectedItem;
        private bool _isHbA1CContent;
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly ILocalContents _localContentsService;
        private readonly IPageDialogService _pageDialogService;
        private ViewModelController _controller;
        private MstqTestContents _currentContents;
        private ObservableCollection<DetailHistoryItem> _historyItems = new ObservableCollection<DetailHistoryItem>();
        private string _name = string.Empty;
        private string _accountName = string.Empty;
        private string _description = string.Empty;
        private string _valueComment = string.Empty;

        public MedicalCheckDetailHistoryPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, ILocalContents localContentsService, IPageDialogService pageDialogService)
        {
            this._eventAggregator = eventAggregator;
            this._navigationService = navigationService;
            this._mstqContentsService = mstqContentsService;
            this._localContentsService = localContentsService;
            this._pageDialogService = pageDialogService;
            this.EditButtonClickedCommand = new DelegateCommand(new Action(this.EditButtonClicked));
            this.ItemTappedCommand = new DelegateCommand<DetailHistoryItem>(new Action<DetailHistoryItem>(this.ItemTapped));
            this._eventAggregator.GetEvent<SelectedCategoryEvent>().Subscribe(new Action<string>(this.OnSelectedCategoryEventReceived));
            this._eventAggregator.GetEvent<ResultPageEvent>().Subscribe(new Action<MstqTestContents>(this.OnReceivedSelectedItem));
            this._eventAggregator.GetEvent<TestResultInputComplete>().Subscribe(new Action<string>(this.OnResultInputComplete));
            UserInfoModel model = this._mstqContentsService.GetUserInfo();
            if (model != null)
            {
                // The account name is LastName, then a space, then FirstName, and is set only when
                // user info exists.
                this.AccountName = model.LastName + " " + model.FirstName;
            }
            this._controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

        public ObservableCollection<DetailHistoryItem> HistoryItems
        {
            get
            {
                return this._historyItems;
            }
            set
            {
                base.SetProperty<ObservableCollection<DetailHistoryItem>>(ref this._historyItems, value, "HistoryItems");
            }
        }

        public DetailHistoryItem SelectedItem
        {
            get
            {
                // The getter always returns null and the setter always stores null, so this view
                // model never keeps a selected row.
                return null;
            }
            set
            {
                base.SetProperty<DetailHistoryItem>(ref this._selectedItem, null, "SelectedItem");
            }
        }

        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                base.SetProperty<string>(ref this._name, value, "Name");
            }
        }

        public string AccountName
        {
            get
            {
                return this._accountName;
            }
            set
            {
                base.SetProperty<string>(ref this._accountName, value, "AccountName");
            }
        }

        public string Description
        {
            get
            {
                return this._description;
            }
            set
            {
                base.SetProperty<string>(ref this._description, value, "Description");
            }
        }

        public bool IsHbA1CContent
        {
            get
            {
                return this._isHbA1CContent;
            }
            set
            {
                base.SetProperty<bool>(ref this._isHbA1CContent, value, "IsHbA1CContent");
            }
        }

        public string ValueComment
        {
            get
            {
                return this._valueComment;
            }
            set
            {
                base.SetProperty<string>(ref this._valueComment, value, "ValueComment");
            }
        }

        public DelegateCommand EditButtonClickedCommand { get; set; }

        public DelegateCommand<DetailHistoryItem> ItemTappedCommand { get; set; }

        private void OnSelectedCategoryEventReceived(string category)
        {
            this.Name = category;
            // The title comes from the DetailContentName format with Name as its only argument.
            this.Title = string.Format(Resources.DetailContentName, new object[] { this.Name });
        }

        private void OnResultInputComplete(string obj)
        {
        }

        private void OnReceivedSelectedItem(MstqTestContents contents)
        {
            // Needs Name already set, so SelectedCategoryEvent has to arrive before
            // ResultPageEvent or no description is produced.
            if (!string.IsNullOrEmpty(this.Name))
            {
                this.Description = CommonDef.GetItemNameDescription(this.Name, contents._Kensa.Sex);
            }
        }

        private async void EditButtonClicked()
        {
            // No row has been matched by ItemTapped yet, so there is nothing to edit.
            if (this._currentContents == null)
            {
                await this._pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_EditItemUnselectable, Resources.Msg_OK);
            }
            else if (!this._locker)
            {
                // Set before the await so a second press during the edit cannot start another one.
                this._locker = true;
                // The second argument is true only for the BMI and standard-weight items, the same
                // test that picks diet data elsewhere.
                await this._controller.EditButtonClickEvent(this._currentContents, (this.Name == Resources.Msg_BMI) || (this.Name == Resources.Msg_StdWeight));
                this.SelectedItem = null;
            }
        }

        private void ItemTapped(DetailHistoryItem listItem)
        {
            IEnumerable<MstqTestContents> forUploadContents = null;
            // BMI and standard weight come from the diet store; every other item comes from the
            // regular contents.
            if ((this.Name == Resources.Msg_BMI) || (this.Name == Resources.Msg_StdWeight))
            {
                forUploadContents = this._localContentsService.GetDietContents();
            }
            else
            {
                forUploadContents = this._localContentsService.GetContents();
            }
            foreach (MstqTestContents contents in forUploadContents)
            {
                // The first entry whose kit id equals the row's QRCode wins. If none matches,
                // _currentContents keeps its earlier value.
                if (contents.GetKensaKitId().Equals(listItem.QRCode))
                {
                    this._currentContents = contents;
                    return;
                }
            }
        }

        public async void NavigationEventRecieve(string pageName)
        {
            // Ignores navigation while a load, an edit or another navigation holds the lock.
            if (this._locker)
            {
                return;
            }
            this._locker = true;
            if (pageName == "TopPage")
            {
                this.IsBusy = true;
            }
            await this._controller.NavigationEventRecieved(pageName, false, false, true);
            // Only the TopPage path clears the busy flag and the lock; for other pages the lock
            // stays set after navigation.
            if (pageName == "TopPage")
            {
                this.IsBusy = false;
                this._locker = false;
            }
        }

        public async void CreateItems()
        {
            // Polls every 50 ms until SelectedCategoryEvent has filled in Name, because the query
            // and formats below depend on it.
            while (string.IsNullOrEmpty(this.Name))
            {
                await Task.Delay(50);
            }
            // Locked before clearing so the back button is refused until SetToListImple finishes
            // and releases the lock.
            this._locker = true;
            this.HistoryItems.Clear();
            this.SetToList();
        }

        private void SetToList()
        {
            // Moves the query and row building off the calling thread.
            Task.Run(() => this.SetToListImple());
        }

        private async void SetToListImple()
        {
            await Task.Delay(250);
            IEnumerable<MstqGraphData> forShowContents = null;
            if ((this.Name == Resources.Msg_BMI) || (this.Name == Resources.Msg_StdWeight))
            {
                forShowContents = this._localContentsService.GetDietRecordResultItemPick(this.Name, true);
            }
            else
            {
                forShowContents = this._localContentsService.GetKensaResultItemPickForDetail(Resources.Msg_MedicalCheckRegist, this.Name, true);
            }
            // HbA1c and glucose both turn on the note area, each with its own comment text.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (this.Name.Equals(Resources.Msg_HbA1c))
                {
                    this.IsHbA1CContent = true;
                    this.ValueComment = Resources.Msg_DetailListComment;
                }
                else if (this.Name.Equals(Resources.Msg_Glucose))
                {
                    this.IsHbA1CContent = true;
                    this.ValueComment = Resources.Msg_DetailListComment2;
                }
            });
            int i = 0;
            ObservableCollection<DetailHistoryItem> items = new ObservableCollection<DetailHistoryItem>();
            foreach (MstqGraphData current in forShowContents)
            {
                DetailHistoryItem item = new DetailHistoryItem();
                // Dates are shifted to the device's local time zone before formatting.
                item.KensaDate = TimeZoneInfo.ConvertTime(current.TestDate, TimeZoneInfo.Local).ToString(Resources.Msg_FormatDate2);
                // The number format depends on the item name, so values of the same item always
                // show the same precision.
                item.ResultValue = current.TestItemValue.ToString(CommonDef.ItemNameToValueFormat(this.Name));
                item.Unit = current.TestItemUnit;
                item.KensaKindType = current.KensaKindType;
                item.QRCode = current.QRCode;
                if (!string.IsNullOrEmpty(item.Unit))
                {
                    // Parentheses are stripped, so "(mg/dL)" shows as "mg/dL". A null or empty
                    // unit is left unchanged.
                    item.Unit = item.Unit.Replace("(", string.Empty);
                    item.Unit = item.Unit.Replace(")", string.Empty);
                }
                // Colors are #AARRGGBB. Even rows (0, 2, 4…) get black at alpha 0x0B, about 4%
                // shade, and odd rows are fully transparent.
                item.BackgroundColor = ((i % 2) == 0) ? "#0B000000" : "#00FFFFFF";
                items.Add(item);
                i++;
            }
            // A whole new collection is assigned, so the view gets one property change instead of
            // one per row.
            // The lock is released on the main thread, the same thread that reads it in
            // OnBackButtonPressed.
            Device.BeginInvokeOnMainThread(() =>
            {
                this.HistoryItems = items;
                this._locker = false;
            });
        }

        public void ClearItems()
        {
            this.HistoryItems.Clear();
        }

        public override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the page stays put while busy or loading.
            if (this.IsBusy || this._locker)
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }

        public override async void OnNotificationReceived()
        {
            PushNotificationDisplayAlert alert = new PushNotificationDisplayAlert(this._pageDialogService);
            bool isMoveTopPage = await alert.ShowDisplayAlertInfo();
            if (isMoveTopPage)
            {
                // Published before navigating so the master-detail page unsubscribes before the
                // stack is replaced.
                this._eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                // The leading slash makes this an absolute Prism navigation that rebuilds the
                // stack as MyMasterDetailPage/CustomNavigatePage/TopPage.
                await this._navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage"), null, null, true);
            }
        }
    }
}
