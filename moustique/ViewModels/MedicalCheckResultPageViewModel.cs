/*
 * Drives a page that lists one medical check's results in five categories (sugar metabolism, lipid
 * metabolism, uric acid, renal function and liver function), showing one category's rows at a
 * time. The checked item arrives through a ResultPageEvent and is kept in _currentItem.
 * CreateItems polls until that item is set, then fills the per-category collections, enables only
 * the non-empty ones, picks a category and builds ItemList on a background task. The _locker flag
 * serializes user actions: each handler returns early while it is set, and it is cleared by list
 * rebuilding or by the TopPage navigation path. Edit and navigation requests go through
 * ViewModelController, while taps publish the current item to the next page.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class MedicalCheckResultPageViewModel : BaseViewModel
    {
        private ResultListItem _selectedItem;
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILocalContents _localContentsService;

        /// <summary>
        /// Item whose results are shown. It is set from ResultPageEvent or reloaded after input
        /// completes, and its _currentCategorize field holds the selected category, so the choice
        /// travels with the item.
        /// </summary>
        private MstqTestContents _currentItem;
        /// <summary>
        /// Rows for each category, taken from the item's result contents in CreateItems. They stay
        /// null until then, or keep earlier values if the item has no result contents.
        /// </summary>
        private ObservableCollection<ResultListItem> _sugerMetabo;
        private ObservableCollection<ResultListItem> _lipidMetabo;
        private ObservableCollection<ResultListItem> _uricAcid;
        private ObservableCollection<ResultListItem> _renalFunc;
        private ObservableCollection<ResultListItem> _liverFunc;

        private MstqTestContents.ResultCategorize _currentCategory = MstqTestContents.ResultCategorize.None;
        private ObservableCollection<ResultListItem> _itemlists = new ObservableCollection<ResultListItem>();
        private string _accountName = " ";
        /// <summary>
        /// Category switches start enabled. CreateItems recomputes them, making each true only for
        /// a collection that is non-null and has at least one row.
        /// </summary>
        private bool _isSugerMetaboEnable = true;
        private bool _isLipidMetaboEnable = true;
        private bool _isUricAcidEnable = true;
        private bool _isRenalFuncEnable = true;
        private bool _isLiverFuncEnable = true;
        private string _testDate = string.Empty;

        /// <summary>
        /// Handles edit and page navigation requests for this view model, built from the same
        /// injected services.
        /// </summary>
        private ViewModelController _controller;

        #region "properties"
        public MstqTestContents.ResultCategorize CurrentCategory
        {
            get => _currentCategory;
            set => SetProperty(ref _currentCategory, value);
        }

        public ObservableCollection<ResultListItem> ItemList
        {
            get => _itemlists;
            set => SetProperty(ref _itemlists, value);
        }

        public ResultListItem SelectedItem
        {
            get => _selectedItem;
            set => SetProperty(ref _selectedItem, value);
        }

        public string AccountName
        {
            get => _accountName;
            set => SetProperty(ref _accountName, value);
        }

        public bool IsSugerMetaboEnable
        {
            get => _isSugerMetaboEnable;
            set => SetProperty(ref _isSugerMetaboEnable, value);
        }

        public bool IsLipidMetaboEnable
        {
            get => _isLipidMetaboEnable;
            set => SetProperty(ref _isLipidMetaboEnable, value);
        }

        public bool IsUricAcidEnable
        {
            get => _isUricAcidEnable;
            set => SetProperty(ref _isUricAcidEnable, value);
        }

        public bool IsRenalFuncEnable
        {
            get => _isRenalFuncEnable;
            set => SetProperty(ref _isRenalFuncEnable, value);
        }

        public bool IsLiverFuncEnable
        {
            get => _isLiverFuncEnable;
            set => SetProperty(ref _isLiverFuncEnable, value);
        }

        public string TestDate
        {
            get => _testDate;
            set => SetProperty(ref _testDate, value);
        }
        #endregion

        #region "Commands"
        public DelegateCommand EditButtonClickedCommand { get; set; }
        public DelegateCommand ResultGraphTabClickedCommand { get; set; }
        public DelegateCommand<ResultListItem> ItemTappedCommand { get; set; }
        #endregion

        public MedicalCheckResultPageViewModel(IEventAggregator eventAggregator
                                            , INavigationService navigationService
                                            , IMstqContents mstqContentsService
                                            , ILocalContents localContentsService
                                            , IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _pageDialogService = pageDialogService;
            _localContentsService = localContentsService;

            // Subscribing in the constructor lets the item sent by the previous page reach
            // _currentItem, which CreateItems waits for.
            _eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            _eventAggregator.GetEvent<TestResultInputComplete>().Subscribe(OnResultInputComplete);
            EditButtonClickedCommand = new DelegateCommand(EditButtonClicked);
            ResultGraphTabClickedCommand = new DelegateCommand(GraphTabClicked);
            ItemTappedCommand = new DelegateCommand<ResultListItem>(ItemTapped);

            //そーだーMetabo選択
            if (_currentItem != null) _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategorySugerMetabo;

            // The account name is built as last name, a space, then first name. With no user info,
            // the single-space default stays.
            var userInfo = _mstqContentsService.GetUserInfo();
            if (userInfo != null)
            {
                AccountName = userInfo.LastName + " " + userInfo.FirstName;
            }

            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

        //「編集」タップ
        private async void EditButtonClicked()
        {
            // The lock is set before awaiting the controller, so a second tap is ignored while the
            // edit request runs.
            if (_locker) return;
            _locker = true;

            await _controller.EditButtonClickEvent(_currentItem);
        }

        //項目タップ
        private async void ItemTapped(ResultListItem listItem)
        {
            if (_locker) return;
            _locker = true;

            SelectedItem = null;
            // Publishing after the awaited navigation means the detail page is pushed before it
            // receives the tapped row's KensaItemName and the current item. This view model also
            // receives the ResultPageEvent, which reassigns the same item.
            await _navigationService.NavigateAsync("MedicalCheckDetailHistoryPage", null, null, true);
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(listItem.KensaItemName);
            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
        }

        //「グラフ」タップ
        private void GraphTabClicked()
        {
            if (_locker) return;
            _locker = true;

            // The navigation is not awaited, so the item is published right after the call
            // returns. The call passes no parameters, is non-modal and runs without animation.
            _navigationService.NavigateAsync("MedicalCheckGraphPage", null, false, false);
            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);

        }

        //入力完了通知
        private void OnResultInputComplete(string obj)
        {
            // Only the "Success" message reloads the item, looking it up in local contents by its
            // kit id so the stored object replaces the cached one. ItemList is not rebuilt here.
            if (obj.Equals("Success"))
            {
                var selectedItem = _localContentsService.GetContents(_currentItem.GetKensaKitId());
                _currentItem = selectedItem;
            }
        }

        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            _currentItem = selectedItem;
        }

        public void CategorizeChanged(MstqTestContents.ResultCategorize category)
        {
            // The request is ignored when the category is already selected, when its switch is
            // disabled, or when another action holds the lock. These checks run before the lock is
            // taken, so a rejected request never leaves it set.
            if (category == _currentItem._currentCategorize) return;
            if (category.Equals(MstqTestContents.ResultCategorize.CategorySugerMetabo) && !IsSugerMetaboEnable) return;
            if (category.Equals(MstqTestContents.ResultCategorize.CategoryLipidMetabo) && !IsLipidMetaboEnable) return;
            if (category.Equals(MstqTestContents.ResultCategorize.CategoryUricAcid) && !IsUricAcidEnable) return;
            if (category.Equals(MstqTestContents.ResultCategorize.CategoryRenalFunc) && !IsRenalFuncEnable) return;
            if (category.Equals(MstqTestContents.ResultCategorize.CategoryLiverFunc) && !IsLiverFuncEnable) return;
            if (_locker) return;
            _locker = true;

            // Stores the choice on the shared item as well as in CurrentCategory, then rebuilds
            // the list off the UI thread. SetToListImple clears the lock when it is done.
            _currentItem._currentCategorize = category;
            CurrentCategory = _currentItem._currentCategorize;
            SetToList();
        }

        private void SetToList()
        {
            // The task is not awaited, so CategorizeChanged returns at once.
            Task.Run(() => SetToListImple());
        }

        //カテゴリCollectionをListに変更する
        //リストのリフレッシュ用
        private async void SetToListImple()
        {
            // Runs off the UI thread after a 250 ms pause. Each row add is marshalled to the main
            // thread through BeginInvokeOnMainThread.
            await Task.Delay(250);

            // A fresh collection replaces ItemList instead of the old one being cleared. If the
            // item's category is None, no case matches and the list ends up empty.
            var bindDataList = new ObservableCollection<ResultListItem>();
            switch (_currentItem._currentCategorize)
            {
                case MstqTestContents.ResultCategorize.CategorySugerMetabo:
                    foreach (var item in _sugerMetabo)
                    {
                        // With more than one sugar metabolism row, IsCrossCheck is cleared on
                        // every row, while a single row keeps its value. Only this category does
                        // this.
                        if (_sugerMetabo.Count > 1) item.IsCrossCheck = false;
                        Device.BeginInvokeOnMainThread(() => bindDataList.Add(item));
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryLipidMetabo:
                    foreach (var item in _lipidMetabo)
                    {
                        Device.BeginInvokeOnMainThread(() => bindDataList.Add(item));
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryUricAcid:
                    foreach (var item in _uricAcid)
                    {
                        Device.BeginInvokeOnMainThread(() => bindDataList.Add(item));
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryRenalFunc:
                    foreach (var item in _renalFunc)
                    {
                        Device.BeginInvokeOnMainThread(() => bindDataList.Add(item));
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryLiverFunc:
                    foreach (var item in _liverFunc)
                    {
                        Device.BeginInvokeOnMainThread(() => bindDataList.Add(item));
                    }
                    break;
            }
            // ItemList may be assigned before the queued adds run. Because the collection is
            // observable, rows added afterwards still reach the bound view.
            ItemList = bindDataList;

            // Release of the lock is queued on the main thread behind the row adds, so it runs
            // after them in queue order.
            Device.BeginInvokeOnMainThread(() => _locker = false);
        }

        public async void NavigationEventRecieve(string pageName)
        {
            // Only "TopPage" shows the busy state and clears the lock after the controller
            // finishes. For other page names, the lock is still set when this method ends.
            if (_locker) return;
            _locker = true;

            if (pageName == "TopPage") IsBusy = true;
            await _controller.NavigationEventRecieved(pageName);
            if (pageName == "TopPage") {
                IsBusy = false;
                _locker = false;
            }
        }

        //初期化
        public async void CreateItems()
        {
            // Takes the lock unconditionally, then polls every 50 ms until ResultPageEvent has
            // supplied an item. There is no timeout, so it keeps waiting as long as no item
            // arrives.
            _locker = true;
            while (_currentItem == null)
            {
                await Task.Delay(50);
            }

            // Title is the test kind and is also passed to each category getter below.
            Title = _currentItem.GetKensaKind();
            // Converts the test date to the device's local time zone before formatting it with the
            // resource's date format.
            var testDate = TimeZoneInfo.ConvertTime(_currentItem.GetKensaDate(), TimeZoneInfo.Local);
            TestDate = testDate.ToString(Resources.Msg_FormatDate2);

            if (_currentItem._checkResultContents != null)
            {
                _sugerMetabo = _currentItem._checkResultContents.GetLocalSugerMetaboCategory(Title);
                _lipidMetabo = _currentItem._checkResultContents.GetLocalLipidMetaboCategory(Title);
                _uricAcid = _currentItem._checkResultContents.GetLocalUricAcidCategory(Title);
                _renalFunc = _currentItem._checkResultContents.GetLocalRenalFuncCategory(Title);
                _liverFunc = _currentItem._checkResultContents.GetLocalLiverFuncCategory(Title);
            }

            // A category is enabled only when its collection is non-null and holds at least one
            // row. For example, a null _uricAcid or one with Count 0 both give false.
            IsSugerMetaboEnable = (_sugerMetabo == null || _sugerMetabo != null && _sugerMetabo.Count <= 0) ? false : true;
            IsLipidMetaboEnable = (_lipidMetabo == null || _lipidMetabo != null && _lipidMetabo.Count <= 0) ? false : true;
            IsUricAcidEnable = (_uricAcid == null || _uricAcid != null && _uricAcid.Count <= 0) ? false : true;
            IsRenalFuncEnable = (_renalFunc == null || _renalFunc != null && _renalFunc.Count <= 0) ? false : true;
            IsLiverFuncEnable = (_liverFunc == null || _liverFunc != null && _liverFunc.Count <= 0) ? false : true;

            // A category already stored on the item is kept. Otherwise the first enabled one wins,
            // in the order sugar, lipid, uric acid, renal, liver. For example, an empty sugar list
            // and a lipid list with 3 rows selects lipid; with every list empty, the category
            // stays None.
            if (_currentItem._currentCategorize == MstqTestContents.ResultCategorize.None)
            {
                if (IsSugerMetaboEnable)
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategorySugerMetabo;
                else if (IsLipidMetaboEnable)
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryLipidMetabo;
                else if (IsUricAcidEnable)
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryUricAcid;
                else if (IsRenalFuncEnable)
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryRenalFunc;
                else if (IsLiverFuncEnable)
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryLiverFunc;
            }
            CurrentCategory = _currentItem._currentCategorize;
            // SetToListImple is async void, so awaiting this task only waits until it reaches its
            // first await. The list fills later, and the lock is released at the end of that
            // method.
            await Task.Run(() => SetToListImple());
        }

        //リスト全削除
        public void ClearItems()
        {
            // Clears the current collection in place, so the bound view empties while ItemList
            // keeps the same instance.
            ItemList.Clear();
        }

        public override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, which blocks back navigation while
            // busy or while an action holds the lock.
            if (IsBusy || _locker) return true;
            return base.OnBackButtonPressed();
        }
        public override async void OnNotificationReceived()
        {
            //Xamarin.ForomsのDisplayAlertは後勝ちなので、カスタムを表示する
            var pushAlert = new PushNotificationDisplayAlert(_pageDialogService);
            // Continues only when the user confirms the alert.
            bool answer = await pushAlert.ShowDisplayAlertInfo();
            if (!answer) return;

            // The unsubscribe request is published before navigation starts.
            _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);

            // Builds "/MyMasterDetailPage/CustomNavigatePage/TopPage". The leading slash makes
            // Prism navigate absolutely, replacing the navigation stack with these three pages.
            string navParms = string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage");
            await _navigationService.NavigateAsync(navParms);
        }
    }
}
