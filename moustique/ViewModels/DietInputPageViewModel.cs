/*
 * View model for a diet input screen. It collects height, weight and a date, validates them, and
 * saves a test-contents record through the local contents service. Edit mode begins when a
 * DataEdiEvent delivers existing contents: the fields are filled and that object is kept, so the
 * register command updates it instead of creating a new one. The standard weight and BMI setters
 * write into a two-item result list that seeds new records. A _locker flag, cleared in
 * OnAppearing, blocks repeated register taps and banner navigations while one is running.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Prism.Navigation;
using Prism.Commands;
using Prism.Services;
using Prism.Events;

namespace moustique.ViewModels
{
    //*****************************************
    //
    // 食事タブ　入力画面用ビューモデル.
    //
    //*****************************************
    public class DietInputPageViewModel : BaseViewModel
    {
        private readonly INavigationService _navigationService;
        private readonly ILocalContents _localContents;
        private readonly IPageDialogService _pageDialogService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Handles the page changes requested from notification banners in NavigationEventRecieve.
        /// </summary>
        private ViewModelController _controller;

        /// <summary>
        /// Null until an edit event supplies contents or a first save creates them. The register
        /// command uses this to choose between creating and editing.
        /// </summary>
        MstqTestContents _contents;

        // 検査結果
        List<KensaResultModel> _kensaResults = new List<KensaResultModel>()
        {
            new KensaResultModel() { ResultId = 16, ItemCode = Resources.Msg_StdWeight, ResultValue = 0 },
            new KensaResultModel() { ResultId = 17, ItemCode = Resources.Msg_BMI, ResultValue = 0 }
        };

        // 入力日.
        DateTime _datetime = DateTime.Now;
        public DateTime InputDate
        {
            get { return _datetime; }
            set { SetProperty(ref _datetime, value); }
        }

        // 身長.
        string _height = string.Empty;
        public string Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value); }
        }

        // 体重
        string _weight = string.Empty;
        public string Weight
        {
            get { return _weight; }
            set { SetProperty(ref _weight, value); }
        }

        // 標準体重.
        double _standardWeight;
        public double StandardWeight
        {
            get { return this._standardWeight; }
            set
            {
                SetProperty(ref this._standardWeight, value);
                // Index 0 is the standard weight entry, so the order of the _kensaResults
                // initializer must stay standard weight first.
                this._kensaResults[0].ResultValue = this._standardWeight;
            }
        }

        // BMI.
        double _bmi;
        public double BMI
        {
            get { return this._bmi; }
            set
            {
                SetProperty(ref this._bmi, value);
                // Index 1 is the BMI entry of _kensaResults, following the initializer order.
                this._kensaResults[1].ResultValue = this._bmi;
            }
        }

        // キット番号.
        string QRCode = string.Empty;

        // 登録ボタンのコマンドインスタンス
        public DelegateCommand RegistButtonClickedCommand { get; set; }

        public DietInputPageViewModel(INavigationService navigationService, 
                                      IMstqContents mstqContents,
                                      ILocalContents localContents,
                                      IPageDialogService pageDialogService,
                                      IEventAggregator eventAggregator)
        {
            this._navigationService = navigationService;
            this._localContents = localContents;
            this._pageDialogService = pageDialogService;
            this._eventAggregator = eventAggregator;

            // コマンドインスタンスの生成
            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);

            // Subscribing here lets an edit event fill the fields and switch the register command
            // into edit mode.
            this._eventAggregator.GetEvent<DataEdiEvent>().Subscribe(OnDataEditEventReceived);

            _controller = new ViewModelController(eventAggregator, 
                                                  navigationService, 
                                                  mstqContents, 
                                                  localContents,
                                                  pageDialogService);

            //入力画面
            Title = Resources.Msg_Input;
        }

        // 登録ボタンが押下された.
        async void RegistButtonClicked()
        {
            // Ignores taps while a previous registration or banner navigation still holds the
            // lock.
            if (this._locker)
            {
                return;
            }
            this._locker = true;

            double height = 0.0f;
            double weight = 0.0f;
            // TryParse leaves 0 when parsing fails. Text like "abc" passes the empty check below
            // but is then rejected by the range check as 0.
            double.TryParse(this.Height, out height);
            double.TryParse(this.Weight, out weight);

            // 身長、体重が入力されていない/
            if (string.IsNullOrEmpty(this.Height) || string.IsNullOrEmpty(this.Weight))
            {
                this._locker = false;
                await this._pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrNeverInput, Resources.Msg_OK);
                return;
            }
            else if (weight <= 0.0f || height <= 0.0f || weight >= 1000.0f || height >= 1000.0f)
            {
                // The lock is released before the alert so the user can correct the input and tap
                // again. Values must lie strictly between 0 and 1000: 999.9 is accepted, while
                // 1000 and 0 are rejected.
                this._locker = false;
                await this._pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_EnteringInvalidValue, Resources.Msg_OK);
                return;
            }

            if (this._contents == null)
            {
                //新規作成.
                this._contents = new MstqTestContents();
                // New records are built from _kensaResults, which carries the latest standard
                // weight and BMI values.
                this._contents.CreateLocal(Resources.Msg_DietRecord, this._kensaResults, 0);
            }
            else
            {
                //編集.
                this._contents._Kensa.IsUnread     = true;
            }

            // Runs on both the new and edit paths, so an edited record also takes the current
            // height, weight and date.
            this._contents.SetHeight(height);
            this._contents.SetWeight(weight);
            this._contents.SetKensaDate(this.InputDate);
            // Only edited records loaded through OnDataEditEventReceived can have a kit number.
            // New records skip this.
            if (!string.IsNullOrEmpty(this.QRCode))
            {
                this._contents.SetQrCode(this.QRCode);
            }

            try
            {
                // If the save throws, an error alert is shown and the method returns without
                // publishing the completion event or leaving the page.
                await this._localContents.SaveTestContents(this._contents);
            }
            catch (Exception e)
            {
                await this._pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_ErrSaveInputData, Resources.Msg_OK);
                return;
            }

            // 登録完了を通知.
            this._eventAggregator.GetEvent<TestResultInputComplete>().Publish(string.Empty);

            // 検査結果と同様の展開.
            await this._navigationService.GoBackAsync(null, null, true);
        }

        // ModelDataの編集要求.
        void OnDataEditEventReceived(MstqTestContents contents)
        {
            if (contents != null)
            {
                // Fields are shown as text because the entries bind to strings. The parse in
                // RegistButtonClicked turns them back into numbers.
                this.Height              = contents._Kensa.Height.ToString();
                this.Weight              = contents._Kensa.Weight.ToString();
                this._contents     = contents;
                // The stored inspection date is converted to local time before it is shown and
                // later saved again through SetKensaDate.
                this.InputDate     = TimeZoneInfo.ConvertTime(contents.GetKensaDate(), TimeZoneInfo.Local);
                // Keeps the kit id so the save in RegistButtonClicked writes it back onto the
                // record.
                this.QRCode        = contents.GetKensaKitId();
            }
        }

        /// <summary>
        /// ページのアニメーションが終了した.
        /// </summary> 
        public void OnAppearing()
        {
            //メッセージ表示待ちのロックを解除.
            this._locker = false;
        }

        /// <summary>
        /// メッセージバーナーが押されて画面遷移する
        /// </summary>
        /// <param name="pageName">遷移先の画面名</param>
        public async void NavigationEventRecieve(string pageName)
        {
            // Another banner navigation or a registration is already in progress.
            if (this._locker)
            {
                //メッセージバーナー表示処理中なので何もしない.
                return;
            }
            this._locker = true;

            // Only the TopPage destination shows the busy state and releases the lock afterwards.
            // Other destinations keep the lock set until OnAppearing clears it.
            if ("TopPage".Equals(pageName))
            {
                this.IsBusy = true;
            }

            //通知タイトルから、各画面へ遷移する.
            await this._controller.NavigationEventRecieved(pageName);

            if ("TopPage".Equals(pageName))
            {
                this.IsBusy = false;
                this._locker = false;
            }
        }

        /// <summary>
        /// ハードウエアの戻るボタンが押下
        /// </summary>
        /// <returns></returns>
        public override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press while IsBusy is set during a TopPage
            // navigation.
            if (this.IsBusy)
            {
                //通信中戻るボタンを無効化.
                return true;
            }

            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// プッシュ通知を受信した.
        /// </summary>
        public override async void OnNotificationReceived()
        {
            // If the user accepts the alert, the master-detail unsubscribe event is published
            // first. The absolute URI then replaces the navigation stack with the top page.
            PushNotificationDisplayAlert pushNotification = new PushNotificationDisplayAlert(this._pageDialogService);

            //通知の表示.
            if (await pushNotification.ShowDisplayAlertInfo())
            {
                //検診のデータを取ってトップに戻るバグの対応の為マスターディテールを非表示にする.
                this._eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);

                // 通知領域を選択
                await this._navigationService.NavigateAsync($"/{"MyMasterDetailPage"}/{"CustomNavigatePage"}/{"TopPage"}");
            }
        }
    }
}
