/*
 * Builds a page that lists blood test results, picking a cell layout for each item through a
 * template selector and building the range-bar layout in code. The page works through its view
 * model, read from BindingContext: each appearance marks the page visible and has the view model
 * rebuild its items. Navigation events from the master-detail menu are passed on only while the
 * page is visible. Category tab clicks become a ResultCategorize value for the view model, and the
 * bindings in the code-built cells look up their converters by key in page resources first, then
 * application resources.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Prism.Navigation;
using Prism.Services;
using Prism.Events;

using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Annotations;
using OxyPlot.Xamarin.Forms;

using moustique.Helper;
using moustique.CustomDataTemplateSelector;

namespace moustique.Views
{	
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BloodTestResultPage : CustomContentPage
    {
        /// <summary>
        /// True from OnAppearing until OnDisappearing; NavigationEventRecieve checks it before
        /// passing events on.
        /// </summary>
        private bool _isVisit;

        public BloodTestResultPage(IEventAggregator eventAggregator)
        {
            InitializeComponent();
            // Each entry wraps a factory in a DataTemplate, and the selector decides per item
            // which one is used. The loader objects receive this page through parentValues.
            listView.ItemTemplate = new MedicalCheckResultDataTemplateSelector
            {
                MedicalCheckTemplateA = new DataTemplate(new MedicalCheckTemplateALoader { parentValues = new object[] { this } }.LoadDataTemplate),
                MedicalCheckTemplateB = new DataTemplate(new MedicalCheckTemplateBLoader { parentValues = new object[] { this } }.LoadDataTemplate),
                MedicalCheckTemplateC = new DataTemplate(CreateMedicalCheckTemplateCCell),
                MedicalCheckTemplateD = new DataTemplate(CreateMedicalCheckTemplateDCell),
                MedicalCheckTemplateE = new DataTemplate(new MedicalCheckTemplateELoader { parentValues = new object[] { this } }.LoadDataTemplate),
                MedicalCheckTemplateF = new DataTemplate(CreateKensaResultCell),
                MedicalCheckTemplateG = new DataTemplate(new MedicalCheckTemplateGLoader { parentValues = new object[] { this } }.LoadDataTemplate),
                MedicalCheckTemplateI = new DataTemplate(new MedicalCheckTemplateILoader { parentValues = new object[] { this } }.LoadDataTemplate)
            };
            NavigationPage.SetBackButtonTitle(this, moustique.Resources.Msg_Back);
            // Events can arrive whether or not the page is on screen, so the handler filters them
            // with _isVisit.
            eventAggregator.GetEvent<NavigationFromMasterDetailPageEvent>().Subscribe(NavigationEventRecieve);
            OverrideBackButton = true;
        }

        /// <summary>
        /// Uses "as", so it yields null when BindingContext is not a BloodTestResultPageViewModel.
        /// Every caller below dereferences it, so it must be set before the page appears or
        /// receives events.
        /// </summary>
        private moustique.ViewModels.BloodTestResultPageViewModel _viewModel
        {
            get { return BindingContext as moustique.ViewModels.BloodTestResultPageViewModel; }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            _isVisit = true;
            // Items are rebuilt on every appearance, not once at construction, so returning to the
            // page refreshes the list.
            _viewModel.CreateItems();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            _isVisit = false;
        }

        private void NavigationEventRecieve(string pageName)
        {
            // Drops events that arrive while the page is hidden, so only the visible page reacts
            // to menu navigation.
            if (_isVisit)
            {
                _viewModel.NavigationEventRecieve(pageName);
            }
        }

        /// <summary>
        /// カテゴリタブ押下: the tab's CommandParameter names the category.
        /// </summary>
        private void OnCategoryClicked(object sender, EventArgs e)
        {
            // The sender must be a Button whose CommandParameter text is exactly a
            // ResultCategorize member name. Enum.Parse throws ArgumentException for any other
            // text, and the cast throws for a non-Button sender.
            _viewModel.CategorizeChanged((MstqTestContents.ResultCategorize)Enum.Parse(typeof(MstqTestContents.ResultCategorize), ((Button)sender).CommandParameter.ToString()));
        }

        /// <summary>
        /// Returns null when the key is found in neither dictionary or its value is not an
        /// IValueConverter. A Binding with a null converter passes the source value through
        /// unchanged.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as IValueConverter;
            }
            return null;
        }

        private object CreateKensaResultCell()
        {
            // Builds a cell with a header in row 0 and the range bar in row 1. The page and
            // application resources must be ready before this runs, because FindConverter is
            // called while the cell is being built.
            var rootGrid = new Grid
            {
                Padding = new Thickness(15, 0, 15, 0),
                IsClippedToBounds = false
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: item name, kind icon, value and unit
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The name, icon, value and unit are laid out left to right in this stack with 5 units
            // between them.
            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };

            var nameLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(nameLabel, 0);
            nameLabel.SetBinding(Label.TextProperty, new Binding("KensaItemName"));
            headerStack.Children.Add(nameLabel);

            var kindImage = new Image
            {
                HorizontalOptions = LayoutOptions.Fill,
                WidthRequest = 25
            };
            Grid.SetColumn(kindImage, 1);
            // The two sources carry the same binding; OnPlatform picks one by runtime platform. On
            // any platform other than iOS or Android it yields its default, null, so no icon is
            // shown.
            var iosImageSource = new FileImageSource();
            iosImageSource.SetBinding(FileImageSource.FileProperty,
                new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
            var androidImageSource = new FileImageSource();
            androidImageSource.SetBinding(FileImageSource.FileProperty,
                new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
            var platformImageSource = new OnPlatform<ImageSource>
            {
                iOS = iosImageSource,
                Android = androidImageSource
            };
            kindImage.Source = (ImageSource)platformImageSource;
            headerStack.Children.Add(kindImage);

            var valueLabel = new Label
            {
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.End
            };
            Grid.SetColumn(valueLabel, 2);
            valueLabel.SetBinding(Label.TextProperty, new Binding("KensaResultValue"));
            headerStack.Children.Add(valueLabel);

            var unitLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(unitLabel, 3);
            unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
            headerStack.Children.Add(unitLabel);

            headerGrid.Children.Add(headerStack);
            rootGrid.Children.Add(headerGrid);

            // Range bar with marker and threshold labels
            var rangeGrid = new Grid
            {
                ColumnSpacing = 0,
                IsClippedToBounds = false
            };
            Grid.SetRow(rangeGrid, 1);
            // The range bar has three rows (marker, a 10-unit bar, threshold labels) and five
            // equal columns, one per colour band.
            rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            for (int i = 0; i < 5; i++)
            {
                rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            var markerGrid = new Grid
            {
                IsClippedToBounds = false
            };
            // The converter turns KensaKindTypePath into the band column (0–4) that holds the
            // marker. With no row set, the marker sits in row 0.
            markerGrid.SetBinding(Grid.ColumnProperty,
                new Binding("KensaKindTypePath", converter: FindConverter("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateF"));
            // The chosen band is split into ten equal sub-columns, and Percentage selects one. For
            // example, a converter result of 2 with a Percentage of 5 puts the marker in the sixth
            // tenth of the third band.
            for (int i = 0; i < 10; i++)
            {
                markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            // The -10 side margins let the glyph grow wider than its narrow tenth-width column
            // while staying centred over it. With clipping off on both grids, it can draw past
            // their edges.
            var markerLabel = new Label
            {
                Text = "▼",
                Margin = new Thickness(-10, 0, -10, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            markerLabel.SetBinding(Label.TextColorProperty,
                new Binding("KensaKindTypePath", converter: FindConverter("EnumToColorConverter")));
            markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
            markerGrid.Children.Add(markerLabel);
            rangeGrid.Children.Add(markerGrid);

            // Red spans all five columns as a backdrop. The orange, blue and yellow bars are added
            // later, so they draw over columns 1–3, and red shows only in columns 0 and 4.
            var redBar = new ExBoxView { FillColor = Color.FromHex("#DE4A4E") };
            Grid.SetRow(redBar, 1);
            Grid.SetColumnSpan(redBar, 5);
            rangeGrid.Children.Add(redBar);

            var orangeBar = new ExBoxView { FillColor = Color.FromHex("#E98C3E") };
            Grid.SetRow(orangeBar, 1);
            Grid.SetColumn(orangeBar, 1);
            rangeGrid.Children.Add(orangeBar);

            var blueBar = new ExBoxView { FillColor = Color.FromHex("#36B4E0") };
            Grid.SetRow(blueBar, 1);
            Grid.SetColumn(blueBar, 2);
            rangeGrid.Children.Add(blueBar);

            var yellowBar = new ExBoxView { FillColor = Color.FromHex("#F3BC29") };
            Grid.SetRow(yellowBar, 1);
            Grid.SetColumn(yellowBar, 3);
            rangeGrid.Children.Add(yellowBar);

            // Each label starts at the given column and spans two, so it centres on the boundary
            // between that column and the next. For example, "C_Lower" at column 0 sits over the
            // red-to-orange edge.
            rangeGrid.Children.Add(CreateThresholdLabel("C_Lower", 0));
            rangeGrid.Children.Add(CreateThresholdLabel("A_Lower", 1));
            rangeGrid.Children.Add(CreateThresholdLabel("A_Upper", 2));
            rangeGrid.Children.Add(CreateThresholdLabel("B_Upper", 3));

            rootGrid.Children.Add(rangeGrid);

            return new ViewCell { View = rootGrid };
        }

        /// <summary>
        /// The threshold name is passed as the converter parameter, so one KensaInfo binding can
        /// show a different bound value in each label.
        /// </summary>
        private Label CreateThresholdLabel(string threshold, int column)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center
            };
            label.SetBinding(Label.TextProperty,
                new Binding("KensaInfo", converter: FindConverter("EnumToStringConverter"), converterParameter: threshold));
            Grid.SetRow(label, 2);
            Grid.SetColumn(label, column);
            Grid.SetColumnSpan(label, 2);
            return label;
        }
    }
}
