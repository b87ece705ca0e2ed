/*
 * Forwards navigation requests from the master-detail menu to this page's view model, but only
 * while the page is on screen. The constructor subscribes to the event, and the appearing and
 * disappearing overrides toggle a visibility flag that gates each forwarded page name.
 */
using System;
using Xamarin.Forms;
using Prism.Events;
using moustique.ViewModels;

namespace moustique.Views
{
    /// <summary>
    /// 検査結果登録ページ。
    /// </summary>
    public partial class MedicalCheckInputPage : CustomContentPage
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="eventAggregator">EventAggregatorのインスタンス。</param>
        public MedicalCheckInputPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            // Every instance stays subscribed, so the visibility check below keeps a hidden page
            // from reacting.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        /// <summary>
        /// ViewModel。
        /// </summary>
        MedicalCheckInputPageViewModel _viewModel
        {
            // The as cast yields null when BindingContext is another type.
            get { return BindingContext as MedicalCheckInputPageViewModel; }
        }

        /// <summary>
        /// True only between OnAppearing and OnDisappearing.
        /// </summary>
        bool _isVisit = false;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;
            _viewModel.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
            _viewModel.OnAppearing();
        }

        void NavigationEventRecieve(string pageName)
        {
            // Events received while hidden are dropped, not queued.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }
    }
}
