/*
 * Defines a tutorial page that hides its navigation bar, sets a localized back-button title, and
 * forwards each appearance event to its view model, which it reads from BindingContext.
 */
#region

using Prism.Mvvm;
using Prism.Unity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

#endregion


namespace moustique.Views
{
    /// <summary>
    ///     TutorialFifthPage.xaml の相互作用ロジック
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialFifthPage : CustomContentPage
    {
        #region Constructors

        /// <summary>
        ///     TutorialFifthPageのコンストラクタです。
        /// </summary>
        public TutorialFifthPage()
        {
            // Builds the controls declared in the page's XAML before any navigation settings are
            // applied.
            InitializeComponent();

            // ナビゲーションバーを非表示
            NavigationPage.SetHasNavigationBar(this, false);

            // パンくずリストに表示される[戻る]ボタンのメッセージを[Back]に設定
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

        }
        #endregion

        #region Properties

        /// <summary>
        ///     ViewModelを取得します。
        /// </summary>
        /// <value>
        ///     ViewModelです。
        /// </value>
        private moustique.ViewModels.TutorialFifthPageViewModel _viewModel
        {
            // The `as` cast yields null when BindingContext is not a TutorialFifthPageViewModel.
            get { return BindingContext as moustique.ViewModels.TutorialFifthPageViewModel; }
        }

        #endregion

        #region  Event Handlers

        /// <summary>
        ///     表示時に呼び出されます。
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Requires BindingContext to hold the view model by the time the page appears.
            _viewModel.OnAppearing();
        }

        #endregion

    }

}
