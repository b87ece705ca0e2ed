/*
 * Code-behind for the medical check result page, which shows results in a list. The constructor
 * gives the list a template selector, subscribes to a navigation event and overrides the back
 * button. The appearing and disappearing handlers keep _isVisit up to date, and that flag decides
 * whether navigation events are forwarded. Category taps and navigation events are passed to the
 * view model read from BindingContext.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using OxyPlot;
using Prism.Services;
using Prism.Events;
using System;
using moustique.CustomDataTemplateSelector;


namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalCheckResultPage : CustomContentPage
	{
        public MedicalCheckResultPage (IEventAggregator eventAggregator)
		{
			InitializeComponent ();
			// Template A comes from the XAML resource, so InitializeComponent must run first. F
			// uses this page's own LoadDataTemplate, and every other loader receives this page
			// through parentValues.
			listView.ItemTemplate = new MedicalCheckResultDataTemplateSelector
			{
				MedicalCheckTemplateA = (DataTemplate)Resources["loadDataTemplate"],
				MedicalCheckTemplateB = new DataTemplate(new ResultItemCellTemplate { parentValues = new object[] { this } }.LoadDataTemplate),
				MedicalCheckTemplateC = new DataTemplate(new MedicalCheckTemplateCLoader { parentValues = new object[] { this } }.LoadDataTemplate),
				MedicalCheckTemplateD = new DataTemplate(new MedicalCheckTemplateDLoader { parentValues = new object[] { this } }.LoadDataTemplate),
				MedicalCheckTemplateE = new DataTemplate(new ResultItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate),
				MedicalCheckTemplateF = new DataTemplate(LoadDataTemplate),
				MedicalCheckTemplateG = new DataTemplate(new MedicalCheckTemplateGLoader { parentValues = new object[] { this } }.LoadDataTemplate),
				MedicalCheckTemplateI = new DataTemplate(new MedicalCheckTemplateILoader { parentValues = new object[] { this } }.LoadDataTemplate)
			};

			NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
			// The subscription is made once at construction, so events also arrive while the page
			// is hidden.
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
			OverrideBackButton = true;
		} /* end of public MedicalCheckResultPage */

		bool _isVisit;

		moustique.ViewModels.MedicalCheckResultPageViewModel _viewModel
		{
			// This is null when BindingContext is not this view model, so the handlers below
			// depend on it being set.
			get { return BindingContext as moustique.ViewModels.MedicalCheckResultPageViewModel; }
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			_isVisit = true;
			// Rebuilt on every appearance, so an edited record shows its new values.
			_viewModel.CreateItems();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_isVisit = false;
		}

		/// <summary>
		/// The tapped tab's parameter names its category.
		/// </summary>
		void OnCategoryTapped(object sender, EventArgs e)
		{
			// Enum.Parse throws if the parameter's text names no ResultCategorize member.
			_viewModel.CategorizeChanged((MstqTestContents.ResultCategorize)Enum.Parse(typeof(MstqTestContents.ResultCategorize), ((TappedEventArgs)e).Parameter.ToString()));
		}

		void NavigationEventRecieve(string pageName)
		{
			// Forwarded only while this page is on screen.
			if (_isVisit)
			{
				_viewModel.NavigationEventRecieve(pageName);
			}
		}

    }
}
