/*
 * Code-behind for a results page that finds five icon images by name, fades them out and back in
 * when clicked, and passes navigation events to its view model only while visible. OnAppearing
 * sets the visibility flag and builds the view model's items, and OnDisappearing clears the flag
 * and hides the list.
 */
using System;
using System.Threading.Tasks;
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class InfectionTestResultPage : CustomContentPage
	{
		private Image suger;
		private Image lipid;
		private Image uric;
		private Image renal;
		private Image liver;
		/// <summary>
		/// Set by OnAppearing and cleared by OnDisappearing, so NavigationEventRecieve drops events
		/// that arrive while the page is hidden.
		/// </summary>
		private bool _isVisit;

		public InfectionTestResultPage (IEventAggregator eventAggregator)
		{
			InitializeComponent ();
			suger = this.FindByName<Image>("SugerMetaboIcon");
			lipid = this.FindByName<Image>("LipidMetaboIcon");
			uric = this.FindByName<Image>("UricAcidIcon");
			renal = this.FindByName<Image>("RenalFuncIcon");
			liver = this.FindByName<Image>("LiverFuncIcon");
            
			NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>()
				.Subscribe(NavigationEventRecieve);
			OverrideBackButton = true;
		}

		/// <summary>
		/// This is null when BindingContext is another type, so OnAppearing and
		/// NavigationEventRecieve need this view model to be bound.
		/// </summary>
		moustique.ViewModels.InfectionTestResultPageViewModel _viewModel {
			get {
				return BindingContext as moustique.ViewModels.InfectionTestResultPageViewModel;
			}
		}

		/// <summary>
		/// True fades all five icons to transparent and false back to opaque, each over 500 ms in
		/// parallel; because it is async void, callers cannot await it.
		/// </summary>
		async void FadeIcon (bool isAppear){
			if (isAppear) {
				await Task.WhenAll (
					suger.FadeTo (0.0, 500), 
					lipid.FadeTo (0.0, 500), 
					uric.FadeTo (0.0, 500), 
					renal.FadeTo (0.0, 500), 
					liver.FadeTo (0.0, 500));
			} else {
				await Task.WhenAll (
					suger.FadeTo (1.0, 500), 
					lipid.FadeTo (1.0, 500), 
					uric.FadeTo (1.0, 500), 
					renal.FadeTo (1.0, 500), 
					liver.FadeTo (1.0, 500));
			}
		}

		async void OnHepatitisIconClicked(object sender, EventArgs e){
			FadeIcon (true);
			// Let the 500 ms fade finish, then pause 100 ms before fading back.
			await Task.Delay (500 + 100);
			FadeIcon (false);
		}

		protected override void OnAppearing ()
        {
            base.OnAppearing ();
			_isVisit = true;
			_viewModel.CreateItems();
            listView.Opacity = 1d;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
			_isVisit = false;
            listView.Opacity = 0d;
        }

		private void NavigationEventRecieve(string pageName) {
			if (_isVisit) {
				_viewModel.NavigationEventRecieve (pageName);
			}
		}
	}
}
