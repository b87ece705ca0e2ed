/*
 * Builds the side-menu entries and the shown user name from the login state. The menu is rebuilt
 * when the view model is created, on each appearance, and whenever a notification or login event
 * arrives. A picked entry first closes the menu, then after a short pause publishes its page name
 * for the page on display to act on. Once the unsubscribe event arrives, all three subscriptions
 * are dropped, so this instance stops rebuilding its menu.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Prism.Events;
using Prism.Navigation;
using moustique.Helper;

namespace moustique.ViewModels
{
    /// <summary>
    /// The side menu. A picked entry closes the menu and is published as a
    /// NavigationFromMasterDetailPageEvent; the page on display forwards it to its view model.
    /// </summary>
    public class MyMasterDetailPageViewModel : BaseViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IMstqContents _mstqContents;

        /// <summary>
        /// PageChangeAsync sets this to false to close the menu before the picked entry is
        /// published.
        /// </summary>
        private bool _isPresented;
        public bool IsPresented
        {
            get { return _isPresented; }
            set { SetProperty(ref _isPresented, value); }
        }

        /// <summary>
        /// Stays empty until CreateMenus runs, which the constructor does right away.
        /// </summary>
        private string _userName = string.Empty;
        public string UserName
        {
            get { return _userName; }
            set { SetProperty(ref _userName, value); }
        }

        /// <summary>
        /// CreateMenus replaces the whole collection rather than editing it, so each rebuild raises
        /// one change for Menus.
        /// </summary>
        private ObservableCollection<MenuItem> _menus = new ObservableCollection<MenuItem>();
        public ObservableCollection<MenuItem> Menus
        {
            get { return _menus; }
            set { SetProperty(ref _menus, value); }
        }

        public MyMasterDetailPageViewModel(IEventAggregator eventAggregator, IMstqContents mstqContents)
        {
            _eventAggregator = eventAggregator;
            _mstqContents = mstqContents;
            // These subscriptions last until OnUnsubscribe removes them, so every instance that
            // has not received that event keeps rebuilding its menu.
            _eventAggregator.GetEvent<NotificationReceivedEvent>().Subscribe(OnNotificationReceivedEvent);
            _eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(OnLoginCompleted);
            _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Subscribe(OnUnsubscribe);
            // Built here so the menu has entries before the page first appears.
            CreateMenus();
        }

        public void OnAppearing()
        {
            // Rebuilding on each appearance picks up a login or logout, or a change to the
            // new-notice flag, made while the menu was hidden.
            CreateMenus();
        }

        public async Task PageChangeAsync(MenuItem item)
        {
            // A null item publishes nothing and leaves the menu as it is.
            if (item == null)
            {
                return;
            }
            IsPresented = false;
            // Let the menu close before the page on display handles the entry.
            await Task.Delay(100);
            // Only the page name is sent. The graph pages pass it to their view model only while
            // they are visible.
            _eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Publish(item.PageName);
        }

        private void CreateMenus()
        {
            // User info is read only when logged in. If GetUserInfo returns null, the menu is
            // built as for a logged-out user. For example, LastName "A" and FirstName "B" give the
            // name "A B".
            var user = _mstqContents.IsLogin() ? _mstqContents.GetUserInfo() : null;
            UserName = user != null ? user.LastName + " " + user.FirstName : Resources.AccountDefault;

            var menus = new ObservableCollection<MenuItem>();
            if (user != null)
            {
                // Logged in, the menu offers logout (routed to TopPage) plus mail and password
                // changes in place of the single login entry.
                menus.Add(new MenuItem { Title = Resources.Msg_Logout, PageName = "TopPage" });
                menus.Add(new MenuItem { Title = Resources.Msg_ChangeMailAddress, PageName = "ChangeSettingMailPage" });
                menus.Add(new MenuItem { Title = Resources.Msg_ChangePassword, PageName = "ChangeSettingPassPage" });
            }
            else
            {
                menus.Add(new MenuItem { Title = Resources.Msg_Login, PageName = "LoginPage" });
            }
            // The new-notice mark is read from SettingsProperties on each rebuild, so a rebuild
            // after a notification shows the current flag.
            menus.Add(new MenuItem { Title = Resources.Msg_Notice, PageName = "PushInfoListPage", IsNew = SettingsProperties.IsMenuInfoNew });
            menus.Add(new MenuItem { Title = Resources.Msg_PushNotification, PageName = "SettingPushNotificationPage" });
            menus.Add(new MenuItem { Title = Resources.Msg_Tutorial, PageName = "SettingTutorialPage" });
            menus.Add(new MenuItem { Title = Resources.Msg_ExplanationAboutApp, PageName = "ExplanationAboutAppPage" });
            menus.Add(new MenuItem { Title = Resources.Msg_Help, PageName = "HelpPage" });
            Menus = menus;
        }

        /// <summary>
        /// The payload is ignored because the flag is read again from settings.
        /// </summary>
        private void OnNotificationReceivedEvent(bool isNew)
        {
            CreateMenus();
        }

        private void OnLoginCompleted(UserInfoModel userInfo)
        {
            CreateMenus();
        }

        /// <summary>
        /// Sent before a new MyMasterDetailPage replaces this one.
        /// </summary>
        private void OnUnsubscribe(bool unsubscribe)
        {
            // Each handler is removed by the same method it was subscribed with.
            _eventAggregator.GetEvent<NotificationReceivedEvent>().Unsubscribe(OnNotificationReceivedEvent);
            _eventAggregator.GetEvent<LoginCompletedEvent>().Unsubscribe(OnLoginCompleted);
            _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Unsubscribe(OnUnsubscribe);
        }
    }
}
