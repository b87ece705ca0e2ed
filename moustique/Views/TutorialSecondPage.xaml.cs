/*
 * Code-behind for a tutorial page that hides the navigation bar, sets a localized back-button
 * title, and passes each appearance on to its view model.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.ViewModels;
using Prism.Mvvm;

namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialSecondPage: CustomContentPage
    {

        public TutorialSecondPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
        }

        /// <summary>
        /// Cast with as, so it is null unless the binding context is a TutorialSecondPageViewModel.
        /// </summary>
        TutorialSecondPageViewModel _viewModel
        {
            get
            {
                return BindingContext as TutorialSecondPageViewModel;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
    }
}
