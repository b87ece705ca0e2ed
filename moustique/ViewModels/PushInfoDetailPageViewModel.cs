/*
 * Shows one push notice in detail. Another part of the app publishes the chosen PushInfoListItem
 * through InfoDetailEvent. The constructor subscribes, the handler stores the item, and BindData
 * waits for it and then copies its date, title and text into bindable properties. When a new push
 * arrives, the user is asked whether to open it, and on yes the app returns to the top page.
 */
using moustique.Views;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Prism.Mvvm;

namespace moustique.ViewModels
{
    public class PushInfoDetailPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPageDialogService _pageDialogService;

        private PushInfoListItem _currentItem;
        private string _pushInfoDate = string.Empty;
        private string _pushInfoTitle = string.Empty;
        private string _pushInfoText = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="PushInfoDetailPageViewModel"/> class.
        /// </summary>
        public PushInfoDetailPageViewModel(IEventAggregator eventAggregator,
          INavigationService navigationService,
           IMstqContents mstqContentsService,
            IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _pageDialogService = pageDialogService;

            // Prism events do not replay, so only items published after this subscription reach
            // _currentItem.
            _eventAggregator.GetEvent<InfoDetailEvent>().Subscribe(OnResultPageEventReceived);
            this.Title = Resources.Msg_Notice;
        }

        public string PushInfoDate
        {
            get { return _pushInfoDate; }
            set { SetProperty(ref _pushInfoDate, value); }
        }

        public string PushInfoTitle
        {
            get { return _pushInfoTitle; }
            set { SetProperty(ref _pushInfoTitle, value); }
        }

        public string PushInfoText
        {
            get { return _pushInfoText; }
            set { SetProperty(ref _pushInfoText, value); }
        }

        private void OnResultPageEventReceived(PushInfoListItem selectedItem)
        {
            _currentItem = selectedItem;
        }

        public async void BindData()
        {
            // Polls every 50 ms until the event has supplied an item; if none is ever published,
            // the loop never ends.
            while (_currentItem == null)
            {
                await Task.Delay(50);
            }

            if (_currentItem.PushInfoDate != null)
            {
                // CR and LF are removed outright, not replaced by spaces, so "12:00\r\n" becomes
                // "12:00".
                PushInfoDate = _currentItem.PushInfoDate.Replace("\r", string.Empty).Replace("\n", string.Empty);
            }

            // A null or empty title or text leaves the previous value in place, which starts as an
            // empty string.
            if (!string.IsNullOrEmpty(_currentItem.PushInfoTitle))
            {
                PushInfoTitle = _currentItem.PushInfoTitle;
            }

            if (!string.IsNullOrEmpty(_currentItem.PushInfoText))
            {
                PushInfoText = _currentItem.PushInfoText;
            }

            // _locker is cleared on the UI thread, and only after all three properties have been
            // set.
            Device.BeginInvokeOnMainThread(() => _locker = false);
        }

        public override async void OnNotificationReceived()
        {
            var db = new PushNotificationDisplayAlert(_pageDialogService);
            var result = await db.ShowDisplayAlertInfo();

            if (result)
            {
                // This is published before navigating, so MasterDetailUnsubscribeEvent subscribers
                // react before the page stack changes.
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                // The leading slash makes this an absolute Prism URI, which resets the stack to
                // MyMasterDetailPage, then CustomNavigatePage, then TopPage.
                await _navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage"));
            }
        }
    }
}
