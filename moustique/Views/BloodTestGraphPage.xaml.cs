/*
 * Code-behind for the lifestyle-test graph page. It passes graph and category taps to its view
 * model, and builds the items when the page appears and clears them when it disappears. Side-menu
 * navigation events reach every instance, but only the visible one forwards them.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.ViewModels;

using Prism.Events;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BloodTestGraphPage : CustomContentPage
	{
		/// <summary>
		/// True from OnAppearing until OnDisappearing; NavigationEventRecieve checks it.
		/// </summary>
		bool _isVisit;

		public BloodTestGraphPage(IEventAggregator eventAggregator)
		{
			InitializeComponent ();

			NavigationPage.SetBackButtonTitle (this, moustique.Resources.Msg_Back);
			// Every instance subscribes, so the _isVisit check keeps hidden pages from acting on a
			// side-menu entry.
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
			OverrideBackButton = true;
		}

		/// <summary>
		/// Gives null when the BindingContext is of another type; the handlers below would then
		/// throw a NullReferenceException.
		/// </summary>
		private BloodTestGraphPageViewModel _viewModel {
			get { return BindingContext as BloodTestGraphPageViewModel; }
		}

		private async void OnGraphClicked (object sender, EventArgs e)
		{
			// The cast assumes the event comes from a tap gesture whose parameter is set; any
			// other event type throws an InvalidCastException.
			await _viewModel.GraphItemTapped(((TappedEventArgs)e).Parameter.ToString());
		}

		/// <summary>
		/// カテゴリタブ押下: the tab's CommandParameter names the category.
		/// </summary>
		private void OnCategoryClicked (object sender, EventArgs e)
		{
			// Enum.Parse throws an ArgumentException if the tab's parameter is not the name of a
			// ResultCategorize member.
			_viewModel.CategorizeChanged((MstqTestContents.ResultCategorize)Enum.Parse(typeof(MstqTestContents.ResultCategorize), ((Button)sender).CommandParameter.ToString()));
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
			// Items are cleared on leaving and rebuilt in OnAppearing, so each visit shows fresh
			// data.
			_viewModel.ClearItems ();
		}

		private void NavigationEventRecieve (string pageName)
		{
			if (_isVisit) {
				_viewModel.NavigationEventRecieve (pageName);
			}
		}
	}
}
