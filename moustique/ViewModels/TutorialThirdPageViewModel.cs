/*
 * Handles the third tutorial page's buttons: next opens TutorialFourthPage, previous goes back. A
 * shared _locker flag is set when either navigation starts and is reset by OnAppearing, so each
 * visit to the page allows one navigation.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class TutorialThirdPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;

        public TutorialThirdPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            NextPageButtonClickedCommand = new DelegateCommand(NextPageButtonClicked);
            PreviousPageButtonClickedCommand = new DelegateCommand(PreviousPageButtonClicked);
        }

        public DelegateCommand NextPageButtonClickedCommand { get; set; }
        public DelegateCommand PreviousPageButtonClickedCommand { get; set; }


        private async void NextPageButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            // Set before the await so a tap arriving while NavigateAsync runs is ignored. Nothing
            // in this class clears it except OnAppearing.
            _locker = true;
            await _navigationService.NavigateAsync("TutorialFourthPage");
        }

        private async void PreviousPageButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Unlocks both commands again when the page reappears.
        /// </summary>
        public void OnAppearing()
        {
            _locker = false;
        }
    }
}
