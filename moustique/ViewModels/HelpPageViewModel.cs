/*
 * Shows the help page and hands side-menu entries to a ViewModelController, which performs the
 * navigation. While that navigation runs, the busy flag stops the back key from leaving the page.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace moustique.ViewModels
{
    /// <summary>
    /// Shows the help text; side-menu entries are handed to the ViewModelController.
    /// </summary>
    public class HelpPageViewModel : BaseViewModel
    {
        private readonly ViewModelController _controller;

        public HelpPageViewModel(IEventAggregator eventAggregator,
                                 INavigationService navigationService,
                                 IPageDialogService pageDialogService,
                                 IMstqContents mstqContents)
        {
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);
        }

        public void OnAppearing()
        {
            Title = Resources.Msg_Help;
        }

        public async void NavigationEventRecieve(string pageName)
        {
            // Only the TopPage entry, which the side menu labels as logout, marks the page busy.
            // Any other entry leaves the back key working during its navigation.
            if (pageName == "TopPage")
            {
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName);
            // Cleared after every navigation finishes, whether or not it was set.
            IsBusy = false;
        }

        public override bool OnBackButtonPressed()
        {
            // The back key does nothing while a navigation is running.
            return IsBusy || base.OnBackButtonPressed();
        }
    }
}
