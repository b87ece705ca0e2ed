/*
 * Drives a detail page that plots one test item's result history as markers over a shaded
 * reference band, with the result the user came from drawn larger. Two aggregator events feed it:
 * one carries the selected result, whose kind and date choose the data, and one carries the item
 * code. CreateItems waits until a result has arrived, then GetGraphData fetches the values and
 * fills the date labels and the highlight index that GetPlotModel and the X-axis label formatter
 * read later. Back presses are ignored while busy or already leaving, and CreateItems lifts that
 * lock again.
 */
using Prism.Events;
using OxyPlot;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot.Series;
using Xamarin.Forms;
using OxyPlot.Axes;
using System.Threading.Tasks;
using Xamarin.Forms.PlatformConfiguration;
using Prism.Services;

namespace moustique.ViewModels
{
    public class InfectionTestGraphDetailPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Bound plot; CreateItems replaces it whole on each build and ClearItems sets it to null,
        /// both through SetProperty so the view is notified.
        /// </summary>
        private PlotModel _graphData;
        /// <summary>
        /// 感染症検査結果グラフ情報
        /// </summary>
        public PlotModel GraphData
        {
            get { return _graphData; }
            set { SetProperty(ref _graphData, value); }
        }

        private string _selected = string.Empty;
        /// <summary>
        /// Item code from the category event; CreateItems passes it to the data service and to the
        /// per-item axis and reference lookups, which compare it with the resource strings.
        /// </summary>
        public string SelectedItem
        {
            get { return _selected; }
            set { SetProperty(ref _selected, value); }
        }
        // データリスト
        private List<string> _graphDateList = new List<string>();

        // イベント
        private readonly IEventAggregator _eventAggregator;
        private readonly INavigationService _navigationService;
        private readonly IMstqContents _mstqContentsService;
        /// <summary>
        /// Set only by the result event; CreateItems polls until it is non-null, then reads its
        /// kind and its date.
        /// </summary>
        private MstqTestContents _currentItem;
        // カウント
        private int _currentCount = -1;
        // コントローラー
        private ViewModelController _controller;

        public InfectionTestGraphDetailPageViewModel(IEventAggregator eventAggregator
                                            , INavigationService navigationService
                                            , IMstqContents mstqContentsService
                                            , IPageDialogService pageDialogService)
        {
            this._eventAggregator = eventAggregator;
            this._navigationService = navigationService;
            this._mstqContentsService = mstqContentsService;
            // The handlers only store the payloads; building the graph is left to CreateItems so
            // it can wait for them.
            this._eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
            this._eventAggregator.GetEvent<SelectedCategoryEvent>().Subscribe(OnSelectedCategoryReceived);

            // Page setup on arrival is handed to this controller in NavigationEventRecieve.
            this._controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
        }

