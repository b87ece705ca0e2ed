/*
 * Builds in code the list cell for one medical check result. The cell has three parts: a header
 * with a kind icon, the kind name and a fixed judgement description; a row with the item name, a
 * cross-check icon, the value and the unit; and a four-band coloured gauge with a marker and range
 * labels. LoadDataTemplate puts the whole tree together, and CreateBand and CreateRangeLabel build
 * the repeated gauge pieces. Every converter is looked up by key through FindConverter while the
 * tree is built, so a missing key makes LoadDataTemplate throw before any cell is returned.
 */
namespace moustique.Views {
	using System;
	using Xamarin.Forms;
	using moustique.Helper;

	public partial class MedicalCheckResultPage : CustomContentPage {

		private sealed partial class MedicalCheckTemplateILoader {

			internal object LoadDataTemplate() {
				// The description is read once per build and set as plain Text, not bound, so
				// every cell shows the same resource string.
				string descriptionText = moustique.Resources.Msg_DescriptJadgement;

				var cell = new ViewCell();
				var stack = new StackLayout();
				stack.Padding = new Thickness(15, 0, 15, 0);
				stack.IsClippedToBounds = false;
				stack.Orientation = StackOrientation.Vertical;

				// Header: item kind icon, kind name and judgement description
				var headerGrid = new Grid();
				// The whole header's visibility comes from the converter's result on
				// KensaItemName.
				headerGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("KensaItemName", converter: FindConverter("CheckKensaItemConverter")));
				headerGrid.Padding = new Thickness(0, 5, 0, 5);
				headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// A 1:4 star split gives the icon column a fifth of the width, for example 60 of
				// 300 units, and the kind name 240.
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

				var kindIcon = new Image();
				Grid.SetRow(kindIcon, 0);
				Grid.SetColumn(kindIcon, 0);
				kindIcon.HorizontalOptions = LayoutOptions.Start;
				kindIcon.WidthRequest = 25;
				kindIcon.Margin = new Thickness(10, 0, 0, 0);
				var kindIconIos = new FileImageSource();
				kindIconIos.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
				var kindIconAndroid = new FileImageSource();
				kindIconAndroid.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
				// OnPlatform picks the iOS or Android source. Each platform needs its own
				// FileImageSource instance, and both are bound to the same path and converter, so
				// both platforms show the same image.
				var kindIconSource = new OnPlatform<ImageSource>();
				kindIconSource.iOS = kindIconIos;
				kindIconSource.Android = kindIconAndroid;
				kindIcon.Source = kindIconSource;
				headerGrid.Children.Add(kindIcon);

				var kindLabel = new Label();
				Grid.SetRow(kindLabel, 0);
				Grid.SetColumn(kindLabel, 1);
				kindLabel.SetBinding(Label.TextProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToStringConverter3")));
				kindLabel.FontSize = Device.GetNamedSize(NamedSize.Medium, kindLabel);
				kindLabel.VerticalOptions = LayoutOptions.Center;
				headerGrid.Children.Add(kindLabel);

				var descriptionLabel = new Label();
				Grid.SetRow(descriptionLabel, 1);
				Grid.SetColumn(descriptionLabel, 0);
				// The description fills the second row across both header columns.
				Grid.SetColumnSpan(descriptionLabel, 2);
				descriptionLabel.Text = descriptionText;
				descriptionLabel.FontSize = 9;
				descriptionLabel.Margin = new Thickness(5, 0, 5, 0);
				headerGrid.Children.Add(descriptionLabel);
				stack.Children.Add(headerGrid);

				// Result row: item name, cross-check icon, value and unit
				var resultGrid = new Grid();
				resultGrid.Padding = new Thickness(5);
				resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				resultGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var itemNameLabel = new Label();
				Grid.SetColumn(itemNameLabel, 0);
				itemNameLabel.SetBinding(Label.TextProperty, new Binding("KensaItemName"));
				itemNameLabel.FontSize = Device.GetNamedSize(NamedSize.Small, itemNameLabel);
				itemNameLabel.HorizontalTextAlignment = TextAlignment.End;
				itemNameLabel.VerticalTextAlignment = TextAlignment.Center;
				resultGrid.Children.Add(itemNameLabel);

				var crossCheckIcon = new Image();
				Grid.SetColumn(crossCheckIcon, 1);
				crossCheckIcon.HorizontalOptions = LayoutOptions.Start;
				crossCheckIcon.WidthRequest = 25;
				crossCheckIcon.Margin = new Thickness(10, 0, 0, 0);
				// The icon appears only when IsCrossCheck is true. It shows the same kind image as
				// the header icon.
				crossCheckIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCrossCheck"));
				var crossCheckIconIos = new FileImageSource();
				crossCheckIconIos.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
				var crossCheckIconAndroid = new FileImageSource();
				crossCheckIconAndroid.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
				var crossCheckIconSource = new OnPlatform<ImageSource>();
				crossCheckIconSource.iOS = crossCheckIconIos;
				crossCheckIconSource.Android = crossCheckIconAndroid;
				crossCheckIcon.Source = crossCheckIconSource;
				resultGrid.Children.Add(crossCheckIcon);

				var resultValueLabel = new Label();
				Grid.SetColumn(resultValueLabel, 2);
				resultValueLabel.SetBinding(Label.TextProperty, new Binding("KensaResultValue"));
				resultValueLabel.FontSize = 20;
				resultValueLabel.HorizontalTextAlignment = TextAlignment.End;
				resultGrid.Children.Add(resultValueLabel);

				var unitLabel = new Label();
				Grid.SetColumn(unitLabel, 3);
				unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
				unitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, unitLabel);
				unitLabel.HorizontalTextAlignment = TextAlignment.End;
				unitLabel.VerticalTextAlignment = TextAlignment.Center;
				resultGrid.Children.Add(unitLabel);
				stack.Children.Add(resultGrid);

