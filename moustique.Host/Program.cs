// Does what MainActivity does on the phone (moustique.Droid/MainActivity.cs), on the Device
// stand-in: AutoMapper, Forms.Init, the push-launch flags (--from-push kensa|info as the intent extras
// fromPush/pushType), new App(), and the back key and push receiver as typed commands.
// Reads one command a line from stdin and prints the screen after each, then Phone.EndMarker.
using System;
using System.IO;
using System.Linq;
using moustique;
using moustique.Helper;
using moustique.ViewModels;
using Xamarin.Forms;

namespace moustique.Host
{
    public static class Program
    {
        static App app;

        public static void Main(string[] args)
        {
            var data = Environment.GetEnvironmentVariable("MOUSTIQUE_DATA");
            if (string.IsNullOrEmpty(data))
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "moustique");
            Directory.CreateDirectory(data);

            var mapper = new Bootstrapper();
            mapper.AutoMapper();
            var phone = DeviceStandIn.Forms.Init();
            PlatformServices.Register(data);
            // The phone's push service hands each installation a device token (Android's GCM registration).
            if (string.IsNullOrEmpty(SettingsProperties.DeviceToken))
                SettingsProperties.DeviceToken = Guid.NewGuid().ToString("N");

            var push = Array.IndexOf(args, "--from-push");
            if (push >= 0)
            {
                SettingsProperties.IsLaunchedPush = true;
                // pushType: true for a test-result push (the default), false for a notice.
                var isKensaPush = push + 1 >= args.Length || args[push + 1] != "info";
                if (isKensaPush)
                {
                    SettingsProperties.IsSyncKensaResult = true;
                }
                else
                {
                    SettingsProperties.IsMenuInfoNew = true;
                }
            }
            phone.Commands["back"] = _ => OnBackPressed(phone);
            phone.Commands["push"] = kind =>
            {
                // What the push receiver records before it calls back, as the launch extras do.
                if (kind == "info") SettingsProperties.IsMenuInfoNew = true;
                else SettingsProperties.IsSyncKensaResult = true;
                OnNotificationReceived();
            };
            phone.Load(() => app = new App());

            Console.Write(phone.Screen());
            Console.WriteLine(DeviceStandIn.Phone.EndMarker);
            string line;
            while (phone.ClosedReason == null && (line = Console.ReadLine()) != null)
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                if (line.Trim() == "quit") break;
                Console.Write(phone.Run(line));
                Console.WriteLine(DeviceStandIn.Phone.EndMarker);
            }
        }

        /// <summary>The navigation page on show: the master-detail's Detail, or the main page itself.</summary>
        static CustomNavigatePage ShownNavigatePage()
        {
            var mdp = app.MainPage as MasterDetailPage;
            return mdp == null ? app.MainPage as CustomNavigatePage : mdp.Detail as CustomNavigatePage;
        }

        /// <summary>MainActivity.OnBackPressed: the view model of the page on show (the top modal page, else the
        /// top of the shown stack) first, then Forms' own handling (modal first, then the stack); with nothing to go
        /// back to, Android closes the app.</summary>
        static void OnBackPressed(DeviceStandIn.Phone phone)
        {
            var navigate = ShownNavigatePage();
            var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
            if (app != null && navigate != null && navigate.Navigation.NavigationStack.Count > 0)
            {
                var navigationItemViewModel = (modal ?? navigate.Navigation.NavigationStack.Last()).BindingContext as BaseViewModel;
                if (navigationItemViewModel != null && navigationItemViewModel.OnBackButtonPressed())
                {
                    return;
                }
            }
            var root = modal ?? app.MainPage;
            if (!root.SendBackButtonPressed())
            {
                phone.Close("back from the first page: Android closed the app");
            }
        }

        /// <summary>MainActivity.onNotificationReceived: the top page's view model, unless the app was launched from a push.</summary>
        static void OnNotificationReceived()
        {
            var navigate = ShownNavigatePage();
            if (app != null && navigate != null && navigate.Navigation.NavigationStack.Count > 0)
            {
                var navigationItemViewModel = navigate.Navigation.NavigationStack.Last().BindingContext as BaseViewModel;
                if (navigationItemViewModel != null && !SettingsProperties.IsLaunchedPush)
                {
                    navigationItemViewModel.OnNotificationReceived();
                }
            }
        }
    }
}
