/*
 * Backs a form for entering health-check measurements: height, weight, sex, date and fourteen
 * blood-test values, all typed as text. Each blood-test setter parses its text and writes the
 * number into a fixed slot of _kensaResults, so that list tracks the form. The register command
 * checks that every slot is above zero. It then posts the results through a fresh
 * ViewModelController, by kit id when QRCode is set or else with date, sex, height and weight, and
 * navigates to the result page. A DataEdiEvent fills the form from saved contents and sets QRCode,
 * which switches registration to the kit-id branch.
 */
using Xamarin.Forms;
using System;
using System.Collections.Generic;
using Prism.Navigation;
using Prism.Commands;
using Prism;
using Prism.Mvvm;
using Prism.Services;
using System.Reflection;
using Prism.Events;

namespace moustique.ViewModels
{
    public class MedicalCheckInputPageViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Raw text as typed, null until first set; parsing happens only in the setters and at
        /// registration, so these may hold any text.
        /// </summary>
        private string _height;
        private string _weight;
        /// <summary>
        /// Sex as an int, filled from _Kensa.Sex and passed unchanged to Post; the view offers
        /// SexTypes, which lists Msg_Man before Msg_Woman.
        /// </summary>
        private int _sexSelectedItem;
        private string _tp;
        private string _alb;
        private string _ast;
        private string _alt;
        private string _gtp;
        private string _tg;
        private string _tc;
        private string _hdl;
        private string _ldl;
        private string _ua;
        private string _bun;
        private string _cre;
        private string _glu;
        private string _a1c;
        private readonly INavigationService _navigationService;
        private readonly ILocalContents _localContents;
        private readonly IPageDialogService _pageDialogService;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Used for menu navigation in NavigationEventRecieve; registration builds its own
        /// controller instead.
        /// </summary>
        private ViewModelController _controller;
        /// <summary>
        /// One entry per blood-test item, with ResultId equal to the list index. Each property
        /// setter writes to a hard-coded index, so reordering or inserting entries would send
        /// values to the wrong item. The "%(NGSP)" unit is also matched in RegistButtonClicked to
        /// choose the error text.
        /// </summary>
        private List<KensaResultModel> _kensaResults = new List<KensaResultModel>()
        {
            new KensaResultModel(){ResultId = 0,ItemCode = Resources.Msg_TotalProtein, Unit = "g/dL"},
            new KensaResultModel(){ResultId = 1,ItemCode = Resources.Msg_Albumin, Unit = "g/dL"},
            new KensaResultModel(){ResultId = 2,ItemCode = Resources.Msg_GOTAST, Unit = "U/L"},
            new KensaResultModel(){ResultId = 3,ItemCode = Resources.Msg_GPTALT, Unit = "U/L"},
            new KensaResultModel(){ResultId = 4,ItemCode = Resources.Msg_GammaGTP, Unit = "U/L"},
            new KensaResultModel(){ResultId = 5,ItemCode = Resources.Msg_Triglyceride, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 6,ItemCode = Resources.Msg_TotalCholesterol, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 7,ItemCode = Resources.Msg_HDLCholesterol, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 8,ItemCode = Resources.Msg_LDLCholesterol, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 9,ItemCode = Resources.Msg_UricAcid, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 10,ItemCode = Resources.Msg_BloodUreaNitrogen, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 11,ItemCode = Resources.Msg_Creatinine, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 12,ItemCode = Resources.Msg_Glucose, Unit = "mg/dL"},
            new KensaResultModel(){ResultId = 13,ItemCode = Resources.Msg_HbA1c, Unit = "%(NGSP)"}
        };

        /// <summary>
        /// Defaults to the moment the view model is created; the edit event overwrites it with the
        /// saved date.
        /// </summary>
        private DateTime _datetime = DateTime.Now;
        private List<string> _sexTypes = new List<string>(){Resources.Msg_Man
            , Resources.Msg_Woman};

        /// <summary>
        /// Kit id. Empty means a new manual entry; a non-empty value, set only by
        /// OnDataEditEventReceived, makes registration post by kit id instead of sending date, sex,
        /// height and weight.
        /// </summary>
        private string QRCode = string.Empty;

