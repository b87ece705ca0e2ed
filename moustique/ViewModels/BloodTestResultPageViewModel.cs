/*
 * Drives the blood test result page: it shows the measured items of one test, grouped into five
 * categories such as sugar and lipid metabolism, and lets the user switch between them. The
 * selected test arrives through ResultPageEvent into _currentItem; CreateItems waits for it, then
 * GetContentsImple builds the five category collections on a background task and enables only the
 * categories that have data. SetToListImple then fills a new ItemList for the current category and
 * posts each add to the main thread. The shared _locker flag is set by every user action and by
 * loading, so taps, category changes and the back button are ignored until the work that set it
 * clears it.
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
using System.Globalization;
using moustique.Messages;

namespace moustique.ViewModels
{
	public class BloodTestResultPageViewModel : BaseViewModel
	{

        /// <summary>
        /// Bound list for the current category; SetToListImple swaps in a whole new collection,
        /// while CategorizeChanged and ClearItems empty the existing one in place.
        /// </summary>
        ObservableCollection<ResultListItem> _itemlists = new ObservableCollection<ResultListItem>();
        public ObservableCollection<ResultListItem> ItemList {
            get {
                return _itemlists;
            }
            set {
                SetProperty(ref _itemlists, value, nameof(ItemList));
            }
        }

        private ResultListItem _selectedItem;

        public ResultListItem SelectedItem {
            get {
                return _selectedItem;
            }
            set {
                SetProperty(ref _selectedItem, value, nameof(SelectedItem));
            }
        }

        private string _accountName = string.Empty;
		public string AccountName {
            get {
				return _accountName;
            }
            set {
                SetProperty(ref _accountName, value, nameof(AccountName));
            }
        }

        /// <summary>
        /// Bindable copy of _currentItem._currentCategorize, refreshed each time that value is set
        /// in CategorizeChanged and GetContentsImple.
        /// </summary>
        MstqTestContents.ResultCategorize _currentCategory = MstqTestContents.ResultCategorize.None;
        public MstqTestContents.ResultCategorize CurrentCategory {
            get {
                return _currentCategory;
            }
            set {
                SetProperty(ref _currentCategory, value, nameof(CurrentCategory));
            }
        }

        bool _resultViewVisible = false;
        public bool ResultViewVisible {
            get {
                return _resultViewVisible;
            }
            set {
                SetProperty(ref _resultViewVisible, value, nameof(ResultViewVisible));
            }
        }

        bool _loginBtnVisible = true;
        public bool LoginBtnVisible
        {
            get
            {
                return _loginBtnVisible;
            }
            set
            {
                SetProperty(ref _loginBtnVisible, value, nameof(LoginBtnVisible));
            }
        }

        readonly INavigationService _navigationService;
        readonly IMstqContents _mstqContentsService;
        readonly IEventAggregator _eventAggregator;
        readonly IPageDialogService _pageDialogService;
        /// <summary>
        /// The test being shown, assigned only in OnResultPageEventReceived; CategorizeChanged and
        /// the loading methods assume it is set, and CreateItems waits until it is.
        /// </summary>
        MstqTestContents _currentItem;
        /// <summary>
        /// Each Is...Enable flag starts true and is recomputed by GetContentsImple from whether its
        /// category has any items; CategorizeChanged refuses to switch to a category whose flag is
        /// false.
        /// </summary>
        bool _isSugerMetaboEnable = true;
        public bool IsSugerMetaboEnable {
            get {
                return _isSugerMetaboEnable;
            }
            set {
                SetProperty(ref _isSugerMetaboEnable, value, nameof(IsSugerMetaboEnable));
            }
        }

        bool _isLipidMetaboEnable = true;
        public bool IsLipidMetaboEnable {
            get {
                return _isLipidMetaboEnable;
            }
            set {
                SetProperty(ref _isLipidMetaboEnable, value, nameof(IsLipidMetaboEnable));
            }
        }

        bool _isUricAcidEnable = true;
        public bool IsUricAcidEnable {
            get {
                return _isUricAcidEnable;
            }
            set {
                SetProperty(ref _isUricAcidEnable, value, nameof(IsUricAcidEnable));
            }
        }

        bool _isRenalFuncEnable = true;
        public bool IsRenalFuncEnable
        {
            get
            {
                return _isRenalFuncEnable;
            }
            set
            {
                SetProperty(ref _isRenalFuncEnable, value, nameof(IsRenalFuncEnable));
            }
        }

        bool _isLiverFuncEnable = true;
        public bool IsLiverFuncEnable
        {
            get
            {
                return _isLiverFuncEnable;
            }
            set
            {
                SetProperty(ref _isLiverFuncEnable, value, nameof(IsLiverFuncEnable));
            }
        }
        #region -----Bind Datas-----
        /// <summary>
        /// Per-category results produced by GetContentsImple; they stay null if the test has no
        /// _checkResultContents.
        /// </summary>
        ObservableCollection<ResultListItem> _sugerMetabo;
        ObservableCollection<ResultListItem> _lipidMetabo;
        ObservableCollection<ResultListItem> _uricAcid;
        ObservableCollection<ResultListItem> _renalFunc;
        ObservableCollection<ResultListItem> _liverFunc;
        string _testDate = string.Empty;
        public string TestDate {
            get {
                return _testDate;
            }
            set {
                SetProperty(ref _testDate, value, nameof(TestDate));
            }
        }
        #endregion

        ViewModelController _controller;
        /// <summary>
        /// Services are injected by the container; the subscriptions come first so a
        /// ResultPageEvent published right after navigation to this page reaches
        /// OnResultPageEventReceived.
        /// </summary>
        public BloodTestResultPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContentsService,
            IPageDialogService pageDialogService
        )
		{
			_navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _eventAggregator = eventAggregator;            
            _pageDialogService = pageDialogService;

            // GraphTabClicked publishes this same event, so this view model also receives its own
            // publish and reassigns the same item.
            _eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            _eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompleted);

			LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
            ResultGraphTabClickedCommand = new DelegateCommand(GraphTabClicked);
            ItemTappedCommand = new DelegateCommand<ResultListItem>(ItemTapped);
            KensaRequestClickedCommand = new DelegateCommand(KensaRequestClicked);

            if (_currentItem != null)
            {
                _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategorySugerMetabo;
            }
            ResultViewVisible = true;

            // Initial login state: CommonDef decides button visibility and display name from the
            // stored user info and the login flag; LoginCompleted updates both later.
            var uInfo = _mstqContentsService.GetUserInfo();
            LoginBtnVisible = CommonDef.GetLoginButtonVisibility(uInfo, _mstqContentsService.IsLogin());
            AccountName = CommonDef.GetDisplayAccountName(uInfo);

            // Shared handler for the login, test request and menu navigation flows used by the
            // command methods below.
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

		public DelegateCommand LoginButtonClickedCommand { set; get; }
        public DelegateCommand ResultGraphTabClickedCommand { set; get; }
        public DelegateCommand<ResultListItem> ItemTappedCommand { set; get; }
        public DelegateCommand KensaRequestClickedCommand { set; get; }
                
        /// <summary>
        /// Unlike KensaRequestClicked, this method leaves _locker set after the login flow returns.
        /// </summary>
        async void LoginButtonClicked() {
            if (_locker)
            {
                return;
            }
            _locker = true;

            await _controller.LoginButtonClickedEvent();
		}

        async void KensaRequestClicked() {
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
		/// Publishing after the awaited navigation means a subscriber created by that navigation is
		/// already registered when SelectedCategoryEvent (the tapped item's name) and
		/// TestKindNotifyEvent (the whole test) are sent.
		/// </summary>
		async void ItemTapped(ResultListItem listItem) {
            if (_locker) {
                return;
            }
            _locker = true;

			// Clears the list selection before leaving the page.
			SelectedItem = null;

            await _navigationService.NavigateAsync("BloodTestDetailResultPage");

            _eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(listItem.KensaItemName);
            _eventAggregator.GetEvent<TestKindNotifyEvent>().Publish(_currentItem);
        }

        /// <summary>
        /// Starts a non-modal, unanimated navigation without awaiting it, then hands the current
        /// test to the graph page through ResultPageEvent.
        /// </summary>
        private void GraphTabClicked() {
            if (_locker)
            {
                return;
            }
            _locker = true;

            _navigationService.NavigateAsync("BloodTestGraphPage", null, false, false);
            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
        }

		/// <summary>
		/// With stored user info and a non-null model the display name becomes last name, a space,
		/// then first name (last name A and first name B give "A B") and the login button is
		/// hidden; in every other case the button is shown with the default account name.
		/// </summary>
		void LoginCompleted(UserInfoModel model)
		{
            var uInfo = _mstqContentsService.GetUserInfo();
            if (uInfo != null)
            {
                if (model != null)
                {                    
                    AccountName = model.LastName + " " + model.FirstName;
                    LoginBtnVisible = false;
                }
                else {
                    LoginBtnVisible = true;
                    AccountName = Resources.AccountDefault;
                }
            }
            else {
                //Userinfoがない場合はログインボタンを表示する
                LoginBtnVisible = true;
                AccountName = Resources.AccountDefault;
            }
		}

        void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            _currentItem = selectedItem;
        }

        /// <summary>
        /// Checks run in a fixed order: reselecting the current category, choosing a disabled one,
        /// or an active lock each return without change. For example, with lipid shown and
        /// IsUricAcidEnable false, tapping uric acid does nothing. Otherwise the lock is taken and
        /// later released by SetToListImple.
        /// </summary>
        public void CategorizeChanged(MstqTestContents.ResultCategorize category)
        {
            if (category == _currentItem._currentCategorize)
            {
                return;
            }

            if (category.Equals(MstqTestContents.ResultCategorize.CategorySugerMetabo) && !IsSugerMetaboEnable) {
                return;
            }

            if (category.Equals(MstqTestContents.ResultCategorize.CategoryLipidMetabo) && !IsLipidMetaboEnable)
            {
                return;
            }

            if (category.Equals(MstqTestContents.ResultCategorize.CategoryUricAcid) && !IsUricAcidEnable)
            {
                return;
            }

            if (category.Equals(MstqTestContents.ResultCategorize.CategoryRenalFunc) && !IsRenalFuncEnable)
            {
                return;
            }

            if (category.Equals(MstqTestContents.ResultCategorize.CategoryLiverFunc) && !IsLiverFuncEnable)
            {
                return;
            }

            if (_locker)
            {
                return;
            }
            _locker = true;

            // The category is stored on the shared test object, so SetToListImple and
            // GetContentsImple read it from there.
            _currentItem._currentCategorize = category;
            CurrentCategory = _currentItem._currentCategorize;

            ResultViewVisible = true;

            // Empties the old collection at once so the previous category's rows vanish while the
            // background rebuild runs.
            ItemList.Clear();

            SetToList();
        }

        /// <summary>
        /// Runs the rebuild on the thread pool; this method returns before the list is filled.
        /// </summary>
        private void SetToList() {
            Task.Run(() => { SetToListImple(); });
        }

        /// <summary>
        /// Builds a fresh collection and assigns it to ItemList right away from the background
        /// thread; the rows arrive afterwards as the queued main-thread adds run, so collection
        /// change notifications are raised on the UI thread. The lock release is queued after the
        /// adds.
        /// </summary>
        private void SetToListImple() {
            MstqTestContents.ResultCategorize category = _currentItem._currentCategorize;
			ObservableCollection<ResultListItem> bindDataList = new ObservableCollection<ResultListItem>();
            switch (category) {
                case MstqTestContents.ResultCategorize.CategorySugerMetabo:
                    if (_sugerMetabo != null && _sugerMetabo.Count > 0) {
                        foreach (var item in _sugerMetabo) {
                            // Sugar metabolism only: with two or more items, IsCrossCheck is
                            // cleared on every item (three items give three false flags), while a
                            // single item keeps its flag; this changes the objects held in
                            // _sugerMetabo.
                            if (_sugerMetabo.Count > 1) {
                                item.IsCrossCheck = false;
                            }
                            Device.BeginInvokeOnMainThread(() => { 
                                bindDataList.Add(item);
                            });
                        }
                    }
                    break;

                case MstqTestContents.ResultCategorize.CategoryLipidMetabo:
                    if (_lipidMetabo != null && _lipidMetabo.Count > 0) {
                        foreach (var item in _lipidMetabo) {
                            Device.BeginInvokeOnMainThread(() => { 
                                bindDataList.Add(item);
                            });
                        }
                    }
                    break;

                case MstqTestContents.ResultCategorize.CategoryUricAcid:
                    if (_uricAcid != null && _uricAcid.Count > 0) {
                        foreach (var item in _uricAcid) {
                            Device.BeginInvokeOnMainThread(() => { 
                                bindDataList.Add(item);
                            });
                        }
                    }
                    break;

                case MstqTestContents.ResultCategorize.CategoryRenalFunc:
                    if (_renalFunc != null && _renalFunc.Count > 0) {
                        foreach (var item in _renalFunc) {
                            Device.BeginInvokeOnMainThread(() => { 
                                bindDataList.Add(item);
                            });
                        }
                    }
                    break;

                case MstqTestContents.ResultCategorize.CategoryLiverFunc:
                    if (_liverFunc != null && _liverFunc.Count > 0) {
                        foreach (var item in _liverFunc) {
                            Device.BeginInvokeOnMainThread(() => { 
                                bindDataList.Add(item);
                            });
                        }
                    }
                    break;
                // A category of None, which stays after loading when no category has data, yields
                // an empty list, but the lock is still released.
                default:
                    break;
            }

            ItemList = bindDataList;
            Device.BeginInvokeOnMainThread(() =>
            {
                _locker = false;
            });
        }

		/// <summary>
		/// Ignored while locked. For the login page MasterDetailUnsubscribeEvent is published
		/// before the controller navigates; for TopPage IsBusy is shown during the call and the
		/// lock is released afterwards. For every other page the lock stays set.
		/// </summary>
		public async void NavigationEventRecieve(string pageName)
		{
            if (_locker)
            {
                return;
            }
            _locker = true;

			if (pageName == CommonDef.MstqSettingPageNameLogin) {
				_eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
			}

			if (pageName == "TopPage") {
				IsBusy = true;
			}

            await _controller.NavigationEventRecieved(pageName); 
			
			if (pageName == "TopPage") {
				IsBusy = false;
                _locker = false;
			}
        }

        /// <summary>
        /// Polls every 50 ms with no upper bound until ResultPageEvent supplies the test; the lock
        /// is taken so no input is handled while loading, and SetToListImple releases it.
        /// </summary>
        public async void CreateItems()
        {
            while(_currentItem == null)
            {
                // 一定待つ。　UIスレッドとかの関係から、閉塞を避ける
                await Task.Delay(50);
            }
            _locker = true;

            // Title must be set before GetContents because GetContentsImple uses it as the key for
            // the test kind items.
            Title = _currentItem.GetKensaKind();
            TestDate = _currentItem.GetKensaDate().ToString(Resources.Msg_FormatDate2);

            GetContents();
		}

        void GetContents() {
            Task.Run(() => { GetContentsImple(); });
        }

        /// <summary>
        /// Sorts the test kind's item ids into the five categories using the service's membership
        /// checks. The conditions are independent, so one item can be listed under several
        /// categories. Each entry is the Japanese name when the current language matches
        /// CommonDef.LanguageJp and the English name otherwise. The name lists then select the
        /// matching results from _checkResultContents.
        /// </summary>
        void GetContentsImple() {
            List<string> sugerMetaboList = new List<string>();
            List<string> lipidMetaboList = new List<string>();
            List<string> uricAcidList = new List<string>();
            List<string> renalFuncList = new List<string>();
            List<string> liverFuncList = new List<string>();

            if (_currentItem._checkResultContents != null) {

                var tItems = _mstqContentsService.GetTestKindItems(Title);
                CultureInfo currntLangInfo = _mstqContentsService.getCurrentCultureInfo();
                var isJpn = currntLangInfo.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp);

                //再検項目は検査履歴画面から常に制限するのでitem数の判定はやめる
                foreach (var tItem in tItems) {
                    if (_mstqContentsService.isSugerMetabo(tItem.TestItemId)) {
                        sugerMetaboList.Add(isJpn ? tItem.TestItemJapanese : tItem.TestItemEnglish);
                    }
                    if (_mstqContentsService.isLipidMetabo(tItem.TestItemId)) {
                        lipidMetaboList.Add(isJpn ? tItem.TestItemJapanese : tItem.TestItemEnglish);
                    }
                    if (_mstqContentsService.isUricAcid(tItem.TestItemId)) {
                        uricAcidList.Add(isJpn ? tItem.TestItemJapanese : tItem.TestItemEnglish);
                    }
                    if (_mstqContentsService.isRenalFunc(tItem.TestItemId)) {
                        renalFuncList.Add(isJpn ? tItem.TestItemJapanese : tItem.TestItemEnglish);
                    }
                    if (_mstqContentsService.isLiverFunc(tItem.TestItemId)) {
                        liverFuncList.Add(isJpn ? tItem.TestItemJapanese : tItem.TestItemEnglish);
                    }
                }

                _sugerMetabo = _currentItem._checkResultContents.GetSugerMetaboCategory(sugerMetaboList);
                _lipidMetabo = _currentItem._checkResultContents.GetLipidMetaboCategory(lipidMetaboList);
                _uricAcid = _currentItem._checkResultContents.GetUricAcidCategory(uricAcidList);
                _renalFunc = _currentItem._checkResultContents.GetRenalFuncCategory(renalFuncList);
                _liverFunc = _currentItem._checkResultContents.GetLiverFuncCategory(liverFuncList);
            }

            // A category is enabled only when its collection is non-null and has at least one
            // item: null gives false, zero items give false, two items give true.
            IsSugerMetaboEnable = (_sugerMetabo == null || (_sugerMetabo != null && _sugerMetabo.Count <= 0)) ? false : true;
            IsLipidMetaboEnable = (_lipidMetabo == null || (_lipidMetabo != null && _lipidMetabo.Count <= 0)) ? false : true;
            IsUricAcidEnable = (_uricAcid == null || (_uricAcid != null && _uricAcid.Count <= 0)) ? false : true;
            IsRenalFuncEnable = (_renalFunc == null || (_renalFunc != null && _renalFunc.Count <= 0)) ? false : true;
            IsLiverFuncEnable = (_liverFunc == null || (_liverFunc != null && _liverFunc.Count <= 0)) ? false : true;

            // A category already stored on the test object is kept. Only None is replaced, by the
            // first enabled category in the order sugar, lipid, uric acid, renal, liver. If none
            // is enabled it stays None.
            if (_currentItem._currentCategorize == MstqTestContents.ResultCategorize.None) {
                if (IsSugerMetaboEnable) {
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategorySugerMetabo;

                }
                else if (IsLipidMetaboEnable) {
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryLipidMetabo;
                }
                else if (IsUricAcidEnable) {
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryUricAcid;
                }
                else if (IsRenalFuncEnable) {
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryRenalFunc;
                }
                else if (IsLiverFuncEnable) {
                    _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategoryLiverFunc;
                }
            }
            CurrentCategory = _currentItem._currentCategorize;

            SetToList();
        }

		/// <summary>
		/// Empties the collection currently bound to the page without replacing it.
		/// </summary>
		public void ClearItems()
		{
            ItemList.Clear();
		}

		/// <summary>
		/// Returning true consumes the back press, so the page cannot be left while a load,
		/// navigation or busy state is in progress.
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			if(_locker || IsBusy)
			{
				return true;
			}
			return base.OnBackButtonPressed();
		}

		/// <summary>
		/// Asks the user about the received push notification. On confirmation,
		/// MasterDetailUnsubscribeEvent is published, then the leading slash makes an absolute,
		/// animated navigation that resets the stack to the master-detail top page.
		/// </summary>
		public override async void OnNotificationReceived()
		{
			var notice = new PushNotificationDisplayAlert(_pageDialogService);
			var result = await notice.ShowDisplayAlertInfo();
            if (result) {
				_eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
				await _navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage"), null, null, true);
			}
		}

	}
}
