/*
 * Passes navigation requests published by the master-detail page to this page's view model, but
 * only while the page is on screen. The constructor subscribes to the event and takes over the
 * back button. OnAppearing and OnDisappearing set a flag that the handler checks before it
 * forwards anything.
 */
using Prism.Events;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditAccountConfirmPage : CustomContentPage
    {
        /// <summary>
        /// True only between OnAppearing and OnDisappearing. Each instance subscribes in its
        /// constructor, so this flag keeps hidden instances from acting.
        /// </summary>
        private bool _isVisit = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventAggregator"></param>
        public EditAccountConfirmPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();

            //" < " で戻るボタンのテキストを設定
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);

            //マスターディテイルページからの遷移リクエストを受け取る
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);

            //デフォルトのバックボタン挙動を上書き
            OverrideBackButton = true;
        }

        /// <summary>
        /// ViewModelの取得
        /// </summary>
        private ViewModels.EditAccountConfirmPageViewModel _viewModel => BindingContext as ViewModels.EditAccountConfirmPageViewModel;

        /// <summary>
        /// 画面に表示される際のイベント処理
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            _isVisit = true;
        }

        /// <summary>
        /// 画面から非表示となる際のイベント処理
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            _isVisit = false;
        }

        /// <summary>
        /// 遷移イベントを受け取る
        /// </summary>
        /// <param name="pageName"></param>
        void NavigationEventRecieve(string pageName)
        {
            // Requests that arrive while the page is hidden are dropped, not queued.
            if (_isVisit == false)
            {
                return;
            }

            // The view model is read from BindingContext at call time, so it reflects the current
            // binding.
            _viewModel.NavigationEventRecieve(pageName);
        }
    }
}
