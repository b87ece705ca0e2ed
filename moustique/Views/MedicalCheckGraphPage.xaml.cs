/*
 * Code-behind for the medical-check graph page. It passes graph and category taps to its view
 * model, builds the items when the page appears and clears them when it disappears. It forwards
 * side-menu navigation only while it is the visible page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.ViewModels;

using Prism.Events;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MedicalCheckGraphPage : CustomContentPage
	{
		/// <summary>
		/// Set in OnAppearing and cleared in OnDisappearing; it decides whether side-menu events
		/// are handled.
		/// </summary>
		bool _isVisit;

		public MedicalCheckGraphPage(IEventAggregator eventAggregator)
		{
			InitializeComponent ();

			NavigationPage.SetBackButtonTitle (this, moustique.Resources.Msg_Back);
			// Every instance of this page subscribes, so only the visible one acts, through the
			// _isVisit check.
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
			OverrideBackButton = true;
		}

		/// <summary>
		/// Null if the BindingContext is not this view model, in which case every handler below
		/// throws a NullReferenceException.
		/// </summary>
		private MedicalCheckGraphPageViewModel _viewModel {
			get { return BindingContext as MedicalCheckGraphPageViewModel; }
		}

		/// <summary>
		/// The tapped graph's parameter is its item name.
		/// </summary>
		private async void OnGraphClicked (object sender, EventArgs e)
		{
			await _viewModel.GraphItemTapped(((TappedEventArgs)e).Parameter.ToString());
		}

		/// <summary>
		/// The tapped tab's parameter names its category.
		/// </summary>
		private void OnCategoryTapped (object sender, EventArgs e)
		{
			// Unlike a button tab, the category comes from the tap parameter. Enum.Parse throws an
			// ArgumentException if it is not a ResultCategorize name.
			_viewModel.CategorizeChanged((MstqTestContents.ResultCategorize)Enum.Parse(typeof(MstqTestContents.ResultCategorize), ((TappedEventArgs)e).Parameter.ToString()));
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
			// Clearing on leave and rebuilding in OnAppearing makes each visit reload the items.
			_viewModel.ClearItems ();
		}

		private void NavigationEventRecieve (string pageName)
		{
			// A hidden page ignores the entry, so the visible page's view model is the only one to
			// navigate.
			if (_isVisit) {
				_viewModel.NavigationEventRecieve (pageName);
			}
		}
	}
}
