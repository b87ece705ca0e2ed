/*
 * Tutorial screen that hides the navigation bar, gives pages pushed after it a localized
 * back-button title, and passes each appearance on to its bound view model.
 */
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class TutorialThirdPage : CustomContentPage
    {
        public TutorialThirdPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
        }

        moustique.ViewModels.TutorialThirdPageViewModel _viewModel
        {
            // Yields null when BindingContext is unset or of another type, so OnAppearing needs
            // the view model bound first.
            get { return BindingContext as moustique.ViewModels.TutorialThirdPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
    }
}
