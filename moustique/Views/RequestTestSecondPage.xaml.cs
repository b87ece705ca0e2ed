/*
 * Code-behind for a page that passes navigation events from the master-detail menu to its view
 * model, but only while the page is on screen. OnAppearing and OnDisappearing set and clear
 * _isVisit, which the event handler checks before it delegates.
 */
using System;

using Xamarin.Forms;
using Prism.Events;
using Prism.Mvvm;
using Xamarin.Forms.Xaml;
using moustique.ViewModels;

namespace moustique.Views
{
	public partial class RequestTestSecondPage : CustomContentPage
	{
		//--------------------------------------------
		//コンストラクタ
		//--------------------------------------------
		bool _isVisit;
		public RequestTestSecondPage (IEventAggregator eventAggregator)
		{
			InitializeComponent ();

			NavigationPage.SetBackButtonTitle ((BindableObject)this, moustique.Resources.Msg_Back);
			// Each instance subscribes, so a page that is hidden behind others still receives the
			// event.
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
			OverrideBackButton = true;
		}
		//--------------------------------------------
		//ビューモデル
		//--------------------------------------------
		RequestTestSecondPageViewModel _viewModel {
			get {
				return BindingContext as RequestTestSecondPageViewModel;
			}
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			_isVisit = true;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_isVisit = false;
		}

		private void NavigationEventRecieve(string pageName)
		{
			// The visibility flag lets only the page that is showing act on the event.
			if( _isVisit)
			{
				_viewModel.NavigationEventRecieve(pageName);
			}

		}


		void MovieButtonClicked(object sender, EventArgs e)
		{
			// Opens a fixed video address through the platform's URI handler.
			Device.OpenUri(new Uri("https://www.youtube.com/watch?v=xL_63XUGdjE&feature=youtu.be"));
		}

	}
	}
