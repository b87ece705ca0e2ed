/*
 * Code-behind for a tutorial page that hides its navigation bar, sets the back title shown on
 * pages pushed above it, and forwards each appearance to its view model.
 */
using moustique.ViewModels;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class TutorialFourthPage : CustomContentPage
    {
        #region Constructors
        public TutorialFourthPage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Null unless the BindingContext is a TutorialFourthPageViewModel, which OnAppearing needs
        /// before the page shows.
        /// </summary>
        TutorialFourthPageViewModel _viewModel
        {
            get
            {
                return BindingContext as TutorialFourthPageViewModel;
            }
        }
        #endregion

        #region Events
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _viewModel.OnAppearing();
        }
        #endregion
    }
}