        /// <summary>
        /// ResultPageから受け取るイベント
        /// </summary>
        /// <param name="selectedItem">選択項目</param>
        private void OnResultPageEventReceived(MstqTestContents selectedItem)
        {
            this._currentItem = selectedItem;
        }
        /// <summary>
        /// CategoryPageから受け取るイベント
        /// </summary>
        /// <param name="itemName"></param>
        private void OnSelectedCategoryReceived(string itemName)
        {
            this.SelectedItem = itemName;
        }
        /// <summary>
        /// グラフデータの取得
        /// </summary>
        /// <param name="testkind">検査種別</param>
        /// <param name="itemCode">検査項目コード</param>
        /// <returns></returns>
        private PlotModel GetGraphData(string testkind, string itemCode)
        {
            // Labels and X positions both follow the order the service returns, so the nth entry
            // becomes the point at x = n + 1 with the nth label.
            IEnumerable<MstqGraphData> values = this._mstqContentsService.GetKensaResultItemPick(testkind, itemCode, true);

            var mstqList = values.ToList();
            _graphDateList.Clear();
            var count = 0;
            // Reset on every build; it stays -1 unless an entry's date equals the selected
            // result's date, and GetPlotModel uses it as the index of the highlighted point, so
            // that date must be in the list.
            this._currentCount = -1;
            foreach (var mstq in mstqList)
            {
                var date = mstq.TestDate;
                if (date.Equals(this._currentItem.GetKensaDate()))
                {
                    this._currentCount = count;
                }
                // With more than five results, labelling can stop early: eight results with the
                // selected one at index 2 label indices 0 to 4 and break at count 5, while the
                // selected one at index 6 gives seven labels. With five or fewer, every result is
                // labelled.
                if (mstqList.Count > 5)
                {
                    if (this._currentCount >= 5)
                    {
                        _graphDateList.Add(date.ToString("MM/dd"));
                        // The selected date is added here because the break skips the add below.
                        break;
                    }
                    else
                    {
                        if (count >= 5 && this._currentCount >= 0 && this._currentCount < 5)
                        {
                            break;
                        }
                    }
                    
                }
                _graphDateList.Add(date.ToString("MM/dd"));
                count++;
            }

            // The whole list, not only the labelled part, becomes points; points past the last
            // label show no date because DateTimeFormatter returns empty beyond the label count.
            return this.GetPlotModel(GetDataPoint(mstqList), itemCode);
        }
        /// <summary>
        /// グラフ生成
        /// </summary>
        /// <param name="data">グラフ値</param>
        /// <param name="itemCode">検査項目コード</param>
        /// <returns></returns>
        private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
        {
            // グラフ初期設定
            var plotModel = new PlotModel();
            plotModel.Background = OxyColors.Transparent;
            plotModel.PlotMargins = new OxyThickness(30, 0, 0, 20);
            plotModel.PlotAreaBackground = OxyColor.FromRgb(235, 235, 235);
            plotModel.PlotAreaBorderColor = OxyColors.Transparent;
            // X軸
            var horizontalAxis = new LinearAxis();
            horizontalAxis.Position = AxisPosition.Bottom;
            // Labels are read from _graphDateList when the axis is drawn, so that list must stay
            // in step with the plotted data.
            horizontalAxis.LabelFormatter = this.DateTimeFormatter;
            horizontalAxis.Angle = 0;
            horizontalAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            horizontalAxis.TitleColor = OxyColors.Transparent;
            horizontalAxis.TextColor = OxyColors.Black;
            horizontalAxis.TickStyle = TickStyle.Inside;
            horizontalAxis.IsZoomEnabled = true;
            horizontalAxis.MajorGridlineColor = OxyColors.SlateGray;
            horizontalAxis.MajorGridlineStyle = LineStyle.Solid;
            horizontalAxis.MajorGridlineThickness = 0.7;
            horizontalAxis.IntervalLength = 60;
            // The maximum of 6 shows points 1 to 5. The absolute maximum leaves one slot after
            // the last point, so later points, the selected one too, can be panned into view.
            horizontalAxis.Maximum = 6;
            // X values start at 1, so this minimum is 0 and the first point sits one slot in from
            // the left edge.
            horizontalAxis.Minimum = data.Min(x => x.X) - 1;
            // Eight points give an absolute maximum of 9; three points still give 6, so the
            // initial window of 0 to 6 always lies inside the pannable range.
            horizontalAxis.AbsoluteMaximum = Math.Max(6, data.Max(x => x.X) + 1);
            horizontalAxis.AbsoluteMinimum = data.Min(x => x.X) - 1;
            plotModel.Axes.Add(horizontalAxis);

            // Y軸
            var verticalAxis = new LinearAxis();
            verticalAxis.Position = AxisPosition.Left;
            verticalAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            verticalAxis.TitleColor = OxyColors.Transparent;
            verticalAxis.TextColor = OxyColors.Black;
            verticalAxis.TickStyle = TickStyle.Inside;
            verticalAxis.IsZoomEnabled = true;
            verticalAxis.MajorGridlineColor = OxyColors.SlateGray;
            verticalAxis.MajorGridlineStyle = LineStyle.Solid;
            verticalAxis.MajorGridlineThickness = 0.7;
            verticalAxis.IntervalLength = 30;
            // Both limits use the same per-item ceiling, so zooming or panning cannot go above it.
            verticalAxis.Maximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            verticalAxis.Minimum = 0;
            verticalAxis.AbsoluteMaximum = GetMaxValue(itemCode, data.Max(x => x.Y));
            verticalAxis.AbsoluteMinimum = 0;
            plotModel.Axes.Add(verticalAxis);

            // グラフ色設定
            var series = new AreaSeries();
            series.StrokeThickness = 0;
            series.BrokenLineThickness = 0;
            series.Color = OxyColor.FromArgb(217, 36, 180, 224);
            // The band runs from the X minimum to the absolute maximum so it covers the whole
            // pannable range; its height comes from the item's reference values.
            series.ItemsSource = this.GetReferenceDataPoint(itemCode, horizontalAxis.AbsoluteMaximum, horizontalAxis.Minimum, verticalAxis.Maximum);
            plotModel.Series.Add(series);

            var series1 = new LineSeries();
            // No line is drawn, so each result shows only as a marker.
            series1.LineStyle = LineStyle.None;
            series1.BrokenLineThickness = 0;
            series1.StrokeThickness = 1;
            series1.Color = OxyColors.Black;
            series1.ItemsSource = data;
            series1.MarkerSize = 10;
            series1.MarkerType = MarkerType.Circle;
            series1.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            series1.MarkerFill = OxyColor.FromRgb(224, 224, 224);
            plotModel.Series.Add(series1);

            var plotData = new List<DataPoint>();
            // A larger, filled marker drawn over the chosen result; _currentCount must be a valid
            // index into data, as GetGraphData leaves it.
            DataPoint point = data.ElementAt(this._currentCount);
            plotData.Add(point);
            var series2 = new LineSeries();
            series2.LineStyle = LineStyle.None;
            series2.BrokenLineThickness = 0;
            series2.StrokeThickness = 1;
            series2.Color = OxyColors.Black;
            series2.ItemsSource = plotData;
            series2.MarkerSize = 13;
            series2.MarkerType = MarkerType.Circle;
            series2.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
            series2.MarkerFill = OxyColor.FromRgb(36, 180, 224);
            plotModel.Series.Add(series2);
            return plotModel;
        }

