/*
 * Prism base view model providing Title and IsBusy with change notification, empty navigation
 * hooks for subclasses, and a shared login sequence. LoginProc sets the busy and lock flags, runs
 * LoginProcImple on a worker thread, then clears the flags and ends auto-login mode.
 * LoginProcImple calls Login, then GetMasterDataAsync, then Sync, and stops at the first failure
 * code. Unless silent, it shows an alert for that failure through the main thread. On success it
 * can go back, waits for user info, and then publishes LoginCompletedEvent.
 */
using System.Threading.Tasks;
using moustique;
using Prism.Events;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;


namespace moustique.ViewModels
{
    public abstract class BaseViewModel : BindableBase, INavigationAware
    {
        /// <summary>
        /// True only while LoginProc is awaiting the login work. Subclasses can read it to tell
        /// that a login is in progress.
        /// </summary>
        protected bool _locker = false;

        private bool _isBusy;

        /// <summary>
        /// Starts true and is set false once the first LoginProc finishes, whether or not the login
        /// succeeded.
        /// </summary>
        protected bool _isAutoLogin = true;

        private string _title = string.Empty;
        public string Title
        {
            get => _title;
            // SetProperty raises PropertyChanged only when the value actually changes; its bool
            // result is discarded.
            set => _ = SetProperty(ref _title, value);
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => _ = SetProperty(ref _isBusy, value);
        }

        public virtual void OnNavigatedFrom(NavigationParameters parameters)
        {
        }

        public virtual void OnNavigatedTo(NavigationParameters parameters)
        {
        }

        public virtual bool OnBackButtonPressed()
        {
            return false;
        }

        public virtual void OnNavigatingTo(NavigationParameters parameters)
        {
        }

        /// <summary>
        /// Default hook that does nothing; subclasses may override it.
        /// </summary>
        public virtual void OnNotificationReceived()
        {
            return;
        }

        /// <summary>
        /// Returns 0 on success, otherwise the error code produced by LoginProcImple.
        /// </summary>
        protected async Task<int> LoginProc(string account, string password, bool goBackIfSuccess, bool silent,
                IEventAggregator eventAggregator,
                INavigationService navigationService,
                IMstqContents mstqContents,
                IPageDialogService pageDialogService)
        {
            int ret = 0;

            IsBusy = true;

            _locker = true;

            // Task.Run moves the whole sequence off the UI thread. This is why every UI action
            // inside it is queued with BeginInvokeOnMainThread.
            ret = await Task.Run(() => LoginProcImple(account, password, goBackIfSuccess, silent, eventAggregator, navigationService, mstqContents, pageDialogService));

            // Cleared regardless of ret, so a failed login also ends auto-login mode.
            _isAutoLogin = false;

            IsBusy = false;

            _locker = false;

            return ret;
        }

        /// <summary>
        /// ログイン処理。
        /// </summary>
        /// <param name="account">アカウント</param>
        /// <param name="password">パスワード</param>
        /// <returns></returns>
        private async Task<int> LoginProcImple(string account, string password, bool goBackIfSuccess, bool silent,
                IEventAggregator eventAggregator,
                INavigationService navigationService,
                IMstqContents mstqContents,
                IPageDialogService pageDialogService)
        {
            int ret = 0;

            try
            {
                // Login returns 0 for success; any other value is treated as a login failure and
                // returned unchanged.
                ret = await mstqContents.Login(account, password);

                System.Diagnostics.Debug.WriteLine("ret=" + ret);

                // アカウントまたはパスワードのチェック
                if (ret != 0)
                {
                    if (!silent)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _ = pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrLoginFailed, Resources.Msg_OK);
                        });
                    }

                    return ret;
                }

                // マスタデータ取得
                ret = await mstqContents.GetMasterDataAsync();

                // A nonzero result from the master data fetch stops the sequence before Sync runs.
                if (ret != 0)
                {
                    if (!silent)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _ = pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrServerFailed, Resources.Msg_OK);
                        });
                    }

                    return ret;
                }

                // 気になるサイトの更新
                ret = await mstqContents.Sync();

                // 認証エラーチェック
                if (ret.Equals(CommonDef.MstqErrLoginFailed))
                {
                    if (!silent)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _ = pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrLoginFailed, Resources.Msg_OK);
                        });
                    }

                    return ret;
                }

                // 利用者設定更新チェック
                if (ret.Equals(CommonDef.MstqErrNeverLogin))
                {
                    // The never-logged-in code shows the same login-failed message as the
                    // authentication error.
                    if (!silent)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _ = pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrLoginFailed, Resources.Msg_OK);
                        });
                    }

                    return ret;
                }

                // メールアドレス未定義チェック
                if (ret.Equals(CommonDef.MstqErrNoMailAddress))
                {
                    // Navigation to the settings page happens only when not silent. The mail
                    // setting-type event below is published in both cases.
                    if (!silent)
                    {
                        // 設定へ遷移
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _ = navigationService.NavigateAsync("ChangeSettingPage");
                        });
                    }

                    // メールアドレスを選択
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypeMail);
                    });

                    return ret;
                }

                // サーバ通信エラー
                if (ret.Equals(CommonDef.MstqErrServerFailed))
                {
                    // メッセージを表示
                    if (!silent)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            _ = pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrServerFailed, Resources.Msg_OK);
                        });
                    }

                    // Any Sync code other than these four, such as 0, leaves the try block and
                    // continues on the success path.
                    return ret;
                }
            }
            catch
            {
                // メッセージを表示
                if (!silent)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _ = pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                    });
                }

                // An exception from any of the three calls becomes MstqErrNotConnectedNetwork.
                // When not silent, an alert with an empty title is shown.
                return CommonDef.MstqErrNotConnectedNetwork;
            }

            // GoBack is only queued here, so it runs on the main thread after the user-info wait
            // and the event publishing have been scheduled.
            if (goBackIfSuccess)
            {
                // 前に戻る
                Device.BeginInvokeOnMainThread(() =>
                {
                    _ = navigationService.GoBackAsync();
                });
            }

            // ユーザー情報が取得できるまでwait
            while (mstqContents.GetUserInfo() == null)
            {
                // Polls every 50 ms and leaves the loop only once GetUserInfo returns a non-null
                // value.
                await Task.Delay(50);
            }

            // 利用者を通知
            Device.BeginInvokeOnMainThread(() =>
            {
                // GetUserInfo is called again when the queued action runs, not at the moment it is
                // queued.
                eventAggregator.GetEvent<LoginCompletedEvent>().Publish(mstqContents.GetUserInfo());
            });

            return 0;
        }
    }
}
