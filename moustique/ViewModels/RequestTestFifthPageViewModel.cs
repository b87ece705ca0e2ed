/*
 * Backs the form screen of a test request. On construction it fills name, birthday, sex, address,
 * height and weight from the stored user profile, and it subscribes to QRCodeEvent so that a
 * scanned code lands in Code. The Confirm command reads the profile again; only when both a
 * profile and a code exist does it create an MstqTestContents record from the code and set sex,
 * height and weight on it. NavigationEventRecieve handles menu requests by page name, and the top
 * page is guarded by a logout dialog that clears the cloud database.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace moustique.ViewModels
{
    public class RequestTestFifthPageViewModel : BaseViewModel
    {
        private string _code = string.Empty;
        private string _fullName = string.Empty;
        /// <summary>
        /// This default is shown only when no stored profile exists; otherwise the constructor
        /// replaces it with the profile's birthday.
        /// </summary>
        private DateTime _birthday = DateTime.UtcNow.AddHours(9);   //UTCから日本時間に変換
        /// <summary>
        /// The list order defines the index held in SexSelectedItem: 0 is Msg_Woman and 1 is
        /// Msg_Man. A profile with Sex 1 therefore preselects Msg_Man, and the same index is passed
        /// unchanged to SetSex.
        /// </summary>
        private List<string> _sexTypes = new List<string>() { Resources.Msg_Woman, Resources.Msg_Man };
        private int _sexSelectedItem;
        private string _address = string.Empty;
        private double _height;
        private double _weight;

        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IEventAggregator _eventAggregator;

        //コード
        public string Code
        {
            get { return _code; }
            set { SetProperty(ref _code, value); }
        }

        //名前
        public string FullName
        {
            get { return _fullName; }
            set { SetProperty(ref _fullName, value); }
        }

        //生年月日
        public DateTime Birthday
        {
            get { return _birthday; }
            set { SetProperty(ref _birthday, value); }
        }

        //性別
        public List<string> SexTypes
        {
            get { return _sexTypes; }
            set { SetProperty(ref _sexTypes, value); }
        }
        //選択されている項目index
        public int SexSelectedItem
        {
            get { return _sexSelectedItem; }
            set { SetProperty(ref _sexSelectedItem, value); }
        }

        //住所
        public string Address
        {
            get { return _address; }
            set { SetProperty(ref _address, value); }
        }

        //身長
        public double Height
        {
            get { return _height; }
            set { SetProperty(ref _height, value); }
        }

        //体重
        public double Weight
        {
            get { return _weight; }
            set { SetProperty(ref _weight, value); }
        }

        public DelegateCommand ConfirmButtonClickedCommand { get; set; }

        public RequestTestFifthPageViewModel(INavigationService navigationService, IMstqContents mstqContentsService, IPageDialogService pageDialogService, IEventAggregator eventAggregator)
        {
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _pageDialogService = pageDialogService;
            _eventAggregator = eventAggregator;

            //検査依頼ページの次ページ「確認」ボタン処理
            this.ConfirmButtonClickedCommand = new DelegateCommand(ConfirmButtonClicked);


            //QRコード読み取り結果を受ける
            _eventAggregator.GetEvent<QRCodeEvent>().Subscribe(OnScanCompleted);

            //ローカルのクラウド内の情報
            UserInfoModel User = mstqContentsService.GetUserInfo();
            // Without a stored profile, every field keeps its initial value: empty strings, the
            // current Japan-time date, index 0 and zero height and weight.
            if(User != null)
            {
                // First and last name are joined by a full-width space, in that order.
                FullName = string.Format("{0}　{1}",User.FirstName,User.LastName);
                Birthday = User.Birthday;
                SexSelectedItem = User.Sex;
                // The three parts are concatenated with no separator, so country, city and address
                // run together in one string.
                Address = User.Country + User.City + User.Address;
                Height = User.Height;
                Weight = User.Weight;
            }

            Title = Resources.Msg_RequestTest;
        }

        /// <summary>
        /// 結果表示ページで返されるコードを受ける
        /// </summary>
        /// <param name="codeText">Qrコードの文字列(中央値）が入ってくる！「SQ〇」等</param>
        private void OnScanCompleted(string codeText)
        {
            // A null or empty scan result is ignored, which keeps any code that was received
            // earlier.
            if (!string.IsNullOrEmpty(codeText))
            {
                this.Code = codeText;
            }
        }

        /// <summary>
        /// 検査依頼ページの次ページ「確認」
        /// </summary>
        private void ConfirmButtonClicked()
        {
            //cloud-dbの生成
            MstqTestContents test = new MstqTestContents();
            // The test record is built from the edited form fields on this screen.
            UserInfoModel User = _mstqContentsService.GetUserInfo();
            // The method returns silently when there is no stored profile or no code, and the user
            // gets no message in either case.
            if(User != null)
            {
                if(!string.IsNullOrEmpty(Code))
                {
                    // Create is called before the setters, using the scanned code. Only sex,
                    // height and weight from the form reach the record. FullName, Birthday and
                    // Address are displayed but are not passed on, and the local record is not
                    // kept after the method returns.
                    test.Create(Code);
                    test.SetSex(SexSelectedItem);
                    test.SetHeight(Height);
                    test.SetWeight(Weight);
                }
            }
        }

        //検査依頼ページから遷移ページ処理
        public async void NavigationEventRecieve(string pageName)
        {
            // Page names are matched exactly, and any name not listed here does nothing. Because
            // the method is async void, its caller cannot await it or catch its exceptions.
            if(pageName == "TopPage")
            {
                // The dialog returns true only when the user picks Msg_Yes; picking No leaves both
                // the screen and the data untouched.
                bool answer = await _pageDialogService.DisplayAlert(string.Empty, Resources.Dlg_Msg_Logout, Resources.Msg_Yes, Resources.Msg_No);
                if (answer)
                {
                    // The cloud database is cleared before navigating. The leading slash makes the
                    // navigation absolute, so the navigation stack is rebuilt from the root
                    // instead of pushing onto the current page.
                    SQLiteClient.getInstance().ClearCloudDb();
                    await _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage");
                }
            }
            else if(pageName == "SettingTutorialPage")
            {
                // Relative navigation pushes the named page onto the current stack, so going back
                // returns to this screen.
                await _navigationService.NavigateAsync(pageName);
            }
            else if (pageName == "CreateAccountPage")
            {
                await _navigationService.NavigateAsync(pageName);
            }
            else if (pageName == "ExplanationAboutAppPage")
            {
                await _navigationService.NavigateAsync(pageName);
            }
            else if (pageName == "LoginPage")
            {
            }
        }
    }
}
