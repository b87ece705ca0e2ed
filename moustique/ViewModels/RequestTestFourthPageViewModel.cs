/*
 * Provides a single command that returns to the previous page in the navigation stack, and nothing
 * else. NavigationEventRecieve repeats the menu handling of the fifth page: it asks for logout
 * confirmation before clearing the cloud database and resetting navigation to the top page, and it
 * pushes the other named pages.
 */
using System;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace moustique.ViewModels
{
    public class RequestTestFourthPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPageDialogService _pageDialogService;

        //QRコード読み取りボタン処理
        public DelegateCommand QRCodeScanButtonClickedCommand { get; set; }

        public RequestTestFourthPageViewModel(INavigationService navigationService, IEventAggregator eventAggregator, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _eventAggregator = eventAggregator;
            _pageDialogService = pageDialogService;

            //QRコード読み取りボタン処理
            this.QRCodeScanButtonClickedCommand = new DelegateCommand(QRCodeScanButtonClicked);

            Title = Resources.Msg_RequestTest;
        }

        //QRコード読み取りボタン押下時は前のページへ戻る
        private async void QRCodeScanButtonClicked()
        {
            // The button does no work on this page; it only pops this page, and any scanning
            // happens elsewhere.
            await _navigationService.GoBackAsync();
        }

        //検査依頼ページから遷移ページ処理
        public async void NavigationEventRecieve(string pageName)
        {
            // The name matching is identical to the fifth page's version, so a change to the menu
            // routing must be made in both view models.
            if(pageName == "TopPage")
            {
                bool answer = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Logout, Resources.Msg_Yes, Resources.Msg_No);
                if(answer)
                {
                    SQLiteClient.getInstance().ClearCloudDb();
                    // The absolute path discards the current stack, so after logout the back
                    // action cannot return to the request screens.
                    await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage");
                }
            }
            else if(pageName == "SettingTutorialPage")
            {
                await _navigationService.NavigateAsync(pageName);
            }
            else if(pageName == "CreateAccountPage")
            {
                await _navigationService.NavigateAsync(pageName);
            }
            else if (pageName == "ExplanationAboutAppPage")
            {
                await _navigationService.NavigateAsync(pageName);
            }
            else if (pageName == "LoginPage")
            {
            }
        }
    }
}
