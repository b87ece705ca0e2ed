/*
 * Plots a selected medical check's results over time as OxyPlot charts, one PlotModel per test
 * item, grouped into five categories that show one to five charts each. The selected test arrives
 * through ResultPageEvent and is stored in _currentItem. CreateItems waits for it, fills the
 * header and builds the current category's charts on a background thread, and CategorizeChanged
 * does the same when the category changes. For each chart, GetGraphData picks up to five results
 * around the selected test's date. GetPlotModel then reads the _graphDataList and _currentCount
 * that GetGraphData has just written, so the two must run in that order. Finished charts are
 * assigned on the main thread and kept until ClearItems nulls them, while the base class's _locker
 * flag blocks overlapping taps, navigation and rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class MedicalCheckGraphPageViewModel : BaseViewModel
    {
        /// <summary>
        /// One chart per test item, where null means not built yet. SetGraphDataImple builds only
        /// the current category's charts that are still null, so a chart stays cached until
        /// ClearItems resets it.
        /// </summary>
        private PlotModel _graphDataA1C;
        private PlotModel _graphDataALU;
        private PlotModel _graphDataBUN;
        private PlotModel _graphDataCRE;
        private PlotModel _graphDataGTP;
        private PlotModel _graphDataGLU;
        private PlotModel _graphDataGOT;
        private PlotModel _graphDataGPT;
        private PlotModel _graphDataHDL;
        private PlotModel _graphDataLDL;
        private PlotModel _graphDataTCH;
        private PlotModel _graphDataTP;
        private PlotModel _graphDataTRG;
        private PlotModel _graphDataUA;

        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly IPageDialogService _pageDialogService;
        private readonly ILocalContents _localContentsService;
        private string _accountName = string.Empty;
        private MstqTestContents _currentItem;
        private bool _isSugerMetaboEnable = true;
        private bool _isLipidMetaboEnable = true;
        private bool _isUricAcidEnable = true;
        private bool _isRenalFuncEnable = true;
        private bool _isLiverFuncEnable = true;
        /// <summary>
        /// Mirrors _currentItem._currentCategorize for binding. SetGraphDataImple switches on this
        /// value, and None matches no case, so no chart is built while it is None.
        /// </summary>
        private MstqTestContents.ResultCategorize _currentCategory = MstqTestContents.ResultCategorize.None;
        /// <summary>
        /// Handles the edit button and navigation events for this view model, and is built from the
        /// same services.
        /// </summary>
        private ViewModelController _controller;
        private string _currentTestKind = string.Empty;
        private string _testDate = string.Empty;
        /// <summary>
        /// MM/dd labels for the points of the chart built most recently. GetGraphData refills the
        /// list and GetPlotModel takes a copy of it.
        /// </summary>
        private List<string> _graphDateList = new List<string>();
        /// <summary>
        /// Position of the selected test inside the current window of up to five points, or -1 when
        /// its date was not found. GetGraphData writes it and the next GetPlotModel call reads it.
        /// </summary>
        private int _currentCount = -1;

        public MedicalCheckGraphPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, ILocalContents localContentsService, IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _pageDialogService = pageDialogService;
            _localContentsService = localContentsService;
            // Both subscriptions last as long as the view model. The first delivers the test to
            // show, and the second reloads that test after its results have been entered.
            _eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            _eventAggregator.GetEvent<TestResultInputComplete>().Subscribe(OnResultInputComplete);
            // Both commands run methods that return early while _locker is set.
            EditButtonClickedCommand = new DelegateCommand(EditButtonClicked);
            ResultDetailTabClickedCommand = new DelegateCommand(DetailTabClicked);

            if (_currentItem != null)
            {
                _currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategorySugerMetabo;
            }

            // The shown name is the last name, a space, then the first name. When no user info is
            // returned, AccountName stays an empty string.
            var info = _mstqContentsService.GetUserInfo();
            if (info != null)
            {
                AccountName = info.LastName + " " + info.FirstName;
            }

            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

        public string AccountName
        {
            get { return _accountName; }
            set { SetProperty(ref _accountName, value); }
        }

        public PlotModel GraphDataA1C
        {
            get { return _graphDataA1C; }
            set { SetProperty(ref _graphDataA1C, value); }
        }

        public PlotModel GraphDataALU
        {
            get { return _graphDataALU; }
            set { SetProperty(ref _graphDataALU, value); }
        }
        public PlotModel GraphDataBUN
        {
            get { return _graphDataBUN; }
            set { SetProperty(ref _graphDataBUN, value); }
        }

        public PlotModel GraphDataCRE
        {
            get { return _graphDataCRE; }
            set { SetProperty(ref _graphDataCRE, value); }
        }

        public PlotModel GraphDataGTP
        {
            get { return _graphDataGTP; }
            set { SetProperty(ref _graphDataGTP, value); }
        }

        public PlotModel GraphDataGLU
        {
            get { return _graphDataGLU; }
            set { SetProperty(ref _graphDataGLU, value); }
        }

        public PlotModel GraphDataGOT
        {
            get { return _graphDataGOT; }
            set { SetProperty(ref _graphDataGOT, value); }
        }

        public PlotModel GraphDataGPT
        {
            get { return _graphDataGPT; }
            set { SetProperty(ref _graphDataGPT, value); }
        }

        public PlotModel GraphDataHDL
        {
            get { return _graphDataHDL; }
            set { SetProperty(ref _graphDataHDL, value); }
        }

        public PlotModel GraphDataLDL
        {
            get { return _graphDataLDL; }
            set { SetProperty(ref _graphDataLDL, value); }
        }

        public PlotModel GraphDataTCH
        {
            get { return _graphDataTCH; }
            set { SetProperty(ref _graphDataTCH, value); }
        }

        public PlotModel GraphDataTP
        {
            get { return _graphDataTP; }
            set { SetProperty(ref _graphDataTP, value); }
        }

        public PlotModel GraphDataTRG
        {
            get { return _graphDataTRG; }
            set { SetProperty(ref _graphDataTRG, value); }
        }

        public PlotModel GraphDataUA
        {
            get { return _graphDataUA; }
            set { SetProperty(ref _graphDataUA, value); }
        }

        /// <summary>
        /// These flags start true and are exposed for binding.
        /// </summary>
        public bool IsSugerMetaboEnable
        {
            get { return _isSugerMetaboEnable; }
            set { SetProperty(ref _isSugerMetaboEnable, value); }
        }

        public bool IsLipidMetaboEnable
        {
            get { return _isLipidMetaboEnable; }
            set { SetProperty(ref _isLipidMetaboEnable, value); }
        }

        public bool IsUricAcidEnable
        {
            get { return _isUricAcidEnable; }
            set { SetProperty(ref _isUricAcidEnable, value); }
        }

        public bool IsRenalFuncEnable
        {
            get { return _isRenalFuncEnable; }
            set { SetProperty(ref _isRenalFuncEnable, value); }
        }

        public bool IsLiverFuncEnable
        {
            get { return _isLiverFuncEnable; }
            set { SetProperty(ref _isLiverFuncEnable, value); }
        }

        /// <summary>
        /// Setting this property alone does not rebuild any chart. CategorizeChanged sets it and
        /// then calls SetGraphData.
        /// </summary>
        public MstqTestContents.ResultCategorize CurrentCategory
        {
            get { return _currentCategory; }
            set { SetProperty(ref _currentCategory, value); }
        }

        public string CurrentTestKind
        {
            get { return _currentTestKind; }
            set { SetProperty(ref _currentTestKind, value); }
        }

        public string TestDate
        {
            get { return _testDate; }
            set { SetProperty(ref _testDate, value); }
        }

        public DelegateCommand EditButtonClickedCommand { get; set; }
        public DelegateCommand ResultDetailTabClickedCommand { get; set; }
        public DelegateCommand ResultGraphTabClickedCommand { get; set; }
        public DelegateCommand<ResultListItem> ItemTappedCommand { get; set; }

        /// <summary>
        /// 編集ボタンが押されたときの処理
        /// </summary>
        async void EditButtonClicked()
        {
            // Returns at once while another action holds _locker, so a double tap reaches the
            // controller only once.
            if (_locker)
            {
                return;
            }
            _locker = true;

            await _controller.EditButtonClickEvent(_currentItem);
        }

        /// <summary>
        /// 詳細表示タブが押されたときの処理
        /// </summary>
        async void DetailTabClicked()
        {
            if (_locker)
            {
                return;
            }
            _locker = true;

            // Pops this page without animation, then publishes the current test so the page
            // returned to receives the same item. This view model is subscribed as well, so it
            // reassigns _currentItem to that same object.
            await _navigationService.GoBackAsync(null, null, false);
            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
        }

        /// <summary>
        /// Opens the detail page for one test item. Because both publishes follow the awaited
        /// navigation, the detail page has been navigated to before it is sent the current test and
        /// itemName through two separate events.
        /// </summary>
        public async Task GraphItemTapped(string itemName)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;

            await _navigationService.NavigateAsync("MedicalCheckGraphDetailPage");
            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(itemName);
        }

        /// <summary>
        /// Only the exact string "Success" reloads the item. Any other value leaves _currentItem
        /// untouched, and a null obj throws at Equals.
        /// </summary>
        private void OnResultInputComplete(string obj)
        {
            if (obj.Equals("Success"))
            {
                // Looks up the stored test by its kit id and replaces the shown item with what
                // local storage returns.
                var result = _localContentsService.GetContents(_currentItem.GetKensaKitId());
                _currentItem = result;
            }
        }

        /// <summary>
        /// 前画面からデータ受信時の処理
        /// </summary>
        /// <param name="selectedItem"></param>
        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            // Only stores the item. CreateItems polls this field and starts building once it is
            // non-null.
            _currentItem = selectedItem;
        }

        /// <summary>
        /// カテゴリ変更時の処理
        /// </summary>
        /// <param name="category"></param>
        public void CategorizeChanged(MstqTestContents.ResultCategorize category)
        {
            // Choosing the category already shown returns before the lock is checked, so it
            // triggers no rebuild and leaves _locker as it was.
            if (category == _currentItem._currentCategorize)
            {
                return;
            }

            if (_locker)
            {
                return;
            }
            _locker = true;

            // The category is stored on the item as well, so the item later published to other
            // pages carries it. SetGraphDataImple reads CurrentCategory.
            _currentItem._currentCategorize = category;
            CurrentCategory = _currentItem._currentCategorize;

            // The lock taken above is cleared at the end of SetGraphDataImple, after the new
            // category's charts have been built.
            SetGraphData();
        }

        /// <summary>
        /// グラフデータの生成
        /// </summary>
        private void SetGraphData()
        {
            // The build runs on a thread-pool thread and is not awaited, so CategorizeChanged
            // returns before any chart exists.
            Task.Run(() =>
            {
                SetGraphDataImple();
            });
        }

        /// <summary>
        /// グラフデータの生成
        /// </summary>
        private void SetGraphDataImple()
        {
            // Runs off the UI thread: data is fetched and PlotModels are built here, and every
            // assignment to a bound property is posted to the main thread. Sugar, lipid, uric
            // acid, renal and liver categories build 2, 4, 1, 2 and 5 charts respectively.
            switch (CurrentCategory)
            {
                case MstqTestContents.ResultCategorize.CategorySugerMetabo:
                    // The null check acts as the cache, so a chart already built is reused when
                    // the user returns to this category.
                    if (GraphDataA1C == null)
                    {
                        var graphA1C = GetGraphData(Resources.Msg_HbA1c);
                        // GetGraphData returns null when there is no data or it fails. The
                        // property is then set to null, and the null-conditional InvalidatePlot
                        // does nothing, so the chart is tried again on the next build.
                        // InvalidatePlot(true) makes OxyPlot re-read the series data.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataA1C = graphA1C;
                            GraphDataA1C?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataGLU == null)
                    {
                        var graphGLU = GetGraphData(Resources.Msg_Glucose);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataGLU = graphGLU;
                            GraphDataGLU?.InvalidatePlot(true);
                        });
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryLipidMetabo:
                    if (GraphDataTRG == null)
                    {
                        var graphTRG = GetGraphData(Resources.Msg_Triglyceride);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataTRG = graphTRG;
                            GraphDataTRG?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataTCH == null)
                    {
                        var graphTCH = GetGraphData(Resources.Msg_TotalCholesterol);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataTCH = graphTCH;
                            GraphDataTCH?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataHDL == null)
                    {
                        var graphHDL = GetGraphData(Resources.Msg_HDLCholesterol);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataHDL = graphHDL;
                            GraphDataHDL?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataLDL == null)
                    {
                        var graphLDL = GetGraphData(Resources.Msg_LDLCholesterol);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataLDL = graphLDL;
                            GraphDataLDL?.InvalidatePlot(true);
                        });
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryUricAcid:
                    if (GraphDataUA == null)
                    {
                        var graphUA = GetGraphData(Resources.Msg_UricAcid);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataUA = graphUA;
                            GraphDataUA?.InvalidatePlot(true);
                        });
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryRenalFunc:
                    if (GraphDataBUN == null)
                    {
                        var graphBUN = GetGraphData(Resources.Msg_BloodUreaNitrogen);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataBUN = graphBUN;
                            GraphDataBUN?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataCRE == null)
                    {
                        var graphCRE = GetGraphData(Resources.Msg_Creatinine);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataCRE = graphCRE;
                            GraphDataCRE?.InvalidatePlot(true);
                        });
                    }
                    break;
                case MstqTestContents.ResultCategorize.CategoryLiverFunc:
                    if (GraphDataTP == null)
                    {
                        var graphTP = GetGraphData(Resources.Msg_TotalProtein);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataTP = graphTP;
                            GraphDataTP?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataALU == null)
                    {
                        var graphALU = GetGraphData(Resources.Msg_Albumin);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataALU = graphALU;
                            GraphDataALU?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataGOT == null)
                    {
                        var graphGOT = GetGraphData(Resources.Msg_GOTAST);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataGOT = graphGOT;
                            GraphDataGOT?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataGPT == null)
                    {
                        var graphGPT = GetGraphData(Resources.Msg_GPTALT);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataGPT = graphGPT;
                            GraphDataGPT?.InvalidatePlot(true);
                        });
                    }
                    if (GraphDataGTP == null)
                    {
                        var graphGTP = GetGraphData(Resources.Msg_GammaGTP);
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            GraphDataGTP = graphGTP;
                            GraphDataGTP?.InvalidatePlot(true);
                        });
                    }
                    break;
            }

            // The lock is released through the main-thread queue, like the chart assignments
            // above, rather than directly from this background thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                _locker = false;
            });
        }

        /// <summary>
        /// グラフデータの取得と整形
        /// </summary>
        private PlotModel GetGraphData(string itemCode)
        {
            // Any exception while fetching or building is swallowed and yields null, which leaves
            // the chart empty.
            try
            {
                // グラフに表示するデータを取得
                var dataResult = _localContentsService.GetKensaResultItemPick(Resources.Top_menu_medical, itemCode, false);
                // The window logic below uses positions in graphData, so it follows whatever order
                // the service returns results in.
                var graphData = dataResult.ToList();
                // The date labels are rebuilt from scratch for each graph; GetPlotModel gives
                // each graph's axis its own copy of them.
                _graphDateList.Clear();

                DateTime tempDate;

                var index = 0;
                // backward caps where the window may start. With more than five results it is
                // Count - 3; otherwise it is 2.
                var backward = graphData.Count > 5 ? graphData.Count - 3 : 2;
                if (backward <= 0)
                    backward = graphData.Count;
                // This finds the position of the selected test by matching its date. If no result
                // has that date, the window starts at 0 and _currentCount stays -1.
                _currentCount = -1;
                for (var i = 0; i < graphData.Count; i++)
                {
                    if (graphData.ElementAt(i).TestDate.Equals(_currentItem.GetKensaDate()))
                    {
                        _currentCount = i;

                        // The window starts two before the selected result so that result sits in
                        // the middle, except near either end. With 10 results (backward 7),
                        // selecting index 4 gives a window of 2..6 with _currentCount 2, and
                        // selecting index 8 gives 5..9 with _currentCount 3. Selecting index 1
                        // gives 0..4 with _currentCount 1.
                        if (i > backward)
                            index = backward - 2;
                        else
                            index = i >= 3 ? i - 2 : 0;

                        _currentCount -= index;
                        break;
                    }
                }

                var list = new List<MstqGraphData>();
                // With more than five results, exactly five are taken from index, and index is
                // never above Count - 5, so the loop stays inside graphData. With five or fewer,
                // index is always 0 and every result is taken.
                var end = graphData.Count > 5 ? index + 5 : graphData.Count;
                for (var i = index; i < end; i++)
                {
                    // Each label is the test date converted to the device's local time zone and
                    // formatted as month/day, one label per plotted point in the same order.
                    tempDate = TimeZoneInfo.ConvertTime(graphData.ElementAt(i).TestDate, TimeZoneInfo.Local);
                    _graphDateList.Add(tempDate.ToString("MM/dd"));
                    list.Add(graphData.ElementAt(i));
                }

                // An empty result set gives no points, so null is returned and no chart is shown
                // for the item.
                if (list == null || (list != null && list.Count <= 0))
                    return null;

                // GetDataPoint numbers the points from 1, which matches DateTimeFormatter's
                // 1-based lookup into the label list.
                return GetPlotModel(GetDataPoint(list), itemCode);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// PlotModelの構築
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
        {
            // Builds a chart with three series drawn in order: a shaded reference band, every
            // result as a grey circle, and the selected result as a larger filled circle on top.
            var plotModel = new PlotModel();
            plotModel.Background = OxyColors.Transparent;
            // OxyThickness takes left, top, right, bottom, so only the left and bottom margins are
            // non-zero, leaving room for the y and x labels.
            plotModel.PlotMargins = new OxyThickness(30, 0, 0, 20);
            // plotModelの背景色
            plotModel.PlotAreaBackground = OxyColor.FromRgb(235, 235, 235);
            // plotModelの枠線色
            plotModel.PlotAreaBorderColor = OxyColors.Transparent;

            var xAxis = new LinearAxis();
            xAxis.Position = AxisPosition.Bottom;
            // A copy is captured because _graphDateList is cleared and refilled for the next
            // chart, while this formatter runs every time the chart is drawn.
            var dateList = new List<string>(_graphDateList);
            xAxis.LabelFormatter = x => DateTimeFormatter(dateList, x);
            xAxis.Angle = 0;
            // Font size and tick spacing are set only on Android and iOS; other platforms keep
            // OxyPlot's defaults.
            if (Device.OS == TargetPlatform.Android)
            {
                xAxis.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                xAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            xAxis.TitleColor = OxyColors.Transparent;
            xAxis.TextColor = OxyColors.Black;

            xAxis.TickStyle = TickStyle.Inside;
            xAxis.IsZoomEnabled = false;
            xAxis.MajorGridlineColor = OxyColors.SlateGray;
            xAxis.MajorGridlineStyle = LineStyle.Solid;
            xAxis.MajorGridlineThickness = 0.7;
            if (Device.OS == TargetPlatform.Android)
            {
                xAxis.IntervalLength = 30;
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                xAxis.IntervalLength = 60;
            }
            // より大きくする
            xAxis.Maximum = 6;
            // Points sit at x = 1..n with n at most 5, so Minimum is always 0 and the fixed
            // Maximum of 6 leaves an empty slot on each side. The absolute limits match, so
            // panning cannot move past them.
            xAxis.Minimum = data.Min(x => x.X) - 1;
            xAxis.AbsoluteMaximum = 6;
            xAxis.AbsoluteMinimum = data.Min(x => x.X) - 1;
            plotModel.Axes.Add(xAxis);

            var yAxis = new LinearAxis();
            if (Device.OS == TargetPlatform.Android)
            {
                yAxis.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                yAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }

            yAxis.Position = AxisPosition.Left;
            yAxis.TitleColor = OxyColors.Transparent;
            yAxis.TextColor = OxyColors.Black;
            yAxis.MajorGridlineColor = OxyColors.SlateGray;
            yAxis.MajorGridlineStyle = LineStyle.Solid;
            yAxis.MajorGridlineThickness = 0.7;
            // The tick label format for the values comes from CommonDef and depends on the item.
            yAxis.StringFormat = CommonDef.ItemNameToValueFormat(itemCode);

            yAxis.TickStyle = TickStyle.Inside;
            yAxis.IsZoomEnabled = false;
            if (Device.OS == TargetPlatform.Android)
            {
                yAxis.IntervalLength = 25;
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                yAxis.IntervalLength = 30;
            }
            // より大きくする

            yAxis.Maximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            yAxis.Minimum = 0;
            yAxis.AbsoluteMaximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            yAxis.AbsoluteMinimum = 0;

            plotModel.Axes.Add(yAxis);

            //平均値の範囲に色を塗る
            var borderLine = new AreaSeries();
            borderLine.StrokeThickness = 0;
            borderLine.BrokenLineThickness = 0;
            borderLine.Color = OxyColor.FromArgb(217, 36, 180, 224);
            // The band spans the whole x range shown and, vertically, the item's reference range.
            // That range is computed against the y-axis maximum just set, which albumin uses as
            // its upper bound.
            borderLine.ItemsSource = GetReferenceDataPoint(itemCode,
                xAxis.Maximum,
                xAxis.Minimum,
                yAxis.Maximum);
            plotModel.Series.Add(borderLine);

            // データの部分
            var dataSeries = new LineSeries();
            // LineStyle.None draws only markers, so the results are not joined by lines.
            dataSeries.LineStyle = LineStyle.None;
            dataSeries.BrokenLineThickness = 0;
            dataSeries.StrokeThickness = 1;
            dataSeries.Color = OxyColors.Black;
            dataSeries.ItemsSource = data;
            dataSeries.MarkerSize = 8;
            dataSeries.MarkerType = MarkerType.Circle;
            dataSeries.MarkerStroke = OxyColor.FromRgb(36, 180, 224);

            dataSeries.MarkerFill = OxyColor.FromRgb(224, 224, 224);
            plotModel.Series.Add(dataSeries);

            List<DataPoint> highlightData = new List<DataPoint>();
            // _currentCount is an index into data when GetGraphData above found the selected
            // test; otherwise no point is highlighted.
            if (_currentCount >= 0 && _currentCount < data.Count)
            {
                // The highlight reuses the same DataPoint, so its larger, filled marker is drawn
                // exactly over the ordinary one.
                DataPoint highlightPoint = data.ElementAt(_currentCount);
                highlightData.Add(highlightPoint);
            }

            var highlightDataPoint = new LineSeries();
            highlightDataPoint.LineStyle = LineStyle.None;
            highlightDataPoint.BrokenLineThickness = 0;
            highlightDataPoint.StrokeThickness = 1;
            highlightDataPoint.Color = OxyColors.Black;
            highlightDataPoint.ItemsSource = highlightData;
            highlightDataPoint.MarkerSize = 10;
            highlightDataPoint.MarkerType = MarkerType.Circle;
            highlightDataPoint.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            highlightDataPoint.MarkerFill = OxyColor.FromRgb(36, 180, 224);
            plotModel.Series.Add(highlightDataPoint);

            return plotModel;
        }

        /// <summary>
        /// 取得したデータのPlot用整形
        /// </summary>
        private List<DataPoint> GetDataPoint(List<MstqGraphData> data)
        {
            // Turns results into points whose x is the 1-based position and whose y is
            // TestItemValue; for example, three results give x = 1, 2, 3. The dates are not used
            // here, because they live in _graphDateList.
            List<DataPoint> formatList = new List<DataPoint>();

            var xIndex = 1d;
            foreach (var d in data)
            {
                var dataChart = new DataPoint(xIndex, d.TestItemValue);
                formatList.Add(dataChart);
                xIndex++;
            }

            return formatList;
        }

        /// <summary>
        /// 取得した基準値のデータのPlot用整形
        /// </summary>
        private List<DataPoint> GetReferenceDataPoint(string itemCode, double maxX, double minX, double maxY)
        {
            // refValue holds the upper bound at [0] and the lower bound at [1], as
            // GetReferenceValue returns them.
            List<DataPoint> formatList = new List<DataPoint>();
            var refValue = GetReferenceValue(itemCode, maxY);

            // The four corners are listed top-left, top-right, bottom-right, bottom-left, tracing
            // the outline of the band across the full x range.
            DataPoint point1 = new DataPoint(minX, refValue[0]);
            DataPoint point2 = new DataPoint(maxX, refValue[0]);
            DataPoint point3 = new DataPoint(maxX, refValue[1]);
            DataPoint point4 = new DataPoint(minX, refValue[1]);

            formatList.Add(point1);
            formatList.Add(point2);
            formatList.Add(point3);
            formatList.Add(point4);

            return formatList;
        }

        /// <summary>
        /// Returns the y-axis maximum for an item. It is a fixed floor when the highest value is at
        /// or below it; otherwise it is the highest value plus a per-item margin. For glucose, a
        /// highest value of 180 gives 250 and one of 300 gives 370. An item that matches no branch
        /// gets 0.
        /// </summary>
        private double GetMaxValue(string itemCode, double max)
        {
            double result = 0;

            if (itemCode == Resources.Msg_HbA1c)
            {
                result = max > 15 ? max + 5 : 15;
            }
            else if (itemCode == Resources.Msg_Glucose)
            {
                result = max > 250 ? max + 70 : 250;
            }
            else if (itemCode == Resources.Msg_BloodUreaNitrogen)
            {
                result = max > 32 ? max + 15 : 32;
            }
            else if (itemCode == Resources.Msg_TotalProtein)
            {
                result = max > 14 ? max + 5 : 14;
            }
            else if (itemCode == Resources.Msg_TotalCholesterol)
            {
                result = max > 300 ? max + 100 : 300;
            }
            else if (itemCode == Resources.Msg_HDLCholesterol)
            {
                result = max > 200 ? max + 60 : 200;
            }
            else if (itemCode == Resources.Msg_LDLCholesterol)
            {
                result = max > 200 ? max + 60 : 200;
            }
            else if (itemCode == Resources.Msg_UricAcid)
            {
                result = max > 15 ? max + 5 : 15;
            }
            else if (itemCode == Resources.Msg_Albumin)
            {
                result = max > 8 ? max + 2 : 8;
            }
            else if (itemCode == Resources.Msg_GOTAST)
            {
                result = max > 90 ? max + 30 : 90;
            }
            else if (itemCode == Resources.Msg_GPTALT)
            {
                result = max > 90 ? max + 30 : 90;
            }
            else if (itemCode == Resources.Msg_GammaGTP)
            {
                result = max > 150 ? max + 50 : 150;
            }
            else if (itemCode == Resources.Msg_Triglyceride)
            {
                result = max > 250 ? max + 50 : 250;
            }
            else if (itemCode == Resources.Msg_Creatinine)
            {
                // The creatinine floor depends on _currentItem._Kensa.Sex: 3 when it is 0 and 2.1
                // otherwise. The margin is 1 either way.
                if (_currentItem._Kensa.Sex == 0)
                    result = max > 3 ? max + 1 : 3;
                else
                {
                    result = max > 2.1 ? max + 1 : 2.1;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a two-element list for the shaded reference range of an item, upper bound first,
        /// then lower bound. An item that matches no branch gets 0 and 0.
        /// </summary>
        private List<double> GetReferenceValue(string itemCode,double max)
        {
            List<double> result = new List<double>();
            double referenceMax = 0;
            double referenceMin = 0;

            if (itemCode == Resources.Msg_HbA1c)
            {
                referenceMax = 5.5;
                referenceMin = 0;
            }
            else if (itemCode == Resources.Msg_Glucose)
            {
                referenceMax = 99;
                referenceMin = 0;
            }
            else if (itemCode == Resources.Msg_BloodUreaNitrogen)
            {
                referenceMax = 20;
                referenceMin = 8;
            }
            else if (itemCode == Resources.Msg_TotalProtein)
            {
                referenceMax = 8;
                referenceMin = 6.5;
            }
            else if (itemCode == Resources.Msg_TotalCholesterol)
            {
                referenceMax = 199;
                referenceMin = 140;
            }
            else if (itemCode == Resources.Msg_HDLCholesterol)
            {
                referenceMax = 119;
                referenceMin = 40;
            }
            else if (itemCode == Resources.Msg_LDLCholesterol)
            {
                referenceMax = 119;
                referenceMin = 60;
            }
            else if (itemCode == Resources.Msg_UricAcid)
            {
                referenceMax = 7;
                referenceMin = 2.1;
            }
            else if (itemCode == Resources.Msg_Albumin)
            {
                // For albumin the upper bound is the y-axis maximum passed in, so everything from
                // 4 up to the top of the chart is shaded.
                referenceMax = max;
                referenceMin = 4;
            }
            else if (itemCode == Resources.Msg_GOTAST)
            {
                referenceMax = 30;
                referenceMin = 0;
            }
            else if (itemCode == Resources.Msg_GPTALT)
            {
                referenceMax = 30;
                referenceMin = 0;
            }
            else if (itemCode == Resources.Msg_GammaGTP)
            {
                referenceMax = 50;
                referenceMin = 0;
            }
            else if (itemCode == Resources.Msg_Triglyceride)
            {
                referenceMax = 149;
                referenceMin = 30;
            }
            else if (itemCode == Resources.Msg_Creatinine)
            {
                // As in GetMaxValue, the creatinine bound depends on whether Sex is 0: it is 1
                // when it is and 0.7 otherwise.
                referenceMax = _currentItem._Kensa.Sex == 0 ? 1 : 0.7;
                referenceMin = 0;
            }

            result.Add(referenceMax);
            result.Add(referenceMin);

            return result;
        }

        /// <summary>
        /// DateTimeFormatter functions
        /// </summary>
        private string DateTimeFormatter(List<string> dateList, double index)
        {
            // OxyPlot calls this for each tick on the x axis. Only whole values from 1 to the
            // label count get a date; index 2 returns dateList[1], while 0, 6 and fractional ticks
            // such as 2.5 return an empty string.
            var rounded = Math.Round(index);
            if (index > 0 && 
                index <= dateList.Count && 
                index.Equals(rounded))
			{
				return dateList[(int)(index - 1)];
            }
            
            return string.Empty;
        }

        /// <summary>
        /// ナビゲーションイベント時の処理
        /// </summary>
        /// <param name="pageName"></param>
        public async void NavigationEventRecieve(string pageName)
        {
            // Returns without doing anything while another action holds _locker.
            if (_locker)
            {
                return;
            }
            _locker = true;

            // Only the top page shows the busy indicator and has the lock released afterwards. For
            // any other page, the lock stays set after the controller returns.
            if (pageName == "TopPage")
            {
                IsBusy = true;
            }

            await _controller.NavigationEventRecieved(pageName);

            if (pageName == "TopPage")
            {
                IsBusy = false;
                _locker = false;
            }
        }

        /// <summary>
        /// 各値のセット
        /// </summary>
        public async void CreateItems()
        {
            // The lock is set without checking it first. It is cleared at the end of
            // SetGraphDataImple, or by CreateItemsImple if the build throws.
            _locker = true;

            // Checks every 50 ms until OnResultPageEventReceived supplies the test, and keeps
            // polling for as long as the field is null.
            while (_currentItem == null)
            {
                await Task.Delay(50);
            }

            Title = _currentItem.GetKensaKind();

            // The stored test date is shown in the device's local time zone, using the
            // Msg_FormatDate2 format.
            var result = TimeZoneInfo.ConvertTime(_currentItem.GetKensaDate(), TimeZoneInfo.Local);
            TestDate = result.ToString(Resources.Msg_FormatDate2);

            CurrentTestKind = _currentItem.GetKensaKind();
            // CurrentCategory must be set before the build below, because SetGraphDataImple picks
            // which charts to build from it.
            CurrentCategory = _currentItem._currentCategorize;

            // Unlike SetGraphData, this awaits the background build, so CreateItems completes only
            // after the category's charts have been posted to the main thread.
            await Task.Run(() => CreateItemsImple());
        }

        /// <summary>
        /// Wraps SetGraphDataImple so that an exception still releases the lock. On success,
        /// SetGraphDataImple releases the lock itself.
        /// </summary>
        public void CreateItemsImple()
        {
            try
            {
                SetGraphDataImple();
            }
            catch (Exception)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _locker = false;
                });
            }
        }

        /// <summary>
        /// 値のクリア
        /// </summary>
        public void ClearItems()
        {
            // Nulling every chart makes the next build recreate it from fresh data, because
            // SetGraphDataImple skips charts that are not null. ResetAllAxes runs on each chart
            // before it is dropped.
            _graphDateList.Clear();

            if (GraphDataA1C != null)
            {
                GraphDataA1C.ResetAllAxes();
                GraphDataA1C = null;
            }

            if (GraphDataGLU != null)
            {
                GraphDataGLU.ResetAllAxes();
                GraphDataGLU = null;
            }

            if (GraphDataBUN != null)
            {
                GraphDataBUN.ResetAllAxes();
                GraphDataBUN = null;
            }

            if (GraphDataTP != null)
            {
                GraphDataTP.ResetAllAxes();
                GraphDataTP = null;
            }

            if (GraphDataTCH != null)
            {
                GraphDataTCH.ResetAllAxes();
                GraphDataTCH = null;
            }

            if (GraphDataHDL != null)
            {
                GraphDataHDL.ResetAllAxes();
                GraphDataHDL = null;
            }

            if (GraphDataLDL != null)
            {
                GraphDataLDL.ResetAllAxes();
                GraphDataLDL = null;
            }

            if (GraphDataUA != null)
            {
                GraphDataUA.ResetAllAxes();
                GraphDataUA = null;
            }

            if (GraphDataALU != null)
            {
                GraphDataALU.ResetAllAxes();
                GraphDataALU = null;
            }

            if (GraphDataGOT != null)
            {
                GraphDataGOT.ResetAllAxes();
                GraphDataGOT = null;
            }

            if (GraphDataGPT != null)
            {
                GraphDataGPT.ResetAllAxes();
                GraphDataGPT = null;
            }
            if (GraphDataGTP != null)
            {
                GraphDataGTP.ResetAllAxes();
                GraphDataGTP = null;
            }

            if (GraphDataTRG != null)
            {
                GraphDataTRG.ResetAllAxes();
                GraphDataTRG = null;
            }

            if (GraphDataCRE != null)
            {
                GraphDataCRE.ResetAllAxes();
                GraphDataCRE = null;
            }

            CurrentTestKind = null;
            // After clearing, the category becomes lipid rather than None. _currentItem is left
            // unchanged.
            CurrentCategory = MstqTestContents.ResultCategorize.CategoryLipidMetabo;
        }

        /// <summary>
        /// Always returns true, so the platform's own back handling never runs. While the view
        /// model is locked or busy, the press is simply ignored.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (_locker || IsBusy)
            {
                return true;
            }
            _locker = true;

            // MasterDetailUnsubscribeEvent is published before navigation starts, and the lock
            // stays set after this method returns.
            _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
            // The absolute URI rebuilds the navigation stack down to the history page instead of
            // popping one page. The call is not awaited, so true is returned while navigation is
            // still in progress.
            _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage/MedicalCheckHistoryPage", null, false);
            // Sends Resources.Top_menu_medical to ChangeTitleEvent subscribers as the new title.
            _eventAggregator.GetEvent<ChangeTitleEvent>().Publish(Resources.Top_menu_medical);
            return true;
        }

        /// <summary>
        /// 通知を受け取ったときの処理
        /// </summary>
        public async override void OnNotificationReceived()
        {
            {
                // Shows the notification alert. Only when the user confirms it does this publish
                // MasterDetailUnsubscribeEvent and reset navigation to the top page with an
                // absolute URI; the lock is not involved.
                var pushNoti = new PushNotificationDisplayAlert(_pageDialogService);

                var result = await pushNoti.ShowDisplayAlertInfo();
                if (result)
                {
                    _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                    //メインメニューへ
                    var navigationTab = string.Format("/{0}/{1}/{2}",
                                                      "MyMasterDetailPage",
                                                      "CustomNavigatePage",
                                                      "TopPage");

                    await _navigationService.NavigateAsync(navigationTab);
                }
            }
        }
    }
}
