/*
 * Backs a confirmation page with bindable Account and Password values, whose register button just
 * goes back one page. Navigation requests go to a ViewModelController built from the injected
 * services. Only for "TopPage" is IsBusy raised around that call, and while it is set the back
 * button is blocked.
 */
using System;
using Prism.Events;
using Prism.Navigation;
using Prism.Commands;
using Prism.Unity;
using Xamarin.Forms;
using moustique;
using moustique.Views;
using Prism.Services;

namespace moustique.ViewModels
{
    public class EditAccountConfirmPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private ViewModelController _controller;

        private string _account = string.Empty;
        private string _password = string.Empty;

        public EditAccountConfirmPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContents,
            IPageDialogService pageDialogService
            )
        {
            _navigationService = navigationService;

            _controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);

            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);
        }


        public string Account
        {
            get { return _account; }
            set { SetProperty(ref _account, value); }
        }

        public string Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        public DelegateCommand RegistButtonClickedCommand { get; set; }
        private async void RegistButtonClicked()
        {
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// Being async void, callers cannot await the navigation, and its exceptions are not
        /// returned to them.
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            // Both branches pass the same flags; they differ only in the IsBusy toggle.
            if(pageName == "TopPage")
            {
                IsBusy = true;
                await _controller.NavigationEventRecieved(pageName, false, true, true);
                IsBusy = false;
            }
            else
            {
                await _controller.NavigationEventRecieved(pageName, false, true, true);
            }
        }

        public override bool OnBackButtonPressed()
        {
            var isBusy = IsBusy;
            if(isBusy)
            {
                // Returning true marks the back press as handled, so the page stays while the
                // top-page navigation runs.
                return true;
            }
            return base.OnBackButtonPressed();
        }

    }
}
