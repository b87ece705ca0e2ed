/*
 * Page that refreshes its view model's data each time it appears, with a localized back-button
 * title and back-button handling left to the base page.
 */
using Prism.Mvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.ViewModels;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PushInfoDetailPage : CustomContentPage
	{
		public PushInfoDetailPage ()
		{
			InitializeComponent ();

			// The title shows on the back button of pages pushed above this one.
			NavigationPage.SetBackButtonTitle (this, moustique.Resources.Msg_Back);
			OverrideBackButton = true;
		}
			

		private PushInfoDetailPageViewModel _viewModel
		{
			get { return BindingContext as PushInfoDetailPageViewModel; }
		}
		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			// BindingContext must already hold a PushInfoDetailPageViewModel here, since the cast
			// yields null otherwise.
			_viewModel.BindData ();
		}

		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();
		}
	}
}
