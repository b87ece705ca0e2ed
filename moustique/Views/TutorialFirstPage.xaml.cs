/*
 * Tutorial page without a navigation bar that flips the view model's EULA confirmation on each
 * checkbox click and passes its appearance on to the view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.ViewModels;

namespace moustique.Views
{
	public partial class TutorialFirstPage : CustomContentPage
	{
		public TutorialFirstPage()
		{
			InitializeComponent();
			NavigationPage.SetHasNavigationBar (this, false);
			NavigationPage.SetBackButtonTitle (this, moustique.Resources.Msg_Back);
		}

		/// <summary>
		/// Handlers below need BindingContext to be a TutorialFirstPageViewModel; any other context
		/// makes this null.
		/// </summary>
		TutorialFirstPageViewModel _viewModel => BindingContext as TutorialFirstPageViewModel;

		void OnIsConfirmEulaCheckBoxClicked(object sender, System.EventArgs e)
		{
			_viewModel.IsEulaConfirm = !_viewModel.IsEulaConfirm;
		}

		protected override void OnAppearing ()
		{
			base.OnAppearing ();
			_viewModel.OnAppearing ();
		}
	}
}
