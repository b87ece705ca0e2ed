using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
#if __IOS__
using moustique.iOS;
#endif
#if __ANDROID__
using moustique.Droid;
#endif

namespace moustique.ViewModels
{
	public class RequestTestFirstPageViewModel : BaseViewModel
	{
        readonly INavigationService _navigationService;
        readonly IPageDialogService _pageDialogService;

        public RequestTestFirstPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IPageDialogService pageDialogService)
		{
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            YesButtonClickedCommand = new DelegateCommand(YesButtonClicked);
            NoButtonClickedCommand = new DelegateCommand(NoButtonClicked);
            Title = Resources.Msg_RequestTest;
		}

        // はいボタン
        public DelegateCommand YesButtonClickedCommand { get; set; }
        // いいえボタン
        public DelegateCommand NoButtonClickedCommand { get; set; }

        private async void YesButtonClicked()
        {
            await _navigationService.NavigateAsync("RequestTestThirdPage");
        }

        private async void NoButtonClicked()
        {
            await _navigationService.NavigateAsync("RequestTestSecondPage");
        }

        public async void NavigationEventRecieve(string pageName)
        {
            if (pageName == "TopPage")
            {
                bool value = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Logout, Resources.Msg_Yes, Resources.Msg_No);
                if (value)
                {
                    SQLiteClient.getInstance().ClearCloudDb();
                    await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage");
                }
            }
            else if (pageName == "SettingTutorialPage")
            {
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
            else if (pageName == "LoginPage")
            {

            }
        }
    }
}
