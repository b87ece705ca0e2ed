/*
 * Builds two OxyPlot charts of diet records, one for BMI and one for standard weight, each showing
 * at most five entries around the test date of the item received through ResultPageEvent.
 * CreateItems waits until that item arrives. SetItems then builds both models on a worker thread
 * and assigns them to the bound properties on the main thread. GetGraphData picks the window and
 * rewrites the shared _graphDateList, _currentCount and _baseCurrentIndex. GetPlotModel runs
 * inside that same call and reads those fields, as does the X-axis label formatter. The _locker
 * flag turns away taps, back presses and navigation while one is in progress.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace moustique.ViewModels
{
    public class DietRecordGraphPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Starts true; CreateItems sets it false just before the graphs are built.
        /// </summary>
        private bool _isCoverVisible;

        private string _accountName = string.Empty;

        private PlotModel _graphDataBMI;

        private PlotModel _graphDataSTDW;

        private readonly INavigationService _navigationService;

        private readonly ILocalContents _localContentsService;

        private readonly IMstqContents _mstqContentsService;

        private readonly IEventAggregator _eventAggregator;

        private readonly Prism.Services.IPageDialogService _pageDialogService;

        /// <summary>
        /// The record whose test date is highlighted, set by ResultPageEvent and reloaded from the
        /// local store after a successful input. CreateItems polls until it is non-null.
        /// </summary>
        private MstqTestContents _currentItem;

        private ViewModelController _controller;

        /// <summary>
        /// X-axis labels, one "MM/dd" string per plotted point; entry k-1 belongs to X value k.
        /// </summary>
        private List<string> _graphDateList = new List<string>();

        /// <summary>
        /// Position of the highlighted entry inside the five-entry window, or -1 when no date
        /// matches.
        /// </summary>
        private int _currentCount = -1;

        /// <summary>
        /// Index of the highlighted entry in the full record list, or -1; subtracting _currentCount
        /// from it gives the window's first index.
        /// </summary>
        private int _baseCurrentIndex;

        /// <summary>
        /// Subscriptions are made here, so an item published after construction reaches
        /// _currentItem before CreateItems stops waiting. The account name is last name, a space,
        /// then first name, and stays empty when no user info is returned.
        /// </summary>
        public DietRecordGraphPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, ILocalContents localContentsService, Prism.Services.IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _localContentsService = localContentsService;
            _pageDialogService = pageDialogService;

            _eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            _eventAggregator.GetEvent<TestResultInputComplete>().Subscribe(OnResultInputComplete);

            ResultDetailTabClickedCommand = new DelegateCommand(DetailTabClicked);
            EditButtonClickedCommand = new DelegateCommand(EditButtonClicked);

            var resultUserInfo = _mstqContentsService.GetUserInfo();
            if(resultUserInfo != null)
            {
                AccountName = resultUserInfo.LastName + " " + resultUserInfo.FirstName;
            }
            CoverVisible = true;

            Title = Resources.Msg_DietRecord;

            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, localContentsService, pageDialogService);
        }

        public string AccountName
        {
            get { return _accountName; }
            set { SetProperty(ref _accountName, value); }
        }

        public bool CoverVisible
        {
            get { return _isCoverVisible; }
            set { SetProperty(ref _isCoverVisible, value); }
        }

        public PlotModel GraphDataBMI
        {
            get { return _graphDataBMI; }
            set { SetProperty(ref _graphDataBMI, value); }
        }

        public PlotModel GraphDataSTDW
        {
            get { return _graphDataSTDW; }
            set { SetProperty(ref _graphDataSTDW, value); }
        }

        public DelegateCommand EditButtonClickedCommand { get; set; }
        public DelegateCommand ResultDetailTabClickedCommand { get; set; }
        public DelegateCommand ResultGraphTabClickedCommand { get; set; }

        /// <summary>
        /// Only the exact string "Success" reloads the item by its kit ID, so graphs built
        /// afterwards use the stored values; any other message leaves _currentItem unchanged.
        /// </summary>
        private void OnResultInputComplete(string obj)
        {
            if (obj.Equals("Success"))
            {
                var dbResult = _localContentsService.GetContents(_currentItem.GetKensaKitId());
                _currentItem = dbResult;
            }
        }

        /// <summary>
        /// Returns at once while _locker is set; otherwise takes the lock before handing the
        /// current item to the controller.
        /// </summary>
        private async void EditButtonClicked()
        {
            if (_locker) { return; }

            _locker = true;
            await _controller.EditButtonClickEvent(_currentItem, true);
        }

        /// <summary>
        /// The events are published only after navigation completes, so a subscriber on the detail
        /// page that was set up during navigation can receive the item and the category name.
        /// </summary>
        public async Task GraphItemTapped(string itemName)
        {
            if (_locker) { return; }

            _locker = true;
            await _navigationService.NavigateAsync("DietRecordGraphDetailPage", null, null, true);

            _eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(itemName);
        }

        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            _currentItem = selectedItem;
        }

        /// <summary>
        /// Runs on a thread-pool thread, so reading the store and building both models stay off the
        /// UI thread.
        /// </summary>
        private void SetItems()
        {
            Task.Run(() => SetItemsImple());
        }

        private async void SetItemsImple()
        {
            await Task.Delay(250);
            OxyPlot.PlotModel dataBMI = GetGraphData(Resources.Msg_BMI);
            OxyPlot.PlotModel dataSTDW = GetGraphData(Resources.Msg_StdWeight);

            // Bound properties are set inside a main-thread callback. The lock is released in a
            // second callback queued after this one, so taps stay blocked until both charts are
            // assigned.
            Device.BeginInvokeOnMainThread(() => {
                GraphDataBMI = dataBMI;
                GraphDataSTDW = dataSTDW;
            });

            Device.BeginInvokeOnMainThread(() => {
                _locker = false;
            });
        }

        /// <summary>
        /// GoBackAsync is not awaited, so this method returns before navigation finishes.
        /// </summary>
        private void DetailTabClicked()
        {
            if (_locker) { return; }

            _locker = true;
            _navigationService.GoBackAsync(null, false, false);
        }

        /// <summary>
        /// Reads all records for the item and finds the one whose date equals the current item's
        /// test date. It slices at most five records around that one and returns null when there
        /// are none.
        /// </summary>
        private PlotModel GetGraphData(string itemCode)
        {
            var value = _localContentsService.GetDietRecordResultItemPick(itemCode, false);
            var values = value.ToList();

            _graphDateList.Clear();

            DateTime dateValue;
            int baseIndex = 0;
            // With more than five records, skipIndex is Count-3, the last index that can still sit
            // third in a full window. With five or fewer it is 2, and every branch below then
            // yields baseIndex 0, so the whole list is used.
            int skipIndex = values.Count > 5 ? values.Count - 3 : 2;
            // With no matching date both stay -1: no point is highlighted and the weight window
            // below starts at 0, as this one does.
            _currentCount = -1;
            _baseCurrentIndex = -1;

            for (int i = 0; i < values.Count; i++)
            {
                if(values.ElementAt(i).TestDate.Equals(_currentItem.GetKensaDate()))
                {
                    _currentCount = i;
                    _baseCurrentIndex = i;

                    // Worked cases with Count 10 (skipIndex 7): i=8 gives baseIndex 5, window
                    // 5..9, offset 3; i=6 gives baseIndex 4, window 4..8, offset 2; i=1 gives
                    // baseIndex 0, offset 1.
                    if (i > skipIndex)
                    {
                        baseIndex = skipIndex - 2;
                    }
                    else
                    {
                        baseIndex = i >= 3 ? i - 2 : 0;
                    }

                    // _currentCount becomes the offset of the current entry inside the window, and
                    // GetPlotModel uses it to index the highlight point.
                    _currentCount -= baseIndex;

                    break;
                }
            }

            List<MstqGraphData> sliceValues = new List<MstqGraphData>();

            // For more than five records, baseIndex is at most Count-5, so baseIndex+5 never
            // passes the end. Otherwise every entry from 0 is taken.
            int count = values.Count > 5 ? baseIndex + 5 : values.Count;
            for (int i = baseIndex; i < count; i++)
            {
                // Dates are converted to local time before formatting, so the labels show the
                // device's day.
                dateValue = TimeZoneInfo.ConvertTime(values.ElementAt(i).TestDate, TimeZoneInfo.Local);

                _graphDateList.Add(dateValue.ToString("MM/dd"));
                sliceValues.Add(values.ElementAt(i));
            }

            // An empty window returns null, and the bound property then holds no chart.
            if (sliceValues == null || (sliceValues != null && sliceValues.Count <= 0))
            {
                return null;
            }
            else
            {
                return GetPlotModel(GetDataPoint(sliceValues), itemCode);
            }
        }

        /// <summary>
        /// Builds the axes and series for one chart. For standard weight, the incoming measured
        /// points move to pickValues and the weight list fetched here becomes data, the main line.
        /// </summary>
        private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
        {
            PlotModel plotModel = new PlotModel();
            List<DataPoint> pickValues = new List<DataPoint>();

            if (itemCode.Equals(Resources.Msg_StdWeight))
            {
                var pickDataValue = _localContentsService.GetDietWeightResultItemPick(false);
                List<MstqGraphData> pickDataValues = pickDataValue.ToList();
                // The standard-weight chart draws this list as its main line and the measured
                // values as the grey diamond line. It is cut to GetGraphData's five-entry window,
                // which starts _currentCount entries before _baseCurrentIndex.
                if (pickDataValues.Count > 5)
                {
                    // Example: with _baseCurrentIndex 8 and _currentCount 3, the range starts at
                    // 5, the same first index as the measured window.
                    pickDataValues = pickDataValues.GetRange(_baseCurrentIndex - _currentCount, 5);
                }
                pickValues = data;
                data = GetDataPoint(pickDataValues);
            }

            plotModel.Background = OxyColors.Transparent;
            plotModel.PlotMargins = new OxyThickness(30, 0, 0, 20);
            plotModel.PlotAreaBackground = OxyColor.FromRgb(235, 235, 235);
            plotModel.PlotAreaBorderColor = OxyColors.Transparent;

            // X values are the positions 1 to 5 from GetDataPoint; DateTimeFormatter turns them
            // into the dates held in _graphDateList.
            var xAxis = new LinearAxis();
            xAxis.Position = AxisPosition.Bottom;
            xAxis.LabelFormatter = DateTimeFormatter;
            xAxis.Angle = 0;

            // Only Android and iOS get sizes here; on other platforms OxyPlot's defaults stay in
            // place.
            if (Device.OS == TargetPlatform.Android)
            {
                xAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                xAxis.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            }
            xAxis.TitleColor = OxyColors.Transparent;
            xAxis.TextColor = OxyColors.Black;
            xAxis.TickStyle = TickStyle.None;
            xAxis.IsZoomEnabled = false;
            xAxis.MajorGridlineColor = OxyColors.SlateGray;
            xAxis.MajorGridlineStyle = LineStyle.Solid;
            xAxis.MajorGridlineThickness = 0.7;
            if (Device.OS == TargetPlatform.Android)
            {
                // IntervalLength is OxyPlot's target pixel distance between major ticks, so
                // Android gets wider spacing than iOS.
                xAxis.IntervalLength = 60;
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                xAxis.IntervalLength = 30;
            }
            // X starts at 1, so the minimum is 0 and the range is fixed at 0..6, leaving one empty
            // slot on each side of five points. The absolute limits pin the range in place.
            xAxis.Maximum = 6;
            xAxis.Minimum = data.Min(_ => _.X) - 1;
            xAxis.AbsoluteMaximum = 6;
            xAxis.AbsoluteMinimum = data.Min(_ => _.X) - 1;
            plotModel.Axes.Add(xAxis);

            var yAxis = new LinearAxis();
            if (Device.OS == TargetPlatform.Android)
            {
                yAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                yAxis.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
            }
            yAxis.TitleColor = OxyColors.Transparent;
            yAxis.TextColor = OxyColors.Black;
            yAxis.Position = AxisPosition.Left;
            yAxis.MajorGridlineColor = OxyColors.SlateGray;
            yAxis.MajorGridlineStyle = LineStyle.Solid;
            yAxis.MajorGridlineThickness = 0.7;
            // Tick labels use the number format that CommonDef returns for this item.
            yAxis.StringFormat = CommonDef.ItemNameToValueFormat(itemCode);
            yAxis.TickStyle = TickStyle.None;
            yAxis.IsZoomEnabled = false;
            if (Device.OS == TargetPlatform.Android)
            {
                yAxis.IntervalLength = 30;
            }
            else if (Device.OS == TargetPlatform.iOS)
            {
                yAxis.IntervalLength = 25;
            }
            // The Y axis runs from 0 to the largest value of both lines plus 10. This leaves
            // headroom above the highest marker and keeps the scale anchored at zero.
            yAxis.Maximum = data.Concat(pickValues).Max(_ => _.Y) + 10;
            yAxis.Minimum = 0;
            yAxis.AbsoluteMaximum = data.Concat(pickValues).Max(_ => _.Y) + 10;
            yAxis.AbsoluteMinimum = 0;
            plotModel.Axes.Add(yAxis);

            // Standard weight adds the measured values as a grey line with orange diamonds; any
            // other item adds a shaded band instead.
            if (itemCode.Equals(Resources.Msg_StdWeight))
            {
                var lineSeries = new LineSeries();
                lineSeries.LineStyle = LineStyle.Solid;
                lineSeries.BrokenLineThickness = 0.5;
                lineSeries.StrokeThickness = 1;
                lineSeries.Color = OxyColors.DarkGray;
                lineSeries.ItemsSource = pickValues;
                lineSeries.MarkerSize = 6;
                lineSeries.MarkerType = MarkerType.Diamond;
                lineSeries.MarkerStroke = OxyColor.FromRgb(233, 140, 62);
                lineSeries.MarkerFill = OxyColor.FromRgb(233, 140, 62);
                plotModel.Series.Add(lineSeries);

            }
            else
            {
                // Alpha 217 keeps the band partly see-through behind the lines drawn after it.
                var areaSeries = new AreaSeries();
                areaSeries.StrokeThickness = 0;
                areaSeries.BrokenLineThickness = 0;
                areaSeries.Color = OxyColor.FromArgb(217, 36, 180, 224);
                areaSeries.ItemsSource = GetReferenceDataPoint(itemCode, xAxis.Maximum, xAxis.Minimum, yAxis.Maximum);
                plotModel.Series.Add(areaSeries);
            }

            // Black line with circle markers over data, which for the standard-weight chart is the
            // weight list.
            var lineSeries1 = new LineSeries();
            lineSeries1.LineStyle = LineStyle.Solid;
            lineSeries1.BrokenLineThickness = 0;
            lineSeries1.StrokeThickness = 1;
            lineSeries1.Color = OxyColors.Black;
            lineSeries1.ItemsSource = data;
            lineSeries1.MarkerSize = 8;
            lineSeries1.MarkerType = MarkerType.Circle;
            lineSeries1.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            lineSeries1.MarkerFill = OxyColor.FromRgb(224, 224, 224);
            plotModel.Series.Add(lineSeries1);

            List<DataPoint> points = new List<DataPoint>();
            // The single enlarged marker highlights the selected test date. Its position comes
            // from _currentCount, which GetGraphData sets; -1 highlights none.
            if (_currentCount >= 0 && _currentCount < data.Count)
            {
                DataPoint highlightPoint = data.ElementAt(_currentCount);
                points.Add(highlightPoint);
            }

            // Added last, so its larger filled marker draws on top. It holds zero or one point, so
            // no segment is drawn.
            var lineSeries2 = new LineSeries();
            lineSeries2.LineStyle = LineStyle.Solid;
            lineSeries2.BrokenLineThickness = 0;
            lineSeries2.StrokeThickness = 2;
            lineSeries2.Color = OxyColors.Black;
            lineSeries2.ItemsSource = points;
            lineSeries2.MarkerSize = 10;
            lineSeries2.MarkerType = MarkerType.Circle;
            lineSeries2.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            lineSeries2.MarkerFill = OxyColor.FromRgb(36, 180, 224);
            plotModel.Series.Add(lineSeries2);

            return plotModel;
        }

        /// <summary>
        /// Numbers the entries from 1 in order. For example, three records become (1,v1), (2,v2),
        /// (3,v3). Empty input returns null instead of an empty list.
        /// </summary>
        private List<DataPoint> GetDataPoint(List<MstqGraphData> data)
        {
            List<DataPoint> dataPoints = new List<DataPoint>();
            double count = 1;
            foreach (var item in data)
            {
                var point = new DataPoint(count, item.TestItemValue);
                dataPoints.Add(point);
                count++;
            }

            if (data == null || (data != null && data.Count <= 0))
            {
                return null;
            }
            else
            {
                return dataPoints;
            }
        }

        /// <summary>
        /// The four points trace a rectangle across the full X range between Y 18.5 and 25,
        /// whatever the item. itemCode and maxY are not used.
        /// </summary>
        private List<DataPoint> GetReferenceDataPoint(string itemCode, double maxX, double minX, double maxY)
        {
            return new List<DataPoint>() { new DataPoint(minX, 25), new DataPoint(maxX, 25), new DataPoint(maxX, 18.5), new DataPoint(minX, 18.5) };
        }

        /// <summary>
        /// Only whole ticks from 1 to the label count get a date: 3.0 gives _graphDateList[2],
        /// while 0, 6 and 2.5 give an empty string, leaving the padded edges unlabeled.
        /// </summary>
        private string DateTimeFormatter(double index)
        {
            double roundValue = System.Math.Round(index);
            if (index > 0 && index <= _graphDateList.Count && index.Equals(roundValue))
            {
                return _graphDateList[(int)index - 1];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// For "TopPage" the busy flag is raised around the controller call, and both busy and lock
        /// are cleared afterwards. For any other page, _locker stays set after the call.
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            if (_locker) { return; }

            _locker = true;
            if(pageName == "TopPage")
            {
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName, false, false, true);
            if(pageName == "TopPage")
            {
                IsBusy = false;
                _locker = false;
            }
        }

        /// <summary>
        /// Polls every 50 ms until an event has given _currentItem a value. It then takes the lock
        /// that SetItemsImple releases once both graphs are assigned.
        /// </summary>
        public async void CreateItems()
        {
            while (_currentItem == null)
            {
                await Task.Delay(50);
            }
            _locker = true;
            CoverVisible = false;
            SetItems();
        }

        /// <summary>
        /// Resets the axes and nulls both models so the view drops them; CreateItems builds fresh
        /// ones.
        /// </summary>
        public void ClearItems()
        {
            if (GraphDataBMI != null)
            {
                GraphDataBMI.ResetAllAxes();
                GraphDataBMI = null;
            }

            if (GraphDataSTDW != null)
            {
                GraphDataSTDW.ResetAllAxes();
                GraphDataSTDW = null;
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so the default pop never runs; a press
        /// while locked or busy is simply swallowed. The leading "/" makes Prism navigate by
        /// absolute path to the history page under the master-detail root. The navigation is not
        /// awaited, so the title event fires while it is still running.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (_locker || IsBusy) { return true; }
            _locker = true;

            _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
            _navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage/DietHistoryPage", null, null, true);
            _eventAggregator.GetEvent<ChangeTitleEvent>().Publish(Resources.Top_menu_diet);

            return true;
        }

        /// <summary>
        /// Shows the notification alert. Only when it returns true does this publish the
        /// unsubscribe event and navigate by absolute path to TopPage; otherwise nothing changes.
        /// </summary>
        public async override void OnNotificationReceived()
        {
            PushNotificationDisplayAlert displayAlert = new PushNotificationDisplayAlert(_pageDialogService);
            bool isBackButton = await displayAlert.ShowDisplayAlertInfo();
            if (isBackButton)
            {
                _eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
                await _navigationService.NavigateAsync(string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage"), null, null, true);
            }
            else
            {
                return;
            }
        }
    }
}
