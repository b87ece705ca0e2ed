/*
 * Shows one test item's results over time as an OxyPlot chart, with a shaded reference band and
 * the currently viewed result drawn larger. Two Prism events feed it: ResultPageEvent supplies the
 * current result and SelectedCategoryEvent supplies the item code. CreateItems waits until the
 * result has arrived, then calls GetGraphData. GetGraphData fetches the data, builds the x-axis
 * date labels and the current index, and hands the points to GetPlotModel. GetPlotModel reads
 * _graphDateList through DateTimeFormatter and _currentCount for the highlight, so both must be
 * filled by GetGraphData before it runs.
 */
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    public class MedicalCheckGraphDetailPageViewModel : BaseViewModel
    {
        private PlotModel _graphData;
        /// <summary>
        /// Holds the item code from SelectedCategoryEvent; CreateItems passes it to GetGraphData as
        /// the item code.
        /// </summary>
        private string _selected = string.Empty;
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly ILocalContents _localContentsService;
        /// <summary>
        /// One "MM/dd" label per plotted x position, in point order: entry 0 labels x = 1. The list
        /// can be shorter than the point list, and positions without an entry show no label.
        /// </summary>
        private List<string> _graphDateList = new List<string>();
        /// <summary>
        /// Stays null until ResultPageEvent delivers a result; CreateItems polls this field before
        /// drawing.
        /// </summary>
        private MstqTestContents _currentItem = null;
        /// <summary>
        /// Zero-based index of the point whose test date equals the current result's date, or -1
        /// while no match has been seen; GetPlotModel uses it to pick the highlighted point.
        /// </summary>
        private int _currentCount = -1;
        private ViewModelController _controller = null;

        /// <summary>
        /// Both event subscriptions are made here, so events published before construction are not
        /// seen. The ViewModelController receives the same services and handles page navigation for
        /// NavigationEventRecieve.
        /// </summary>
        public MedicalCheckGraphDetailPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, ILocalContents localContentsService, IPageDialogService pageDialogService)
        {
            _eventAggregator = eventAggregator;
            _navigationService = navigationService;
            _localContentsService = localContentsService;
            _eventAggregator.GetEvent<ResultPageEvent>()
           .Subscribe(OnResultPageEventReceived);
            _eventAggregator.GetEvent<SelectedCategoryEvent>()
            .Subscribe(OnSelectedCategoryReceived);
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, localContentsService, pageDialogService);
        }

        public PlotModel GraphData
        {
            get { return _graphData; }
            set { SetProperty(ref _graphData, value); }
        }
        public string SelectedItem
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }
        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            _currentItem = selectedItem;
        }
        private void OnSelectedCategoryReceived(string itemName)
        {
            SelectedItem = itemName;
        }
        /// <summary>
        /// Builds labels while scanning the results in the order the service returns them. With
        /// five or fewer results, every date gets a label. With more, labels stop after the first
        /// five when the current result is among them; otherwise labelling continues up to and
        /// including the current result. For example, with 8 results and the current one at index
        /// 6, labels are made for indexes 0 to 6, and the eighth point has none. All points are
        /// still plotted.
        /// </summary>
        private PlotModel GetGraphData(string testkind, string itemCode)
        {
            IEnumerable<MstqGraphData> result = _localContentsService.GetKensaResultItemPick(testkind, itemCode, true);
            List<MstqGraphData> list = result.ToList();
            // The list and index are reset on each call, so a redraw does not keep labels or a
            // highlight from an earlier item.
            _graphDateList.Clear();
            _currentCount = -1;
            int count = 0;
            foreach (MstqGraphData item in list)
            {
                DateTime date = item.TestDate;
                // Exact DateTime equality. If several entries match, a later one overwrites the
                // index, unless the loop has already stopped.
                if (date.Equals(_currentItem.GetKensaDate()))
                {
                    _currentCount = count;
                }
                if (list.Count > 5)
                {
                    // The current result lies past the first five, so its own label is added and
                    // the scan ends there.
                    if (_currentCount >= 5)
                    {
                        DateTime local = TimeZoneInfo.ConvertTime(date, TimeZoneInfo.Local);
                        _graphDateList.Add(local.ToString("MM/dd"));
                        break;
                    }
                    // Five labels are done and the current result was among them, so no further
                    // labels are needed.
                    if (count >= 5 && (_currentCount >= 0 && _currentCount < 5))
                    {
                        break;
                    }
                }
                DateTime localTime = TimeZoneInfo.ConvertTime(date, TimeZoneInfo.Local);
                _graphDateList.Add(localTime.ToString("MM/dd"));
                count++;
            }
            return GetPlotModel(GetDataPoint(list), itemCode);
        }
        private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
        {
            // Points sit at x = 1..n, so the x-axis minimum of min - 1 puts the first point one
            // slot in from the left edge.
            PlotModel plot = new PlotModel();
            plot.Background = OxyColors.Transparent;
            plot.PlotMargins = new OxyThickness(30.0d, 0, 0, 20.0d);
            plot.PlotAreaBackground = OxyColor.FromRgb(235, 235, 235);
            plot.PlotAreaBorderColor = OxyColors.Transparent;

            LinearAxis xAxis = new LinearAxis();
            xAxis.Position = AxisPosition.Bottom;
            // Turns numeric tick positions back into date labels via _graphDateList.
            xAxis.LabelFormatter = DateTimeFormatter;
            xAxis.Angle = 0;
            xAxis.FontSize = Device.GetNamedSize(NamedSize.Small, (typeof(Label)));
            xAxis.TitleColor = OxyColors.Transparent;
            xAxis.TextColor = OxyColors.Black;
            xAxis.TickStyle = TickStyle.None;
            xAxis.IsZoomEnabled = true;
            xAxis.MajorGridlineColor = OxyColors.SlateGray;
            xAxis.MajorGridlineStyle = LineStyle.Solid;
            xAxis.MajorGridlineThickness = 0.7d;
            xAxis.IntervalLength = 60d;
            // The fixed maximum of 6 keeps at most six points in view. Points 1 to 5 fit, with one
            // slot of space after them. AbsoluteMaximum leaves one slot after the last point, so
            // later points can be panned into view.
            xAxis.Maximum = 6;
            xAxis.Minimum = data.Min(x => x.X) - 1;
            xAxis.AbsoluteMaximum = Math.Max(6, data.Max(x => x.X) + 1);
            xAxis.AbsoluteMinimum = data.Min(x => x.X) - 1;

            plot.Axes.Add(xAxis);

            LinearAxis yAxis = new LinearAxis();
            yAxis.Position = AxisPosition.Left;
            yAxis.FontSize = Device.GetNamedSize(NamedSize.Small, (typeof(Label)));
            yAxis.TitleColor = OxyColors.Transparent;
            yAxis.TextColor = OxyColors.Black;
            yAxis.TickStyle = TickStyle.None;
            // The value format depends on the item code.
            yAxis.StringFormat = CommonDef.ItemNameToValueFormat(itemCode);
            yAxis.IsZoomEnabled = true;
            yAxis.MajorGridlineColor = OxyColors.SlateGray;
            yAxis.MajorGridlineStyle = LineStyle.Solid;
            yAxis.MajorGridlineThickness = 0.7d;
            yAxis.IntervalLength = 30d;
            // The same computed ceiling serves as both the visible and the absolute maximum, so
            // the y-axis cannot be panned above it. The minimum is pinned at 0.
            yAxis.Maximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            yAxis.Minimum = 0;
            yAxis.AbsoluteMaximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            yAxis.AbsoluteMinimum = 0;

            plot.Axes.Add(yAxis);

            AreaSeries normalArea = new AreaSeries();
            normalArea.StrokeThickness = 0;
            normalArea.BrokenLineThickness = 0;
            normalArea.Color = OxyColor.FromArgb(217,36,180,224);
            // The band runs from the visible x minimum to the absolute x maximum, so it still
            // covers the chart after panning right.
            normalArea.ItemsSource = GetReferenceDataPoint(itemCode, xAxis.AbsoluteMaximum, xAxis.Minimum, yAxis.Maximum);
            plot.Series.Add(normalArea);

            LineSeries lineSeries = new LineSeries();
            // No connecting line is drawn; each result appears only as a circle marker.
            lineSeries.LineStyle = LineStyle.None;
            lineSeries.BrokenLineThickness = 0;
            lineSeries.StrokeThickness = 1;
            lineSeries.Color = OxyColors.Black;
            lineSeries.ItemsSource = data;
            lineSeries.MarkerSize = 10;
            lineSeries.MarkerType = MarkerType.Circle;
            lineSeries.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            lineSeries.MarkerFill = OxyColor.FromRgb(224, 224, 224);

            plot.Series.Add(lineSeries);

            List<DataPoint> currentPoint = new List<DataPoint>();
            // A one-point series drawn over the others with a larger marker (13 against 10),
            // filled with the stroke colour, to highlight the current result.
            DataPoint point = data.ElementAt(_currentCount);
            currentPoint.Add(point);
            LineSeries selectedSeries = new LineSeries();
            selectedSeries.LineStyle = LineStyle.None;
            selectedSeries.BrokenLineThickness = 0;
            selectedSeries.StrokeThickness = 1;
            selectedSeries.Color = OxyColors.Black;
            selectedSeries.ItemsSource = currentPoint;
            selectedSeries.MarkerSize = 13;
            selectedSeries.MarkerType = MarkerType.Circle;
            selectedSeries.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            selectedSeries.MarkerFill = OxyColor.FromRgb(36, 180, 224);

            plot.Series.Add(selectedSeries);

            return plot;
        }
        /// <summary>
        /// Numbers the results 1, 2, 3… in list order and uses the test value as y. That integer x
        /// is what DateTimeFormatter maps back to a label.
        /// </summary>
        private List<DataPoint> GetDataPoint(List<MstqGraphData> data)
        {
            List<DataPoint> pointList = new List<DataPoint>();

            double count = 1;
            foreach(MstqGraphData item in data)
            {
                DataPoint dataPoint = new DataPoint(count, item.TestItemValue);
                pointList.Add(dataPoint);
                ++count;
            }
            return pointList;
        }
        /// <summary>
        /// Returns the four corners of the reference rectangle, in order: upper-left, upper-right,
        /// lower-right, lower-left. range[0] is the upper bound and range[1] the lower, as
        /// GetReferenceValue orders them. For total cholesterol, the corners span y 140 to 199.
        /// </summary>
        private List<DataPoint> GetReferenceDataPoint(string itemCode, double maxX, double minX, double maxY)
        {
            List<DataPoint> pointList = new List<DataPoint>();
            List<double> range = GetReferenceValue(itemCode, maxY);

            pointList.Add(new DataPoint(minX, range[0]));
            pointList.Add(new DataPoint(maxX, range[0]));
            pointList.Add(new DataPoint(maxX, range[1]));
            pointList.Add(new DataPoint(minX, range[1]));

            return pointList;
        }
        /// <summary>
        /// Gives each item a fixed ceiling, raised by an item-specific margin when the data exceeds
        /// it. For HbA1c, a peak of 12 gives 15 and a peak of 17 gives 22. An item code that
        /// matches no branch gives 0.
        /// </summary>
        private double GetMaxValue(string itemCode, double max)
        {
            double yMax = 0;
            if (itemCode == Resources.Msg_HbA1c)
            {
                yMax = max > 15 ? max + 5 : 15;
            }
            else if (itemCode == Resources.Msg_Glucose)
            {
                yMax = max > 250 ? max + 70 : 250;
            }
            else if (itemCode == Resources.Msg_BloodUreaNitrogen)
            {
                yMax = max > 32 ? max + 15 : 32;
            }
            else if (itemCode == Resources.Msg_TotalProtein)
            {
                yMax = max > 14 ? max + 5 : 14;
            }
            else if (itemCode == Resources.Msg_TotalCholesterol)
            {
                yMax = max > 300 ? max + 100 : 300;
            }
            else if (itemCode == Resources.Msg_HDLCholesterol)
            {
                yMax = max > 200 ? max + 60 : 200;
            }
            else if (itemCode == Resources.Msg_LDLCholesterol)
            {
                yMax = max > 200 ? max + 60 : 200;
            }
            else if (itemCode == Resources.Msg_UricAcid)
            {
                yMax = max > 15 ? max + 5 : 15;
            }
            else if (itemCode == Resources.Msg_Albumin)
            {
                yMax = max > 8 ? max + 2 : 8;
            }
            else if (itemCode == Resources.Msg_GOTAST)
            {
                yMax = max > 90 ? max + 30 : 90;
            }
            else if (itemCode == Resources.Msg_GPTALT)
            {
                yMax = max > 90 ? max + 30 : 90;
            }
            else if (itemCode == Resources.Msg_GammaGTP)
            {
                yMax = max > 150 ? max + 50 : 150;
            }
            else if (itemCode == Resources.Msg_Triglyceride)
            {
                yMax = max > 250 ? max + 50 : 250;
            }
            else if (itemCode == Resources.Msg_Creatinine)
            {
                // Creatinine is the only item whose ceiling depends on the current result's Sex
                // value: 0 uses 3, and any other value uses 2.1.
                if (_currentItem._Kensa.Sex == 0)
                {
                    yMax = max > 3 ? max + 1 : 3;
                }
                else
                {
                    yMax = max > 2.1 ? max + 1 : 2.1;
                }
            }
            return yMax;
        }
        /// <summary>
        /// Returns a two-element list: the upper bound first, then the lower bound. An unmatched
        /// item code yields 0 and 0.
        /// </summary>
        private List<double> GetReferenceValue(string itemCode, double max)
        {
            List<double> referenceList = new List<double>();
            double maxValue = 0;
            double minvalue = 0;

            if (itemCode == Resources.Msg_HbA1c)
            {
                maxValue = 5.5;
                minvalue = 0;
            }
            else if (itemCode == Resources.Msg_Glucose)
            {
                maxValue = 99;
                minvalue = 0;
            }
            else if (itemCode == Resources.Msg_BloodUreaNitrogen)
            {
                maxValue = 20;
                minvalue = 8;
            }
            else if (itemCode == Resources.Msg_TotalProtein)
            {
                maxValue = 8;
                minvalue = 6.5;
            }
            else if (itemCode == Resources.Msg_TotalCholesterol)
            {
                maxValue = 199;
                minvalue = 140;
            }
            else if (itemCode == Resources.Msg_HDLCholesterol)
            {
                maxValue = 119;
                minvalue = 40;
            }
            else if (itemCode == Resources.Msg_LDLCholesterol)
            {
                maxValue = 119;
                minvalue = 60;
            }
            else if (itemCode == Resources.Msg_UricAcid)
            {
                maxValue = 7;
                minvalue = 2.1;
            }
            else if (itemCode == Resources.Msg_Albumin)
            {
                // For albumin the band has no fixed top. It uses the value passed in, which is the
                // y-axis maximum, so the band reaches the top of the chart.
                maxValue = max;
                minvalue = 4;
            }
            else if (itemCode == Resources.Msg_GOTAST)
            {
                maxValue = 30;
                minvalue = 0;
            }
            else if (itemCode == Resources.Msg_GPTALT)
            {
                maxValue = 30;
                minvalue = 0;
            }
            else if (itemCode == Resources.Msg_GammaGTP)
            {
                maxValue = 50;
                minvalue = 0;
            }
            else if (itemCode == Resources.Msg_Triglyceride)
            {
                maxValue = 149;
                minvalue = 30;
            }
            else if (itemCode == Resources.Msg_Creatinine)
            {
                // As with the ceiling, a Sex value of 0 selects 1, and any other value selects
                // 0.7.
                maxValue = _currentItem._Kensa.Sex == 0 ? 1 : 0.7;
                minvalue = 0;
            }
            referenceList.Add(maxValue);
            referenceList.Add(minvalue);

            return referenceList;
        }
        /// <summary>
        /// Gives a label only at whole-number positions from 1 to the label count. For example,
        /// index 3 returns the third label, while 2.5, 0 and any position past the list return an
        /// empty string.
        /// </summary>
        private string DateTimeFormatter(double index)
        {
            double temp = Math.Round(index);
            if(index > 0 && index <= _graphDateList.Count && index.Equals(temp))
            {
                return _graphDateList[(int)index - 1];
            }
            return string.Empty;
        }

        /// <summary>
        /// IsBusy is raised only while navigating to "TopPage". OnBackButtonPressed checks that
        /// flag, so back presses are ignored during that navigation.
        /// </summary>
        public async void NavigationEventRecieve(String pageName)
        {
            if (pageName == "TopPage")
            {
                IsBusy = true;
            }
            await _controller.NavigationEventRecieved(pageName);
            if (pageName == "TopPage")
            {
                IsBusy = false;
            }
        }
        /// <summary>
        /// Polls every 50 ms until OnResultPageEventReceived has set _currentItem. Clearing _locker
        /// here lets OnBackButtonPressed navigate again. The result's kind becomes both the page
        /// title and the test kind passed to the data query.
        /// </summary>
        public async void CreateItems()
        {
            while (_currentItem == null)
            {
                await Task.Delay(50);
            }
            _locker = false;
            Title = _currentItem.GetKensaKind();
            GraphData = GetGraphData(Title, SelectedItem);
        }
        /// <summary>
        /// Drops the labels and the chart. A later CreateItems rebuilds both.
        /// </summary>
        public void ClearItems()
        {
            _graphDateList.Clear();
            GraphData = null;
        }

        /// <summary>
        /// Every path returns true. _locker is set before GoBackAsync, which is not awaited, so
        /// further presses do nothing until CreateItems clears _locker again.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (_locker || IsBusy)
            {
                return true;
            }
            _locker = true;
            _navigationService.GoBackAsync();
            return true;
        }
    }
}
