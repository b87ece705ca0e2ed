/*
 * Builds two OxyPlot charts of diet records: one for BMI, and one that compares standard weight
 * with measured weight. Each chart shows at most five records around the test date of a selected
 * result. The result arrives through ResultPageEvent and the chosen category through
 * SelectedCategoryEvent. CreateItems waits for the result, then calls GetGraphData once per item
 * code. GetGraphData trims the records to a window and fills the shared date labels, _currentCount
 * and _windowStart, which GetPlotModel then reads to window the weight records and pick the
 * highlighted point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Xamarin.Forms;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace moustique.ViewModels
{
    public class DietRecordGraphDetailPageViewModel : BaseViewModel
    {
        private PlotModel _graphDataBMI;
        private PlotModel _graphDataSTDW;
        private bool _isBMI;
        private bool _isStandardWeight;
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        private readonly ILocalContents _localContentsService;
        private string _selected = string.Empty;
        /// <summary>
        /// Result whose test date picks the highlighted record. It is set only by ResultPageEvent,
        /// and CreateItems waits until it is non-null.
        /// </summary>
        private MstqTestContents _currentItem;
        /// <summary>
        /// Axis labels in "MM/dd" local time, one per plotted point in order. Every GetGraphData
        /// call rebuilds them, and DateTimeFormatter reads them.
        /// </summary>
        private List<string> _graphDateList = new List<string>();
        /// <summary>
        /// Zero-based position of the selected record among the plotted points, or -1 when its date
        /// was not found. GetGraphData sets it and GetPlotModel uses it to pick the highlighted
        /// point.
        /// </summary>
        private int _currentCount = -1;
        /// <summary>
        /// Number of records dropped from the front when the window is moved to end at the selected
        /// record, and 0 otherwise. GetPlotModel drops the same number of weight records so both
        /// lists line up.
        /// </summary>
        private int _windowStart = 0;
        private ViewModelController _controller;

        public DietRecordGraphDetailPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContentsService,
            ILocalContents localContentsService,
            IPageDialogService pageDialogService
            )
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _mstqContentsService = mstqContentsService;
            _localContentsService = localContentsService;

            // Both handlers only store state; the charts are built later by CreateItems.
            _eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            _eventAggregator.GetEvent<SelectedCategoryEvent>().Subscribe(OnSelectedCategoryReceived);

            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, localContentsService, pageDialogService);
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

        public string SelectedItem
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }

        public bool IsBMI
        {
            get { return _isBMI; }
            set { SetProperty(ref _isBMI, value); }
        }

        public bool IsStandardWght
        {
            get { return _isStandardWeight; }
            set { SetProperty(ref _isStandardWeight, value); }
        }

        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            _currentItem = selectedItem as MstqTestContents;
        }
        
        /// <summary>
        /// Sets the two flags so that at most one chart is shown: BMI for the BMI name, standard
        /// weight for its name, and neither for any other category.
        /// </summary>
        private void OnSelectedCategoryReceived(string itemName)
        {
            SelectedItem = itemName;

            if (SelectedItem.Equals(Resources.Msg_BMI))
            {
                IsBMI = true;
                IsStandardWght = false;
            }
            else if (SelectedItem.Equals(Resources.Msg_StdWeight))
            {
                IsBMI = false;
                IsStandardWght = true;
            }
            else
            {
                IsBMI = false;
                IsStandardWght = false;
            }
        }

        /// <summary>
        /// Walks the records once, noting where the selected date falls and adding one label per
        /// record, and stops early once a five-record window is settled. With 8 records and the
        /// selected date at index 6, the labels of records 0 to 5 are cut to 2 to 5 and
        /// _windowStart becomes 2. Records 2 to 6 are then kept, _currentCount becomes 4 and the
        /// label of record 6 is appended. With five records or fewer, all are kept.
        /// </summary>
        private PlotModel GetGraphData(string itemCode)
        {
            List<MstqGraphData> allData = _localContentsService.GetDietRecordResultItemPick(itemCode, true).ToList();
            int count = 0;
            // Reset on each call so the window of the previous item code is not reused.
            _currentCount = -1;
            _windowStart = 0;

            _graphDateList.Clear();
            foreach (MstqGraphData data in allData)
            {
                DateTime time = data.TestDate;
                
                // DateTime.Equals compares ticks only, so the record date must match the result
                // date exactly, not just on the same day.
                if (time.Equals(_currentItem.GetKensaDate()))
                {
                    _currentCount = count;
                }
                //データの数が５個より多い場合は最大５個のみを表示する
                if (allData.Count > 5)
                {
                    //最後の記録日にあたる場合は、前回までの記録日を５個表示
                    if (_currentCount >= 5)
                    {
                        // Here the list holds one label per earlier record, at least five, and is
                        // cut to the last four. The selected record's label is added below to make
                        // five.
                        do
                        {
                            _graphDateList.RemoveAt(0);
                        } while (_graphDateList.Count >= 5);                        
                        // Starts the window so that the selected record is its last item.
                        _windowStart = (_currentCount + 1) - 5;
                        allData.RemoveRange(0, _windowStart);
                        // Drops every record after the window, so records newer than the selected
                        // one are not drawn.
                        allData.RemoveRange(5, allData.Count - 5);
                        _currentCount = 5 - 1;
                        DateTime kensaDate = TimeZoneInfo.ConvertTime(time, TimeZoneInfo.Local);
                        _graphDateList.Add(kensaDate.ToString("MM/dd"));
                        break;
                    }
                    //最後に記録した日にあたらない場合は、直近の５個記録を表示
                    else if (count >= 5 && _currentCount >= 0 && _currentCount < 5)
                    {
                        // Reached at the sixth record when the selected date lies among the first
                        // five. The first five records are kept, and their five labels are already
                        // in the list.
                        allData.RemoveRange(5, allData.Count - 5);
                        break;
                    }
                }
                
                // Labels are converted to the local time zone before formatting.
                DateTime time2 = TimeZoneInfo.ConvertTime(time, TimeZoneInfo.Local);
                _graphDateList.Add(time2.ToString("MM/dd"));
                ++count;
            }
            // Points are numbered from 1 on X, matching the label indexes used by
            // DateTimeFormatter.
            List<DataPoint> retData = GetDataPoint(allData);
            return GetPlotModel(retData, itemCode);
        }

        /// <summary>
        /// For the standard weight item, data holds the standard weight points on entry. They are
        /// moved to retData, and data is replaced by the measured weight points, so the main line,
        /// the highlight and the X range always come from data. For BMI, retData stays empty.
        /// </summary>
        private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
        {
            var plotModel = new PlotModel();
            List<DataPoint> retData = new List<DataPoint>();
           
            if (itemCode.Equals(Resources.Msg_StdWeight))
            {
                // Weight records are windowed with the _currentCount and _windowStart left by the
                // standard weight GetGraphData call that just ran.
                List<MstqGraphData> bmiData = _localContentsService.GetDietWeightResultItemPick(true).ToList();

                // With fewer than five weight records, none are trimmed.
                if (bmiData.Count >= 5)
                {
                    if (_currentCount >= 0 && _currentCount < 5)
                    {
                        // The selected date lies in the shown window, so the five records of that
                        // window are kept.
                        bmiData.RemoveRange(0, Math.Min(_windowStart, bmiData.Count - 5));
                        bmiData.RemoveRange(5, bmiData.Count - 5);
                    }
                    else
                    {
                        // When the selected record was not found, the last five weight records are
                        // kept.
                        bmiData.RemoveRange(0, bmiData.Count - 5);
                    }
                }

                retData = data;
                data = GetDataPoint(bmiData);
            }

            plotModel.Background = OxyColors.Transparent;
            plotModel.PlotMargins = new OxyThickness(30, 0, 0,
                20);
            plotModel.PlotAreaBackground = OxyColor.FromRgb(235, 235, 235);
            plotModel.PlotAreaBorderColor = OxyColors.Transparent;

            LinearAxis xAxis = new LinearAxis();
            xAxis.Position = AxisPosition.Bottom;
            xAxis.LabelFormatter = DateTimeFormatter;
            xAxis.Angle = 0;
            xAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            xAxis.TitleColor = OxyColors.Transparent;
            xAxis.TextColor = OxyColors.Black;
            xAxis.TickStyle = TickStyle.None;
            xAxis.IsZoomEnabled = false;
            xAxis.MajorGridlineColor = OxyColors.SlateGray;
            xAxis.MajorGridlineStyle = LineStyle.Solid;
            xAxis.MajorGridlineThickness = 0.7;

            xAxis.IntervalLength = 60;
            xAxis.Maximum = 6;
            // Points sit at X 1 to 5, so the range from 0 to 6 leaves one blank step on each side.
            xAxis.Minimum = data.Min(x => x.X) - 1;
            xAxis.AbsoluteMaximum = 6;
            xAxis.AbsoluteMinimum = data.Min(x => x.X) - 1;

            plotModel.Axes.Add(xAxis);


            LinearAxis yAxis = new LinearAxis();
            yAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            yAxis.TitleColor = OxyColors.Transparent;
            yAxis.TextColor = OxyColors.Black;
            yAxis.Position = AxisPosition.Left;
            yAxis.MajorGridlineColor = OxyColors.SlateGray;
            yAxis.MajorGridlineStyle = LineStyle.Solid;
            yAxis.MajorGridlineThickness = 0.7;
            yAxis.TickStyle = TickStyle.None;
            yAxis.StringFormat = CommonDef.ItemNameToValueFormat(itemCode);
            yAxis.IsZoomEnabled = false;
            yAxis.IntervalLength = 30;
            // The top of the Y axis is 10 above the largest value of both lines, so that the
            // highest marker is not clipped. For example, a largest value of 24.3 gives a maximum
            // of 34.3. The axis always starts at 0.
            yAxis.Maximum = data.Concat(retData).Max(x => x.Y) + 10;
            yAxis.Minimum = 0;
            yAxis.AbsoluteMaximum = data.Concat(retData).Max(x => x.Y) + 10;
            yAxis.AbsoluteMinimum = 0;
            plotModel.Axes.Add(yAxis);

            // Standard weight draws its reference line from retData, while BMI draws a filled band
            // instead. Series added first are drawn beneath the later ones.
            if (itemCode.Equals(Resources.Msg_StdWeight))
            {
                var series3 = new LineSeries
                {
                    LineStyle = LineStyle.Solid,
                    BrokenLineThickness = 0.5,
                    StrokeThickness = 1,
                    Color = OxyColors.DarkGray,
                    ItemsSource = retData,
                    MarkerSize = 8,
                    MarkerType = MarkerType.Diamond,
                    MarkerStroke = OxyColor.FromRgb(233, 140, 62),
                    MarkerFill = OxyColor.FromRgb(233, 140, 62)
                };
                plotModel.Series.Add(series3);
            }
            else
            {
                //理想エリアをAreaSeriesで表示する
                var seriesBase = new AreaSeries();
                seriesBase.StrokeThickness = 0;
                seriesBase.BrokenLineThickness = 0;
                seriesBase.Color = OxyColor.FromArgb(217, 36, 180, 224);
                // The band spans the whole X range between Y values 18.5 and 25. The itemCode and
                // maxY arguments are not used.
                seriesBase.ItemsSource = GetReferenceDataPoint(itemCode, xAxis.Maximum, xAxis.Minimum, yAxis.Maximum);
                plotModel.Series.Add(seriesBase);
            }

            var series1 = new LineSeries
            {
                LineStyle = LineStyle.Solid,
                BrokenLineThickness = 0,
                StrokeThickness = 1,
                Color = OxyColors.Black,
                ItemsSource = data,
                MarkerSize = 10,
                MarkerType = MarkerType.Circle,
                MarkerStroke = OxyColor.FromRgb(36, 180, 224),
                MarkerFill = OxyColor.FromRgb(224, 224, 224)
            };
            plotModel.Series.Add(series1);
            
            // Redraws the selected record alone with a larger filled marker. _currentCount indexes
            // the windowed data, so it lies between 0 and 4 when the date was found.
            var series2 = new LineSeries()
            {
                LineStyle = LineStyle.Solid,
                BrokenLineThickness = 0,
                StrokeThickness = 2,
                Color = OxyColors.Black,
                ItemsSource = new List<DataPoint>() { data.ElementAt(_currentCount) },
                MarkerSize = 13,
                MarkerType = MarkerType.Circle,
                MarkerStroke = OxyColor.FromRgb(36, 180, 224),
                MarkerFill = OxyColor.FromRgb(36, 180, 224),
            };
            plotModel.Series.Add(series2);
            return plotModel;
            
        }

        /// <summary>
        /// Assigns X 1, 2, 3 and so on in list order and takes Y from TestItemValue. Three records
        /// give X values 1, 2 and 3.
        /// </summary>
        private List<DataPoint> GetDataPoint(List<MstqGraphData> data)
        {
            List<DataPoint> retData = new List<DataPoint>();
            double count = 1;
            foreach (MstqGraphData graphData in data)
            {
                DataPoint dataPoint = new DataPoint(count, graphData.TestItemValue);
                retData.Add(dataPoint);
                ++count;
            }
            return retData;
        }

        private List<DataPoint> GetReferenceDataPoint(string itemCode, double maxX, double minX, double maxY)
        {
            return new List<DataPoint>()
            {
                new DataPoint(minX, 25),
                new DataPoint(maxX, 25),
                new DataPoint(maxX, 18.5),
                new DataPoint(minX, 18.5),
            };
        }

        /// <summary>
        /// Returns a label only at whole ticks from 1 to the label count. With five labels, index 3
        /// returns the third label, while 2.5, 0 or 6 return an empty string. Both charts use this
        /// method, so they read the labels left by the latest GetGraphData call.
        /// </summary>
        private string DateTimeFormatter (double index)
        {
            double rIndex = Math.Round(index);
            if (index > 0 && index <= _graphDateList.Count && index.Equals(rIndex))
            {
                return _graphDateList[(int)(index - 1)];
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns at once while _locker is set, so a second tap cannot start another navigation.
        /// The lock is not released here; CreateItems clears it. Only navigation to the top page
        /// shows the busy state.
        /// </summary>
        public async void NavigationEventRecieve(string pageName)
        {
            if (_locker)
            {
                return;
            }
            _locker = true;
            if (pageName == "TopPage")
            {
                this.IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName);

            if (pageName == "TopPage")
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// Polls every 50 ms until ResultPageEvent has supplied the result, then clears the lock.
        /// It builds the BMI chart before the standard weight chart, whose weight windowing reads
        /// the state left by its own GetGraphData call.
        /// </summary>
        public async void CreateItems()
        {
            while(_currentItem == null)
            {
                await Task.Delay(50);
            }
            _locker = false;
            GraphDataBMI = GetGraphData(Resources.Msg_BMI);
            GraphDataSTDW = GetGraphData(Resources.Msg_StdWeight);
        }

        /// <summary>
        /// Resets zoom and pan on each chart that has been built; the models themselves are kept.
        /// </summary>
        public void ClearItems()
        {
            if (GraphDataBMI != null)
            {
                GraphDataBMI.ResetAllAxes();
            }
            if (GraphDataSTDW != null)
            {
                GraphDataSTDW.ResetAllAxes();
            }
        }

        /// <summary>
        /// Always reports the back press as handled. While locked or busy the press is ignored.
        /// Otherwise it sets the lock and starts going back without awaiting, so repeated presses
        /// cannot go back twice.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if(_locker || IsBusy)
            {
                return true;
            }
            _locker = true;
            _navigationService.GoBackAsync();
            return true;
        }
    }
}
