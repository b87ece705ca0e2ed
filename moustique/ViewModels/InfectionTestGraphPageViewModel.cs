/*
 * Builds a page of up to fifteen line charts, one per result item of a selected test, each showing
 * that item's values across recent tests against a shaded reference band. The selected test
 * arrives through a published event and is stored, and CreateItems waits for it before scheduling
 * a background pass. That pass marks one visibility slot per result item, builds an OxyPlot model
 * for each marked slot from the item's history, and posts the bound GraphData, GraphText and
 * GraphVisible properties to the main thread. A shared `_locker` flag blocks taps, back presses
 * and navigation while a build or navigation is in progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Xamarin.Forms;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using Prism.Events;
using moustique;
using AutoMapper;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Axes;

namespace moustique.ViewModels
{
	/// <summary>
	/// View model whose fifteen numbered property groups (data, caption, visibility) map to slots 0
	/// to 14 of `_visibleList` and of the exported result list.
	/// </summary>
	public class InfectionTestGraphPageViewModel : BaseViewModel
	{
		
		private string _accountName = string.Empty;
		private ObservableCollection<ResultGraphItem> _itemlists = new ObservableCollection<ResultGraphItem>();
		private PlotModel _graphData1;
		private PlotModel _graphData2;
		private PlotModel _graphData3;
		private PlotModel _graphData4;
		private PlotModel _graphData5;
		private PlotModel _graphData6;
		private PlotModel _graphData7;
		private PlotModel _graphData8;
		private PlotModel _graphData9;
		private PlotModel _graphData10;
		private PlotModel _graphData11;
		private PlotModel _graphData12;
		private PlotModel _graphData13;
		private PlotModel _graphData14;
		private PlotModel _graphData15;
		private bool _graphVisible1;
		private bool _graphVisible2;
		private bool _graphVisible3;
		private bool _graphVisible4;
		private bool _graphVisible5;
		private bool _graphVisible6;
		private bool _graphVisible7;
		private bool _graphVisible8;
		private bool _graphVisible9;
		private bool _graphVisible10;
		private bool _graphVisible11;
		private bool _graphVisible12;
		private bool _graphVisible13;
		private bool _graphVisible14;
		private bool _graphVisible15;
		private string _graphText1 = string.Empty;
		private string _graphText2 = string.Empty;
		private string _graphText3 = string.Empty;
		private string _graphText4 = string.Empty;
		private string _graphText5 = string.Empty;
		private string _graphText6 = string.Empty;
		private string _graphText7 = string.Empty;
		private string _graphText8 = string.Empty;
		private string _graphText9 = string.Empty;
		private string _graphText10 = string.Empty;
		private string _graphText11 = string.Empty;
		private string _graphText12 = string.Empty;
		private string _graphText13 = string.Empty;
		private string _graphText14 = string.Empty;
		private string _graphText15 = string.Empty;
		/// <summary>
		/// Bindable category value; nothing in this class assigns it.
		/// </summary>
		private MstqTestContents.ResultCategorize _currentCategory;
		private string _currentTestKind = string.Empty;
		private bool _loginBtnVisible = true;
		private string _testDate = string.Empty;

		readonly IEventAggregator _eventAggregator;
		readonly INavigationService _navigationService;
		readonly IMstqContents _mstqContentsService;
		readonly IPageDialogService _pageDialogService;

		/// <summary>
		/// Fifteen build flags, one per graph slot, filled with false in the constructor. They are
		/// separate from the GraphVisible properties: setGraphVisible sets them and SetGraphData
		/// reads them.
		/// </summary>
		private List<bool> _visibleList = new List<bool>();
		/// <summary>
		/// Test chosen on the previous page, stored by OnResultPageEventReceived. CreateItems waits
		/// for it to be set, and the graph builders read its results and date.
		/// </summary>
		private MstqTestContents _currentItem;
		private ViewModelController _controller;
		/// <summary>
		/// "MM/dd" labels of the current chart window, rebuilt by each GetGraphData call.
		/// GetPlotModel copies it because the next chart clears it.
		/// </summary>
		private List<string> _graphDateList = new List<string>();
		/// <summary>
		/// Position of the selected test inside the current five-point window, or -1 when its date
		/// is not in the history. GetGraphData sets it and GetPlotModel reads it.
		/// </summary>
		private int _currentCount = -1;
		/// <summary>
		/// Category name from SelectedCategoryEvent; only stored here.
		/// </summary>
		private string _category = string.Empty;

		public InfectionTestGraphPageViewModel(
			IEventAggregator eventAggregator,
			INavigationService navigationService, 
			IMstqContents mstqContentsService,
			IPageDialogService pageDialogService)
		{
			_eventAggregator = eventAggregator;
			_navigationService = navigationService;
			_mstqContentsService = mstqContentsService;
			_pageDialogService = pageDialogService;
			// The subscriptions are made before anything else, so a test published while the page
			// opens is stored in `_currentItem`.
			_eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
			_eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompletedReceived);
			_eventAggregator.GetEvent<SelectedCategoryEvent>().Subscribe(OnSelectedCategoryReceived);

			//イベントコマンド
			LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
			ResultDetailTabClickedCommand = new DelegateCommand(DetailTabClicked);

			// ログインボタン表示制御
			var model = _mstqContentsService.GetUserInfo();
			// The login button and the account name are set from the stored user info at
			// construction. LoginCompletedReceived updates them later.
			LoginBtnVisible = CommonDef.GetLoginButtonVisibility(model , _mstqContentsService.IsLogin());
			AccountName = CommonDef.GetDisplayAccountName(model);

			// Shared helper that handles login and menu navigation for this page, built from the
			// same four services.
			_controller = new ViewModelController(eventAggregator , navigationService , mstqContentsService , pageDialogService);

			//グラフ可視性
			_visibleList.Add(GraphVisible1);
			_visibleList.Add(GraphVisible2);
			_visibleList.Add(GraphVisible3);
			_visibleList.Add(GraphVisible4);
			_visibleList.Add(GraphVisible5);
			_visibleList.Add(GraphVisible6);
			_visibleList.Add(GraphVisible7);
			_visibleList.Add(GraphVisible8);
			_visibleList.Add(GraphVisible9);
			_visibleList.Add(GraphVisible10);
			_visibleList.Add(GraphVisible11);
			_visibleList.Add(GraphVisible12);
			_visibleList.Add(GraphVisible13);
			_visibleList.Add(GraphVisible14);
			_visibleList.Add(GraphVisible15);

		}

		/// <summary>
		/// アカウント名
		/// </summary>
		public string AccountName
		{
			get { return _accountName; }
			set { SetProperty(ref _accountName, value); }
		}
		/// <summary>
		/// 詳細項目リスト
		/// </summary>
		public ObservableCollection<ResultGraphItem> ItemList
		{
			get { return _itemlists; }
			set { SetProperty(ref _itemlists, value); }
		}
		/// <summary>
		/// グラフデータ
		/// </summary>
		public PlotModel GraphData1
		{
			get { return _graphData1; }
			set { SetProperty(ref _graphData1, value); }
		}
		public PlotModel GraphData2
		{
			get { return _graphData2; }
			set { SetProperty(ref _graphData2, value); }
		}
		public PlotModel GraphData3
		{
			get { return _graphData3; }
			set { SetProperty(ref _graphData3, value); }
		}
		public PlotModel GraphData4
		{
			get { return _graphData4; }
			set { SetProperty(ref _graphData4, value); }
		}
		public PlotModel GraphData5
		{
			get { return _graphData5; }
			set { SetProperty(ref _graphData5, value); }
		}
		public PlotModel GraphData6
		{
			get { return _graphData6; }
			set { SetProperty(ref _graphData6, value); }
		}
		public PlotModel GraphData7
		{
			get { return _graphData7; }
			set { SetProperty(ref _graphData7, value); }
		}
		public PlotModel GraphData8
		{
			get { return _graphData8; }
			set { SetProperty(ref _graphData8, value); }
		}
		public PlotModel GraphData9
		{
			get { return _graphData9; }
			set { SetProperty(ref _graphData9, value); }
		}
		public PlotModel GraphData10
		{
			get { return _graphData10; }
			set { SetProperty(ref _graphData10, value); }
		}
		public PlotModel GraphData11
		{
			get { return _graphData11; }
			set { SetProperty(ref _graphData11, value); }
		}
		public PlotModel GraphData12
		{
			get { return _graphData12; }
			set { SetProperty(ref _graphData12, value); }
		}
		public PlotModel GraphData13
		{
			get { return _graphData13; }
			set { SetProperty(ref _graphData13, value); }
		}
		public PlotModel GraphData14
		{
			get { return _graphData14; }
			set { SetProperty(ref _graphData14, value); }
		}
		public PlotModel GraphData15
		{
			get { return _graphData15; }
			set { SetProperty(ref _graphData15, value); }
		}
		/// <summary>
		/// グラフ表示可否
		/// </summary>
		public bool GraphVisible1
		{
			get { return _graphVisible1; }
			set { SetProperty(ref _graphVisible1, value); }
		}
		public bool GraphVisible2
		{
			get { return _graphVisible2; }
			set { SetProperty(ref _graphVisible2, value); }
		}
		public bool GraphVisible3
		{
			get { return _graphVisible3; }
			set { SetProperty(ref _graphVisible3, value); }
		}
		public bool GraphVisible4
		{
			get { return _graphVisible4; }
			set { SetProperty(ref _graphVisible4, value); }
		}
		public bool GraphVisible5
		{
			get { return _graphVisible5; }
			set { SetProperty(ref _graphVisible5, value); }
		}
		public bool GraphVisible6
		{
			get { return _graphVisible6; }
			set { SetProperty(ref _graphVisible6, value); }
		}
		public bool GraphVisible7
		{
			get { return _graphVisible7; }
			set { SetProperty(ref _graphVisible7, value); }
		}
		public bool GraphVisible8
		{
			get { return _graphVisible8; }
			set { SetProperty(ref _graphVisible8, value); }
		}
		public bool GraphVisible9
		{
			get { return _graphVisible9; }
			set { SetProperty(ref _graphVisible9, value); }
		}
		public bool GraphVisible10
		{
			get { return _graphVisible10; }
			set { SetProperty(ref _graphVisible10, value); }
		}
		public bool GraphVisible11
		{
			get { return _graphVisible11; }
			set { SetProperty(ref _graphVisible11, value); }
		}
		public bool GraphVisible12
		{
			get { return _graphVisible12; }
			set { SetProperty(ref _graphVisible12, value); }
		}
		public bool GraphVisible13
		{
			get { return _graphVisible13; }
			set { SetProperty(ref _graphVisible13, value); }
		}
		public bool GraphVisible14
		{
			get { return _graphVisible14; }
			set { SetProperty(ref _graphVisible14, value); }
		}
		public bool GraphVisible15
		{
			get { return _graphVisible15; }
			set { SetProperty(ref _graphVisible15, value); }
		}
		/// <summary>
		/// グラフテキスト
		/// </summary>
		public string GraphText1
		{
			get { return _graphText1; }
			set { SetProperty(ref _graphText1, value); }
		}
		public string GraphText2
		{
			get { return _graphText2; }
			set { SetProperty(ref _graphText2, value); }
		}
		public string GraphText3
		{
			get { return _graphText3; }
			set { SetProperty(ref _graphText3, value); }
		}
		public string GraphText4
		{
			get { return _graphText4; }
			set { SetProperty(ref _graphText4, value); }
		}
		public string GraphText5
		{
			get { return _graphText5; }
			set { SetProperty(ref _graphText5, value); }
		}
		public string GraphText6
		{
			get { return _graphText6; }
			set { SetProperty(ref _graphText6, value); }
		}
		public string GraphText7
		{
			get { return _graphText7; }
			set { SetProperty(ref _graphText7, value); }
		}
		public string GraphText8
		{
			get { return _graphText8; }
			set { SetProperty(ref _graphText8, value); }
		}
		public string GraphText9
		{
			get { return _graphText9; }
			set { SetProperty(ref _graphText9, value); }
		}
		public string GraphText10
		{
			get { return _graphText10; }
			set { SetProperty(ref _graphText10, value); }
		}
		public string GraphText11
		{
			get { return _graphText11; }
			set { SetProperty(ref _graphText11, value); }
		}
		public string GraphText12
		{
			get { return _graphText12; }
			set { SetProperty(ref _graphText12, value); }
		}
		public string GraphText13
		{
			get { return _graphText13; }
			set { SetProperty(ref _graphText13, value); }
		}
		public string GraphText14
		{
			get { return _graphText14; }
			set { SetProperty(ref _graphText14, value); }
		}
		public string GraphText15
		{
			get { return _graphText15; }
			set { SetProperty(ref _graphText15, value); }
		}
		/// <summary>
		/// 検査カテゴリ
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
		/// <summary>
		/// ログインボタンの表示状態管理
		/// </summary>
		public bool LoginBtnVisible
		{
			get { return _loginBtnVisible; }
			set { SetProperty(ref _loginBtnVisible, value); }
		}
		public string TestDateText
		{
			get { return _testDate; }
			set { SetProperty(ref _testDate, value); }
		}
		/// <summary>
		/// ログインボタンがタップされたときに実行されるコマンド
		/// </summary>
		public DelegateCommand LoginButtonClickedCommand { get; set; }
		/// <summary>
		/// 詳細タブボタンがタップされたときに実行されるコマンド
		/// </summary>
		public DelegateCommand ResultDetailTabClickedCommand { get; set; }
		/// <summary>
		/// グラフタブボタンがタップされたときに実行されるコマンド
		/// </summary>
		public DelegateCommand ResultGraphTabClickedCommand { get; set; }
		public DelegateCommand<ResultListItem> ItemTappedCommand { get; set; }

		/// <summary>
		/// ログインボタンがタップされたときの処理
		/// </summary>
		async void LoginButtonClicked()
		{
			// Returns early while another action holds the lock; the lock is taken before awaiting
			// so a second tap during the login flow is ignored.
			if (_locker)
			{
				return;
			}
			_locker = true;
			await _controller.LoginButtonClickedEvent();
		}

		/// <summary>
		/// 検査結果一覧に戻るボタンがタップされたときの処理
		/// </summary>
		async void DetailTabClicked()
		{
			if (_locker)
			{
				return;
			}
			_locker = true;
			// Goes back without animation, then republishes the current test so the result list
			// page again receives the item it showed.
			await _navigationService.GoBackAsync(null, null, false);
			_eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
		}

		/// <summary>
		/// グラフリストの項目がタップされたときの処理
		/// </summary>
		/// <param name="itemName"></param>
		public async Task GraphItemTapped(string itemName)
		{
			if (_locker)
			{
				return;
			}
			_locker = true;

			// Opens the detail page first; the test and the tapped item name are published only
			// after the navigation has completed.
			await _navigationService.NavigateAsync("InfectionTestGraphDetailPage");
			_eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
			_eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(itemName);
		}

		private void LoginCompletedReceived(UserInfoModel model)
		{
			// The name is shown and the button hidden only when the service holds user info and
			// the event carries a model; any other case restores the default name and shows the
			// button.
			var userinfo = _mstqContentsService.GetUserInfo();
			if (userinfo != null)
			{
				if (model != null)
				{
					AccountName = model.LastName + " " + model.FirstName;
					LoginBtnVisible = false;
				}
				else
				{
					LoginBtnVisible = true;
					AccountName = Resources.AccountDefault;
				}
			}
			else
			{
				LoginBtnVisible = true;
				AccountName = Resources.AccountDefault;
			}
		}

		/// <summary>
		/// Receives the selected test; CreateItems polls this field until it is set.
		/// </summary>
		private void OnResultPageEventReceived(MstqTestContents selectedItem)
		{
			_currentItem = selectedItem;
		}

		private void OnSelectedCategoryReceived(string category)
		{
			_category = category;
		}

		/// <summary>
		/// Runs on the background task started by SetToList. Slot i uses result item i, so it lines
		/// up with setGraphVisible, which also walks ExportModel in order.
		/// </summary>
		private void SetGraphData(string testKind)
		{
			var result = _currentItem._checkResultContents.ExportModel();
			var resultlist = result.ToList();

			// Each block builds its PlotModel on the calling thread and declares its own `data`,
			// so each posted lambda captures only its own chart.
			if (_visibleList[0])
			{
				var data = GetGraphData(testKind, resultlist[0].ItemCode);
				// Bound properties are set on the main thread because this method runs inside
				// Task.Run.
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible1 = true;
					GraphText1 = resultlist[0].ItemCode;
					GraphData1 = data;
				});
			}
			if (_visibleList[1])
			{
				var data = GetGraphData(testKind, resultlist[1].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible2 = true;
					GraphText2 = resultlist[1].ItemCode;
					GraphData2 = data;
				});
			}
			if (_visibleList[2])
			{
				var data = GetGraphData(testKind, resultlist[2].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible3 = true;
					GraphText3 = resultlist[2].ItemCode;
					GraphData3 = data;
				});
			}
			if (_visibleList[3])
			{
				var data = GetGraphData(testKind, resultlist[3].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible4 = true;
					GraphText4 = resultlist[3].ItemCode;
					GraphData4 = data;
				});
			}
			if (_visibleList[4])
			{
				var data = GetGraphData(testKind, resultlist[4].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible5 = true;
					GraphText5 = resultlist[4].ItemCode;
					GraphData5 = data;
				});
			}
			if (_visibleList[5])
			{
				var data = GetGraphData(testKind, resultlist[5].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible6 = true;
					GraphText6 = resultlist[5].ItemCode;
					GraphData6 = data;
				});
			}
			if (_visibleList[6])
			{
				var data = GetGraphData(testKind, resultlist[6].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible7 = true;
					GraphText7 = resultlist[6].ItemCode;
					GraphData7 = data;
				});
			}
			if (_visibleList[7])
			{
				var data = GetGraphData(testKind, resultlist[7].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible8 = true;
					GraphText8 = resultlist[7].ItemCode;
					GraphData8 = data;
				});
			}
			if (_visibleList[8])
			{
				var data = GetGraphData(testKind, resultlist[8].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible9 = true;
					GraphText9 = resultlist[8].ItemCode;
					GraphData9 = data;
				});
			}
			if (_visibleList[9])
			{
				var data = GetGraphData(testKind, resultlist[9].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible10 = true;
					GraphText10 = resultlist[9].ItemCode;
					GraphData10 = data;
				});
			}
			if (_visibleList[10])
			{
				var data = GetGraphData(testKind, resultlist[10].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible11 = true;
					GraphText11 = resultlist[10].ItemCode;
					GraphData11 = data;
				});
			}
			if (_visibleList[11])
			{
				var data = GetGraphData(testKind, resultlist[11].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible12 = true;
					GraphText12 = resultlist[11].ItemCode;
					GraphData12 = data;
				});
			}
			if (_visibleList[12])
			{
				var data = GetGraphData(testKind, resultlist[12].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible13 = true;
					GraphText13 = resultlist[12].ItemCode;
					GraphData13 = data;
				});
			}
			if (_visibleList[13])
			{
				var data = GetGraphData(testKind, resultlist[13].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible14 = true;
					GraphText14 = resultlist[13].ItemCode;
					GraphData14 = data;
				});
			}
			if (_visibleList[14])
			{
				var data = GetGraphData(testKind, resultlist[14].ItemCode);
				Device.BeginInvokeOnMainThread(() =>
				{
					GraphVisible15 = true;
					GraphText15 = resultlist[14].ItemCode;
					GraphData15 = data;
				});
			}
		}

		private PlotModel GetGraphData(string testKind, string itemCode)
		{
			// Fetches the full value history of one item for the test kind; the window below picks
			// at most five entries from it.
			var graphDataList = _mstqContentsService.GetKensaResultItemPick(testKind, itemCode, false);
			var list = graphDataList.ToList();

			// Clears the label list of the previous chart so that it holds only this window's
			// dates.
			_graphDateList.Clear();

			int start = 0;
			// `last` is the largest start position that still leaves a full five-point window at
			// the end. Example: 10 entries give last 7, and starting there would show entries 5 to
			// 9.
			int last = list.Count > 5 ? list.Count - 3 : 2;
			if (last <= 0)
			{
				last = list.Count;
			}

			// Stays -1 when no entry matches the selected test's date, so no point is highlighted
			// and the window starts at 0.
			_currentCount = -1;
			for (var i = 0; i < list.Count; i++)
			{
				// The selected test is found by exact date equality with its test date.
				if (list.ElementAt(i).TestDate.Equals(_currentItem.GetKensaDate()))
				{
					_currentCount = i;
					// Selected entries near the end use the final five entries. For 10 entries,
					// index 9 gives start 5 and the highlight at window position 4.
					if (i > last)
					{
						start = last - 2;
					}
					else
					{
						// Otherwise the window is centred on the selection, where possible. Index
						// 5 gives start 3 (window 3 to 7, highlight 2), and index 3 or lower gives
						// start 0.
						start = i > 3 ? i - 2 : 0;
					}

					// Turns the history index into an index within the window, which is also the
					// index into the DataPoint list passed to GetPlotModel.
					_currentCount -= start;
					break;
				}
			}

			List<MstqGraphData> outGraphList = new List<MstqGraphData>();
			// With more than five entries the window is exactly five long. With five or fewer,
			// every entry from start to the end is taken.
			int end = (list.Count > 5) ? start + 5 : list.Count;
			for (int j = start; j < end; j++)
			{
				_graphDateList.Add(list.ElementAt(j).TestDate.ToString("MM/dd"));
				outGraphList.Add(list.ElementAt(j));
			}

			// An empty history yields null, so the slot's GraphData becomes null while its caption
			// and visibility are still set.
			if (outGraphList == null || (outGraphList != null && outGraphList.Count <= 0))
			{
				return null;
			}
			// Points take X positions 1 to n, so DateTimeFormatter maps X = k to label k - 1.
			return (GetPlotModel(GetDataPoint(outGraphList), itemCode));
		}

		private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
		{
			PlotModel retModel = new PlotModel();
			retModel.Background = OxyColors.Transparent;
			retModel.PlotMargins = new OxyThickness(30, 0, 0, 20);  //プロット領域の余白
			retModel.PlotAreaBackground = OxyColor.FromRgb(235, 235, 235);
			retModel.PlotAreaBorderColor = OxyColors.Transparent;

			//X軸（日付）
			var dateAxis = new LinearAxis();
			dateAxis.Position = AxisPosition.Bottom;
			// A copy is used because the formatter runs at render time, after later GetGraphData
			// calls have cleared and refilled `_graphDateList`.
			var dateList = new List<string>(_graphDateList);
			dateAxis.LabelFormatter = x => DateTimeFormatter(dateList, x);

			dateAxis.Angle = 0;
			//フォントサイズ項目
			if (Device.OS == TargetPlatform.Android)
			{
				// Android uses the Small label size and iOS the Micro size; other platforms keep
				// OxyPlot's default.
				dateAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			}
			else if (Device.OS == TargetPlatform.iOS)
			{
				dateAxis.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
			}
			dateAxis.TitleColor = OxyColors.Transparent;
			dateAxis.TextColor = OxyColors.Black;
			//下部テキスト周りの点線を消す
			dateAxis.TickStyle = TickStyle.None;
			dateAxis.IsZoomEnabled = false;
			//軸線の色
			dateAxis.MajorGridlineColor = OxyColors.SlateGray;
			dateAxis.MajorGridlineStyle = LineStyle.Solid;
			dateAxis.MajorGridlineThickness = 0.7;
			//横幅調整
			if (Device.OS == TargetPlatform.Android)
			{
				// IntervalLength is the target screen spacing between major steps, so a smaller
				// value allows more gridlines and labels.
				dateAxis.IntervalLength = 60;
			}
			else if (Device.OS == TargetPlatform.iOS)
			{
				dateAxis.IntervalLength = 30;
			}
			// X runs from 0 to 6, leaving one empty unit on each side of up to five points at 1 to
			// 5. The minimum equals 0 because the first point is at X = 1.
			dateAxis.Maximum = 6;
			dateAxis.Minimum = data.Min(x => x.X) - 1;
			dateAxis.AbsoluteMaximum = 6;
			dateAxis.AbsoluteMinimum = 0;
			retModel.Axes.Add(dateAxis);

			//Y軸（検査値）
			var dataAnnotation = new LinearAxis();
			dataAnnotation.Position = AxisPosition.Left;
			//フォントサイズ項目
			if (Device.OS == TargetPlatform.Android)
			{
				dataAnnotation.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			}
			else if (Device.OS == TargetPlatform.iOS)
			{
				dataAnnotation.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
			}
			dataAnnotation.TitleColor = OxyColors.Transparent;
			dataAnnotation.TextColor = OxyColors.Black;
			//目盛りを消す
			dataAnnotation.TickStyle = TickStyle.None;
			dataAnnotation.IsZoomEnabled = false;
			//軸線の色
			dataAnnotation.MajorGridlineColor = OxyColors.SlateGray;
			dataAnnotation.MajorGridlineStyle = LineStyle.Solid;
			dataAnnotation.MajorGridlineThickness = 0.7;
			//目盛り間隔調整
			if (Device.OS == TargetPlatform.Android)
			{
				dataAnnotation.IntervalLength = 30;
			}
			else if (Device.OS == TargetPlatform.iOS)
			{
				dataAnnotation.IntervalLength = 25;
			}
			// The Y range is fixed from 0 to a 20% padded top, and zoom is off, so the band and
			// all points stay in view.
			dataAnnotation.Maximum = GetMaxValue(itemCode, data.Max(x => x.Y));
			dataAnnotation.Minimum = 0;
			dataAnnotation.AbsoluteMaximum = GetMaxValue(itemCode, data.Max(x => x.Y));
			dataAnnotation.AbsoluteMinimum = 0;
			retModel.Axes.Add(dataAnnotation);

			// 参照値
			var areaSeries = new AreaSeries();
			areaSeries.StrokeThickness = 0;
			areaSeries.BrokenLineThickness = 0;
			areaSeries.Color = OxyColor.FromArgb(217, 36, 180, 224);
			// The band's rectangle spans the whole X range and the two standard values of the
			// item, using the axis limits set above.
			var listSeries = GetReferenceDataPoint(itemCode, dateAxis.Maximum, dateAxis.Minimum, dataAnnotation.Maximum);
			areaSeries.ItemsSource = listSeries;
			retModel.Series.Add(areaSeries);

			//検査値の線
			var serie = new LineSeries();
			serie.LineStyle = LineStyle.Solid;
			serie.BrokenLineThickness = 0;
			serie.StrokeThickness = 1;
			serie.Color = OxyColors.Black;
			// Drawn after the band, so the line and markers show on top of the shaded area.
			serie.ItemsSource = data;
			serie.MarkerSize = 8;
			serie.MarkerType = MarkerType.Circle;
			serie.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
			serie.MarkerFill = OxyColor.FromRgb(224, 224, 224);
			retModel.Series.Add(serie);


			//2本目の線
			var endList = new List<DataPoint>();
			// _currentCount is an index into data when GetGraphData found the selected test;
			// otherwise no point is highlighted.
			if (_currentCount >= 0 && _currentCount < data.Count)
			{
				DataPoint endpoint = data.ElementAt(_currentCount);
				endList.Add(endpoint);
			}
			// Extra series holding at most the highlighted point, drawn with a larger filled
			// marker over the same point of the main line.
			var data2 = new LineSeries();
			data2.LineStyle = LineStyle.Solid;
			data2.BrokenLineThickness = 0;
			data2.StrokeThickness = 1;
			data2.Color = OxyColors.Black;
			data2.ItemsSource = endList;
			data2.MarkerSize = 10;
			data2.MarkerType = MarkerType.Circle;
			data2.MarkerStroke = OxyColor.FromRgb(36,180,224);
			data2.MarkerFill = OxyColor.FromRgb(36, 180, 224);
			retModel.Series.Add(data2);

			return retModel;
		}

		private List<DataPoint> GetDataPoint(List<MstqGraphData> data)
		{
			var dataPoints = new List<DataPoint>();
			// X starts at 1 to match the label lookup in DateTimeFormatter and the axis minimum of
			// 0.
			double i = 1;
			foreach (var item in data)
			{
				var dataPoint = new DataPoint(i, item.TestItemValue);
				dataPoints.Add(dataPoint);
				i++;
			}

			return dataPoints;
		}

		private List<DataPoint> GetReferenceDataPoint(string itemCode ,double maxX, double minX, double maxY)
		{
			var dataPoints = new List<DataPoint>();
			var referenceValue = GetReferenceValue(itemCode , maxY);
			// Four corners in order: high at left, high at right, low at right, low at left,
			// tracing a rectangle across the chart between the two standards.
			dataPoints.Add(new DataPoint(minX, referenceValue[0]));
			dataPoints.Add(new DataPoint(maxX, referenceValue[0]));
			dataPoints.Add(new DataPoint(maxX, referenceValue[1]));
			dataPoints.Add(new DataPoint(minX, referenceValue[1]));
			return dataPoints;
		}

		/// <summary>
		/// Finds the top of the Y axis from the item's stored HighStandard and from the largest
		/// value in its full history, not only the five shown points.
		/// </summary>
		private double GetMaxValue(string itemCode, double max)
		{
			double axisMaxValue = 0;
			var results = _currentItem._checkResultContents.ExportModel();
			var currentItem = results.Where(x => x.ItemCode == itemCode);
			var item = currentItem.FirstOrDefault();

			// Queries the history again using CurrentTestKind, which SetGraphData also passes as
			// the test kind.
			var daylist = _mstqContentsService.GetKensaResultItemPick(CurrentTestKind, itemCode, false);
			var testMax = daylist.Max(x => x.TestItemValue);
			// When the item has a matching result entry, the next step replaces this value with
			// the larger of HighStandard and the history maximum.
			axisMaxValue = max > testMax ? max : testMax;
			if (item != null)
			{
				axisMaxValue = item.HighStandard > testMax ? item.HighStandard : testMax;	
			}
			// Adds 20% headroom. Example: HighStandard 40 and a history maximum of 55 give an axis
			// top of 66.
			return axisMaxValue * 1.2;
		}

		/// <summary>
		/// Returns a two-element list: index 0 is the item's HighStandard and index 1 is its
		/// LowStandard. GetReferenceDataPoint reads both.
		/// </summary>
		private List<double> GetReferenceValue(string itemCode, double max)
		{
			List<double> retValue = new List<double>();
			double value1 = 0;
			double value2 = 0;

			var results = _currentItem._checkResultContents.ExportModel();
			var currentItem = results.Where(x => x.ItemCode == itemCode);
			var item = currentItem.FirstOrDefault();
			// The first result entry whose ItemCode matches is used.
			value1 = item.HighStandard;
			value2 = item.LowStandard;

			retValue.Add(value1);
			retValue.Add(value2);
			return retValue;
		}

		/// <summary>
		/// Maps an X position to its date label. Only whole positions from 1 to the label count get
		/// a label. Example: 3 gives dateList[2], while 2.5, 0 and 6 give an empty string, so
		/// gridline ticks between points stay blank.
		/// </summary>
		private string DateTimeFormatter(List<string> dateList, double index)
		{
			var result = Math.Round(index);
			if (index > 0 && index <= dateList.Count && index.Equals(result))
			{
				return dateList[(int)index - 1];
			}
			return string.Empty;
		}

		/// <summary>
		/// The lock taken here is released in this method only for TopPage, where the busy
		/// indicator is shown around the controller call.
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
				IsBusy = true;
			}
			await _controller.NavigationEventRecieved(pageName, false , false , true);
			if (pageName == "TopPage")
			{
				IsBusy = false;
				_locker = false;
			}
		}

		/// <summary>
		/// Entry point for filling the page; it polls every 50 ms until the selected-test event has
		/// stored `_currentItem`.
		/// </summary>
		public async void CreateItems()
		{
			while (_currentItem == null)
			{
				await Task.Delay(50);
			}
			// Taken before the build starts and released by SetToListImple on the main thread once
			// every graph update has been posted.
			_locker = true;

			CurrentTestKind = _currentItem.GetKensaKind();
			Title = CurrentTestKind;
			// Title and date come from the selected test; the date uses the Msg_FormatDate2
			// resource format.
			TestDateText = _currentItem.GetKensaDate().ToString(Resources.Msg_FormatDate2);
			SetToList();
		}

		/// <summary>
		/// Moves chart construction off the calling thread; the task is not awaited, so CreateItems
		/// returns before the graphs exist.
		/// </summary>
		private void SetToList()
		{
			Task.Run(() =>
			{
				SetToListImple();
			});
		}

		private async void SetToListImple()
		{
			// Waits 250 ms before building the charts.
			await Task.Delay(250);
			// Flags must be set before SetGraphData, which builds only flagged slots.
			setGraphVisible();
			SetGraphData(CurrentTestKind);
			// The lock is cleared on the main thread, where the bound property updates were
			// queued.
			Device.BeginInvokeOnMainThread(() =>
			{
				_locker = false;
			});
		}

		/// <summary>
		/// Resets slot state for the next build. Chart models and captions keep their values but
		/// are hidden.
		/// </summary>
		public void ClearItems()
		{
			_graphDateList.Clear();
			// Reset, not emptied: setGraphVisible writes into the fifteen slots when the page appears again.
			_visibleList = _visibleList.Select(v => false).ToList();
			//グラフ可視性
			GraphVisible1 = false;
			GraphVisible2 = false;
			GraphVisible3 = false;
			GraphVisible4 = false;
			GraphVisible5 = false;
			GraphVisible6 = false;
			GraphVisible7 = false;
			GraphVisible8 = false;
			GraphVisible9 = false;
			GraphVisible10 = false;
			GraphVisible11 = false;
			GraphVisible12 = false;
			GraphVisible13 = false;
			GraphVisible14 = false;
			GraphVisible15 = false;
		}

		/// <summary>
		/// Always returns true, so the platform never handles back itself. While locked or busy the
		/// press is simply swallowed.
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			if (_locker || IsBusy)
			{
				return true;
			}
			_locker = true;
			// Publishes the unsubscribe event before the absolute navigation rebuilds the page
			// stack.
			_eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
			// Absolute path, so the navigation stack is replaced with the history list under the
			// top page; the call is not awaited.
			_navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage/InfectionTestHistoryPage");
			_eventAggregator.GetEvent<ChangeTitleEvent>().Publish(SettingsProperties.Category);
			return true;
		}

		/// <summary>
		/// Asks the user about a received push notification; only a confirmed answer resets
		/// navigation to the top page.
		/// </summary>
		public override async void OnNotificationReceived()
		{
			var alert = new PushNotificationDisplayAlert(_pageDialogService);
			var ret = await alert.ShowDisplayAlertInfo();
			if (ret)
			{
				_eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
				var pageName = string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage");
				await _navigationService.NavigateAsync(pageName);
			}

		}

		/// <summary>
		/// Sets one flag per exported result item, in the order ExportModel returns them, starting
		/// at slot 0.
		/// </summary>
		private void setGraphVisible()
		{
			var result = _currentItem._checkResultContents.ExportModel();
			int i = 0;
			foreach (var item in result)
			{
				_visibleList[i] = true;
				i++;
			}
		}
	}
}
