/*
 * Rebuilds the view model's list items each time the page appears, and passes navigation requests
 * published through the event aggregator on to that view model only while the page is on screen.
 * OnAppearing and OnDisappearing set the visibility flag and the list opacity that the event
 * handler relies on.
 */
using Prism.Events;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedicalCheckDetailHistoryPage : CustomContentPage
    {
        /// <summary>
        /// Set true on appear and false on disappear; the subscription is never removed here, so
        /// this flag is what gates the handler.
        /// </summary>
        private bool _isVisit;  // 表示されているか

        public MedicalCheckDetailHistoryPage(IEventAggregator eventAggregator)
		{
            InitializeComponent ();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            // イベントの購読
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        private moustique.ViewModels.MedicalCheckDetailHistoryPageViewModel _viewModel
        {
            get { return BindingContext as moustique.ViewModels.MedicalCheckDetailHistoryPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;

            // ViewModelの実行
            _viewModel.CreateItems();
            // The list is shown again only after CreateItems has rebuilt the items; OnDisappearing
            // sets its opacity back to 0.
            listView.Opacity = 1;

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
            listView.Opacity = 0;
        }

        /// <summary>
        /// 遷移判定
        /// </summary>
        /// <param name="pageName"></param>
        private void NavigationEventRecieve(string pageName)
        {
            // Events that arrive while the page is hidden are dropped, not queued.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