        /// <summary>
        /// プロッティングに用いるデータに変換
        /// </summary>
        /// <param name="data">検査結果</param>
        /// <returns>プロッティングに用いるデータ</returns>
        private List<DataPoint> GetDataPoint(List<MstqGraphData> data)
        {
            List<DataPoint> list = new List<DataPoint>();
            // X starts at 1 to match DateTimeFormatter, which maps x to label index x - 1.
            double index = 1.0;
            foreach (MstqGraphData item in data)
            {
                var point = new DataPoint(index, item.TestItemValue);
                list.Add(point);
                index = index + 1;
            }
            return list;
        }

        /// <summary>
        /// 項目別の基準値設定
        /// </summary>
        /// <param name="itemCode">検査項目コード</param>
        /// <param name="maxX">X軸最大値</param>
        /// <param name="minX">X軸最小値</param>
        /// <param name="maxY">Y軸最大値</param>
        /// <returns></returns>
        private List<DataPoint> GetReferenceDataPoint(string itemCode, double maxX, double minX, double maxY)
        {
            List<DataPoint> list = new List<DataPoint>();
            List<double> values = this.GetReferenceValue(itemCode, maxY);
            // values[0] is the upper limit and values[1] the lower, in GetReferenceValue's order.
            // For HBsAg with eight points the corners are (0, 0.29), (9, 0.29), (9, 0) and (0, 0).
            list.Add(new DataPoint(minX, values[0]));
            list.Add(new DataPoint(maxX, values[0]));
            list.Add(new DataPoint(maxX, values[1]));
            list.Add(new DataPoint(minX, values[1]));
            return list;
        }
        /// <summary>
        /// Y軸最大値の設定
        /// </summary>
        /// <param name="itemCode">検査項目コード</param>
        /// <param name="max">軸最大値</param>
        /// <returns></returns>
        private double GetMaxValue(string itemCode, double max)
        {
            double result = 0;
            // The ceiling is one above the highest result, with a floor of 2 for this item and 3
            // for the other three: a top result of 0.5 gives 2 and 3.2 gives 4.2. A code matching
            // none of the four leaves 0.
            if (itemCode == Resources.Msg_HBsAg)
            {
                result = max > 1 ? max + 1 : 2;
            }
            else if (itemCode == Resources.Msg_HCVAb)
            {
                result = max > 2 ? max + 1 : 3;
            }
            else if (itemCode == Resources.Msg_TPAb)
            {
                result = max > 2 ? max + 1 : 3;
            }
            else if (itemCode == Resources.Msg_HIVAgAb)
            {
                result = max > 2 ? max + 1 : 3;
            }
            return result;
        }
        /// <summary>
        /// Y軸の基準値
        /// </summary>
        /// <param name="itemCode">検査項目コード</param>
        /// <param name="max">軸最大値</param>
        /// <returns></returns>
        private List<double> GetReferenceValue(string itemCode, double max)
        {
            // Returns [upper, lower]; an item code outside the four gives a band of zero height at
            // 0.
            var result = new List<double>();
            double maxValue = 0;
            double minValue = 0;
            if (itemCode == Resources.Msg_HBsAg)
            {
                maxValue = 0.29;
                minValue = 0.0;
            }
            else if (itemCode == Resources.Msg_HCVAb)
            {
                maxValue = 0.9;
                minValue = 0.0;
            }
            else if (itemCode == Resources.Msg_TPAb)
            {
                maxValue = 0.9;
                minValue = 0.0;
            }
            else if (itemCode == Resources.Msg_HIVAgAb)
            {
                maxValue = 0.9;
                minValue = 0.0;
            }
            result.Add(maxValue);
            result.Add(minValue);
            return result;
        }
        /// <summary>
        /// X軸のラベル設定
        /// </summary>
        /// <param name="index">添え字</param>
        /// <returns></returns>
        private string DateTimeFormatter(double index)
        {
            // With five labels, 2.0 returns _graphDateList[1], while 2.5, 0 and 6.0 return empty,
            // so ticks at fractional positions or outside the labelled range stay blank.
            var round = Math.Round(index);
            // 切り上げ、切り捨てした際は空白
            if (index > 0 && index <= this._graphDateList.Count && index.Equals(round))
            {
                return this._graphDateList[(int)(index - 1)];
            }
            return string.Empty;
        }

