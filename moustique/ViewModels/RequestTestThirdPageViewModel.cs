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
    public class RequestTestThirdPageViewModel : BaseViewModel
    {
        // 喫煙フラグ
        private bool _isSmoking;
        public bool IsSmoking
        {
            get { return _isSmoking; }
            set { SetProperty(ref _isSmoking, value); }
        }
        // 飲酒フラグ
        private bool _isDrinking;
        public bool IsDrinking
        {
            get { return _isDrinking; }
            set { SetProperty(ref _isDrinking, value); }
        }
        // 服薬フラグ
        private bool _isMedicine;
        public bool IsMedicine
        {
            get { return _isMedicine; }
            set { SetProperty(ref _isMedicine, value); }
        }
        // 食事フラグ
        private bool _isAfterMeal;
        public bool IsAfterMeal
        {
            get { return _isAfterMeal; }
            set { SetProperty(ref _isAfterMeal, value); }
        }

        readonly INavigationService _navigationService;
        readonly IPageDialogService _pageDialogService;

        public RequestTestThirdPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IPageDialogService pageDialogService)
		{
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            NextButtonClickedCommand = new DelegateCommand(NextButtonClicked);
            IsSmokingButtonClickedCommand = new DelegateCommand(IsSmokingButtonClicked);
            IsDrinkingButtonClickedCommand = new DelegateCommand(IsDrinkingButtonClicked);
            IsMedicineButtonClickedCommand = new DelegateCommand(IsMedicineButtonClicked);
            IsAfterMealButtonClickedCommand = new DelegateCommand(IsAfterMealButtonClicked);
            Title = Resources.Msg_RequestTest;
		}

        // 次へボタン
        public DelegateCommand NextButtonClickedCommand { get; set; }
        // 喫煙ボタン
        public DelegateCommand IsSmokingButtonClickedCommand { get; set; }
        // 飲酒ボタン
        public DelegateCommand IsDrinkingButtonClickedCommand { get; set; }
        // 服薬ボタン
        public DelegateCommand IsMedicineButtonClickedCommand { get; set; }
        // 食事ボタン
        public DelegateCommand IsAfterMealButtonClickedCommand { get; set; }

        private void IsSmokingButtonClicked()
        {
            IsSmoking = !_isSmoking;
        }

        private void IsDrinkingButtonClicked()
        {
            IsDrinking = !_isDrinking;
        }

        private void IsMedicineButtonClicked()
        {
            IsMedicine = !_isMedicine;
        }

        private void IsAfterMealButtonClicked()
        {
            IsAfterMeal = !_isAfterMeal;
        }

        private async void NextButtonClicked()
        {
            await _navigationService.NavigateAsync("RequestTestFourthPage");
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
