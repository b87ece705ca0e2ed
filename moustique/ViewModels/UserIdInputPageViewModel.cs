/*
 * Collects a login account, a password and a personal profile, copying the numeric ID, blood type,
 * birthday and sex into a UserInfoModel whenever the bound properties change. The constructor
 * checks for network access first and leaves the page if there is none; otherwise it sets up the
 * register command and a ViewModelController. Registering validates the account and password in
 * order, stops at the first failure with an alert, and otherwise navigates back. Navigation events
 * go to the controller, and while IsBusy is set around TopPage navigation, the back button is
 * swallowed.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using moustique.Views;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace moustique.ViewModels
{
    public class UserIdInputPageViewModel : BaseViewModel
    {
        private string _account = string.Empty;
        private string _password = string.Empty;
        private string _userID = string.Empty;
        private int _bloodTypeSelectedItem = 0;
        private List<string> _bloodTypes = new List<string>() { "A", "B", "O", "AB" };
        private DateTime _birthday = DateTime.Now.AddHours(9);
        private List<string> _sexTypes = new List<string>() { Resources.Msg_Woman, Resources.Msg_Man };
        private int _sexSelectedItem = 0;
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private ViewModelController _controller;
        /// <summary>
        /// Holds the profile values that the property setters copy in; the picker setters store
        /// indices here, not the displayed strings.
        /// </summary>
        private UserInfoModel _userInfoModel = new UserInfoModel();

        public UserIdInputPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService
            , IMstqContents mstqContents, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            // With no network, the alert and the back navigation are started without awaiting
            // either, and the constructor returns before the command and controller are created.
            if (!CommonDef.IsNetworking())
            {
                _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                _navigationService.GoBackAsync();
                return;
            }

            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);
            Title = Resources.Msg_Login;
            // The Birthday setter does not run for the field's initial value, so the model is
            // seeded here to match it.
            _userInfoModel.Birthday = Birthday;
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

        public string UserID
        {
            get { return _userID; }
            set 
            { 
                SetProperty(ref _userID, value);
                // The model keeps its previous UserId when the text is not a valid long, so typing
                // "12a" after "12" leaves UserId at 12.
                long result = 0;
                if (Int64.TryParse(_userID, out result))
                {
                    _userInfoModel.UserId = result;    
                }
            }
        }

        public List<string> BloodTypes
        {
            get { return _bloodTypes; }
            set { SetProperty(ref _bloodTypes, value); }
        }

        public int BloodTypeSelectedItem
        {
            get { return _bloodTypeSelectedItem; }
            set 
            { 
                SetProperty(ref _bloodTypeSelectedItem, value);
                // Stores the picker index, so 0 means the first entry of BloodTypes ("A") and 3
                // means "AB".
                _userInfoModel.BloodType = _bloodTypeSelectedItem;
            }
        }

        public DateTime Birthday
        {
            get { return _birthday; }
            set 
            { 
                SetProperty(ref _birthday, value);
                _userInfoModel.Birthday = _birthday;
            }
        }

        public List<string> SexTypes
        {
            get { return _sexTypes; }
            set { SetProperty(ref _sexTypes, value); }
        }

        public int SexSelectedItem
        {
            get { return _sexSelectedItem; }
            set 
            { 
                SetProperty(ref _sexSelectedItem, value);
                // Stores the index into SexTypes: 0 for the Msg_Woman entry and 1 for Msg_Man.
                _userInfoModel.Sex = _sexSelectedItem;
            }
        }

        public DelegateCommand RegistButtonClickedCommand {get;set;}

        private async void RegistButtonClicked()
        {
            // Checks run in order (empty account, then address format, then empty password), and
            // only the first failure is reported.
            if (string.IsNullOrEmpty(_account))
            {
                await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNoAccount, Resources.Msg_OK);
                return;
            }
            // The whole account must have the shape of an email address, ignoring case: allowed
            // local characters, an @, a domain, and a final dot followed by 2 to 4 letters, so a
            // suffix like .co or .info passes while .museum fails.
            var regex = new Regex(@"\A[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}\z", RegexOptions.IgnoreCase);
            if (!regex.IsMatch(_account))
            {
                await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrInvalidAccountFormat, Resources.Msg_OK);
                return;
            }

            if (string.IsNullOrEmpty(_password))
            {
                await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNoPassword, Resources.Msg_OK);
                return;
            }

            IsBusy = true;
            IsBusy = false;
            await _navigationService.GoBackAsync();
        }

        public async void NavigationEventRecieve(string pageName)
        {
            // IsBusy is raised only for TopPage, and while it is set OnBackButtonPressed swallows
            // the back button until the controller's navigation has finished.
            if (pageName == "TopPage")
            {
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName);
            if (pageName == "TopPage")
            {
                IsBusy = false;
            }
        }

        public override bool OnBackButtonPressed()
        {
            if (IsBusy)
            {
                // Returning true marks the back press as handled, so the page stays put while
                // busy.
                return true;
            }
            return base.OnBackButtonPressed();
        }
    }
}
