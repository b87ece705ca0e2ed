/*
 * Code-behind for a page that has its view model build items when the page appears and clear them
 * when it disappears, passing graph taps and aggregator navigation events on to that view model,
 * the latter only while the page is shown.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.Helper;
using moustique.Converters;
using moustique.ViewModels;

using Prism.Mvvm;
using Prism.Events;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class InfectionTestGraphPage : CustomContentPage
	{
		/// <summary>
		/// True between OnAppearing and OnDisappearing.
		/// </summary>
		bool _isVisit;

		public InfectionTestGraphPage(IEventAggregator eventAggregator) :
			base()
		{
			InitializeComponent ();

			NavigationPage.SetBackButtonTitle (this, moustique.Resources.Msg_Back);
			// Navigation events that arrive while the page is hidden are dropped by the _isVisit
			// check.
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
			OverrideBackButton = true;
		}

		private InfectionTestGraphPageViewModel _viewModel {
			get { return BindingContext as InfectionTestGraphPageViewModel; }
		}


		private async void OnGraphClicked (object sender, EventArgs e)
		{
			// The tap's command parameter is passed on as a string.
			await _viewModel.GraphItemTapped(((TappedEventArgs)e).Parameter.ToString());

		}



		protected override void OnAppearing ()
		{
			base.OnAppearing ();

			_isVisit = true;
			_viewModel.CreateItems ();
		}
		protected override void OnDisappearing ()
		{
			base.OnDisappearing ();

			_isVisit = false;
			_viewModel.ClearItems ();
		}

		private void NavigationEventRecieve (string pageName)
		{
			if (_isVisit) {		// 検査結果表示ページが持ち出されているときのみ、処理する
				_viewModel.NavigationEventRecieve (pageName);
			}
		}

	}


}
