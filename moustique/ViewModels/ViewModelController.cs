/*
 * Turns button taps and page-name requests into Prism navigation, confirmation dialogs and events
 * published on the shared aggregator. Most methods first await a modal NavigateAsync and only then
 * publish an event, so the page just pushed learns which record, category or settings section to
 * show. Account actions go through the contents service. The test request tries an automatic login
 * and maps its integer return code to a page or an alert. The top-page branch logs out and clears
 * the cloud database before resetting the stack, and the result-page branch waits for the record
 * posted through CheckResultContents before rebuilding the stack under the master-detail page.
 */
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using System;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Xamarin.Forms;
using Prism.Services;

using System.Runtime.CompilerServices;

namespace moustique.ViewModels
{
    public class ViewModelController
    {
        /// <summary>
        /// Services come from the constructors and are never reassigned; the methods read them
        /// directly and none checks them for null.
        /// </summary>
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        /// <summary>
        /// Set only by the five- and six-argument constructors; with the four-argument constructor
        /// it stays null.
        /// </summary>
        private readonly ILocalContents _localContentsService;
        private readonly IEventAggregator _eventAggregator;
        private readonly IPageDialogService _pageDialogService;

        /// <summary>
        /// Initialize
        /// </summary>
        public ViewModelController(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, IPageDialogService pageDialogService)
        {
            // This form leaves the local contents service, the view model and CheckResultContents
            // null. The ResultPage branch of NavigationEventRecieved reads the last two, so a
            // controller meant to reach the result page must be built with the six-argument
            // constructor.
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _eventAggregator = eventAggregator;

            _pageDialogService = pageDialogService;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public ViewModelController(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, ILocalContents localContents, IPageDialogService pageDialogService)
        {
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _eventAggregator = eventAggregator;
            _localContentsService = localContents;

            _pageDialogService = pageDialogService;
        }

        /// <summary>
        /// Initialize for an input page that posts its record and then opens it; the page shows busy
        /// meanwhile.
        /// </summary>
        public ViewModelController(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, ILocalContents localContents, IPageDialogService pageDialogService, BaseViewModel viewModel)
            : this(eventAggregator, navigationService, mstqContentsService, localContents, pageDialogService)
        {
            // Only this constructor sets the view model and creates a CheckResultContents, and the
            // ResultPage branch reads both. Each controller built this way owns its own
            // CheckResultContents instance.
            _viewModel = viewModel;
            CheckResultContents = new CheckResultContents();
        }

        /// <summary>
        /// Read only in the ResultPage branch, where its busy flag is raised before waiting for the
        /// posted record.
        /// </summary>
        private readonly BaseViewModel _viewModel;

        /// <summary>
        /// Posts medical-check records to the local store.
        /// </summary>
        public CheckResultContents CheckResultContents { get; }

        /// <summary>
        /// Event for ClickedButton
        /// </summary>
        /// <returns>The button clicked event.</returns>
        public async Task LoginButtonClickedEvent()
        {
            // The settings menu is pushed first and the login section is requested afterwards, so
            // the event goes out once the menu page has been created; the LoginPage branch of
            // NavigationEventRecieved follows the same order.
            await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
            // Set Run just one time
            _eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypeLogin);
        }

        public async Task InputButtonClickedEvent(bool isDiet = false)
        {
            // Only the target page differs between diet and medical-check input. No record is
            // published here, unlike EditButtonClickEvent, which opens the same pages and then
            // sends the record to edit.
            if (isDiet == true)
            {
                await _navigationService.NavigateAsync("DietInputPage", isModal: true);
            }
            else
            {
                await _navigationService.NavigateAsync("MedicalCheckInputPage", isModal: true);
            }
        }

        /// <summary>
        /// Event for EditButtonClicked
        /// </summary>
        /// <returns>The button clicked event.</returns>
        /// <param name="contents">Contents.</param>
        /// <param name="isDiet">If set to <c>true</c> is diet.</param>
        public async Task EditButtonClickEvent(MstqTestContents contents, bool isDiet = false)
        {
            if (isDiet == true)
            {
                await _navigationService.NavigateAsync("DietInputPage", isModal: true);
            }
            else
            {
                await _navigationService.NavigateAsync("MedicalCheckInputPage", isModal: true);
            }

            // The record is published only after the input page has been pushed, so a subscriber
            // on that page can receive it; the same contents object is sent whichever page was
            // chosen.
            _eventAggregator.GetEvent<DataEdiEvent>().Publish(contents);
        }

