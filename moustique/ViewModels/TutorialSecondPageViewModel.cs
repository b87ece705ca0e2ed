/*
 * View model for the second tutorial page, whose button pushes the third page onto the navigation
 * stack. The _locker flag lets only the first tap navigate, and OnAppearing clears it when the
 * page shows again.
 */
using Prism.Commands;
using Prism.Navigation;
using System;
using moustique.Views;

namespace moustique.ViewModels
{
    public class TutorialSecondPageViewModel:BaseViewModel
    {
        private readonly INavigationService _navigationService;

        public TutorialSecondPageViewModel(INavigationService navigationService)
        {
            _navigationService = navigationService;

            NextPageButtonClickedCommand = new DelegateCommand(NextPageButtonClicked);
        }

        public DelegateCommand NextPageButtonClickedCommand { get; set; }

        /// <summary>
        ///  ボタンが押下された時
        /// </summary>
        // ReSharper disable once AsyncVoidMethod
        private async void NextPageButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            // The flag is set before the await, so a second tap during navigation returns early.
            _locker = true;

            await _navigationService.NavigateAsync(nameof(TutorialThirdPage));
        }

        public void OnAppearing()
        {
            _locker = false;
        }
    }
}
