/*
 * Code-behind that subscribes to NavigationFromMasterDetailPageEvent when constructed and forwards
 * each page name to the bound view model. It forwards only while the page is on screen, tracked by
 * _isVisit, which OnAppearing sets and OnDisappearing clears. It also turns on OverrideBackButton
 * so back presses reach the view model's handler.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Events;
using Prism.Mvvm;

namespace moustique.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingTutorialPage : CustomContentPage
	{
		private bool _isVisit;

		public SettingTutorialPage(IEventAggregator eventAggregator)
		{
			InitializeComponent();
			NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
			eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
			OverrideBackButton = true;
		}

		/// <summary>
		/// ViewModel プロパティ
		/// </summary>
		private moustique.ViewModels.SettingTutorialPageViewModel _viewModel => BindingContext as moustique.ViewModels.SettingTutorialPageViewModel;

		/// <summary>
		/// 画面遷移前イベント（オーバーライド）
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();
			_isVisit = true;
			_viewModel.OnAppearing();
		}

		/// <summary>
		/// 画面遷移後イベント（オーバーライド）
		/// </summary>
		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_isVisit = false;
		}

		/// <summary>
		/// プッシュ通知（NavigatePage以外）受信時
		/// </summary>
		/// <param name="pageName">プッシュ通知対象の画面名</param>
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
