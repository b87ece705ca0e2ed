/*
 * Forwards navigation events from the master-detail menu to the bound view model, but only while
 * this page is on screen. The constructor subscribes to the event aggregator, and OnAppearing and
 * OnDisappearing toggle a visibility flag that gates the forwarding.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using moustique.ViewModels;

using Prism.Events;
using Prism.Mvvm;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditAccountPage : CustomContentPage
	{
        /// <summary> コンストラクタ </summary>
		public EditAccountPage(IEventAggregator eventAggregator)
		{
			InitializeComponent ();
            // Sets the back-button label, from the localized resource, that pages pushed above
            // this one show.
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            // The subscription stays active while the page is hidden, so the handler relies on the
            // visibility flag to ignore events.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        //===============================================================================
        /// <summary> ViewModel </summary>
        private EditAccountPageViewModel _viewModel { get { return BindingContext as EditAccountPageViewModel; } }

        /// <summary> 訪れ中か </summary>
        private bool _isVisit;

        //===============================================================================
        /// <summary> 画面再表示時処理 </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;
        }

        //===============================================================================
        /// <summary> 画面非表示時処理 </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
        }

        //===============================================================================
        /// <summary> 画面遷移時処理 </summary>
        /// <param name="pageName"></param>
        private void NavigationEventRecieve(string pageName)
        {
            // Events arriving while another page is showing are dropped, so only the visible page
            // acts on menu navigation.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
