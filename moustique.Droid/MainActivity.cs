/*
 * Android launch activity. OnCreate runs the mapping bootstrapper, Forms and plot setup, then
 * turns push-launch intent extras into SettingsProperties flags before App is built and loaded.
 * The activity registers itself as the push notification callback. The back button, the action bar
 * Home item and incoming notifications are all handed to the BaseViewModel bound to the top page
 * of the CustomNavigatePage stack. That stack is found either as MainPage or as the Detail of a
 * MasterDetailPage.
 */
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using XLabs.Platform.Device;
using XLabs.Forms;
using XLabs.Ioc;
using XLabs.Ioc.SimpleInjectorContainer;
using SimpleInjector;
using XLabs.Platform.Services;
using XLabs.Platform.Services.IO;
using Xamarin.Forms;
using moustique.ViewModels;
using moustique.Helper;
using Plugin.XamarinFormsNokhteh;
using OxyPlot.Xamarin.Forms.Platform.Android;
using Android.Support.V4.App;
using SQLite.Net.Interop;

using Xamarin.Forms.Platform.Android;
using moustique.Pages;


namespace moustique.Droid
{
    /// <summary>
    /// Listing Orientation and ScreenSize makes Android deliver these changes to the running
    /// activity instead of recreating it. Recreating it would rebuild App in OnCreate.
    /// </summary>
    [Activity(Label = "Lifee", Icon = "@drawable/HealthIcon", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, ScreenOrientation = ScreenOrientation.Portrait)]
    
	public class MainActivity : XFormsApplicationDroid, PushNotificationBroadcastReceiver.CallBack
	{
		private const string SENDER_ID = "YOUR_SENDER_ID";

		/// <summary>
		/// Set in OnCreate. Every handler below reads MainPage through it.
		/// </summary>
		private App app;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			var mapper = new Bootstrapper();
			mapper.AutoMapper();
           
            // Forms must be initialised before the plot renderer and before App is constructed.
            Forms.Init(this, bundle);
			PlotViewRenderer.Init();
            var model = Intent;
			if (model.GetBooleanExtra("fromPush", false))
			{
                //Do the stuff here for message from push notification here
                SettingsProperties.IsLaunchedPush = true;
                // The default is true, so a push intent without pushType is handled as a Kensa
                // result push.
                var isKensaPush = model.GetBooleanExtra("pushType", true);
                if (isKensaPush)
                {
                    SettingsProperties.IsSyncKensaResult = true;
                }
                else
                {
                    SettingsProperties.IsMenuInfoNew = true;
                }
            }
            PushNotificationBroadcastReceiver.Register(this, this);
            app = new App();
			LoadApplication(app);
            // Swaps the action bar icon for a transparent drawable, which hides it visually.
            this.ActionBar.SetIcon(new ColorDrawable(this.Resources.GetColor(Android.Resource.Color.Transparent)));
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // Home is the action bar up button. Only this item is offered to the view model; every
            // other item goes to the base handler.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                var mdp = app.MainPage as MasterDetailPage;
                var navigate = mdp?.Detail as CustomNavigatePage;
                if (app != null && navigate != null && navigate.Navigation.NavigationStack.Count > 0)
                {
                    // The last entry of NavigationStack is the page currently shown.
                    var childrenCountAC = navigate.Navigation.NavigationStack.Count - 1;
                    var navigationItemViewModel = navigate.Navigation.NavigationStack[childrenCountAC].BindingContext as BaseViewModel;
                    // A true return means the view model handled the press, so the menu event is
                    // consumed.
                    if (navigationItemViewModel != null && navigationItemViewModel.OnBackButtonPressed())
                    {
                        return true;
                    }
                }
            }
            return base.OnOptionsItemSelected(item);
        }
        public override async void OnBackPressed()
		{
            var mdp = app.MainPage as MasterDetailPage;
            var navigate = new CustomNavigatePage();
            if (mdp == null)
            {
                navigate = app.MainPage as CustomNavigatePage;
            }
            else
            {
                navigate = mdp.Detail as CustomNavigatePage;
            }
            // If a modal page is open, its view model is asked first. This only happens when the
            // navigation stack is non-empty.
            var modal = app.MainPage.Navigation.ModalStack.LastOrDefault();
            if (app != null && navigate != null && navigate.Navigation.NavigationStack.Count > 0)
			{
				var childrenCountAC = navigate.Navigation.NavigationStack.Count - 1;
				var navigationItemViewModel = (modal ?? navigate.Navigation.NavigationStack[childrenCountAC]).BindingContext as BaseViewModel;
				if (navigationItemViewModel != null && navigationItemViewModel.OnBackButtonPressed())
				{
					return;
				}
			}
			// Reached when no view model claimed the press, giving the default back behaviour.
			base.OnBackPressed();
        }
        /// <summary>
        /// Push callback registered in OnCreate. It forwards the notification to the top page's
        /// view model.
        /// </summary>
        public void onNotificationReceived()
		{
            var mdp = app.MainPage as MasterDetailPage;
			var navigate = new CustomNavigatePage();
            if (mdp == null)
            {
                navigate = app.MainPage as CustomNavigatePage;
            }
            else
            {
                navigate = mdp.Detail as CustomNavigatePage;
            }
            if (app != null && navigate != null && navigate.Navigation.NavigationStack.Count > 0)
			{
				var childrenCountAC = navigate.Navigation.NavigationStack.Count - 1;
				var navigationItemViewModel = navigate.Navigation.NavigationStack[childrenCountAC].BindingContext as BaseViewModel;
				// Skipped when the activity was started from a push, because OnCreate set
				// IsLaunchedPush and nothing here clears it.
				if (navigationItemViewModel != null && !SettingsProperties.IsLaunchedPush)
				{
					navigationItemViewModel.OnNotificationReceived();
				}
			}
		}
	}
}