        /// <summary>
        /// ResultPageから画面遷移時のイベント
        /// </summary>
        /// <param name="pageName">遷移元ページ名</param>
        public async void NavigationEventRecieve(String pageName)
        {
            // Only arrivals from TopPage mark the page busy, which makes OnBackButtonPressed
            // ignore back presses until the controller has finished.
            if (pageName == "TopPage")
            {
                this.IsBusy = true;
            }

            // 検体情報画面の初期設定
            await this._controller.NavigationEventRecieved(pageName, false, false, true);

            if (pageName == "TopPage")
            {
                this.IsBusy = false;
            }
        }

        /// <summary>
        /// 項目一覧を非同期にて生成
        /// </summary>
        public async void CreateItems()
        {
            // Polls every 50 ms because the result event may arrive after this is called; the loop
            // keeps waiting until a result has been received.
            while (true)
            {
                await Task.Delay(TimeSpan.FromMilliseconds(50));
                if (this._currentItem != null)
                {
                    break;
                }
            }
            // Clears the lock that OnBackButtonPressed sets, so back presses work again once the
            // graph has been built.
            this._locker = false;
            // Title also serves as the test kind passed to the data service.
            this.Title = this._currentItem.GetKensaKind();
            this.GraphData = this.GetGraphData(this.Title, this.SelectedItem);
        }
        /// <summary>
        /// 受け取った結果をクリア
        /// </summary>
        public void ClearItems()
        {
            // _currentItem is kept, so a later CreateItems goes ahead with the last received
            // result without waiting.
            _graphDateList.Clear();
            this.GraphData = null;
        }

        /// <summary>
        /// 戻るボタン押下時のイベント
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            // Every branch returns true, so the system never handles back itself; the lock stops a
            // second press from starting another GoBackAsync while the first is still under way.
            if (this._locker || this.IsBusy)
            {
                return true;
            }
            this._locker = true;
            this._navigationService.GoBackAsync(null, null, true);
            return true;
        }
    }
}
