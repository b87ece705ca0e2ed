/*
 * Menu page for the master-detail layout, bound to a MyMasterDetailPageViewModel: on appearing it
 * refreshes the view model while the menu is presented, and each chosen item is passed to the view
 * model's page change before the selection is cleared.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.ViewModels;

namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyMasterDetailMenuPage : ContentPage
    {
        public MyMasterDetailMenuPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Read from BindingContext on every access, so it follows later changes; the as cast gives
        /// null for any other type.
        /// </summary>
        MyMasterDetailPageViewModel _viewModel
        {
            get { return this.BindingContext as MyMasterDetailPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model refresh runs only while the menu is shown.
            if (_viewModel.IsPresented)
            {
                _viewModel.OnAppearing();
            }
        }

        // メニュー選択時の処理
        void ListViewMenu_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e != null && e.SelectedItem != null)
            {
                _viewModel.PageChangeAsync(e.SelectedItem as Helper.MenuItem);
            }
            var view = sender as ListView;
            if (null != view)
            {
                // Clearing the selection lets the same item be chosen again; this raises
                // ItemSelected once more with a null item, which the check above skips.
                view.SelectedItem = null;
            }
        }
    }
}
