/*
 * Builds in code one list cell for a blood test result. The top row shows the item name, a kind
 * icon, the value and the unit. Below it sit three colored bar segments, a ▼ marker and two
 * threshold labels. Value converters are fetched by key through LookupResource. Every shown value
 * comes from bindings on the cell's BindingContext, so the cell stores no result data itself.
 */
using System;
using Xamarin.Forms;
using moustique.Helper;

namespace moustique.Views
{
    public partial class BloodTestResultPage : CustomContentPage
    {
        /// <summary>
        /// Looks in the page's own resources first, so a page-level entry overrides one with the
        /// same key in the application resources; returns null when neither dictionary has the key.
        /// </summary>
        private object LookupResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private ViewCell CreateMedicalCheckTemplateDCell()
        {
            // A missing resource yields null here, because casting null succeeds; a resource of
            // another type would throw InvalidCastException.
            var enumToImageConverter = (IValueConverter)LookupResource("EnumToImageConverter");
            var enumToIntegerConverter = (IValueConverter)LookupResource("EnumToIntegerConverter");
            var enumToColorConverter = (IValueConverter)LookupResource("EnumToColorConverter");
            var enumToStringConverter = (IValueConverter)LookupResource("EnumToStringConverter");
            // Computed once and shared by the name and unit labels so both use the same platform
            // small size.
            var smallFontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));

            var rootGrid = new Grid
            {
                Padding = new Thickness(15, 0, 15, 0),
                IsClippedToBounds = false
            };
            // The header grid goes into row 0 by default and the range grid is placed in row 1
            // below.
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Header: item name, kind icon, value and unit
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The four header views are laid out left to right in the order they are added to this
            // stack, which itself sits in the header grid's first column.
            var headerStack = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 5
            };

            var nameLabel = new Label
            {
                FontSize = smallFontSize,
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
            // Two separate sources carry the same binding; OnPlatform hands the iOS one or the
            // Android one to the image depending on the running platform.
            var iosImageSource = new FileImageSource();
            iosImageSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: enumToImageConverter));
            var androidImageSource = new FileImageSource();
            androidImageSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: enumToImageConverter));
            var kindImageSource = new OnPlatform<ImageSource>
            {
                iOS = iosImageSource,
                Android = androidImageSource
            };
            kindImage.Source = kindImageSource;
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
                FontSize = smallFontSize,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(unitLabel, 3);
            unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
            headerStack.Children.Add(unitLabel);

            headerGrid.Children.Add(headerStack);
            rootGrid.Children.Add(headerGrid);

            // Range bar with marker and thresholds
            var rangeGrid = new Grid
            {
                ColumnSpacing = 0,
                IsClippedToBounds = false
            };
            Grid.SetRow(rangeGrid, 1);
            // The top row holds the marker, the fixed 10-unit middle row holds the colored bars,
            // and the bottom row holds the threshold labels.
            rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
            rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            // Three equal star columns give each colored segment one third of the width.
            rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var markerGrid = new Grid
            {
                IsClippedToBounds = false
            };
            // The result kind, converted to an integer with this template's parameter, picks which
            // of the three segments the marker grid sits over.
            markerGrid.SetBinding(Grid.ColumnProperty, new Binding("KensaKindTypePath", converter: enumToIntegerConverter, converterParameter: "MedicalCheckTemplateD"));
            // Ten equal columns split the chosen segment into tenths, so the marker's position
            // inside it comes from its column index.
            for (int i = 0; i < 10; i++)
            {
                markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            // Negative side margins let the glyph spread past its narrow column; IsClippedToBounds
            // being false on the marker and range grids keeps the overflow visible.
            var markerLabel = new Label
            {
                Text = "▼",
                Margin = new Thickness(-10, 0, -10, 0),
                HorizontalTextAlignment = TextAlignment.Center
            };
            markerLabel.SetBinding(Label.TextColorProperty, new Binding("KensaKindTypePath", converter: enumToColorConverter));
            // Percentage is used directly as the column index, so a Percentage of 3 puts the
            // marker in the fourth tenth of the segment.
            markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
            markerGrid.Children.Add(markerLabel);
            rangeGrid.Children.Add(markerGrid);

            // No column is set, so this segment takes column 0 of the bar row.
            var lowBar = new ExBoxView();
            Grid.SetRow(lowBar, 1);
            lowBar.FillColor = Color.FromRgb(222, 74, 78);
            rangeGrid.Children.Add(lowBar);

            var middleBar = new ExBoxView();
            Grid.SetRow(middleBar, 1);
            Grid.SetColumn(middleBar, 1);
            middleBar.FillColor = Color.FromRgb(233, 140, 62);
            rangeGrid.Children.Add(middleBar);

            var highBar = new ExBoxView();
            Grid.SetRow(highBar, 1);
            Grid.SetColumn(highBar, 2);
            highBar.FillColor = Color.FromRgb(54, 180, 224);
            rangeGrid.Children.Add(highBar);

            var cLowerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center
            };
            // Spanning columns 0 and 1 and centering puts this label over the boundary between the
            // first and second segments; the converter picks the C_Lower value out of KensaInfo.
            cLowerLabel.SetBinding(Label.TextProperty, new Binding("KensaInfo", converter: enumToStringConverter, converterParameter: "C_Lower"));
            Grid.SetRow(cLowerLabel, 2);
            Grid.SetColumn(cLowerLabel, 0);
            Grid.SetColumnSpan(cLowerLabel, 2);
            rangeGrid.Children.Add(cLowerLabel);

            var aLowerLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center
            };
            // Spanning columns 1 and 2 centers this label on the boundary between the second and
            // third segments.
            aLowerLabel.SetBinding(Label.TextProperty, new Binding("KensaInfo", converter: enumToStringConverter, converterParameter: "A_Lower"));
            Grid.SetRow(aLowerLabel, 2);
            Grid.SetColumn(aLowerLabel, 1);
            Grid.SetColumnSpan(aLowerLabel, 2);
            rangeGrid.Children.Add(aLowerLabel);

            rootGrid.Children.Add(rangeGrid);

            // The bindings resolve only once the list assigns this cell its item as
            // BindingContext.
            return new ViewCell { View = rootGrid };
        }
    }
}
