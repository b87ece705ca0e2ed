/*
 * Drives a settings page where the user enters a mail address twice and sends it to the server
 * through IMstqContents. The page's mode arrives as a ChangeSettingEvent payload and sets the
 * title. The register command checks the two entries against each other and the stored address,
 * calls UpdateMailAddress, and turns its integer result into a dialog. A _locker flag, together
 * with IsBusy, stops a second tap from starting another request and makes the back handler skip
 * its work while one runs; on success the page goes back and publishes MailUpdateCompletedEvent.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;

namespace moustique.ViewModels
{
    public class ChangeSettingPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the mode received from ChangeSettingEvent; only CommonDef.MstqSettingTypeMail lets
        /// the register command reach the server.
        /// </summary>
        private int _currentSettingType;
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContents;
        private readonly IPageDialogService _pageDialogService;
        private readonly IEventAggregator _eventAggregator;
        private ViewModelController _controller;

        public ChangeSettingPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContents, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _eventAggregator = eventAggregator;

            // Without a network the page alerts and goes back, then returns before the
            // subscription, _mstqContents, the command and _controller are assigned, so those stay
            // null for this instance.
            if (!CommonDef.IsNetworking())
            {
                _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                _navigationService.GoBackAsync();
                return;
            }
            // The mode must be published after this view model is built to be seen here; otherwise
            // CurrentSettingType keeps its default of 0.
            _eventAggregator.GetEvent<ChangeSettingEvent>().Subscribe(OnChangeSettingTypeReceived);
            _mstqContents = mstqContents;
            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);
        }

        public int CurrentSettingType
        {
            get { return _currentSettingType; }
            set { SetProperty(ref _currentSettingType, value); }
        }
        private string _oldMailAccount = string.Empty;
        /// <summary>
        /// Bound to the first address entry; this is the value sent to the server as the new
        /// address.
        /// </summary>
        public string OldMailAccount
        {
            get { return _oldMailAccount; }
            set { SetProperty(ref _oldMailAccount, value); }
        }
        private string _newMailAccount = string.Empty;
        /// <summary>
        /// Bound to the confirmation entry; it is only compared with OldMailAccount and never sent.
        /// </summary>
        public string NewMailAccount
        {
            get { return _newMailAccount; }
            set { SetProperty(ref _newMailAccount, value); }
        }
        private string _currentMailAddress = string.Empty;
        public string CurrentMailAddress
        {
            get { return _currentMailAddress; }
            set { SetProperty(ref _currentMailAddress, value); }
        }

        public DelegateCommand RegistButtonClickedCommand { get; set; }

        /// <summary>
        /// A type other than mail or reset is still stored, but Title is left unchanged.
        /// </summary>
        private void OnChangeSettingTypeReceived(int type)
        {
            CurrentSettingType = type;
            if (CurrentSettingType == CommonDef.MstqSettingTypeMail)
            {
                Title = Resources.Msg_RegistMailAddress;
            }
            else if (CurrentSettingType == CommonDef.MstqSettingTypeReset)
            {
                Title = Resources.Title_ResetPassword;
            }

        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure: empty first entry, empty
        /// confirmation, malformed first, malformed confirmation, entries that differ, then a first
        /// entry equal to the stored address. Each failure clears IsBusy before the awaited dialog
        /// and clears _locker only after it, so the button stays blocked until the alert is
        /// dismissed. Exceptions are caught here because an async void method has no caller to
        /// receive them.
        /// </summary>
        private async void RegistButtonClicked()
        {
            try
            {
                // _locker is set before the first await, so a second tap during a pending request
                // or dialog returns at once.
                if (_locker) return;
                _locker = true;
                IsBusy = true;
                if (CurrentSettingType == CommonDef.MstqSettingTypeMail)
                {
                    if (string.IsNullOrEmpty(OldMailAccount))
                    {
                        IsBusy = false;
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoMailAddress, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (string.IsNullOrEmpty(NewMailAccount))
                    {
                        IsBusy = false;
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoConfirmationMailAddress, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (!CommonDef.IsEmailAddress(OldMailAccount))
                    {
                        IsBusy = false;
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrMailAddress, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (!CommonDef.IsEmailAddress(NewMailAccount))
                    {
                        IsBusy = false;
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrConfirmationMailAddress, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (OldMailAccount != NewMailAccount)
                    {
                        IsBusy = false;
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrSameMailAddress, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    // Registering the address that is already stored is rejected before any server
                    // call.
                    if (OldMailAccount == _mstqContents.CurrentMailAddress())
                    {
                        IsBusy = false;
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrSameMail, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                }
                else
                {
                    // Only the mail mode's entries are checked above, so no other mode sends one.
                    IsBusy = false;
                    _locker = false;
                    return;
                }
                // Only reached in mail mode, after the checks above. The server is sent the stored
                // address followed by the entered one.
                var result = await _mstqContents.UpdateMailAddress(_mstqContents.CurrentMailAddress(), OldMailAccount);
                // A result of 0 means success; any other value is treated as an error code.
                if (result == 0) //Success
                {
                    var msg = string.Empty;
                    if (CurrentSettingType == CommonDef.MstqSettingTypeMail)
                    {
                        msg = Resources.Dlg_Msg_SuccessRegistMailAddress;
                    }
                    else
                    {
                        msg = Resources.Dlg_Msg_SuccessUpdateMailAddress;
                    }
                    IsBusy = false;
                    await _pageDialogService.DisplayAlert(string.Empty, msg, Resources.Msg_OK);
                    // The page is left before the event is published, so MailUpdateCompletedEvent
                    // subscribers run after navigation and receive the result, which is 0 here.
                    await _navigationService.GoBackAsync();
                    if (CurrentSettingType == CommonDef.MstqSettingTypeMail)
                    {
                        _eventAggregator.GetEvent<MailUpdateCompletedEvent>().Publish(result);
                    }
                    _locker = false;
                }
                else
                {
                    IsBusy = false;
                    // Each known failure code maps to its own message and keeps the user on this
                    // page for a retry. A code not listed here only clears _locker.
                    if (result == CommonDef.MstqErrNotConnectedNetwork)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (result == CommonDef.MstqErrServerFailed)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrServerFailed, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (result == CommonDef.MstqErrMailUpdateFailed)
                    {
                        string msg = string.Empty;
                        if (CurrentSettingType == CommonDef.MstqSettingTypeMail)
                        {
                            msg = Resources.Dlg_Msg_ErrMailRegistFailed;
                        }
                        else
                        {
                            msg = Resources.Dlg_Msg_ErrMailUpdateFailed;
                        }
                        await _pageDialogService.DisplayAlert(Resources.Error, msg, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (result == CommonDef.MstqErrPasswordFailed)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrPasswordFailed, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    if (result == CommonDef.MstqErrPasswordResetFailed)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrPasswordResetFailed, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }
                    _locker = false;
                }
            }
            catch (Exception)
            {
                // Any exception from the checks, the server call or a dialog is reported as a
                // network error, after which the page is left.
                IsBusy = false;
                await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                _locker = false;
                await _navigationService.GoBackAsync();

            }
        }

        /// <summary>
        /// Clears _locker each time the page appears, so a flag left set by an interrupted command
        /// cannot keep blocking the button.
        /// </summary>
        public void OnAppearing()
        {
            _locker = false;
        }

        /// <summary>
        /// Hands pageName and the fixed flag values to the controller, then leaves this page;
        /// IsBusy stays true across both awaits, so back presses are ignored meanwhile.
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            var locker = true;
            IsBusy = true;
            await _controller.NavigationEventRecieved(pageName, false, true, locker);
            await _navigationService.GoBackAsync();
            IsBusy = false;
        }

        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// While _locker or IsBusy is set, returns true at once and skips both the Back publish and
        /// the base handling. Otherwise subscribers of ChangeSettingEvent are told the page is
        /// being left, using MstqSettingTypeBack, before the base decides the result.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (_locker || IsBusy)
            {
                return true;
            }
            _eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypeBack);
            return base.OnBackButtonPressed();
        }
    }
}
