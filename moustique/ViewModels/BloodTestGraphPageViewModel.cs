/*
 * Drives a page that charts one person's blood test history for a single checkup, grouped into
 * five result categories. The checkup arrives as a ResultPageEvent payload stored in _currentItem;
 * CreateItems waits for it, fills the title and date, enables only the category tabs that have
 * enabled results, and starts building charts for the current category. Chart building runs on a
 * worker thread, and each finished PlotModel is handed to its bound property on the main thread.
 * Each chart shows at most five results around the checkup date, a shaded reference band, and a
 * larger marker on the checkup's own result. One _locker flag blocks repeated taps: a handler sets
 * it before it navigates or builds charts, and only some paths clear it again.
 */
using moustique.Views;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Prism.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace moustique.ViewModels
{
	/// <summary>
	/// View model behind the blood test graph page. Built charts are cached in the GraphData
	/// properties until ClearItems drops them, so switching back to a category already shown does
	/// not rebuild it.
	/// </summary>
	public class BloodTestGraphPageViewModel : BaseViewModel
	{
		private string _accountName = string.Empty;

		public string AccountName
		{
			get => _accountName;
			set => SetProperty(ref _accountName, value);
		}

		/// <summary>
		/// One cached chart per test item. Null means not built yet or cleared; SetGraphDataImple
		/// builds only the charts that are still null.
		/// </summary>
		PlotModel _graphDataA1C;
		PlotModel _graphDataALU;
		PlotModel _graphDataBUN;
		PlotModel _graphDataCRE;
		PlotModel _graphDataGTP;
		PlotModel _graphDataGLU;
		PlotModel _graphDataGOT;
		PlotModel _graphDataGPT;
		PlotModel _graphDataHDL;
		PlotModel _graphDataLDL;
		PlotModel _graphDataTCH;
		PlotModel _graphDataTP;
		PlotModel _graphDataTRG;
		PlotModel _graphDataUA;

		/// <summary>
		/// Show flags for the charts. They are set to true only when a chart has been built, and
		/// ClearItems does not reset them.
		/// </summary>
		bool _graphVisibleA1C;
		bool _graphVisibleALU;
		bool _graphVisibleBUN;
		bool _graphVisibleCRE;
		bool _graphVisibleGTP;
		bool _graphVisibleGLU;
		bool _graphVisibleGOT;
		bool _graphVisibleGPT;
		bool _graphVisibleHDL;
		bool _graphVisibleLDL;
		bool _graphVisibleTCH;
		bool _graphVisibleTP;
		bool _graphVisibleTRG;
		bool _graphVisibleUA;

		public PlotModel GraphDataA1C
		{
			get => _graphDataA1C;
			set => SetProperty(ref _graphDataA1C, value);
		}
		public PlotModel GraphDataALU
		{
			get => _graphDataALU;
			set => SetProperty(ref _graphDataALU, value);
		}
		public PlotModel GraphDataBUN
		{
			get => _graphDataBUN;
			set => SetProperty(ref _graphDataBUN, value);
		}
		public PlotModel GraphDataCRE
		{
			get => _graphDataCRE;
			set => SetProperty(ref _graphDataCRE, value);
		}
		public PlotModel GraphDataGTP
		{
			get => _graphDataGTP;
			set => SetProperty(ref _graphDataGTP, value);
		}
		public PlotModel GraphDataGLU
		{
			get => _graphDataGLU;
			set => SetProperty(ref _graphDataGLU, value);
		}
		public PlotModel GraphDataGOT
		{
			get => _graphDataGOT;
			set => SetProperty(ref _graphDataGOT, value);
		}
		public PlotModel GraphDataGPT
		{
			get => _graphDataGPT;
			set => SetProperty(ref _graphDataGPT, value);
		}
		public PlotModel GraphDataHDL
		{
			get => _graphDataHDL;
			set => SetProperty(ref _graphDataHDL, value);
		}
		public PlotModel GraphDataLDL
		{
			get => _graphDataLDL;
			set => SetProperty(ref _graphDataLDL, value);
		}
		public PlotModel GraphDataTCH
		{
			get => _graphDataTCH;
			set => SetProperty(ref _graphDataTCH, value);
		}
		public PlotModel GraphDataTP
		{
			get => _graphDataTP;
			set => SetProperty(ref _graphDataTP, value);
		}
		public PlotModel GraphDataTRG
		{
			get => _graphDataTRG;
			set => SetProperty(ref _graphDataTRG, value);
		}

		public PlotModel GraphDataUA
		{
			get => _graphDataUA;
			set => SetProperty(ref _graphDataUA, value);
		}

		public bool GraphVisibleA1C
		{
			get => _graphVisibleA1C;
			set => SetProperty(ref _graphVisibleA1C, value);
		}
		public bool GraphVisibleALU
		{
			get => _graphVisibleALU;
			set => SetProperty(ref _graphVisibleALU, value);
		}
		public bool GraphVisibleBUN
		{
			get => _graphVisibleBUN;
			set => SetProperty(ref _graphVisibleBUN, value);
		}
		public bool GraphVisibleCRE
		{
			get => _graphVisibleCRE;
			set => SetProperty(ref _graphVisibleCRE, value);
		}
		public bool GraphVisibleGTP
		{
			get => _graphVisibleGTP;
			set => SetProperty(ref _graphVisibleGTP, value);
		}
		public bool GraphVisibleGLU
		{
			get => _graphVisibleGLU;
			set => SetProperty(ref _graphVisibleGLU, value);
		}
		public bool GraphVisibleGOT
		{
			get => _graphVisibleGOT;
			set => SetProperty(ref _graphVisibleGOT, value);
		}
		public bool GraphVisibleGPT
		{
			get => _graphVisibleGPT;
			set => SetProperty(ref _graphVisibleGPT, value);
		}
		public bool GraphVisibleHDL
		{
			get => _graphVisibleHDL;
			set => SetProperty(ref _graphVisibleHDL, value);
		}
		public bool GraphVisibleLDL
		{
			get => _graphVisibleLDL;
			set => SetProperty(ref _graphVisibleLDL, value);
		}
		public bool GraphVisibleTCH
		{
			get => _graphVisibleTCH;
			set => SetProperty(ref _graphVisibleTCH, value);
		}
		public bool GraphVisibleTP
		{
			get => _graphVisibleTP;
			set => SetProperty(ref _graphVisibleTP, value);
		}
		public bool GraphVisibleTRG
		{
			get => _graphVisibleTRG;
			set => SetProperty(ref _graphVisibleTRG, value);
		}
		public bool GraphVisibleUA
		{
			get => _graphVisibleUA;
			set => SetProperty(ref _graphVisibleUA, value);
		}

		/// <summary>
		/// Mirrors _currentItem._currentCategorize after CategorizeChanged or CreateItems;
		/// SetGraphDataImple switches on it to pick which charts to build.
		/// </summary>
		MstqTestContents.ResultCategorize _currentCategory = MstqTestContents.ResultCategorize.None;
		public MstqTestContents.ResultCategorize CurrentCategory
		{
			get => _currentCategory;
			set => SetProperty(ref _currentCategory, value);
		}

		#region -----Member Variables-----

		private readonly INavigationService _navigationService;
		private readonly IMstqContents _mstqContentsService;
		private readonly IEventAggregator _eventAggregator;
		private readonly IPageDialogService _pageDialogService;

		/// <summary>
		/// Handles login, request and navigation actions with the same four services this view
		/// model receives.
		/// </summary>
		private ViewModelController _controller;

		private bool _loginBtnVisible = true;

		/// <summary>
		/// Category tab enable flags start true and are recomputed by CreateItems from the
		/// checkup's results. CategorizeChanged refuses a category whose flag is false.
		/// </summary>
		private bool _isSugerMetaboEnable = true;

		private bool _isLipidMetaboEnable = true;

		private bool _isUricAcidEnable = true;

		private bool _isRenalFuncEnable = true;

		private bool _isLiverFuncEnable = true;

		/// <summary>
		/// Test kind of the current checkup, taken from _currentItem in CreateItems and passed to
		/// every GetGraphData query.
		/// </summary>
		private string _currentTestKind = string.Empty;
		private string _testDate = string.Empty;
		MstqTestContents _currentItem;

		/// <summary>
		/// Scratch list of MM/dd labels for the chart being built. Each call to GetGraphData
		/// refills it, so GetPlotModel must copy it before the next chart reuses it.
		/// </summary>
		private List<string> _graphDateList = new List<string>();

		/// <summary>
		/// Position of the checkup's own result inside the displayed window of up to five points,
		/// or -1 when no result has the checkup date. GetGraphData sets it and GetPlotModel reads
		/// it to highlight that point.
		/// </summary>
		private int _currentCount = -1;
		#endregion

		public BloodTestGraphPageViewModel(IEventAggregator eventAggregator, INavigationService navigationService, IMstqContents mstqContentsService, IPageDialogService pageDialogService)
		{
			_eventAggregator = eventAggregator;
			_navigationService = navigationService;
			_mstqContentsService = mstqContentsService;
			_pageDialogService = pageDialogService;

			// ResultPageEvent is the only way _currentItem gets set, and CreateItems waits on that
			// before it does anything.
			_eventAggregator.GetEvent<ResultPageEvent>().Subscribe(OnResultPageEventReceived);
			_eventAggregator.GetEvent<LoginCompletedEvent>().Subscribe(LoginCompleted);

			LoginButtonClickedCommand = new DelegateCommand(LoginButtonClicked);
			ResultDetailTabClickedCommand = new DelegateCommand(DetailTabClicked);
			KensaRequestClickedCommand = new DelegateCommand(KensaRequestClicked);

			if (_currentItem != null)
			{
				_currentItem._currentCategorize = MstqTestContents.ResultCategorize.CategorySugerMetabo;
			}

			// With no stored user the default account name is shown along with the login button.
			// With a stored user, the button is shown only while IsLogin reports false.
			var user = _mstqContentsService.GetUserInfo();
			if (user != null)
			{
				AccountName = user.LastName + " " + user.FirstName;
				LoginBtnVisible = !_mstqContentsService.IsLogin();
			}
			else
			{
				AccountName = Resources.AccountDefault;
				LoginBtnVisible = true;
			}

			_controller = new ViewModelController(eventAggregator, navigationService, mstqContentsService, pageDialogService);
		}

		#region -----Properties-----

		public bool LoginBtnVisible
		{
			get => _loginBtnVisible;
			set => SetProperty(ref _loginBtnVisible, value);
		}

		public bool IsSugerMetaboEnable
		{
			get => _isSugerMetaboEnable;
			set => SetProperty(ref _isSugerMetaboEnable, value);
		}

		public bool IsLipidMetaboEnable
		{
			get => _isLipidMetaboEnable;
			set => SetProperty(ref _isLipidMetaboEnable, value);
		}

		public bool IsUricAcidEnable
		{
			get => _isUricAcidEnable;
			set => SetProperty(ref _isUricAcidEnable, value);
		}

		public bool IsRenalFuncEnable
		{
			get => _isRenalFuncEnable;
			set => SetProperty(ref _isRenalFuncEnable, value);
		}

		public bool IsLiverFuncEnable
		{
			get => _isLiverFuncEnable;
			set => SetProperty(ref _isLiverFuncEnable, value);
		}

		public string CurrentTestKind
		{
			get => _currentTestKind;
			set => SetProperty(ref _currentTestKind, value);
		}

		public string TestDate
		{
			get => _testDate;
			set => SetProperty(ref _testDate, value);
		}
		#endregion

		#region -----Commands-----

		public DelegateCommand LoginButtonClickedCommand { get; set; }

		public DelegateCommand ResultDetailTabClickedCommand { get; set; }

		public DelegateCommand KensaRequestClickedCommand { get; set; }

		public DelegateCommand<ResultListItem> ItemTappedCommand { get; set; }

		#endregion

		#region -----Event Process-----

		/// <summary>
		/// LoginButtonClicked処理
		/// <para>
		/// ログインボタン押下された次処理
		/// </para>
		/// </summary>
		private async void LoginButtonClicked()
		{
			//連打時の対応
			if (_locker)
			{
				// A second tap while any guarded action is running is ignored.
				return;
			}
			// Unlike KensaRequestClicked, this handler leaves _locker set after the controller
			// call returns.
			_locker = true;

			await _controller.LoginButtonClickedEvent();
		}

		private async void KensaRequestClicked()
		{
			//連打時の対応
			if (_locker)
			{
				return;
			}
			_locker = true;

			// Awaited so that _locker is released only after the controller's whole flow has
			// finished.
			await _controller.KensaRequestClickedEvent();
			// After No or an error nothing navigates away, so the buttons are released here.
			_locker = false;
		}

		/// <summary>
		/// Opens the detail page for one chart. itemName is published as the selected category for
		/// that page.
		/// </summary>
		public async Task GraphItemTapped(string itemName)
		{
			//連打時の対応
			if (_locker)
			{
				return;
			}
			_locker = true;

			// The events are published only after navigation completes, so the detail page's view
			// model has been created and subscribed by then. Prism events do not replay to
			// subscribers that join later.
			await _navigationService.NavigateAsync("BloodTestGraphDetailPage");
			_eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
			_eventAggregator.GetEvent<SelectedCategoryEvent>().Publish(itemName);
		}
		#endregion

		/// <summary>
		/// 検査詳細Tab押下処理
		/// </summary>
		private async void DetailTabClicked()
		{
			//連打時の対応
			if (_locker)
			{
				return;
			}
			_locker = true;

			// Returns to the previous page and republishes the checkup so that page's
			// OnResultPageEventReceived picks it up again. The lock is not released here.
			await _navigationService.GoBackAsync();
			_eventAggregator.GetEvent<ResultPageEvent>().Publish(_currentItem);
		}

		#region -----Event Recieve-----

		/// <summary>
		/// ログイン完了イベント受取
		/// </summary>
		private void LoginCompleted(UserInfoModel model)
		{
			// The stored user decides whether anyone is logged in. The event payload supplies the
			// name only when both are non-null; otherwise the page falls back to the default name
			// and shows the login button.
			var user = _mstqContentsService.GetUserInfo();

			if (user != null)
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
		#endregion

		private void OnResultPageEventReceived(MstqTestContents selectedItem)
		{
			// Only stores the reference. CreateItems polls this field and does the real setup.
			_currentItem = selectedItem;
		}

		/// <summary>
		/// Switches the visible category from a tab tap. _currentItem must already be set, because
		/// it is read without a null check.
		/// </summary>
		public void CategorizeChanged(MstqTestContents.ResultCategorize category)
		{
			// Ignored while another action or a chart build holds the lock, or while the page is
			// busy.
			if (_locker || IsBusy)
			{
				return;
			}
			// Tapping the tab that is already selected does nothing, which also avoids rebuilding
			// the same charts.
			if (category == _currentItem._currentCategorize)
			{
				return;
			}
			if (category.Equals(MstqTestContents.ResultCategorize.CategorySugerMetabo))
			{
				if (!IsSugerMetaboEnable)
				{
					return;
				}
			}
			else if (category.Equals(MstqTestContents.ResultCategorize.CategoryLipidMetabo))
			{
				if (!IsLipidMetaboEnable)
				{
					return;
				}
			}
			else if (category.Equals(MstqTestContents.ResultCategorize.CategoryUricAcid))
			{
				if (!IsUricAcidEnable)
				{
					return;
				}
			}
			else if (category.Equals(MstqTestContents.ResultCategorize.CategoryRenalFunc))
			{
				if (!IsRenalFuncEnable)
				{
					return;
				}
			}
			else if (category.Equals(MstqTestContents.ResultCategorize.CategoryLiverFunc))
			{
				if (!IsLiverFuncEnable)
				{
					return;
				}
			}
			// The lock is held from here until SetGraphDataImple finishes or throws. Either way it
			// is released on the main thread.
			_locker = true;
			// The category is written back onto the shared checkup object, so pages that later
			// receive _currentItem see the same selection.
			_currentItem._currentCategorize = category;
			CurrentCategory = _currentItem._currentCategorize;

			SetGraphData();
		}

		private void SetGraphData()
		{
			// Chart queries and PlotModel construction run on a worker thread; bound properties
			// are only assigned from main-thread callbacks.
			Task.Run(() =>
			{
				try
				{
					SetGraphDataImple();
				}
				catch (Exception)
				{
					// On failure, only the lock is released. Charts already queued for the main
					// thread still appear, and the rest stay null.
					Device.BeginInvokeOnMainThread(() =>
					{
						_locker = false;
					});
				}
			});
		}

		/// <summary>
		/// Builds the missing charts for CurrentCategory, one GetGraphData call per test item. An
		/// item with no results returns null, so its chart stays unassigned and its show flag keeps
		/// its previous value.
		/// </summary>
		private void SetGraphDataImple()
		{
			switch (CurrentCategory)
			{
				case MstqTestContents.ResultCategorize.CategorySugerMetabo:
					// Reading the cached chart here on the worker thread is what skips rebuilding.
					// The same check-build-post pattern repeats for every item in every category
					// below.
					if(GraphDataA1C == null)
					{
						var graphDataA1C = GetGraphData(CurrentTestKind, Resources.Msg_HbA1c);
						if(graphDataA1C != null)
						{
							// The property change, the InvalidatePlot(true) refresh and the show
							// flag run together on the main thread. That way the bound plot view
							// gets a complete model before it becomes visible.
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataA1C = graphDataA1C;
								GraphDataA1C.InvalidatePlot(true);
								GraphVisibleA1C = true;
							});
						}
					}
					if (GraphDataGLU == null)
					{
						var graphDataGLU = GetGraphData(CurrentTestKind, Resources.Msg_Glucose);
						if (graphDataGLU != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataGLU = graphDataGLU;
								GraphDataGLU.InvalidatePlot(true);
								GraphVisibleGLU = true;
							});
						}
					}

					break;
				// Lipid category: total cholesterol, triglyceride, HDL and LDL charts.
				case MstqTestContents.ResultCategorize.CategoryLipidMetabo:
					if(GraphDataTCH == null)
					{
						var graphDataTCH = GetGraphData(CurrentTestKind, Resources.Msg_TotalCholesterol);
						if(graphDataTCH != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataTCH = graphDataTCH;
								GraphDataTCH.InvalidatePlot(true);
								GraphVisibleTCH = true;
							});
						}
					}
					if (GraphDataTRG == null)
					{
						var graphDataTRG = GetGraphData(CurrentTestKind, Resources.Msg_Triglyceride);
						if (graphDataTRG != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataTRG = graphDataTRG;
								GraphDataTRG.InvalidatePlot(true);
								GraphVisibleTRG = true;
							});
						}
					}
					if (GraphDataHDL == null)
					{
						var graphDataHDL = GetGraphData(CurrentTestKind, Resources.Msg_HDLCholesterol);
						if (graphDataHDL != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataHDL = graphDataHDL;
								GraphDataHDL.InvalidatePlot(true);
								GraphVisibleHDL = true;
							});
						}
					}
					if (GraphDataLDL == null)
					{
						var graphDataLDL = GetGraphData(CurrentTestKind, Resources.Msg_LDLCholesterol);
						if (graphDataLDL != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataLDL = graphDataLDL;
								GraphDataLDL.InvalidatePlot(true);
								GraphVisibleLDL = true;
							});
						}
					}
					break;
				// Uric acid category has a single chart.
				case MstqTestContents.ResultCategorize.CategoryUricAcid:
					if(GraphDataUA == null)
					{
						var graphDataUA = GetGraphData(CurrentTestKind, Resources.Msg_UricAcid);
						if(graphDataUA != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataUA = graphDataUA;
								GraphDataUA.InvalidatePlot(true);
								GraphVisibleUA = true;
							});
						}
					}
					break;
				// Renal category: urea nitrogen and creatinine. The creatinine scale and band
				// depend on _currentItem._Kensa.Sex.
				case MstqTestContents.ResultCategorize.CategoryRenalFunc:
					if(GraphDataBUN == null)
					{
						var graphDataBUN = GetGraphData(CurrentTestKind, Resources.Msg_BloodUreaNitrogen);
						if(graphDataBUN != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataBUN = graphDataBUN;
								GraphDataBUN.InvalidatePlot(true);
								GraphVisibleBUN = true;
							});
						}
					}
					if (GraphDataCRE == null)
					{
						var graphDataCRE = GetGraphData(CurrentTestKind, Resources.Msg_Creatinine);
						if (graphDataCRE != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataCRE = graphDataCRE;
								GraphDataCRE.InvalidatePlot(true);
								GraphVisibleCRE = true;
							});
						}
					}
					break;

				// Liver category: total protein, albumin, GOT/AST, GPT/ALT and gamma-GTP charts.
				case MstqTestContents.ResultCategorize.CategoryLiverFunc:
					if (GraphDataTP == null)
					{
						var graphDataTP = GetGraphData(CurrentTestKind, Resources.Msg_TotalProtein);
						if (graphDataTP != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataTP = graphDataTP;
								GraphDataTP.InvalidatePlot(true);
								GraphVisibleTP = true;
							});
						}
					}
					if (GraphDataALU == null)
					{
						var graphDataALU = GetGraphData(CurrentTestKind, Resources.Msg_Albumin);
						if (graphDataALU != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataALU = graphDataALU;
								GraphDataALU.InvalidatePlot(true);
								GraphVisibleALU = true;
							});
						}
					}
					if (GraphDataGOT == null)
					{
						var graphDataGOT = GetGraphData(CurrentTestKind, Resources.Msg_GOTAST);
						if (graphDataGOT != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataGOT = graphDataGOT;
								GraphDataGOT.InvalidatePlot(true);
								GraphVisibleGOT = true;
							});
						}
					}
					if (GraphDataGPT == null)
					{
						var graphDataGPT = GetGraphData(CurrentTestKind, Resources.Msg_GPTALT);
						if (graphDataGPT != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataGPT = graphDataGPT;
								GraphDataGPT.InvalidatePlot(true);
								GraphVisibleGPT = true;
							});
						}
					}
					if (GraphDataGTP == null)
					{
						var graphDataGTP = GetGraphData(CurrentTestKind, Resources.Msg_GammaGTP);
						if (graphDataGTP != null)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								GraphDataGTP = graphDataGTP;
								GraphDataGTP.InvalidatePlot(true);
								GraphVisibleGTP = true;
							});
						}
					}
					break;
			}

			// This release is posted after all chart updates for this category have been posted,
			// so it is queued behind them on the main thread.
			Device.BeginInvokeOnMainThread(() =>
			{
				_locker = false;
			});
		}

		/// <summary>
		/// Returns a chart of up to five results for one item, or null when the item has no results
		/// for this test kind. It also refills _graphDateList and sets _currentCount, which
		/// GetPlotModel reads right after.
		/// </summary>
		private PlotModel GetGraphData(string testKind, string itemCode)
		{
			var kensaData = _mstqContentsService.GetKensaResultItemPick(testKind, itemCode, false);
			// Materialized once so the count and positional lookups below do not re-run the query.
			var kensaList = kensaData.ToList();

			if (kensaList.Count == 0)
			{
				return null;
			}

			// _graphDateList collects the dates of the chart being built. GetPlotModel gives each
			// chart's x-axis formatter its own copy of it.
			_graphDateList.Clear();

			int startIndex = 0;
			// renewalCount - 2 is the last start position that still leaves a full window of five.
			// For 10 results renewalCount is 7, so a window may start at 5 at most (positions 5 to
			// 9). With five or fewer results it is 2, and every start resolves to 0.
			int renewalCount = kensaList.Count > 5 ? kensaList.Count - 3 : 2;
			if(renewalCount <= 0)
			{
				renewalCount = kensaList.Count;
			}

			_currentCount = -1;
			for (int i = 0; i < kensaList.Count; i++)
			{
				// This is exact DateTime equality with the item's checkup date. If no result
				// matches, startIndex stays 0 and _currentCount stays -1.
				if (kensaList.ElementAt(i).TestDate.Equals(_currentItem.GetKensaDate()))
				{
					_currentCount = i;

					// Near the end, the window is pinned to the last five results. Otherwise it
					// starts two before the match so the match sits in the middle. Traced for 10
					// results: a match at 8 gives window 5..9 with _currentCount 3; a match at 5
					// gives window 3..7 with _currentCount 2; a match at 1 gives window 0..4 with
					// _currentCount 1.
					if (i > renewalCount)
					{
						startIndex = renewalCount - 2;
					}
					else
					{
						startIndex = i >= 3 ? i-2 : 0;
					}

					// Turns the list position into a position inside the window, which is the
					// index GetPlotModel uses into the point list.
					_currentCount = _currentCount - startIndex;
					break;
				}
			}
			List<MstqGraphData> graphValue = new List<MstqGraphData>();
			// With more than five results the window is exactly five long; otherwise every result
			// is shown. For 4 results with a match at 3, start is 0 and the window is 0..3 with
			// _currentCount 3.
			int maxIndex = kensaList.Count > 5 ? startIndex + 5 : kensaList.Count;
			for (int j = startIndex; j < maxIndex; j++)
			{
				// Labels are added in the same order as the points, so label k-1 belongs to point
				// x = k.
				_graphDateList.Add(kensaList.ElementAt(j).TestDate.ToString("MM/dd"));
				graphValue.Add(kensaList.ElementAt(j));
			}

			if (graphValue != null && graphValue.Count <= 0)
			{
				return null;
			}

			// GetDataPoint numbers the window's points 1 to n, the scheme DateTimeFormatter relies
			// on.
			return GetPlotModel(GetDataPoint(graphValue), itemCode);
		}

		/// <summary>
		/// Assembles one chart: a fixed x axis, a y axis scaled per item, the reference band, the
		/// result line, and the highlighted checkup point. The series are added in that order, so
		/// the band is drawn beneath the line.
		/// </summary>
		private PlotModel GetPlotModel(List<DataPoint> data, string itemCode)
		{
			var model = new PlotModel();
			model.Background = OxyColors.Transparent;
			model.PlotMargins = new OxyThickness(30, 0, 0, 20);

			model.PlotAreaBackground = OxyColor.FromRgb(235,235,235);
			model.PlotAreaBorderColor = OxyColors.Transparent;


			LinearAxis xAxis = new LinearAxis();
			xAxis.Position = AxisPosition.Bottom;
			// A private copy for this chart's formatter, because _graphDateList is cleared and
			// refilled for the next chart while this one is still displayed.
			var dateList = new List<string>(_graphDateList);
			xAxis.LabelFormatter = x => DateTimeFormatter(dateList, x);
			xAxis.Angle = 0;
			// Tick font size and label spacing differ by platform; platforms other than iOS and
			// Android keep OxyPlot's defaults.
			if (Device.OS == TargetPlatform.iOS) 
			{
				xAxis.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
			}
			else if(Device.OS == TargetPlatform.Android)
			{
				xAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			}
			xAxis.TitleColor = OxyColors.Transparent;
			xAxis.TextColor = OxyColors.Black;
			

			xAxis.TickStyle = TickStyle.None;
			xAxis.IsZoomEnabled = false;

			xAxis.MajorGridlineColor = OxyColors.SlateGray;
			xAxis.MajorGridlineStyle = LineStyle.Solid;
			xAxis.MajorGridlineThickness = 0.7;

			if (Device.OS == TargetPlatform.iOS)
			{
				xAxis.IntervalLength = 30;
			}
			else if (Device.OS == TargetPlatform.Android)
			{
				xAxis.IntervalLength = 60;
			}

			// The x range is pinned to 0 through 6, since points start at x = 1 and there are at
			// most five. That leaves one empty slot at each end. Setting the absolute limits too
			// keeps the range fixed even if panning or zooming is attempted.
			xAxis.Maximum = 6;
			xAxis.Minimum = data.Min(x => x.X) - 1;
			xAxis.AbsoluteMaximum = 6;
			xAxis.AbsoluteMinimum = data.Min(x => x.X) - 1;

			model.Axes.Add(xAxis);

			//y轴
			LinearAxis yAxis = new LinearAxis();
			yAxis.Position = AxisPosition.Left;
			if (Device.OS == TargetPlatform.iOS)
			{
				yAxis.FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label));
			}
			else if (Device.OS == TargetPlatform.Android)
			{
				yAxis.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
			}
			yAxis.TitleColor = OxyColors.Transparent;
			yAxis.TextColor = OxyColors.Black;
			yAxis.TickStyle = TickStyle.None;
			// The tick label format is chosen per item by CommonDef.
			yAxis.StringFormat = CommonDef.ItemNameToValueFormat(itemCode);
			yAxis.IsZoomEnabled = false;

			yAxis.MajorGridlineColor = OxyColors.SlateGray;
			yAxis.MajorGridlineStyle = LineStyle.Solid;
			yAxis.MajorGridlineThickness = 0.7;

			if (Device.OS == TargetPlatform.iOS)
			{
				yAxis.IntervalLength = 25;
			}
			else if (Device.OS == TargetPlatform.Android)
			{
				yAxis.IntervalLength = 30;
			}

			// The y axis always starts at 0 and tops out at the item's fixed ceiling, or above the
			// largest shown value when that exceeds the ceiling.
			yAxis.Maximum = GetMaxValue(itemCode, data.Max(x => x.Y));
			yAxis.Minimum = 0;
			yAxis.AbsoluteMaximum = GetMaxValue(itemCode, data.Max(x => x.Y));
			yAxis.AbsoluteMinimum = 0;
			model.Axes.Add(yAxis);

			// 基准値
			AreaSeries areaSeriesValue = new AreaSeries();
			areaSeriesValue.StrokeThickness = 0;
			areaSeriesValue.BrokenLineThickness = 0;
			areaSeriesValue.Color = OxyColor.FromArgb(217,36,180,224);
			// The band spans the whole visible x range from the upper to the lower reference
			// value. It uses the axis limits set above, so both axes must be configured first.
			areaSeriesValue.ItemsSource = GetReferenceDataPoint(itemCode, xAxis.Maximum, xAxis.Minimum, yAxis.Maximum);
			model.Series.Add(areaSeriesValue);

			//グラフ
			LineSeries graph1PointsSeriesValue = new LineSeries();
			graph1PointsSeriesValue.LineStyle = LineStyle.Solid;
			graph1PointsSeriesValue.BrokenLineThickness = 0;
			graph1PointsSeriesValue.StrokeThickness = 1;
			graph1PointsSeriesValue.Color = OxyColors.Black;
			graph1PointsSeriesValue.ItemsSource = data;
			graph1PointsSeriesValue.MarkerSize = 8;
			graph1PointsSeriesValue.MarkerType = MarkerType.Circle;
			graph1PointsSeriesValue.MarkerStroke = OxyColor.FromRgb(36,180,224);
			graph1PointsSeriesValue.MarkerFill = OxyColor.FromRgb(224,224,224);
			model.Series.Add(graph1PointsSeriesValue);

			// The selected date is drawn a second time as its own one-point series with a larger,
			// filled marker so it stands out. Nothing is highlighted when no result matches the date.
			List<DataPoint> theChosenOne = new List<DataPoint>();
			// The range check also covers the -1 left when no result has the checkup date; the
			// highlight series then stays empty.
			if (_currentCount >= 0 && _currentCount < data.Count)
			{
				var dp = data.ElementAt(_currentCount);
				theChosenOne.Add(dp);
			}

			LineSeries graphTheChosenOne = new LineSeries();
			graphTheChosenOne.LineStyle = LineStyle.Solid;
			graphTheChosenOne.BrokenLineThickness = 0;
			graphTheChosenOne.StrokeThickness = 1;
			graphTheChosenOne.Color = OxyColors.Black;
			graphTheChosenOne.ItemsSource = theChosenOne;
			graphTheChosenOne.MarkerSize = 10;
			graphTheChosenOne.MarkerType = MarkerType.Circle;
			graphTheChosenOne.MarkerStroke = OxyColor.FromRgb(36, 180, 224);
			graphTheChosenOne.MarkerFill = OxyColor.FromRgb(36, 180, 224);
			model.Series.Add(graphTheChosenOne);

			return model;
		}

		/// <summary>
		/// Values are placed at x = 1, 2, 3 … in window order, whatever their dates, so the spacing
		/// is even no matter how far apart the tests were.
		/// </summary>
		private List<DataPoint> GetDataPoint(List<MstqGraphData> data)
		{
			List<DataPoint> graphData = new List<DataPoint>();

			double index = 1;
			foreach(var item in data)
			{
				DataPoint data1 = new DataPoint(index, item.TestItemValue);
				graphData.Add(data1);
				index++;
			}
			return graphData;
		}

		/// <summary>
		/// Produces the four corners of the reference band: (minX, upper), (maxX, upper), (maxX,
		/// lower), (minX, lower).
		/// </summary>
		private List<DataPoint> GetReferenceDataPoint(string itemCode,double maxX, double minX, double maxY)
		{
			List<DataPoint> graphData = new List<DataPoint>();

			var refValue = GetReferenceValue(itemCode, maxY);
			graphData.Add(new DataPoint(minX, refValue[0]));
			graphData.Add(new DataPoint(maxX, refValue[0]));
			graphData.Add(new DataPoint(maxX, refValue[1]));
			graphData.Add(new DataPoint(minX, refValue[1]));

			return graphData;
		}

		/// <summary>
		/// Returns the y-axis top for an item. It is the item's fixed ceiling, or, when the data
		/// exceeds that ceiling, the data maximum plus an item-specific margin. For glucose, a
		/// maximum of 180 gives 250 and a maximum of 300 gives 370. An item code not listed here
		/// gives 0.
		/// </summary>
		private double GetMaxValue(string itemCode, double max)
		{
			double maxValue = 0;

			if (itemCode == Resources.Msg_HbA1c)
			{
				maxValue = max > 15 ? max + 5 : 15;
			}
			else if (itemCode == Resources.Msg_Glucose)
			{
				maxValue = max > 250 ? max + 70 : 250;
			}
			else if (itemCode == Resources.Msg_BloodUreaNitrogen)
			{
				maxValue = max > 32 ? max + 15 : 32;
			}
			else if (itemCode == Resources.Msg_TotalProtein)
			{
				maxValue = max > 14 ? max + 5 : 14;
			}
			else if (itemCode == Resources.Msg_TotalCholesterol)
			{
				maxValue = max > 300 ? max + 100 : 300;
			}
			else if (itemCode == Resources.Msg_HDLCholesterol)
			{
				maxValue = max > 200 ? max + 60 : 200;
			}
			else if (itemCode == Resources.Msg_LDLCholesterol)
			{
				maxValue = max > 200 ? max + 60 : 200;
			}
			else if (itemCode == Resources.Msg_UricAcid)
			{
				maxValue = max > 15 ? max + 5 : 15;
			}
			else if (itemCode == Resources.Msg_Albumin)
			{
				maxValue = max > 8 ? max + 2 : 8;
			}
			else if (itemCode == Resources.Msg_GOTAST)
			{
				maxValue = max > 90 ? max + 30 : 90;
			}
			else if (itemCode == Resources.Msg_GPTALT)
			{
				maxValue = max > 90 ? max + 30 : 90;
			}
			else if (itemCode == Resources.Msg_GammaGTP)
			{
				maxValue = max > 150 ? max + 50 : 150;
			}
			else if (itemCode == Resources.Msg_Triglyceride)
			{
				maxValue = max > 250 ? max + 50 : 250;
			}
			else if (itemCode == Resources.Msg_Creatinine)
			{
				// Creatinine uses a different ceiling depending on the checkup's Sex value, so
				// _currentItem must be set.
				if (_currentItem._Kensa.Sex == 0)
				{
					maxValue = max > 3 ? max + 1 : 3;
				}
				else
				{
					maxValue = max > 2.1 ? max + 1 : 2.1;
				}
			}

			return maxValue;
		}

		/// <summary>
		/// Returns the reference band as [upper, lower]. An item code not listed here gives [0, 0],
		/// which draws a flat band at the axis floor.
		/// </summary>
		private List<double> GetReferenceValue(string itemCode, double max)
		{
			List<double> refValues = new List<double>();

			double valueUp = 0;
			double valueDown = 0;
			if (itemCode == Resources.Msg_HbA1c)
			{
				valueUp = 5.5;
				valueDown = 0;
			}
			else if (itemCode == Resources.Msg_Glucose)
			{
				valueUp = 99;
				valueDown = 0;
			}
			else if (itemCode == Resources.Msg_BloodUreaNitrogen)
			{
				valueUp = 20;
				valueDown = 8;
			}
			else if (itemCode == Resources.Msg_TotalProtein)
			{
				valueUp = 8;
				valueDown = 6.5;
			}
			else if (itemCode == Resources.Msg_TotalCholesterol)
			{
				valueUp = 199;
				valueDown = 140;
			}
			else if (itemCode == Resources.Msg_HDLCholesterol)
			{
				valueUp = 119;
				valueDown = 40;
			}
			else if (itemCode == Resources.Msg_LDLCholesterol)
			{
				valueUp = 119;
				valueDown = 60;
			}
			else if (itemCode == Resources.Msg_UricAcid)
			{
				valueUp = 7;
				valueDown = 2.1;
			}
			else if (itemCode == Resources.Msg_Albumin)
			{
				// Albumin has only a lower reference value, so the band runs up to the axis top
				// passed in as max.
				valueUp = max;
				valueDown = 4;
			}
			else if (itemCode == Resources.Msg_GOTAST)
			{
				valueUp = 30;
				valueDown = 0;
			}
			else if (itemCode == Resources.Msg_GPTALT)
			{
				valueUp = 30;
				valueDown = 0;
			}    
			else if (itemCode == Resources.Msg_GammaGTP)
			{
				valueUp = 50;
				valueDown = 0;
			}
			else if (itemCode == Resources.Msg_Triglyceride)
			{
				valueUp = 149;
				valueDown = 30;
			}
			else if (itemCode == Resources.Msg_Creatinine)
			{
				// As in GetMaxValue, the creatinine limit depends on the checkup's Sex value.
				valueUp = _currentItem._Kensa.Sex == 0 ? 1 : 0.7;
				valueDown = 0;
			}
			refValues.Add(valueUp);
			refValues.Add(valueDown);

			return refValues;
		}

		/// <summary>
		/// Maps an x-axis value to the MM/dd label of the point at that position. Points are
		/// numbered from 1 in GetDataPoint, so x = 1 reads dateList[0]. Non-integer and
		/// out-of-range values, such as 0 and 6 at the axis ends, get an empty label.
		/// </summary>
		private string DateTimeFormatter(List<string> dateList, double index)
		{
			var roundIndex = Math.Round(index);
			// The exact equality test rejects fractional tick positions such as 2.5, which OxyPlot
			// may ask to label.
			if (index > 0 && index <= dateList.Count && index.Equals(roundIndex))
			{
				return dateList[(int)index - 1];
			}

			return string.Empty;
		}

		/// <summary>
		/// Delegates page navigation to the controller. Only a TopPage request marks the page busy
		/// and releases the lock afterward; for any other page the lock stays set.
		/// </summary>
		public async void NavigationEventRecieve(string pageName)
		{
			//連打時の対応
			if (_locker)
			{
				return;
			}
			_locker = true;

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
		/// Fills the page once the checkup has arrived. It is async void, so callers cannot await
		/// it.
		/// </summary>
		public async void CreateItems()
		{
			// Polls every 50 ms until OnResultPageEventReceived has stored the checkup, and has no
			// time limit.
			while (_currentItem == null)
			{
				await Task.Delay(50);
			}

			// Taken before SetGraphData, which releases it when the chart build ends. Category
			// taps are blocked until then.
			_locker = true;
			Title = _currentItem.GetKensaKind();
			TestDate = _currentItem.GetKensaDate().ToString(Resources.Msg_FormatDate2);
			CurrentTestKind = _currentItem.GetKensaKind();
			var testItems = _mstqContentsService.GetTestKindItems(CurrentTestKind);

			CurrentCategory = _currentItem._currentCategorize;
			// Chart building starts before the tab flags below are recomputed. Those flags affect
			// only later CategorizeChanged calls, not this build.
			SetGraphData();

			var result = _currentItem._checkResultContents.ExportModel();
			bool tempSugerMetaboMenus = false;//糖代謝
			bool tempLipidMetaboMenus = false;//脂質代謝
			bool tempUricAcidMenus = false;//尿酸
			bool tempRenalFuncMenus = false;//腎機能
			bool tempLiverFuncMenus = false;//肝機能

			// Each result item can set at most one group flag through this else-if chain. A
			// group's flag ends true if any of its items is enabled.
			foreach (var item in result)
			{

				if ((item.ItemCode == Resources.Msg_Glucose && item.IsEnable) || item.ItemCode == Resources.Msg_HbA1c && item.IsEnable)
				{//血糖or A1cある場合に
					tempSugerMetaboMenus = true;
				}
				else if ( (item.ItemCode == Resources.Msg_TotalCholesterol && item.IsEnable) 
					|| (item.ItemCode == Resources.Msg_Triglyceride && item.IsEnable) 
					|| (item.ItemCode == Resources.Msg_HDLCholesterol && item.IsEnable) 
					|| item.ItemCode == Resources.Msg_LDLCholesterol && item.IsEnable)
				{//総LV,TG,HDL,LDLのいずれかがある場合に
					tempLipidMetaboMenus = true;
				}
				else if (item.ItemCode == Resources.Msg_UricAcid && item.IsEnable)
				{//尿酸がある場合に
					tempUricAcidMenus = true;
				}
				else if (item.ItemCode == Resources.Msg_BloodUreaNitrogen && item.IsEnable || item.ItemCode == Resources.Msg_Creatinine && item.IsEnable)
				{//尿素窒素or クレアチニンがある場合に
					tempRenalFuncMenus = true;
				}
				else if ((item.ItemCode == Resources.Msg_TotalProtein && item.IsEnable)
					|| (item.ItemCode == Resources.Msg_Albumin && item.IsEnable)
					|| (item.ItemCode == Resources.Msg_GOTAST && item.IsEnable)
					|| (item.ItemCode == Resources.Msg_GPTALT && item.IsEnable) 
					|| item.ItemCode == Resources.Msg_GammaGTP && item.IsEnable)
				{//総タンパク,アルブミン,AST,ALT,γ-GTのいずれかがある場合に
					tempLiverFuncMenus = true;
				}
			}

			// All five flags are replaced at once, so a group with no enabled item becomes false
			// and its tab refuses taps.
			IsSugerMetaboEnable = tempSugerMetaboMenus;
			IsLipidMetaboEnable = tempLipidMetaboMenus;
			IsUricAcidEnable = tempUricAcidMenus;
			IsRenalFuncEnable = tempRenalFuncMenus;
			IsLiverFuncEnable = tempLiverFuncMenus;
		}

		/// <summary>
		/// Drops every cached chart so the next SetGraphDataImple rebuilds them from fresh queries.
		/// ResetAllAxes is called before each property is set to null.
		/// </summary>
		public void ClearItems()
		{
			_graphDateList.Clear();

			if(GraphDataA1C != null)
			{
				GraphDataA1C.ResetAllAxes();
				GraphDataA1C = null;
			}
			if(GraphDataGLU != null)
			{
				GraphDataGLU.ResetAllAxes();
				GraphDataGLU = null;
			}
			if(GraphDataBUN != null)
			{
				GraphDataBUN.ResetAllAxes();
				GraphDataBUN = null;
			}
			if(GraphDataTP != null)
			{
				GraphDataTP.ResetAllAxes();
				GraphDataTP = null;
			}
			if (GraphDataTCH != null)
			{
				GraphDataTCH.ResetAllAxes();
				GraphDataTCH = null;
			}
			if(GraphDataHDL != null)
			{
				GraphDataHDL.ResetAllAxes();
				GraphDataHDL = null;
			}
			if(GraphDataLDL != null)
			{
				GraphDataLDL.ResetAllAxes();
				GraphDataLDL = null;
			}
			if(GraphDataUA != null)
			{
				GraphDataUA.ResetAllAxes();
				GraphDataUA = null;
			}
			if(GraphDataALU != null)
			{
				GraphDataALU.ResetAllAxes();
				GraphDataALU = null;
			}
			if(GraphDataGOT != null)
			{
				GraphDataGOT.ResetAllAxes();
				GraphDataGOT = null;
			}
			if(GraphDataGPT != null)
			{
				GraphDataGPT.ResetAllAxes();
				GraphDataGPT = null;
			}
			if(GraphDataGTP != null)
			{
				GraphDataGTP.ResetAllAxes();
				GraphDataGTP = null;
			}
			if(GraphDataTRG != null)
			{
				GraphDataTRG.ResetAllAxes();
				GraphDataTRG = null;
			}
			if(GraphDataCRE != null)
			{
				GraphDataCRE.ResetAllAxes();
				GraphDataCRE = null;
			}
		}

		/// <summary>
		/// Always returns true, which tells the platform the back press was handled here. While
		/// locked or busy the press is swallowed entirely.
		/// </summary>
		public override bool OnBackButtonPressed()
		{
			if (_locker || IsBusy)
			{
				return true;
			}
			_locker = true;
			_eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
			// Rebuilds the stack from the root down to the history page rather than popping one
			// page. The navigation is not awaited, so the title event is published while it may
			// still be running.
			_navigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage/BloodTestHistoryPage");
			_eventAggregator.GetEvent<ChangeTitleEvent>().Publish(Resources.Top_menu_bloodtest);
			return true;
		}

		/// <summary>
		/// Shows the push notification prompt. If the user accepts, the stack is reset to the top
		/// page, using the same unsubscribe event as the back button path.
		/// </summary>
		public async override void OnNotificationReceived()
		{
			var alert = new PushNotificationDisplayAlert(_pageDialogService);
			var result = await alert.ShowDisplayAlertInfo();

			if (result) 
			{
				_eventAggregator.GetEvent<MasterDetailUnsubscribeEvent>().Publish(true);
				string topPage = string.Format("/{0}/{1}/{2}", "MyMasterDetailPage", "CustomNavigatePage", "TopPage");
				await _navigationService.NavigateAsync(topPage);
			}
		}
	}
}
