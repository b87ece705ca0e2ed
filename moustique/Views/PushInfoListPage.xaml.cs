/*
 * Rebuilds the bound view model's items each time the page appears, then shows the list, and hides
 * the list again when the page disappears.
 */
using Xamarin.Forms;

namespace moustique.Views
{
	public partial class PushInfoListPage : CustomContentPage
	{
		public PushInfoListPage()
		{
			InitializeComponent();

			NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

			OverrideBackButton = true;
		}

		moustique.ViewModels.PushInfoListPageViewModel _viewModel
		{
			get { return BindingContext as moustique.ViewModels.PushInfoListPageViewModel; }
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Runs on every appearance, not only the first.
			_viewModel.CreateItems();

            this.listView.Opacity = 1;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();

            // The list stays invisible until the next appearance has rebuilt its items.
            this.listView.Opacity = 0;
		}
	}
}
