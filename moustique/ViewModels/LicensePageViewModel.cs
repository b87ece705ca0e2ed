/*
 * View model for a page that shows one text set: the privacy policy, the terms of use or the
 * license. The constructor subscribes to TitleNotifyEvent, whose handler stores the received
 * title. OnAppearing polls that title and fills Title and up to four text properties once it
 * arrives. Navigation requests go to ViewModelController, and the back key is blocked while IsBusy
 * is set.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class LicensePageViewModel : BaseViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Created in the constructor and used only by NavigationEventRecieve to carry out
        /// navigation.
        /// </summary>
        private ViewModelController _controller;
        /// <summary>
        /// Written by the event handler on the main thread and polled by OnAppearing; it stays null
        /// until the event arrives.
        /// </summary>
        private string _title;

        private string _titleLabel = string.Empty;
        public string TitleLabel
        {
            get { return _titleLabel; }
            set
            {
                SetProperty(ref _titleLabel, value);
            }
        }

        private string _licenseText = string.Empty;
        public string LicenseText
        {
            get { return _licenseText; }
            set
            {
                SetProperty(ref _licenseText, value);
            }
        }

        /// <summary>
        /// Holds a continuation part of the selected text; it is set to empty when the selected
        /// document has fewer parts.
        /// </summary>
        private string _licenseText2 = string.Empty;
        public string LicenseText2
        {
            get { return _licenseText2; }
            set
            {
                SetProperty(ref _licenseText2, value);
            }
        }

        private string _licenseText3 = string.Empty;
        public string LicenseText3
        {
            get { return _licenseText3; }
            set
            {
                SetProperty(ref _licenseText3, value);
            }
        }

        private string _licenseText4 = string.Empty;
        public string LicenseText4
        {
            get { return _licenseText4; }
            set
            {
                SetProperty(ref _licenseText4, value);
            }
        }

        public LicensePageViewModel(IEventAggregator eventAggregator,
                                 INavigationService navigationService,
                                 IPageDialogService pageDialogService,
                                 IMstqContents mstqContents
           )
        {
            _eventAggregator = eventAggregator;
            // Subscribing in the constructor means a title published before the page appears is
            // still stored.
            _eventAggregator.GetEvent<TitleNotifyEvent>().Subscribe(OnReceiveTitleNotifyEvent);
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);
        }

        private void OnReceiveTitleNotifyEvent(string title) {
            Device.BeginInvokeOnMainThread(() =>
            {
                _title = title;
            });
        }

        /// <summary>
        /// Being async void, callers cannot await it, and polling goes on in the background after
        /// it returns.
        /// </summary>
        public async void OnAppearing()
        {
            // パラメータで指定されたタイトルに遷移するまで待機
            while (true) {
                // The delay comes before the check, so the texts appear at least 50 ms after the
                // call even if the title is already set. If no title ever arrives, the loop never
                // ends.
                await Task.Delay(50);
                // A non-empty title that matches none of the three names still breaks the loop and
                // leaves the texts unchanged.
                if (!string.IsNullOrEmpty(_title)) {
                    if (_title.Equals("PrivacyPolicy")) {
                        Title = Resources.Msg_PrivacyPolicy;
                        LicenseText = Resources.PrivacyPolicy;
                        LicenseText2 = string.Empty;
                        LicenseText3 = string.Empty;
                        LicenseText4 = string.Empty;
                    }
                    else if (_title.Equals("Eula")) {
                        Title = Resources.Msg_Terms;
                        LicenseText = Resources.TermOfUse;
                        LicenseText2 = Resources.TermOfUse2;
                        LicenseText3 = string.Empty;
                        LicenseText4 = string.Empty;
                    }
                    else if (_title.Equals("LicensePage")) {
                        Title = Resources.Msg_License;
                        LicenseText = Resources.License;
                        LicenseText2 = Resources.License2;
                        LicenseText3 = Resources.License3;
                        LicenseText4 = Resources.License4;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// For example, "TopPage" holds IsBusy true during the awaited navigation.
        /// "ExplanationAbaoutPage" passes loadingFg false, and every other name passes true.
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            bool loadingFg = true;
            if (pageName == "TopPage")
            {
                this.IsBusy = true;
            }

            if (pageName == "ExplanationAbaoutPage")
            {
                loadingFg = false;
            }

            await _controller.NavigationEventRecieved(pageName, false, false, loadingFg);

            if (pageName == "TopPage")
            {
                this.IsBusy = false;
            }
        }

        public override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so a navigation in progress cannot be
            // interrupted.
            if (IsBusy)
            {
                // long press バックキー無効
                return true;
            }
            // 戻る
            return base.OnBackButtonPressed();
        }

    }
}