        public async Task KensaRequestClickedEvent()
        {
            // Nothing happens unless the user answers Yes. A logged-in user goes straight to the
            // first request page; otherwise an automatic login is tried first.
            var result = await _pageDialogService.DisplayAlert(string.Empty, Resources.Msg_ReqyestTest_Check, Resources.Msg_Yes, Resources.Msg_No);
            if (result == true)
            {
                // ログイン状態
                if (_mstqContentsService.IsLogin() == true)
                {
                    await _navigationService.NavigateAsync("RequestTestFirstPage", isModal: true);
                }
                else
                {
                    // AutoLogin returns 0 on success or an error code. The never-logged-in and
                    // invalid-token codes show their alert and open the settings menu at the login
                    // section. The network and maintenance codes only alert, and any other nonzero
                    // code falls through to the generic server-failure alert.
                    var ret = await _mstqContentsService.AutoLogin();
                    if (ret == 0)
                    {
                        await _navigationService.NavigateAsync("RequestTestFirstPage", isModal: true);
                    }
                    else if (ret == CommonDef.MstqErrNeverLogin)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNeverLogin, Resources.Msg_Yes);
                        await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);

						// Set Run just one time
						_eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypeLogin);
                    }
                    else if (ret == CommonDef.MstqErrNotConnectedNetwork)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_Yes);
                    }
                    else if (ret == CommonDef.MstqErrInvalidToken)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrInvalidToken, Resources.Msg_Yes);
                        await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);

						// Set Run just one time
						_eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypeLogin);
                    }
                    else if (ret == CommonDef.MstqErrServerMaintenance)
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrServerMaintenance, Resources.Msg_Yes);
                    }
                    else
                    {
                        await _pageDialogService.DisplayAlert(Resources.Error, Resources.Dlg_Msg_ErrServerFailed, Resources.Msg_Yes);
                    }
                }
            }
        }

        /// <summary>
        /// Event for ResultItemClicked
        /// </summary>
        /// <returns>The button clicked event.</returns>
        public async Task ResultItemClicked(string page, string itemCode)
        {
            // The caller names the target page. The item code is published after the push, so the
            // opened page can pick the category it shows.
            await _navigationService.NavigateAsync(page, isModal: true);
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(itemCode);
        }

        #region NavigationEventRecieved

        /// <summary>
        /// Event for  Navigate Page
        /// </summary>
        public async Task NavigationEventRecieved(string pageName, bool isLogin = false, bool isCreateAcnt = false, bool isNavigate = true, string qrCode = null)
        {
            var parameter = new NavigationParameters();
            parameter.Add("title", pageName);

            // Branches are chosen by exact page name, and a name matching none of them does
            // nothing. Most branches act only while isNavigate is true and open SettingMenuPage at
            // the matching section.
            if (pageName == "TopPage")
            {
                // Logout is offered only for an ordinary navigation, not while logging in or
                // creating an account. With either flag set, or with isNavigate false, a TopPage
                // request does nothing.
                if ((isNavigate == true) && (isLogin == false) && (isCreateAcnt == false))
                {
                    // "ログアウトしてよろしいですか?"
                    var ret = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Logout, Resources.Msg_Yes, Resources.Msg_No);
                    if (ret)
                    {
                        int result = 0;
                        try
                        {
                            // If Logout throws, the network error is shown and the method returns
                            // at once, so the cloud database is kept and the stack is not reset.
                            result = await _mstqContentsService.Logout();
                        }
                        catch (Exception e)
                        {
                            // "通信エラーが発生しました"
                            await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNoNetwork, Resources.Msg_OK);
                            isNavigate = true; // ロカールにはログイン状態なので遷移する
                            return;
                        }

                        // 新規登録が終わっているので移動できるはず
                        if (result == 0)
                        {
                            // Only a zero result clears the cloud database and then resets the
                            // stack with an absolute path to the top page. The two handled failure
                            // codes only show alerts, and any other code shows nothing.
                            SQLiteClient.getInstance().ClearCloudDb();
                            await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage", isModal: true);
                            isNavigate = true; 
                        }
                        // 変な状態になっていないかたまにログアウトに失敗する問題があったので
                        else if (result == CommonDef.MstqErrLogoffFailed)
                        {
                            // "ログアウトに失敗しました。"
                            await _pageDialogService.DisplayAlert(string.Empty, "ログアウトに失敗しました。", Resources.Msg_OK);
                            isNavigate = true; 
                        }
                        else if (result == CommonDef.MstqErrServerFailed)
                        {
                            // "サーバの応答にエラーが発生しました"
                            await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrServerFailed, Resources.Msg_OK);
                            isNavigate = true; 
                        }
                    }
                    else
                    {
                        isNavigate = true; // ロカールにはログイン状態なので遷移する
                    }
                }
            }
            else if (pageName == "SettingTutorialPage")
            {
                if (isNavigate == true)
                {
                    // Each settings branch keeps this order: push the menu, then publish the
                    // section constant it should open at.
                    await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
                    _eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypeTutorial);
                }
            }
            else if (pageName == "ExplanationAboutAppPage")
			{
				if (isNavigate == true)
				{
					await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
					// Set Run just one time
					_eventAggregator.GetEvent<ChangeSettingEvent>().Publish (CommonDef.MstqSettingTypeAboutApp);
				}
			}
			else if (pageName == "HelpPage")
			{
				if (isNavigate == true)
				{
					await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
					// Set Run just one time
					_eventAggregator.GetEvent<ChangeSettingEvent>().Publish (CommonDef.MstqSettingTypeHelp);
				}
			}
            else if ((pageName == "CreateAccountPage") || (pageName == "EditAccountPage"))
            {
                // Account creation and editing open the account section unless an account was just
                // created.
                if ((isCreateAcnt == false)  && (isNavigate == true))
				{
					await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
					_eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypeAccount);
				}
			}
			else if (pageName == "ChangeSettingMailPage")
			{
                // The mail, password and login sections open only when isLogin is false.
                if ((isLogin == false) && (isNavigate == true))
				{
					await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
					// Set Run just one time
					_eventAggregator.GetEvent<ChangeSettingEvent>().Publish (CommonDef.MstqSettingTypeChgMail);
				}
			}
			else if (pageName == "ChangeSettingPassPage")
			{
				if ((isLogin == false) && (isNavigate == true))
				{
					await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
					// Set Run just one time
					_eventAggregator.GetEvent<ChangeSettingEvent>().Publish (CommonDef.MstqSettingTypePassword);
				}
			}
			else if (pageName == "LoginPage")
			{
                if ((isLogin == false)  && (isNavigate == true))
				{
					await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
					// Set Run just one time
					_eventAggregator.GetEvent<ChangeSettingEvent>().Publish (CommonDef.MstqSettingTypeLogin);
				}
			}
			else if (pageName == "SettingPushNotificationPage")
			{
				if (isNavigate == true)
				{
					await _navigationService.NavigateAsync("SettingMenuPage", isModal: true);
					// Set Run just one time
					_eventAggregator.GetEvent<ChangeSettingEvent>().Publish(CommonDef.MstqSettingTypePush);
				}
			}
            else if (pageName == PageName.ResultPage)
            {
                // The modal input page may sit over the history, result or graph page, so the stack
                // is rebuilt down to the history page with the posted record's result on top. The
                // record is read back after its post, so it carries its kit id (qrCode, or a new one
                // when qrCode is empty).
                _viewModel.IsBusy = true;
                // Awaiting Posted waits for the post begun by the input page. If that task faults,
                // the exception propagates from here and the stack is left as it was.
                var record = await CheckResultContents.Posted;
                // The unsubscribe event goes out before the absolute navigation replaces the
                // master-detail page, and the record is published only after the new result page
                // is on the stack.
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage/MedicalCheckHistoryPage/" + PageName.ResultPage);
                _eventAggregator.GetEvent<ResultPageEvent>().Publish(record);
            }
            else if (pageName == "PushInfoListPage")
            {
                if (isNavigate == true)
                {
                    // Move PushInfoListPage
                    SettingsProperties.IsMenuInfoNew = false;
                    // The new-info flag is cleared before the list page is pushed, as soon as the
                    // user asks for it.
                    await _navigationService.NavigateAsync("PushInfoListPage", isModal: true);
                }
            }
		}
        #endregion //NavigationEventRecieved

		public void LoginCompleted(UserInfoModel userInfoModel, ref string AccountName, ref bool Visible)
        {
            // The account name comes from the passed model, but the service's user info decides
            // whether it is used, and both must be non-null. For example, LastName "X" and
            // FirstName "Y" give "X Y" and set Visible to false. In every other case Visible is
            // set to true and the default account name is written.
            var UserInfo = _mstqContentsService.GetUserInfo();
            if (UserInfo != null)
            {
                if (userInfoModel != null)
                {
                    // SEI + MEI
                    AccountName = userInfoModel.LastName + " " + userInfoModel.FirstName;
                    Visible = false;
                }
                else
                {
                    Visible = true;
                    // Default Name
                    AccountName = Resources.AccountDefault;
                }
            }
            else
            {
                Visible = true;
                // Default Name
                AccountName = Resources.AccountDefault;
            }
        }
    }
}