        #endregion
        #region Constructors
        /// <summary>
        /// Wires the register command and subscribes to DataEdiEvent here, so an edit payload
        /// published after construction fills this form.
        /// </summary>
        public MedicalCheckInputPageViewModel(INavigationService navigationService,
            IMstqContents mstqContents,
            ILocalContents localContents,
            IPageDialogService pageDialogService,
            IEventAggregator eventAggregator)
        {
            _navigationService = navigationService;
            _localContents = localContents;
            _pageDialogService = pageDialogService;
            _eventAggregator = eventAggregator;
            RegistButtonClickedCommand = new DelegateCommand(RegistButtonClicked);
            _eventAggregator.GetEvent<DataEdiEvent>()
                .Subscribe(OnDataEditEventReceived);
            // Full-service controller kept for menu navigation.
            _controller = new ViewModelController(
                eventAggregator,
                navigationService,
                mstqContents,
                localContents,
                pageDialogService
            );
            Title = Resources.Msg_Input;
        }
        #endregion
        #region Properties

        public DateTime InputDate
        {
            get
            {
                return _datetime;
            }
            set
            {
                SetProperty(ref _datetime, value);
            }
        }
        /// <summary>
        /// Parsed only at registration, and only in the branch without a kit id.
        /// </summary>
        public string Height
        {
            get
            {
                return _height;
            }
            set
            {
                SetProperty(ref _height, value);
            }
        }
        public string Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                SetProperty(ref _weight, value);
            }
        }
        public List<string> SexTypes
        {
            get
            {
                return _sexTypes;
            }
            set
            {
                SetProperty(ref _sexTypes, value);
            }
        }
        public int SexSelectedItem
        {
            get
            {
                return _sexSelectedItem;
            }
            set
            {
                SetProperty(ref _sexSelectedItem, value);
            }
        }

        public string TotalProtein
        {
            get
            {
                return _tp;
            }
            set
            {
                SetProperty(ref _tp, value);
                double dTemp = 0;
                // Example: "6.8" stores 6.8 in slot 0. Empty or non-numeric text leaves TryParse's
                // 0, which registration later rejects as not above zero.
                double.TryParse(_tp, out dTemp);
                _kensaResults[0].ResultValue = dTemp;
            }
        }

        public string Albumin
        {
            get
            {
                return _alb;
            }
            set
            {
                SetProperty(ref _alb, value);
                double dTemp = 0;
                double.TryParse(_alb, out dTemp);
                // Same parse-and-store pattern, into slot 1; every blood-test setter below differs
                // only in its field and slot.
                _kensaResults[1].ResultValue = dTemp;
            }
        }

        public string GotAst
        {
            get
            {
                return _ast;
            }
            set
            {
                SetProperty(ref _ast, value);
                double dTemp = 0;
                double.TryParse(_ast, out dTemp);
                _kensaResults[2].ResultValue = dTemp;
            }
        }

        public string GptAlt
        {
            get
            {
                return _alt;
            }
            set
            {
                SetProperty(ref _alt, value);
                double dTemp = 0;
                double.TryParse(_alt, out dTemp);
                _kensaResults[3].ResultValue = dTemp;
            }
        }

        public string GammaGTP
        {
            get
            {
                return _gtp;
            }
            set
            {
                SetProperty(ref _gtp, value);
                double dTemp = 0;
                double.TryParse(_gtp, out dTemp);
                _kensaResults[4].ResultValue = dTemp;
            }
        }

        public string Triglyceride
        {
            get
            {
                return _tg;
            }
            set
            {
                SetProperty(ref _tg, value);
                double dTemp = 0;
                double.TryParse(_tg, out dTemp);
                _kensaResults[5].ResultValue = dTemp;
            }
        }

        public string TotalCholesterol
        {
            get
            {
                return _tc;
            }
            set
            {
                SetProperty(ref _tc, value);
                double dTemp = 0;
                double.TryParse(_tc, out dTemp);
                _kensaResults[6].ResultValue = dTemp;
            }
        }

        public string HdlCholesterol
        {
            get
            {
                return _hdl;
            }
            set
            {
                SetProperty(ref _hdl, value);
                double dTemp = 0;
                double.TryParse(_hdl, out dTemp);
                _kensaResults[7].ResultValue = dTemp;
            }
        }

        public string LdlCholesterol
        {
            get
            {
                return _ldl;
            }
            set
            {
                SetProperty(ref _ldl, value);
                double dTemp = 0;
                double.TryParse(_ldl, out dTemp);
                _kensaResults[8].ResultValue = dTemp;
            }
        }

        public string UricAcid
        {
            get
            {
                return _ua;
            }
            set
            {
                SetProperty(ref _ua, value);
                double dTemp = 0;
                double.TryParse(_ua, out dTemp);
                _kensaResults[9].ResultValue = dTemp;
            }
        }

        public string BloodUreaNitrogen
        {
            get
            {
                return _bun;
            }
            set
            {
                SetProperty(ref _bun, value);
                double dTemp = 0;
                double.TryParse(_bun, out dTemp);
                _kensaResults[10].ResultValue = dTemp;
            }
        }

        public string Creatinine
        {
            get
            {
                return _cre;
            }
            set
            {
                SetProperty(ref _cre, value);
                double dTemp = 0;
                double.TryParse(_cre, out dTemp);
                _kensaResults[11].ResultValue = dTemp;
            }
        }

        public string Glucose
        {
            get
            {
                return _glu;
            }
            set
            {
                SetProperty(ref _glu, value);
                double dTemp = 0;
                double.TryParse(_glu, out dTemp);
                _kensaResults[12].ResultValue = dTemp;
            }
        }

        public string HemoglobinA1C
        {
            get
            {
                return _a1c;
            }
            set
            {
                SetProperty(ref _a1c, value);
                double dTemp = 0;
                double.TryParse(_a1c,out dTemp);
                // Slot 13 is the only entry with the "%(NGSP)" unit.
                _kensaResults[13].ResultValue = dTemp;
            }
        }
        #endregion
        #region DelegateCommands
        public DelegateCommand RegistButtonClickedCommand { get; set; }
        #endregion
        #region ClickEventMethods
        /// <summary>
        /// Runs as the register command; being async void, it returns to the caller at the first
        /// await.
        /// </summary>
        private async void RegistButtonClicked()
        {
            // Lower bound for every result: a value must be strictly greater than 0. The same 0
            // fills the {1} placeholder of the error text.
            double dTemp = 0;

            // Stops at the first failing item, so only one alert shows and nothing is posted.
            foreach (KensaResultModel kensaResult in _kensaResults)
            {
                if (string.IsNullOrEmpty(kensaResult.ResultValue.ToString()))
                {
                    string errorFormat = string.Empty;

                    // HbA1c, recognised by its unit, gets a different message format.
                    if(kensaResult.Unit == "%(NGSP)")
                    {
                        errorFormat = Resources.Msg_InputErrorFormat_Large_Small;
                    }
                    else
                    {
                        errorFormat = Resources.Msg_InputErrorFormat_LargerThan_Small;
                    }
                    string err = string.Format(errorFormat, kensaResult.ItemCode, dTemp);
                    // The alert is awaited before returning, so the form keeps its values for
                    // correction.
                    await _pageDialogService.DisplayAlertAsync(
                        Resources.Msg_Error,
                        err,
                        Resources.Msg_Ok);
                    return;
                }
                else if(kensaResult.ResultValue <= dTemp)
                {
                    // Reached for a value of 0 or less. Because an unparsable entry was stored as
                    // 0, a blank field also lands here; for example, a blank Glucose field reports
                    // the Glucose name with 0.
                    string err = string.Format(Resources.Msg_InputErrorFormat_LargerThan_Small, kensaResult.ItemCode, dTemp);
                    await _pageDialogService.DisplayAlertAsync(
                        Resources.Msg_Error,
                        err,
                        Resources.Msg_Ok);
                    return;
                }
            }

            // A controller created for this press, given this view model and null for its content
            // and local services; its CheckResultContents receives the post and it drives the
            // navigation that follows.
            var controller = new ViewModelController(
                _eventAggregator,
                _navigationService,
                null,
                null,
                _pageDialogService,
                this);


            // With a kit id only the results are sent. Without one, date, sex, height and weight
            // are sent too; height and weight are parsed here, and text that is empty or not a
            // number shows an alert and posts nothing.
            if (!string.IsNullOrEmpty(QRCode))
            {
                // Kit-id branch: only the stored reference string, the kit id and the fourteen
                // results are sent.
                controller.CheckResultContents.Post(
                    _localContents.RefStrCheck(),
                    QRCode,
                    _kensaResults
                    );

            }
            else
            {
                double height, weight;
                if (!double.TryParse(Height, out height) || !double.TryParse(Weight, out weight))
                {
                    // Height and weight are checked only in this branch; in the kit-id branch they
                    // may hold any text.
                    await _pageDialogService.DisplayAlertAsync(
                        Resources.Msg_Error,
                        Resources.Dlg_Msg_EnteringInvalidValue,
                        Resources.Msg_Ok);
                    return;
                }
                // The parsed height and weight go with the date and sex index; the form's Height
                // and Weight strings themselves are not changed.
                controller.CheckResultContents.Post(
                    _localContents.RefStrCheck(),
                    _kensaResults,
                    InputDate,
                    SexSelectedItem,
                    height,
                    weight
                    );

            }

            // Runs after either post, passing QRCode on, which is empty for a manual entry.
            await controller.NavigationEventRecieved(PageName.ResultPage, true, true, false,QRCode);

        }
        /// <summary>
        /// Fills the form by assigning the public properties, so each setter also refreshes its
        /// _kensaResults slot; a null payload changes nothing.
        /// </summary>
        private void OnDataEditEventReceived(MstqTestContents contents)
        {
            if (contents != null)
            {
                Height = contents._Kensa.Height.ToString();
                Weight = contents._Kensa.Weight.ToString();
                // The saved date is converted to the device's local time zone before display.
                InputDate = TimeZoneInfo.ConvertTime(
                      contents.GetKensaDate(),
                      TimeZoneInfo.Local);
                // Setting the kit id here makes a later registration take the kit-id branch.
                QRCode = contents.GetKensaKitId();
                SexSelectedItem = contents._Kensa.Sex;
                // Each exported entry is matched to a field by its display name; a name matching
                // no resource string is ignored and leaves that field as it was.
                var kensaResults = contents._checkResultContents.ExportModel();
                foreach (KensaResultModel kensa in kensaResults)
                {
                    // Looked up once per entry and passed to GetRoundUpValue. Its rounded result
                    // is formatted with the item's own format string before it reaches the setter.
                    var itemCode = CommonDef.ItemNameToCode(kensa.ItemCode, null);
                    
                    if (kensa.ItemCode.Equals(Resources.Msg_TotalProtein))
                    {
                        TotalProtein
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_Albumin))
                    {
                        Albumin
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_GOTAST))
                    {
                        GotAst
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_GPTALT))
                    {
                        GptAlt
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_GammaGTP))
                    {
                        GammaGTP
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_Triglyceride))
                    {
                        Triglyceride
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_TotalCholesterol))
                    {
                        TotalCholesterol
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_HDLCholesterol))
                    {
                        HdlCholesterol
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_LDLCholesterol))
                    {
                        LdlCholesterol
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_BloodUreaNitrogen))
                    {
                        BloodUreaNitrogen
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_Creatinine))
                    {
                        Creatinine
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_UricAcid))
                    {
                        UricAcid
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_Glucose))
                    {
                        Glucose
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                    if (kensa.ItemCode.Equals(Resources.Msg_HbA1c))
                    {
                        // The setter parses this same formatted text back into its slot, so the
                        // value later posted is the rounded one, not the raw ResultValue.
                        HemoglobinA1C
                            = CommonDef.GetRoundUpValue(
                                itemCode,
                                kensa.ResultValue).ToString(
                                    CommonDef.ItemNameToValueFormat(kensa.ItemCode));
                    }
                }

            }
        }

        #endregion
        //見逃したメッセージプッシュの通知メッセージを受け取りと編集モード
        #region OnAppearing NavigationEventRecieve OnBackButtonPressed OnNotificationReceived
        /// <summary>
        /// 見逃したメッセージプッシュの通知メッセージを受け取りと編集モード
        /// </summary>
        public void OnAppearing()
        {
            // Clears the navigation lock each time the page appears, re-enabling
            // NavigationEventRecieve.
            _locker = false;
        }
        /// <summary>
        /// Takes the lock before navigating, and only the TopPage path releases it afterwards.
        /// After any other page the lock stays set until OnAppearing runs again, and repeated
        /// requests meanwhile are ignored.
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            //ページの白表示回避
            if (pageName == "TopPage")
            {
                // Marks the page busy while going to TopPage; OnBackButtonPressed consumes back
                // presses during that time.
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName, false, false, true);
            if (pageName == "TopPage")
            {
                IsBusy = false;
                // The lock is released only after TopPage navigation finishes.
                _locker = false;
            }
        }
        /// <summary>
        /// Returning true reports the back press as handled, so nothing happens while busy;
        /// otherwise the base handling decides.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (IsBusy)
            {
                return true;
            }
            return base.OnBackButtonPressed();
        }
        /// <summary>
        /// 起動時の画面ジャンプ
        /// </summary>
        public async override void OnNotificationReceived()
        {
            // Asks the user through a push-notification dialog whether to jump; declining leaves
            // the current page in place.
            PushNotificationDisplayAlert _pushDisplayAlert
                = new PushNotificationDisplayAlert(
                    _pageDialogService);
            var result = await _pushDisplayAlert.ShowDisplayAlertInfo();

            if (result)
            {
                // Publishes true on MasterDetailUnsubscribeEvent before the navigation stack is
                // replaced.
                _eventAggregator
                    .GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);

                // Builds "/MyMasterDetailPage/CustomNavigatePage/TopPage"; the leading slash makes
                // Prism navigate absolutely, resetting the stack to these three pages.
                var navigationUri =
                    string.Format(
                        "/{0}/{1}/{2}",
                        "MyMasterDetailPage",
                        "CustomNavigatePage",
                        "TopPage");
                await _navigationService.NavigateAsync(navigationUri);
            }
        }
        #endregion
    }
}
