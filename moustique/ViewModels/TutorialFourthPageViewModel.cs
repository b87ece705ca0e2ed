/*
 * Wires two tutorial buttons to navigation: the next command opens TutorialFifthPage and the
 * previous command goes back. Both share _locker, so once either navigation starts, later taps on
 * either button do nothing until OnAppearing clears the flag.
 */
using System;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class TutorialFourthPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;

        public TutorialFourthPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            NextPageButtonClickedCommand = new DelegateCommand(NextPageButtonClicked);
            PreviousPageButtonClickedCommand = new DelegateCommand(PreviousPageButtonClicked);
        }

        public DelegateCommand NextPageButtonClickedCommand { get; set; }
        public DelegateCommand PreviousPageButtonClickedCommand { get; set; }


        private async void NextPageButtonClicked()
        {
            // Rejects repeated taps; because the flag is set before awaiting, a second tap during
            // the navigation returns here.
            if (_locker)
            {
                return;
            }
            _locker = true;
            await _navigationService.NavigateAsync("TutorialFifthPage");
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
        /// Has to run each time the page shows again, or both buttons stay locked after coming back
        /// from the next page.
        /// </summary>
        public void OnAppearing()
        {
            _locker = false;
        }
    }
}
