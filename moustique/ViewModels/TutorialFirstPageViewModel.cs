/*
 * View model for the first tutorial page, where the allow button does nothing until the EULA box
 * is ticked. Each checkbox click flips IsEulaConfirm. When consent is given, the allow command
 * records it in SettingsProperties and navigates to the second tutorial page inside
 * CustomNavigatePage. The _locker flag blocks repeat taps after that, until OnAppearing clears it.
 */
using Prism.Commands;
using Prism.Navigation;
using moustique.Views;

namespace moustique.ViewModels
{
    public class TutorialFirstPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;

        private bool _isEulaConfirm;
        public TutorialFirstPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            AllowedButtonClickedCommand = new DelegateCommand(AllowedButtonClicked);
            OnIsConfirmEulaCheckBoxClicked = new DelegateCommand(IsConfirmEulaClicked);
        }

        public bool IsEulaConfirm {
            get
            {
                return _isEulaConfirm;
            }
            set
            {
                SetProperty(ref _isEulaConfirm, value);
            }
        }

        public DelegateCommand OnIsConfirmEulaCheckBoxClicked { get; set; }

        /// <summary>
        /// イベント「EulaチェックBOXをクリック」
        /// </summary>
        private void IsConfirmEulaClicked()
        {
            // This flips the stored value instead of reading the checkbox, so it stays in step
            // only if each click runs the command once.
            IsEulaConfirm = !IsEulaConfirm;
        }

        /// <summary>
        /// 認可ボタンが押下された時
        /// </summary>
        private void AllowedButtonClicked()
        {
            if (_locker)
            {
                return;
            }

            if (IsEulaConfirm)
            {
                _locker = true;

                SettingsProperties.IsEulaAllowed = true;
                // The leading slash makes the URI absolute, which resets the navigation stack to
                // "/CustomNavigatePage/TutorialSecondPage".
                _navigationService.NavigateAsync(string.Format("/{0}/{1}", "CustomNavigatePage", nameof(TutorialSecondPage)));
            }
        }
        public DelegateCommand AllowedButtonClickedCommand { get; set; }

        public void OnAppearing()
        {
            _locker = false;
        }
    }
}
