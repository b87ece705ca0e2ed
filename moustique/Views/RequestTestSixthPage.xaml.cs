/*
 * Code-behind for a page that listens for navigation requests from the master-detail page and
 * passes them to its view model only while the page is on screen, with the page's back button
 * overridden.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using Prism.Mvvm;
using Prism.Events;
using moustique.ViewModels;

namespace moustique.Views
{
	public partial class RequestTestSixthPage : CustomContentPage
	{
		/// <summary>
		/// Set by OnAppearing and cleared by OnDisappearing, so it is true only while the page is
		/// shown.
		/// </summary>
		private bool _isVisit;

		private RequestTestSixthPageViewModel _viewModel { get { return BindingContext as RequestTestSixthPageViewModel; } }

		public RequestTestSixthPage(IEventAggregator eventAggregator)
		{
			InitializeComponent();

			Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

			OverrideBackButton = true;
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
			// Events that arrive while the page is hidden are dropped.
			if (_isVisit) { _viewModel.NavigationEventRecieve(pageName); }
		}
	}
}
