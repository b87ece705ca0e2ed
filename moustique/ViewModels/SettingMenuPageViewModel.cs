/*
 * Runs a set of settings screens (tutorial, about-app list, help, login, account creation, mail
 * change, password change and reset, push notifications) from one view model whose mode is the
 * integer CurrentSettingType. The mode arrives through ChangeSettingEvent or
 * NavigationEventRecieve, and each sets the page Title to match. The button commands branch on
 * that mode. RegistButtonClicked checks the input, calls IMstqContents to update the mail address,
 * update the password or reset it, and turns the integer result (0 for success, CommonDef error
 * codes otherwise) into dialogs. Most handlers share the _locker flag to ignore repeated taps, and
 * OnAppearing clears it. The switch properties write straight through to SettingsProperties.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Prism.Events;
using moustique.Helper;
using moustique.Messages;
using Xamarin.Forms;
using MenuItem = moustique.Helper.MenuItem;


namespace moustique.ViewModels
{
    public class SettingMenuPageViewModel : BaseViewModel
    {
        ObservableCollection<MenuItem> _menus;
        /// <summary>
        /// Zero means no mode has been received yet; OnAppearing waits until this becomes nonzero
        /// before rebuilding its commands.
        /// </summary>
        int _currentSettingType;
        MenuItem _selectedItem;
        String _versionString;
        String _account;
        String _password;
        String _oldMailAccount;
        String _newMailAccount;
        String _oldPassword;
        String _confirmationNewPassword;
        String _newPassword;
        String _currentMailAddress;
        /// <summary>
        /// Set to true only when the login mode arrives through ChangeSettingEvent; nothing in this
        /// class sets it back to false.
        /// </summary>
        bool _isLoginVisible;
        bool _isSwitch;
        bool _isReceiveInfoSwitch;
        bool _isReceiveKensaResultSwitch;
        /// <summary>
        /// Becomes true only on entering push mode while IMstqContents reports a login; this class
        /// never resets it.
        /// </summary>
        bool _receiveKensaResultVisible;
        private readonly INavigationService _navigationService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IMstqContents _mstqContents;
        private readonly IEventAggregator _eventAggregator;
        private ViewModelController _controller;

        public SettingMenuPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IPageDialogService pageDialogService, IMstqContents mstqContents)
        {
            // Fixed entries for the about-app list. ItemTapped compares PageName against these
            // exact strings, so changing a string here also changes which branch a tap takes.
            _menus = new ObservableCollection<MenuItem>
            {
                new MenuItem()
                {
                    Title = Resources.Msg_PrivacyPolicy,
                    PageName = "PrivacyPolicy",
                },
                new MenuItem()
                {
                    Title = Resources.Msg_Terms,
                    PageName = "Eula",
                },
                new MenuItem()
                {
                    Title = Resources.Msg_License,
                    PageName = "LicensePage",
                },
            };
            // The text fields start as empty strings rather than null, so bound entries show blank
            // and the IsNullOrEmpty checks in the button handlers see "" before the user types
            // anything.
            _versionString = string.Empty;
            _account = string.Empty;
            _password = string.Empty;
            _oldMailAccount = string.Empty;
            _newMailAccount = string.Empty;
            _oldPassword = string.Empty;
            _confirmationNewPassword = string.Empty;
            _newPassword = string.Empty;
            _currentMailAddress = String.Empty;

            _navigationService = navigationService;
            _pageDialogService = pageDialogService;
            _mstqContents = mstqContents;
            _eventAggregator = eventAggregator;

            // CreateAccountCompleted pre-fills Account, OnReceiveMailUpdateCompleted pops the page
            // and publishes the login, and OnChangeSettingTypeReceived sets the mode and Title.
            _eventAggregator.GetEvent<CreateAccountCompletedEvent>().Subscribe(CreateAccountCompleted);
            _eventAggregator.GetEvent<MailUpdateCompletedEvent>().Subscribe(OnReceiveMailUpdateCompleted);
            _eventAggregator.GetEvent<ChangeSettingEvent>().Subscribe(OnChangeSettingTypeReceived);

            // OnAppearing rebuilds five of these commands. The CreateAccount and UserID commands
            // are created only here.
            ItemTappedCommand = new DelegateCommand<MenuItem>(ItemTapped);
            LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
            CancelButtonClickedCommand = new DelegateCommand(CancelButtonClicked);
            ForgetPasswordButtonClickedCommand = new DelegateCommand(ForgetPasswordButtonClicked);
            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);
            CreateAccountButtonClickedCommand = new DelegateCommand(CreateAccountButtonClicked);
            UserIDButtonClickedCommand = new DelegateCommand(UserIDButtonClicked);
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContents, pageDialogService);

            // DependencyService returns the platform's IAssemblyService. The label is the
            // localized prefix followed directly by its version name.
            var assemblyService = DependencyService.Get<IAssemblyService>();
            VersionString = $"{Resources.Msg_Version}{assemblyService.GetVersionName()}";

            // Assigning through the properties runs their setters, so each stored setting is
            // written back to SettingsProperties unchanged during construction.
            IsSwitch = SettingsProperties.IsShowTutorial;
            IsReceiveInfoSwitch = SettingsProperties.IsReceiveInfo;
            IsReceiveKensaResultSwitch = SettingsProperties.IsReceiveKensaResult;
        }

        /// <summary>
        /// 設定メニュー種別
        /// </summary>
        public int CurrentSettingType
        {
            get { return _currentSettingType; }
            set { SetProperty(ref _currentSettingType, value); }
        }

        /// <summary>
        /// Menu items. This property will notify views when changed.
        /// </summary>
        public ObservableCollection<MenuItem> Menus
        {
            get { return _menus; }
            set { SetProperty(ref _menus, value); }
        }

        /// <summary>
        /// View's selected item reference. This property will notify views when changed.
        /// </summary>
        public MenuItem SelectedItem
        {
            get { return _selectedItem; }
            set { SetProperty(ref _selectedItem, value); }
        }

        /// <summary>
        /// バージョン情報。
        /// </summary>
        public String VersionString
        {
            get { return _versionString; }
            set { SetProperty(ref _versionString, value); }
        }

        /// <summary>
        /// アカウント。
        /// </summary>
        public String Account
        {
            get { return _account; }
            set { SetProperty(ref _account, value); }
        }

        /// <summary>
        /// パスワード。
        /// </summary>
        public String Password
        {
            get { return _password; }
            set { SetProperty(ref _password, value); }
        }

        /// <summary>
        /// 現在のメールアドレス。
        /// </summary>
        public String OldMailAccount
        {
            get { return _oldMailAccount; }
            set { SetProperty(ref _oldMailAccount, value); }
        }

        /// <summary>
        /// 新しいメールアドレス。
        /// </summary>
        public String NewMailAccount
        {
            get { return _newMailAccount; }
            set { SetProperty(ref _newMailAccount, value); }
        }

        /// <summary>
        /// 旧パスワード。
        /// </summary>
        public String OldPassword
        {
            get { return _oldPassword; }
            set { SetProperty(ref _oldPassword, value); }
        }

        /// <summary>
        /// 新パスワード（確認用）。
        /// </summary>
        public String ConfirmationNewPassword
        {
            get { return _confirmationNewPassword; }
            set { SetProperty(ref _confirmationNewPassword, value); }
        }

        /// <summary>
        /// 新パスワード。
        /// </summary>
        public String NewPassword
        {
            get { return _newPassword; }
            set { SetProperty(ref _newPassword, value); }
        }

        /// <summary>
        /// データベースからとってきた現在のアカウント。
        /// </summary>
        public String CurrentMailAddress
        {
            get { return _currentMailAddress; }
            set { SetProperty(ref _currentMailAddress, value); }
        }

        /// <summary>
        /// ログイン画面のVisible。
        /// </summary>
        public bool LoginVisible
        {
            get { return _isLoginVisible; }
            set { SetProperty(ref _isLoginVisible, value); }
        }

        /// <summary>
        /// チュートリアル設定チェックボックス。
        /// </summary>
        public bool IsSwitch
        {
            get { return _isSwitch; }
            set
            {
                // ChangeSetting runs even when SetProperty finds the value unchanged, so every
                // assignment is saved to SettingsProperties right away.
                SetProperty(ref _isSwitch, value);
                ChangeSetting();
            }
        }

        /// <summary>
        /// 受信設定チェックボックス
        /// </summary>
        public bool IsReceiveInfoSwitch
        {
            get { return _isReceiveInfoSwitch; }
            set
            {
                // The value is saved on every assignment, with no separate save step.
                SetProperty(ref _isReceiveInfoSwitch, value);
                ChangeReceiveInfoSetting();
            }
        }

        /// <summary>
        /// プッシュ通知設定チェックボックス(検査結果)
        /// </summary>
        public bool IsReceiveKensaResultSwitch
        {
            get { return _isReceiveKensaResultSwitch; }
            set
            {
                // The value is saved immediately, in the same way as the other two switches.
                SetProperty(ref _isReceiveKensaResultSwitch, value);
                ChangeReceiveKensaResultSetting();
            }
        }

        /// <summary>
        /// プッシュ通知設定検査結果欄表示
        /// </summary>
        public bool ReceiveKensaResultVisible
        {
            get { return _receiveKensaResultVisible; }
            set { SetProperty(ref _receiveKensaResultVisible, value); }
        }

        /// <summary>
        /// ログインボタンが押下された時のコマンド
        /// </summary>
        public DelegateCommand LoginButtonClickedCommand { get; set; }

        /// <summary>
        /// キャンセルボタンが押下された時のコマンド
        /// </summary>
        public DelegateCommand CancelButtonClickedCommand { get; set; }

        /// <summary>
        /// パスワード忘れた？ボタンが押下された時のコマンド
        /// </summary>
        public DelegateCommand ForgetPasswordButtonClickedCommand { get; set; }

        /// <summary>
        /// 一覧画面でセルが押下された時のコマンド
        /// </summary>
        public DelegateCommand<MenuItem> ItemTappedCommand { get; set; }

        /// <summary>
        /// 新規登録ボタンが押下された時のコマンド
        /// </summary>
        public DelegateCommand RegistButtonClickedCommand { get; set; }

        /// <summary>
        /// アカウント作成ボタンが押下された時のコマンド
        /// </summary>
        public DelegateCommand CreateAccountButtonClickedCommand { get; set; }

        /// <summary>
        /// ユーザーIDボタンが押下された時のコマンド
        /// </summary>
        public DelegateCommand UserIDButtonClickedCommand { get; set; }

        /// <summary>
        /// 設定変更のイベント購読
        /// </summary>
        private async void OnChangeSettingTypeReceived(int type)
        {
            // The mode is stored before branching so that later command handlers see it. Each
            // branch sets its Title and returns.
            CurrentSettingType = type;

            if (CurrentSettingType == CommonDef.MstqSettingTypeTutorial)
            {
                Title = Resources.Msg_Tutorial;
                return;
            }
            if (CurrentSettingType == CommonDef.MstqSettingTypeAboutApp)
            {
                Title = Resources.Msg_ExplanationAboutApp;
                return;
            }
            if (CurrentSettingType == CommonDef.MstqSettingTypeHelp)
            {
                Title = Resources.Msg_Help;
                return;
            }
            if (CurrentSettingType == CommonDef.MstqSettingTypeAccount)
            {
                Title = Resources.Msg_CreateAccount;
                return;
            }
            if (CurrentSettingType == CommonDef.MstqSettingTypeLogin)
            {
                Title = Resources.Msg_Login;
                LoginVisible = true;

                return;
            }
            if (CurrentSettingType == CommonDef.MstqSettingTypeChgMail)
            {
                Title = Resources.Msg_ChangeMailAddress;
                return;
            }
            if (CurrentSettingType == CommonDef.MstqSettingTypeReset)
            {
                Title = Resources.Title_ResetPassword;
                return;
            }
            // The back mode sets no title; it only pops the current page.
            if (CurrentSettingType == CommonDef.MstqSettingTypeBack)
            {
                await _navigationService.GoBackAsync();
                return;
            }
            if (CurrentSettingType == CommonDef.MstqSettingTypePush)
            {
                Title = Resources.Msg_PushNotification;

                // The test-result row appears only for a logged-in user and is never hidden again
                // here.
                if (_mstqContents.IsLogin())
                {
                    ReceiveKensaResultVisible = true;
                }
                return;
            }
            // Any type not matched above, including the password-change mode, ends up with the
            // change-password title.
            Title = Resources.Msg_ChangePassword;
        }

        /// <summary>
        /// チュートリアル設定
        /// </summary>
        private void ChangeSetting()
        {
            // Saves the tutorial switch straight into SettingsProperties; IsSwitch's setter calls
            // this on every assignment.
            SettingsProperties.IsShowTutorial = IsSwitch;
        }

        /// <summary>
        /// プッシュ通知設定
        /// </summary>
        private void ChangeReceiveInfoSetting()
        {
            SettingsProperties.IsReceiveInfo = IsReceiveInfoSwitch;
        }

        /// <summary>
        /// プッシュ通知設定(検査結果)
        /// </summary>
        private void ChangeReceiveKensaResultSetting()
        {
            SettingsProperties.IsReceiveKensaResult = IsReceiveKensaResultSwitch;
        }




        /// <summary>
        /// 新規登録ボタン押下処理
        /// </summary>
        private async void RegistButtonClicked()
        {
            // result stays 0 when the mode is none of mail change, password change or reset. In
            // that case no branch or error test runs and the method ends at the final GoBackAsync
            // with _locker still set.
            int result = 0;
            // Ignores the tap while another handler holds the lock.
            if (_locker)
            {
                return;
            }
            _locker = true;
            //ローディング中表示：Start
            IsBusy = true;

            try
            {
                // Mail change checks its input in this order: old entry empty, new entry empty,
                // old format, new format, both entries match, differs from the current address.
                // Each failure clears IsBusy before the dialog and releases _locker.
                if (CurrentSettingType == CommonDef.MstqSettingTypeChgMail)
                {
                    //メールアドレス変更の場合
                    //入力チェック
                    if (string.IsNullOrEmpty(OldMailAccount))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoMailAddress, Resources.Msg_OK); _locker = false; return;
                    }
                    if (string.IsNullOrEmpty(NewMailAccount))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoConfirmationMailAddress, Resources.Msg_OK); _locker = false; return;
                    }
                    if (!CommonDef.IsEmailAddress(OldMailAccount))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrMailAddress, Resources.Msg_OK); _locker = false; return;
                    }
                    if (!CommonDef.IsEmailAddress(NewMailAccount))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrConfirmationMailAddress, Resources.Msg_OK); _locker = false; return;
                    }

                    // The two typed addresses must be identical (ordinal string comparison); any
                    // difference stops here.
                    if (OldMailAccount != NewMailAccount)
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrSameMailAddress, Resources.Msg_OK); _locker = false; return;
                    }
                    // Rejects an address equal to the one IMstqContents currently reports, so no
                    // update is sent for an unchanged address.
                    if (OldMailAccount == _mstqContents.CurrentMailAddress())
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrSameMail, Resources.Msg_OK);
                        _locker = false;
                        return;
                    }

                    //DBにデータ更新
                    result = await _mstqContents.UpdateMailAddress(_mstqContents.CurrentMailAddress(), OldMailAccount);

                    // On success the method shows a dialog, pops the page, releases the lock and
                    // returns early, so the GoBackAsync at the end of the method does not pop a
                    // second page.
                    if (result == 0)
                    {
                        string msg = String.Empty;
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

                        //TOPページ遷移
                        await _navigationService.GoBackAsync();

                        if (CurrentSettingType == CommonDef.MstqSettingTypeMail)
                        {
                            _eventAggregator.GetEvent<MailUpdateCompletedEvent>().Publish(result);
                        }
                        _locker = false;
                        return;
                    }
                }
                else if (CurrentSettingType == CommonDef.MstqSettingTypePassword)
                {
                    //パスワード変更の場合
                    //入力チェック
                    if (string.IsNullOrEmpty(OldPassword))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoCurrntPassword, Resources.Msg_OK); _locker = false; return;
                    }
                    if (string.IsNullOrEmpty(NewPassword))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNewPassword, Resources.Msg_OK); _locker = false; return;
                    }
                    if (string.IsNullOrEmpty(ConfirmationNewPassword))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNewPassword, Resources.Msg_OK); _locker = false; return;
                    }
                    // New password and confirmation must match exactly (case-sensitive Equals).
                    // The empty checks above ensure NewPassword is not null here.
                    if (!NewPassword.Equals(ConfirmationNewPassword))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoSamePassword, Resources.Msg_OK); _locker = false; return;
                    }
                    // An unchanged password is rejected before any format check or server call.
                    if (OldPassword.Equals(NewPassword))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrSamePassword, Resources.Msg_OK); _locker = false; return;
                    }
                    // The new password must also pass CommonDef.IsAlphanumeric.
                    if (!CommonDef.IsAlphanumeric(NewPassword))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrInvalidPasswordFormat, Resources.Msg_OK); _locker = false; return;
                    }

                    // ローカルDBからトークン取得
                    ResponceTokenModel token = SQLiteClient.getInstance().GetResponseToken();

                    //------------ 現在のパスワード不一致
                    if (token != null && OldPassword != token.Qualification)
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrIncorrectCurrentPassword, Resources.Msg_OK); _locker = false; return;
                    }

                    //DBにデータ更新
                    result = await _mstqContents.UpdatePassword(OldPassword, NewPassword);

                    // Unlike the mail branch this does not return. After the dialog, control
                    // leaves the try block and reaches the final GoBackAsync, so one page is
                    // popped.
                    if (result == 0)
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_SuccessUpdatePassword, Resources.Msg_OK);
                        _locker = false;
                    }
                }
                else if (CurrentSettingType == CommonDef.MstqSettingTypeReset)
                {
                    // メッセージダイアログ表示
                    if (string.IsNullOrEmpty(CurrentMailAddress))
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoResetAccount, Resources.Msg_OK); _locker = false; return;
                    }

                    result = await _mstqContents.ResetPassword(CurrentMailAddress);

                    if (result == 0)
                    {
                        IsBusy = false;

                        await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_SendResetPasswordMessage, Resources.Msg_OK);

                        // ResetCompletedEvent is published with result 0 before the method falls
                        // through to the final GoBackAsync.
                        _eventAggregator.GetEvent<ResetCompletedEvent>().Publish(result);
                        _locker = false;
                    }
                }
                //ローディング中表示：End
                IsBusy = false;
                // Maps known nonzero codes to dialogs and releases the lock. A nonzero code not
                // listed here matches none of them and falls through to GoBackAsync with _locker
                // still set.
                if (result == CommonDef.MstqErrNotConnectedNetwork)
                {
                    await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                    _locker = false;
                    return;
                }
                else if (result == CommonDef.MstqErrServerFailed)
                {
                    await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrServerFailed, Resources.Msg_OK);
                    _locker = false;
                    return;
                }
                else if (result == CommonDef.MstqErrMailUpdateFailed)
                {
                    string msg = string.Empty;
                    // The message depends on whether the current mode equals
                    // CommonDef.MstqSettingTypeMail.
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
                else if (result == CommonDef.MstqErrPasswordFailed)
                {
                    await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrPasswordFailed, Resources.Msg_OK);
                    _locker = false;
                    return;
                }
                else if (result == CommonDef.MstqErrPasswordResetFailed)
                {
                    await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrPasswordResetFailed, Resources.Msg_OK);
                    _locker = false;
                    return;
                }
            }
            catch (Exception e)
            {
                // Every exception from validation or the service calls, of any kind, is shown as
                // the no-network dialog; the lock is released and the page stays.
                IsBusy = false;
                await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);

                _locker = false;
                return;
            }

            //TOPページ遷移
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// 一覧画面でセルが押下された時
        /// </summary>
        private async void ItemTapped(MenuItem menuItem)
        {
            // Taps act only in the about-app mode; in any other mode they do nothing. Nothing in
            // this method clears _locker afterwards; OnAppearing resets it.
            if (CurrentSettingType == CommonDef.MstqSettingTypeAboutApp)
            {
                if (_locker)
                {
                    return;
                }
                _locker = true;

                // 背景色の選択解除
                SelectedItem = null;

                // Both the PrivacyPolicy and Eula entries navigate to "LicensePage". The event
                // published below carries the tapped item's own PageName, not the page navigated
                // to.
                if (menuItem.PageName == "PrivacyPolicy")
                {
                    await _navigationService.NavigateAsync("LicensePage");
                }
                else if (menuItem.PageName == "Eula")
                {
                    await _navigationService.NavigateAsync("LicensePage");
                }
                else if (menuItem.PageName == "LicensePage")
                {
                    await _navigationService.NavigateAsync(menuItem.PageName);
                }
                // Runs after navigation finishes, with the tapped item's PageName.
                _eventAggregator.GetEvent<TitleNotifyEvent>().Publish(menuItem.PageName);
            }
        }

        public async void OnAppearing()
        {
            // The short delay runs before the lock and busy state are reset. The loop then polls
            // every 50 ms until ChangeSettingEvent or NavigationEventRecieve has set a nonzero
            // mode.
            await Task.Delay(50);

            _locker = false;
            IsBusy = false;
            while (CurrentSettingType == 0)
            {
                await Task.Delay(50);
            }

            // These five commands are replaced with new instances once a mode exists;
            // CreateAccountButtonClickedCommand and UserIDButtonClickedCommand keep the instances
            // from the constructor.
            ItemTappedCommand = new DelegateCommand<MenuItem>(ItemTapped);
            LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
            CancelButtonClickedCommand = new DelegateCommand(CancelButtonClicked);
            ForgetPasswordButtonClickedCommand = new DelegateCommand(ForgetPasswordButtonClicked);
            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);
        }

        /// <summary>
        /// ログインボタン押下処理
        /// </summary>
        private async void LoginButtonClicked()
        {
            // Login runs guard, network check, empty-field checks, then LoginProc. Each early exit
            // releases the lock before its dialog.
            if (_locker)
            {
                return;
            }
            _locker = true;
            //オンライン判定
            if (!CommonDef.IsNetworking())
            {
                _locker = false;
                // メッセージダイアログ表示
                await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                return;
            }

            //入力チェック
            if (string.IsNullOrEmpty(_account))
            {
                _locker = false;

                await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoAccount, Resources.Msg_OK); return;
            }
            if (string.IsNullOrEmpty(_password))
            {
                _locker = false;

                await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoPassword, Resources.Msg_OK); return;
            }
            
            int result;
            // LoginProc receives the entered credentials, two boolean flags and this view model's
            // services. This method does not release _locker after it returns.
            result = await LoginProc(_account, _password, true, false, _eventAggregator,
                _navigationService, _mstqContents, _pageDialogService);
        }

        /// <summary>
        /// キャンセルボタン押下処理
        /// </summary>
        private async void CancelButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            // The lock stays set after popping the page; OnAppearing clears it.
            _locker = true;

            //TOPページ遷移
            await _navigationService.GoBackAsync();
        }

        /// <summary>
        /// アカウント作成ボタンを押下処理
        /// </summary>
        private async void CreateAccountButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            // The lock stays set while the creation page is open; the created account name comes
            // back later through CreateAccountCompletedEvent.
            _locker = true;
            //アカウント作成画面に遷移
            await _navigationService.NavigateAsync("CreateAccountPage");
        }

        /// <summary>
        /// アカウント作成完了時の処理
        /// </summary>
        private void CreateAccountCompleted(string account)
        {
            // Only the account name is pre-filled on the login form; the password field is left as
            // it was.
            Account = account;
        }

        /// <summary>
        /// パスワード忘れた？ボタンを押した際の処理
        /// </summary>
        private async void ForgetPasswordButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            _locker = true;

            // Without a network the method shows a dialog and releases the lock, leaving the mode
            // unchanged.
            if (!CommonDef.IsNetworking())
            {
                await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                _locker = false;
                return;
            }

            // Stays on the same page and switches it into reset mode. OnBackButtonPressed
            // recognizes this title and returns the page to login mode.
            CurrentSettingType = CommonDef.MstqSettingTypeReset;
            Title = Resources.Title_ResetPassword;

            _locker = false;
        }

        /// <summary>
        /// ユーザー利用確認画面へ遷移
        /// </summary>
        private async void UserIDButtonClicked()
        {
            if (_locker)
            {
                return;
            }
            _locker = true;

            // The lock stays set while the user-ID page is open.
            await _navigationService.NavigateAsync("UserIdInputPage");
        }

        /// <summary>
        /// メールアドレス変更、またはアカウント作成時に取得したメールアドレスのログイン認証確認結果をを受け取る
        /// </summary>
        private async void OnReceiveMailUpdateCompleted(int result)
        {
            // Only result 0 acts: the page is popped first, then LoginCompletedEvent carries the
            // user info from IMstqContents. Nonzero results are ignored.
            if (result == 0)
            {
                await _navigationService.GoBackAsync();
                _eventAggregator.GetEvent<LoginCompletedEvent>().Publish(_mstqContents.GetUserInfo());
            }
        }

        /// <summary>
        /// Passes straight through to the base implementation with no extra handling.
        /// </summary>
        public override void OnNavigatedFrom(NavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
        }

        /// <summary>
        /// NavigationEventが呼ばれる時に呼ばれるメソッド
        /// </summary>
        /// <param name="pageName">NavigationServiceを使用しようとしているページ名</param>
        public async void NavigationEventRecieve(String pageName)
        {
            // IsBusy guards the whole method; it is cleared on every exit path that follows. When
            // CommonDef.IsCurrentSetting reports the page already matches the mode, nothing else
            // happens.
            IsBusy = true;
            String beforePageName = pageName;
            String prevousTitle = Title;

            if (!CommonDef.IsCurrentSetting(pageName, CurrentSettingType))
            {
                // Choosing "TopPage" from the settings pages is handled as a logout request that
                // needs the user's confirmation.
                if (pageName == "TopPage")
                {
                    // ダイアログ表示
                    IsBusy = false;
                    // IsBusy is cleared before the dialog, so the early returns below leave the
                    // page not busy. Answering No leaves everything unchanged.
                    bool b = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Logout, Resources.Msg_Yes, Resources.Msg_No);
                    if (b != true)
                    {
                        return;
                    }

                    int result = 0;
                    try
                    {
                        // Any exception from Logout is reported as a network error, and the user
                        // stays on the page.
                        result = await _mstqContents.Logout();
                    }
                    catch (Exception e)
                    {
                        // オンライン判定
                        await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);

                        return;
                    }

                    // 結果判定
                    if (result == 0)
                    {
                        // Clears the cloud data stored in the local SQLite database before
                        // navigating. The absolute URI, which starts with "/", makes Prism rebuild
                        // the navigation stack from MyMasterDetailPage rather than pushing onto
                        // it.
                        SQLiteClient.getInstance().ClearCloudDb();

                        await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage");

                    }
                    else if (result == CommonDef.MstqErrLogoffFailed)
                    {
                        // This message is a literal string rather than a Resources entry. A
                        // nonzero code other than the two handled here shows no dialog.
                        await _pageDialogService.DisplayAlert(string.Empty, "ログアウトに失敗しました。", Resources.Msg_OK);

                        return;
                    }
                    else if (result == CommonDef.MstqErrServerFailed)
                    {
                        await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrServerFailed, Resources.Msg_OK);

                        return;
                    }
                }
                else
                {
                    // Any other page name is mapped to a mode and the lock is released. Modes
                    // without a branch below, such as push or back, keep the previous Title.
                    CurrentSettingType = CommonDef.PageNameToSettingType(pageName);
                    _locker = false;

                    if (CurrentSettingType == CommonDef.MstqSettingTypeTutorial)
                    {
                        Title = Resources.Msg_Tutorial;
                    }
                    else if (CurrentSettingType == CommonDef.MstqSettingTypeAboutApp)
                    {
                        Title = Resources.Msg_ExplanationAboutApp;
                    }
                    else if (CurrentSettingType == CommonDef.MstqSettingTypeHelp)
                    {
                        Title = Resources.Msg_Help;
                    }
                    else if (CurrentSettingType == CommonDef.MstqSettingTypeAccount)
                    {
                        Title = Resources.Msg_CreateAccount;
                    }
                    else if (CurrentSettingType == CommonDef.MstqSettingTypeLogin)
                    {
                        Title = Resources.Msg_Login;
                    }
                    else if (CurrentSettingType == CommonDef.MstqSettingTypeReset)
                    {
                        Title = Resources.Title_ResetPassword;
                    }
                    else if (CurrentSettingType == CommonDef.MstqSettingTypeChgMail)
                    {
                        Title = Resources.Msg_ChangeMailAddress;
                    }
                    else if (CurrentSettingType == CommonDef.MstqSettingTypePassword)
                    {
                        Title = Resources.Msg_ChangePassword;
                    }
                }
            }
            IsBusy = false;
        }

        public override bool OnBackButtonPressed()
        {
            // In reset mode (detected by its Title) the back key returns the same page to login
            // mode and is consumed (true) instead of popping the page.
            if (Title == Resources.Title_ResetPassword)
            {
                CurrentSettingType = CommonDef.MstqSettingTypeLogin;
                Title = Resources.Msg_Login;
                _locker =false;
                return true;
            }
            // While IsBusy is set, the back key is consumed so an operation in progress is not
            // interrupted by leaving the page.
            if (IsBusy)
            {
                return true;
            }
            else
            {
                return base.OnBackButtonPressed();
            }
        }

        /// <summary>
        /// 通知を受け取った。DisplayAlertされる前の処理
        /// </summary>
        public override async void OnNotificationReceived()
        {
            // Shows the push-notification dialog first; the rest runs only when
            // ShowDisplayAlertInfo returns true.
            PushNotificationDisplayAlert displayAlert = new PushNotificationDisplayAlert(_pageDialogService);
            var ret = await displayAlert.ShowDisplayAlertInfo();

            if (ret == true)
            {
                // 1台のタブレットで複数のアカウントを利用できる。ログインしていないと通知受信を設定できないためログインの有無を判断しない。
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                // Publishes MasterDetailUnsubscribeEvent first, then resets navigation to TopPage
                // with the same absolute path as logout, which replaces the whole stack.
                var pageName = String.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage");
                await _navigationService.NavigateAsync(pageName);
            }
        }
    }
}