				// Gauge: marker, colour bands and range labels
				var gaugeGrid = new Grid();
				gaugeGrid.ColumnSpacing = 0;
				gaugeGrid.IsClippedToBounds = false;
				gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				// The fixed 10-unit middle row holds the colour bands. The star rows above and
				// below share the remaining height for the marker and the range labels.
				gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
				gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				// Four equal columns, one per colour band.
				for (int i = 0; i < 4; i++)
					gaugeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var markerGrid = new Grid();
				// The converter turns KensaKindTypePathHbA1c into the gauge column, which places
				// the marker grid over one band. That band is then split into ten sub-columns, and
				// Percentage picks one of them directly as a column index. For example, column 2
				// with Percentage 7 puts the marker in the eighth tenth of the third band.
				markerGrid.SetBinding(Grid.ColumnProperty, new Binding("KensaKindTypePathHbA1c", converter: FindConverter("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateA"));
				markerGrid.IsClippedToBounds = false;
				for (int i = 0; i < 10; i++)
					markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var markerLabel = new Label();
				markerLabel.Text = "▼";
				// Negative side margins let the glyph spread past its narrow tenth-column.
				// Clipping is turned off on both the marker grid and the gauge grid so the
				// overhang stays visible.
				markerLabel.Margin = new Thickness(-10, 0, -10, 0);
				markerLabel.SetBinding(Label.TextColorProperty, new Binding("KensaKindTypePathHbA1c", converter: FindConverter("EnumToColorConverter")));
				markerLabel.HorizontalTextAlignment = TextAlignment.Center;
				markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
				markerGrid.Children.Add(markerLabel);
				gaugeGrid.Children.Add(markerGrid);

				gaugeGrid.Children.Add(CreateBand(0, Color.FromRgb(54, 180, 224)));
				gaugeGrid.Children.Add(CreateBand(1, Color.FromRgb(243, 188, 41)));
				gaugeGrid.Children.Add(CreateBand(2, Color.FromRgb(233, 140, 62)));
				gaugeGrid.Children.Add(CreateBand(3, Color.FromRgb(222, 74, 78)));

				// Each label starts at band n and spans two columns, so it is centred on the
				// border between band n and band n+1. For example, A_Upper sits over the border
				// between the blue and yellow bands. Three labels cover the three inner borders.
				gaugeGrid.Children.Add(CreateRangeLabel(0, "A_Upper"));
				gaugeGrid.Children.Add(CreateRangeLabel(1, "B_Upper"));
				gaugeGrid.Children.Add(CreateRangeLabel(2, "C_Upper"));
				stack.Children.Add(gaugeGrid);

				// The finished stack becomes the cell's single view, and the cell is returned as
				// object to whoever called the loader.
				cell.View = stack;
				return cell;
			}

			/// <summary>
			/// A band always sits in the gauge's fixed-height middle row, at the given column.
			/// </summary>
			private static ExBoxView CreateBand(int column, Color fillColor) {
				var band = new ExBoxView();
				Grid.SetRow(band, 1);
				Grid.SetColumn(band, column);
				band.FillColor = fillColor;
				return band;
			}

			private Label CreateRangeLabel(int column, string rangeKey) {
				var rangeLabel = new Label();
				// The parameter key tells the converter which value from KensaInfo to render as
				// text.
				rangeLabel.SetBinding(Label.TextProperty, new Binding("KensaInfo", converter: FindConverter("EnumToStringConverter"), converterParameter: rangeKey));
				rangeLabel.HorizontalOptions = LayoutOptions.Center;
				Grid.SetRow(rangeLabel, 2);
				Grid.SetColumn(rangeLabel, column);
				Grid.SetColumnSpan(rangeLabel, 2);
				return rangeLabel;
			}

			/// <summary>
			/// The parent values are searched in order, and the first VisualElement whose Resources
			/// hold the key wins. Entries that are not VisualElements are skipped, and the
			/// application's resources are only checked after that. A found resource that is not an
			/// IValueConverter makes the cast throw.
			/// </summary>
			private IValueConverter FindConverter(string key) {
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						var element = parent as VisualElement;
						object value;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
							return (IValueConverter)value;
					}
				}
				object appValue;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue))
					return (IValueConverter)appValue;
				// This is reached only when neither the parent elements nor the application
				// resources hold the key.
				throw new InvalidOperationException("StaticResource not found for key " + key);
			}
		}
	}
}
