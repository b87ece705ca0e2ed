/*
 * Code-behind for a list page whose items the bound view model rebuilds each time the page
 * appears. A visibility flag, set in OnAppearing and cleared in OnDisappearing, gates navigation
 * notifications from the event aggregator, so they reach the view model only while the page is
 * shown.
 */
using System;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Events;
using moustique.ViewModels;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class InfectionTestHistoryPage : CustomContentPage
    {
		//===============================================================================
		// プロパティ
		//===============================================================================
		private bool _isVisit = false ;
		/// <summary>
		/// Gives null unless BindingContext is an InfectionTestHistoryPageViewModel, so the calls
		/// below require that binding.
		/// </summary>
		private InfectionTestHistoryPageViewModel _viewModel
		{
			get
			{
				return BindingContext as InfectionTestHistoryPageViewModel ;
			}
		}
		
		//===============================================================================
		// 初期化
		//===============================================================================
		/// <summary>
        /// コンストラクタ
        /// </summary>
		public InfectionTestHistoryPage( IEventAggregator eventAggregator )
        {
            InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe( NavigationEventRecieve ) ;

			OverrideBackButton = true ;
        }

        /// <summary>
        /// ページ表示時処理
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
			_isVisit = true ;
			_viewModel.CreateItems() ;
			// The list turns opaque only after CreateItems, staying transparent from the last
			// disappearance until then.
			listView.Opacity = 1 ;
		}
		
		/// <summary>
        /// ページ非表示時処理
        /// </summary>
        protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_isVisit = false ;
			listView.Opacity = 0 ;
		}
		
		/// <summary>
		/// 遷移元ページからの通知
		/// </summary>
		private void NavigationEventRecieve( string pageName )
		{
			// Notifications arriving while the page is hidden are dropped, not queued.
			if( _isVisit )
			{
				_viewModel.NavigationEventRecieve( pageName ) ;
			}
		}
	}
}
