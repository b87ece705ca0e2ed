/*
 * View model for the final confirmation page of a test-request flow. Its OK command rebuilds the
 * navigation stack so that it ends at the blood test history page. NavigationEventRecieve handles
 * menu selections by page name and asks for confirmation before logging out.
 */
using moustique.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;

namespace moustique.ViewModels
{
    /// <summary>
    /// 検査依頼ページの VM
    /// </summary>
    public class RequestTestSixthPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="navigationService"></param>
        public RequestTestSixthPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IPageDialogService pageDialogService
            ) 
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;

            // OK taps run OKButtonClicked. The command has no CanExecute, so it is always enabled.
            OKButtonClickedCommand = new DelegateCommand(OKButtonClicked);

            Title = Resources.Msg_RequestTest;

        }

        public DelegateCommand OKButtonClickedCommand { get; set; }

        /// <summary>
        /// OKボタン押下時の処理
        /// </summary>
        private async void OKButtonClicked()
        {
            //採血結果一覧画面へ遷移
            await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage/BloodTestHistoryPage");
        }

        public async void NavigationEventRecieve(string pageName)
        {
            if (pageName == "TopPage")
            {
                // DisplayAlert returns true only when the Yes button is pressed, so logging out
                // needs explicit confirmation.
                bool logoutFlag = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Logout, Resources.Msg_Yes, Resources.Msg_No);
                if (logoutFlag)
                {
                    // Cloud data is cleared before the navigation below; answering No skips both
                    // steps.
                    SQLiteClient.getInstance().ClearCloudDb();
                    // The leading slash makes this an absolute Prism navigation, which replaces
                    // the whole page stack instead of pushing onto it.
                    await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage");
                }
            }
            else if (pageName == "SettingTutorialPage")
            {
                // These three names are pushed as relative navigations. Any other page name is
                // ignored.
                await _navigationService.NavigateAsync(pageName);
            }
            else if (pageName == "CreateAccountPage")
            {
                await _navigationService.NavigateAsync(pageName);
            }
            else if (pageName == "ExplanationAboutAppPage")
            {
                await _navigationService.NavigateAsync(pageName);
            }
        }
    }
}
