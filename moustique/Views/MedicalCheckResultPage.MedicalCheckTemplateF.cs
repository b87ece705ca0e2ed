/*
 * Builds, in code, the row view that a list of medical check results shows for each item, and
 * hands it back wrapped in a ViewCell. The top row lines up the item's name, a kind icon, the
 * result value and its unit. Below it, a five-column scale of coloured bars carries a ▼ marker and
 * four range labels. Every value comes from bindings on the row's binding context, and each
 * converter is looked up in the page's Resources by key, so those keys must be registered before
 * this runs.
 */
using System;
using Xamarin.Forms;
using moustique.Helper;

namespace moustique.Views
{
	public partial class MedicalCheckResultPage : CustomContentPage
	{
		object LoadDataTemplate()
		{
			var itemNameLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
			};
			Grid.SetColumn(itemNameLabel, 0);
			itemNameLabel.SetBinding(Label.TextProperty, "KensaItemName");

			// Each platform gets its own FileImageSource instance with the same binding, so the
			// iOS and Android sources never share one bindable object.
			var iosImageSource = new FileImageSource();
			iosImageSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath",
				converter: this.Resources["EnumToImageConverter"] as IValueConverter));
			var androidImageSource = new FileImageSource();
			androidImageSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath",
				converter: this.Resources["EnumToImageConverter"] as IValueConverter));

			var kindImage = new Image
			{
				HorizontalOptions = LayoutOptions.Fill,
				WidthRequest = 25,
				Source = new OnPlatform<ImageSource>
				{
					iOS = iosImageSource,
					Android = androidImageSource,
				},
			};
			Grid.SetColumn(kindImage, 1);

			var resultValueLabel = new Label
			{
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.End,
			};
			Grid.SetColumn(resultValueLabel, 2);
			resultValueLabel.SetBinding(Label.TextProperty, "KensaResultValue");

			var unitLabel = new Label
			{
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
			};
			Grid.SetColumn(unitLabel, 3);
			unitLabel.SetBinding(Label.TextProperty, "KensaItemUnit");

			var headerGrid = new Grid
			{
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = GridLength.Auto },
				},
				Children =
				{
					new StackLayout
					{
						Orientation = StackOrientation.Horizontal,
						Spacing = 5,
						Children = { itemNameLabel, kindImage, resultValueLabel, unitLabel },
					},
				},
			};

			// The negative side margins let the glyph overhang its narrow tenth-width column, and
			// IsClippedToBounds false on the grids above keeps that overhang visible.
			var markerLabel = new Label
			{
				Text = "▼",
				Margin = new Thickness(-10, 0, -10, 0),
				HorizontalTextAlignment = TextAlignment.Center,
			};
			markerLabel.SetBinding(Label.TextColorProperty, new Binding("KensaKindTypePath",
				converter: this.Resources["EnumToColorConverter"] as IValueConverter));
			// Percentage picks one of the marker grid's ten equal columns, so a value of 3 puts
			// the marker in the fourth tenth of whichever scale column holds the marker grid.
			markerLabel.SetBinding(Grid.ColumnProperty, "Percentage");

			var markerGrid = new Grid
			{
				IsClippedToBounds = false,
				Children = { markerLabel },
			};
			for (int i = 0; i < 10; i++)
			{
				markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			}
			// The converter turns the item's kind into a column index of scaleGrid, which moves
			// the whole ten-column marker strip into that band; the strip stays in row 0 because
			// no row is set.
			markerGrid.SetBinding(Grid.ColumnProperty, new Binding("KensaKindTypePath",
				converter: this.Resources["EnumToIntegerConverter"] as IValueConverter,
				converterParameter: "MedicalCheckTemplateF"));

			// This bar spans all five columns as a backdrop, so columns 0 and 4 show its colour;
			// the three bars below are added after it in Children and so are drawn over columns 1
			// to 3.
			var lowerBar = new ExBoxView { FillColor = Color.FromHex("#DE4A4E") };
			Grid.SetRow(lowerBar, 1);
			Grid.SetColumnSpan(lowerBar, 5);

			var lowerCautionBar = new ExBoxView { FillColor = Color.FromHex("#E98C3E") };
			Grid.SetRow(lowerCautionBar, 1);
			Grid.SetColumn(lowerCautionBar, 1);

			var normalBar = new ExBoxView { FillColor = Color.FromHex("#36B4E0") };
			Grid.SetRow(normalBar, 1);
			Grid.SetColumn(normalBar, 2);

			var upperCautionBar = new ExBoxView { FillColor = Color.FromHex("#F3BC29") };
			Grid.SetRow(upperCautionBar, 1);
			Grid.SetColumn(upperCautionBar, 3);

			// Each label sits in row 2 and spans two columns while centred, so it is centred on
			// the boundary between its column and the next. For example, column 1 puts the
			// "A_Lower" text under the edge where the caution bar meets the normal bar. The
			// parameter selects which bound value the converter takes from KensaInfo.
			Func<string, int, Label> createRangeLabel = (parameter, column) =>
			{
				var label = new Label { HorizontalOptions = LayoutOptions.Center };
				label.SetBinding(Label.TextProperty, new Binding("KensaInfo",
					converter: this.Resources["EnumToStringConverter"] as IValueConverter,
					converterParameter: parameter));
				Grid.SetRow(label, 2);
				Grid.SetColumn(label, column);
				Grid.SetColumnSpan(label, 2);
				return label;
			};

			var scaleGrid = new Grid
			{
				ColumnSpacing = 0,
				IsClippedToBounds = false,
				RowDefinitions =
				{
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
					new RowDefinition { Height = new GridLength(10) },
					new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
				},
				ColumnDefinitions =
				{
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
					new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
				},
				Children =
				{
					markerGrid,
					lowerBar,
					lowerCautionBar,
					normalBar,
					upperCautionBar,
					createRangeLabel("C_Lower", 0),
					createRangeLabel("A_Lower", 1),
					createRangeLabel("A_Upper", 2),
					createRangeLabel("B_Upper", 3),
				},
			};
			Grid.SetRow(scaleGrid, 1);

			Grid grid = new Grid
			{
				Padding = new Thickness(15, 0, 15, 0),
				IsClippedToBounds = false,
				RowDefinitions =
				{
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
					new RowDefinition { Height = GridLength.Auto },
				},
				Children =
				{
					headerGrid,
					scaleGrid,
				},
			};
			var cell = new ViewCell();
			cell.View = grid;
			return cell;
		}
	}
}
