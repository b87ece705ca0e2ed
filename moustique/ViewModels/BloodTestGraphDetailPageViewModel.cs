/*
 * Shows the history of one blood-test item as an OxyPlot chart and highlights the exam chosen on
 * the results page. Two aggregator events feed it: one stores the selected exam, the other stores
 * the item name. CreateItems waits for the exam, then GetGraphData loads that item's results from
 * the contents service, records one date label per result and finds the index of the selected
 * exam's date. GetPlotModel then builds the axes, a shaded reference band, the result markers and
 * a larger highlight marker. The index and the label list are shared state that the X-axis label
 * formatter reads.
 */
using moustique.Views;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace moustique.ViewModels
{
    /// <summary>
    /// 血液検査分析画面ViewModel
    /// </summary>
    public class BloodTestGraphDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for GraphData; null until CreateItems runs and again after ClearItems.
        /// </summary>
        PlotModel _graphData;
        private IEventAggregator _eventAggregator;
        private INavigationService _navigationService;
        /// <summary>
        /// Item name used as the itemCode for the chart; it is set only through SelectedItem from
        /// OnGraphSelected.
        /// </summary>
        string _selected = string.Empty;
        private IMstqContents _mstqContentsService;
        /// <summary>
        /// One "MM/dd" label per plotted result, in the same order as the data points, so the label
        /// for X = n is at position n - 1.
        /// </summary>
        private List<string> _graphDateList = new List<string>();
        /// <summary>
        /// Exam delivered by ResultPageEvent; null until that event arrives, which is why
        /// CreateItems polls for it. The creatinine branches also read its _Kensa.Sex.
        /// </summary>
        private MstqTestContents _currentItem = null;
        /// <summary>
        /// Zero-based index of the plotted result whose date equals the selected exam's date, or -1
        /// when no date matches.
        /// </summary>
        private int _currentCount = -1;
        private ViewModelController _controller;
        public BloodTestGraphDetailPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, IPageDialogService pageDialogService)
        {
            this._eventAggregator = eventAggregator;
            this._mstqContentsService = mstqContentsService;

            this._navigationService = navigationService;
            // Subscribing in the constructor lets events published after construction reach this
            // instance before CreateItems runs.
            this._eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            this._eventAggregator.GetEvent<SelectedCategoryEvent>().Subscribe(OnGraphSelected);
            // Handles page navigation for NavigationEventRecieve.
            _controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

        public PlotModel GraphData
        {
            get { return _graphData; }
            set { this.SetProperty(ref _graphData, value); }
        }

        /// <summary>
        /// 検査結果画面で選択されたアイテム
        /// </summary>
        /// <param name="selectedItem"></param>
        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            // Only stores the exam; the chart is built later by CreateItems.
            _currentItem = selectedItem;
        }

        /// <summary>
        /// 選択されたセルの項目名
        /// </summary>
        public string SelectedItem { 
            get { return _selected; }
            // The property name is passed explicitly to SetProperty.
            set { this.SetProperty(ref this._selected, value, "SelectedItem"); }
        }

        /// <summary>
        /// 選択された項目名
        /// </summary>
        /// <param name="itemName"></param>
        private void OnGraphSelected(string itemName)
        {
            SelectedItem = itemName;
        }

        private void SetGraphData()
        {
        }

        /// <summary>
        /// グラフデータ
        /// </summary>
        /// <param name="testkind"></param>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        private PlotModel GetGraphData(string testkind, string itemCode)
        {
            // The order of the returned results is the left-to-right order of the chart.
            var items = _mstqContentsService.GetKensaResultItemPick(testkind, itemCode, true);

            var datas = items.ToList();
            // Cleared first so that a rebuild does not add labels after those of an earlier chart.
            _graphDateList.Clear();
            // Reset so that a highlight index from an earlier chart cannot carry over when no date
            // matches this time.
            _currentCount = -1;
            int count = 0;
            foreach (var item in datas)
            {
                var date = item.TestDate;
                // If several results share the selected date, the last one wins because the index
                // is overwritten on each match.
                if (date.Equals(_currentItem.GetKensaDate()))
                {
                    _currentCount = count;
                }
                _graphDateList.Add(date.ToString("MM/dd"));
                count++;
            }
            // Points and labels come from the same list in the same order, so point n and label n
            // - 1 describe the same exam.
            var points = GetDataPoint(datas);
            return GetPlotModel(points, itemCode);
        }

        /// <summary>
        /// プロットの生成
        /// </summary>
        /// <param name="data"></param>
        /// <param name="itemCode"></param>
        /// <returns></returns>
        private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
        {
            var renderer = new PlotModel();

            //背景透明
            renderer.Background = OxyColors.Transparent;
            // The left margin of 30 and the bottom margin of 20 leave room for the Y-axis values
            // and the date labels.
            renderer.PlotMargins = new OxyThickness(30, 0, 0, 20);
            renderer.PlotAreaBackground = OxyColor.FromRgb(235, 235, 235);
            renderer.PlotAreaBorderColor = OxyColors.Transparent;
            //軸関係
            var x_series = new LinearAxis();
            x_series.Position = AxisPosition.Bottom;
            // Each X tick is turned into a date label by DateTimeFormatter rather than being shown
            // as a number.
            x_series.LabelFormatter = DateTimeFormatter;
            x_series.Angle = 0;
            x_series.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            x_series.TitleColor = OxyColors.Transparent;
            x_series.TextColor = OxyColors.Black;
            x_series.TickStyle = TickStyle.None;
            x_series.IsZoomEnabled = true;
            x_series.MajorGridlineColor = OxyColors.SlateGray;
            x_series.MajorGridlineStyle = LineStyle.None;
            x_series.MajorGridlineThickness = 0.7;
            x_series.IntervalLength = 60;
            // The visible range is X = 6, so five exams fit; the absolute maximum leaves one unit
            // after the last exam, so later exams can be panned into view.
            x_series.Maximum = 6;
            // Points start at X = 1, so this is normally 0. Min and Max throw
            // InvalidOperationException on an empty list, so this method needs at least one point.
            x_series.Minimum = data.Min(x => x.X) - 1;
            // Example: with 8 results X runs from 1 to 8 and the absolute maximum is 9. With 3
            // results it stays at 6.
            x_series.AbsoluteMaximum = Math.Max(6, data.Max(x => x.X) + 1);
            x_series.AbsoluteMinimum = data.Min(x => x.X) - 1;
            renderer.Axes.Add(x_series);

            var y_series = new LinearAxis();
            y_series.Position = AxisPosition.Left;
            y_series.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
            // The tick number format depends on the item.
            y_series.StringFormat = CommonDef.ItemNameToValueFormat(itemCode);
            y_series.TitleColor = OxyColors.Transparent;
            y_series.TextColor = OxyColors.Black;
            y_series.TickStyle = TickStyle.None;
            y_series.IsZoomEnabled = true;
            y_series.MajorGridlineColor = OxyColors.SlateGray;
            y_series.MajorGridlineStyle = LineStyle.None;
            y_series.MajorGridlineThickness = 0.7;
            y_series.IntervalLength = 30;
            // Example for glucose: a highest value of 180 gives 250, while a highest value of 300
            // gives 370.
            y_series.Maximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            y_series.Minimum = 0;
            // Same value as Maximum, so zooming and panning cannot go above the computed top.
            y_series.AbsoluteMaximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            y_series.AbsoluteMinimum = 0;
            renderer.Axes.Add(y_series);

            var plot_series1 = new AreaSeries();
            plot_series1.StrokeThickness = 0;
            plot_series1.BrokenLineThickness = 0;
            // The alpha of 217 makes the band slightly translucent over the grey plot area.
            plot_series1.Color = OxyColor.FromArgb(217, 36, 180, 224);
            // The shaded band spans the whole X range and uses the Y maximum already
            // computed, so the axes must be configured before this call.
            plot_series1.ItemsSource = GetReferenceDataPoint(itemCode, x_series.AbsoluteMaximum, x_series.Minimum, y_series.Maximum);
            renderer.Series.Add(plot_series1);

            var plot_series2 = new LineSeries();
            plot_series2.LineStyle = LineStyle.None;
            plot_series2.BrokenLineThickness = 0;
            plot_series2.StrokeThickness = 1;
            plot_series2.Color = OxyColors.Black;
            // With LineStyle.None only the circle markers are drawn, with no line between them.
            plot_series2.ItemsSource = data;
            plot_series2.MarkerSize = 10;
            plot_series2.MarkerType = MarkerType.Circle;
            plot_series2.MarkerStroke= OxyColor.FromRgb(36, 180, 224);
            plot_series2.MarkerFill = OxyColor.FromRgb(224, 224, 224);
            renderer.Series.Add(plot_series2);

            var datas = new List<DataPoint>();
            // _currentCount is set only when an exam date equals the selected exam's date; if none
            // matches it stays -1 and no point is highlighted.
            if (_currentCount >= 0 && _currentCount < data.Count)
            {
                // The highlight uses the same point as the normal marker at that index.
                var point = data.ElementAt(_currentCount);
                datas.Add(point);
            }

            var plot_series3 = new LineSeries();
            plot_series3.LineStyle = LineStyle.None;
            plot_series3.BrokenLineThickness = 0;
            plot_series3.StrokeThickness = 1;
            plot_series3.Color = OxyColors.Black;
            plot_series3.ItemsSource = datas;
            // The larger marker is added after the normal series, so it is drawn over the marker
            // at the same point.
            plot_series3.MarkerSize = 13;
            plot_series3.MarkerType = MarkerType.Circle;
            plot_series3.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            plot_series3.MarkerFill = OxyColor.FromRgb(36, 180, 224);
            renderer.Series.Add(plot_series3);

            return renderer;
        }

        /// <summary>
        /// プロットデータ生成
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private  List<DataPoint> GetDataPoint(List<MstqGraphData> data)
        {
            var points = new List<DataPoint>();
            // Counting from 1 matches DateTimeFormatter, which subtracts 1 to index the label
            // list.
            double count = 1;
            foreach(var item in data)
            {
                var point = new DataPoint(count, item.TestItemValue);
                points.Add(point);
                count++;
            }
            return points;
        }

        /// <summary>
        /// 基準値描画枠
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="maxX"></param>
        /// <param name="minX"></param>
        /// <param name="maxY"></param>
        /// <returns></returns>
        private List<DataPoint> GetReferenceDataPoint(string itemCode, double maxX , double minX ,double maxY)
        {
            var points = new List<DataPoint>();
            // Element 0 is the upper limit of the reference band and element 1 is the lower limit.
            var ls = GetReferenceValue(itemCode, maxY);
            // The four corners go along the upper edge from minX to maxX, then back along the
            // lower edge.
            points.Add(new DataPoint(minX, ls[0]));
            points.Add(new DataPoint(maxX, ls[0]));
            points.Add(new DataPoint(maxX, ls[1]));
            points.Add(new DataPoint(minX, ls[1]));
            

            return points;
        }

        /// <summary>
        /// Y軸最大値
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private double GetMaxValue(string itemCode, double max)
        {
            // An item name that matches no branch returns 0, which leaves the Y axis with a range
            // of 0 to 0.
            double result = 0;
            if (itemCode == Resources.Msg_HbA1c)
            {
                // Each branch uses a fixed floor, or the highest value plus headroom. For HbA1c a
                // highest value of 12 gives 15, and 16 gives 21.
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
                // The floor depends on _Kensa.Sex: 2.1 when it is 0, 3 otherwise.
                if (_currentItem._Kensa.Sex == 0)
                {
                    result = max > 2.1 ? max + 1 : 2.1;
                }
                else
                {
                    result = max > 3 ? max + 1 : 3;
                }
            }
            return result;
        }

        /// <summary>
        /// 基準値
        /// </summary>
        /// <param name="itemCode"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private List<double> GetReferenceValue(string itemCode, double max)
        {
            // The returned list always has two elements: x is the upper limit and y is the lower
            // limit.
            List<double> ls = new List<double>();
            double x = 0;
            double y = 0;
            if (itemCode == Resources.Msg_HbA1c)
            {
                x = 5.5;
                // A lower limit of 0 makes the band start at the bottom of the Y axis.
                y = 0;
            }
            else if (itemCode == Resources.Msg_Glucose)
            {
                x = 99;
                y = 0;
            }
            else if (itemCode == Resources.Msg_BloodUreaNitrogen)
            {
                x = 20;
                y = 8;
            }
            else if (itemCode == Resources.Msg_TotalProtein)
            {
                x = 8;
                y = 6.5;
            }
            else if (itemCode == Resources.Msg_TotalCholesterol)
            {
                x = 199;
                y = 140;
            }
            else if (itemCode == Resources.Msg_HDLCholesterol)
            {
                x = 119;
                y = 40;
            }
            else if (itemCode == Resources.Msg_LDLCholesterol)
            {
                x = 119;
                y = 60;
            }
            else if (itemCode == Resources.Msg_UricAcid)
            {
                x = 7;
                y = 2.1;
            }
            else if (itemCode == Resources.Msg_Albumin)
            {
                // The upper limit is the max passed in, which GetPlotModel sets to the Y-axis
                // maximum, so the band reaches the top of the chart.
                x = max;
                y = 4;
            }
            else if (itemCode == Resources.Msg_GOTAST)
            {
                x = 30;
                y = 0;
            }
            else if (itemCode == Resources.Msg_GPTALT)
            {
                x = 30;
                y = 0;
            }
            else if (itemCode == Resources.Msg_GammaGTP)
            {
                x = 50;
                y = 0;
            }
            else if (itemCode == Resources.Msg_Triglyceride)
            {
                x = 149;
                y = 30;
            }
            else if (itemCode == Resources.Msg_Creatinine)
            {
                // The upper limit depends on _Kensa.Sex: 0.7 when it is 0, 1 otherwise.
                x = _currentItem._Kensa.Sex == 0 ? 0.7 : 1;
                y = 0;
            }
            // When no item name matches, both limits stay 0 and the band has no height.
            ls.Add(x);
            ls.Add(y);

            return ls;
        }

        /// <summary>
        /// X方向ラベル
        /// </summary>
        private string DateTimeFormatter(double index)
        {
            // Only whole-number ticks inside 1..Count get a label. With 3 labels, 2.0 gives label
            // 1, while 2.5, 0 and 4 give an empty string.
            var round = Math.Round(index);
            if (index > 0 && index <= _graphDateList.Count && index.Equals(round))
                return _graphDateList[(int)(index - 1)];
            return string.Empty;
        }

        //-------------------------------------------------------------
        // Commands
        //-------------------------------------------------------------
        /// <summary>
        /// NavigationService通知受信時
        /// </summary>
        public async void NavigationEventRecieve(String pageName)
        {
            // クリック制御
            if (pageName == "TopPage") IsBusy = true;
            // IsBusy stays true while navigating to TopPage, so OnBackButtonPressed ignores
            // presses until the navigation finishes.
            await _controller.NavigationEventRecieved(pageName, false, false, true);
            if (pageName == "TopPage") IsBusy = false;
        }

        public async void CreateItems()
        {
            while (_currentItem == null) await Task.Delay(50);
            // Clears the back-button lock so the page can be left again after a rebuild.
            _locker = false;
            // The exam kind is both the page title and the testkind passed to the contents
            // service.
            Title = _currentItem.GetKensaKind();

            // SelectedItem must already hold the item name; it is the itemCode for the query and
            // for every item-specific branch.
            GraphData = GetGraphData(Title, SelectedItem);
        }

        /// <summary>
        /// Back data clear
        /// </summary>
        public void ClearItems()
        {
            // Emptying the labels together with the chart means a later chart starts from an empty
            // label list.
            _graphDateList.Clear();
            GraphData = null;
        }

        /// <summary>
        /// BackButton 押下時
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // Returning true while locked or busy treats the press as handled without navigating.
            // Setting _locker stops repeated presses from going back twice, until CreateItems
            // clears it.
            if (_locker || IsBusy) return true;
            _locker = true;

            // The navigation is started but not awaited, and every path returns true.
            this._navigationService.GoBackAsync();
            return true;
        }
    }
}
