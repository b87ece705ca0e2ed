/*
 * Drives the last tutorial page, where one command leaves the tutorial for the top page after
 * clearing its show flag and the other goes back one page. A shared lock flag, set before each
 * navigation, makes later taps do nothing until OnAppearing clears it.
 */
using System;
using Prism.Navigation;

namespace moustique.ViewModels
{
    public class TutorialFifthPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Navigation service injection.
        /// </summary>
        readonly INavigationService _navigationService;

        public TutorialFifthPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            NextPageButtonClickedCommand = new Prism.Commands.DelegateCommand(NextPageButtonClicked);
            PreviousPageButtonClickedCommand = new Prism.Commands.DelegateCommand(PreviousPageButtonClicked);
        }

        #region -- Public properties --

        public Prism.Commands.DelegateCommand NextPageButtonClickedCommand { get; set; }

        public Prism.Commands.DelegateCommand PreviousPageButtonClickedCommand { get; set; }

        #endregion

        #region -- Private methods --

        async void NextPageButtonClicked()
        {
            if (_locker)
                return;

            _locker = true;

            // Cleared before navigating, so it stays off even if the navigation fails.
            SettingsProperties.IsShowTutorial = false;
            // The leading slash makes Prism replace the whole navigation stack with this absolute
            // path.
            await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage");
        }

        async void PreviousPageButtonClicked()
        {
            if (_locker)
                return;

            _locker = true;

            await _navigationService.GoBackAsync();
        }

        #endregion

        /// <summary>
        /// This is the only place the lock is released, so after one tap both buttons stay inert
        /// until this runs.
        /// </summary>
        public void OnAppearing()
        {
            _locker = false;
        }
    }
}
