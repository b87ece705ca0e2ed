/*
 * Builds, in code, a list cell for one blood test result. The top row shows the item name, a kind
 * icon, the value and the unit. Below it is a gauge made of coloured bars, a ▼ marker and limit
 * labels. Every visual gets its content from bindings against the cell's binding context. The
 * binding converters are fetched by key through FindTemplateResource. CreateRangeLimitLabel adds
 * the three limit labels under the bar.
 */
using System;
using Prism.Navigation;
using Prism.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using AutoMapper;


using moustique.Helper;

namespace moustique.Views
{
	public partial class BloodTestResultPage : CustomContentPage
	{
		/// <summary>
		/// Checks the page's own resources first, then the application's, so a page entry wins over
		/// an application entry with the same key. Returns null when neither holds the key; callers
		/// cast that null to IValueConverter, which leaves the binding without a converter.
		/// </summary>
		private object FindTemplateResource(string key)
		{
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		private ViewCell CreateMedicalCheckTemplateCCell()
		{
			var rootGrid = new Grid
			{
				Padding = new Thickness(15, 0, 15, 0),
				IsClippedToBounds = false,
			};
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			// Header: item name, type icon, value and unit
			var headerGrid = new Grid();
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

			var headerStack = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				Spacing = 5,
			};

			var itemNameLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
			};
			Grid.SetColumn(itemNameLabel, 0);
			itemNameLabel.SetBinding(Label.TextProperty, "KensaItemName");
			headerStack.Children.Add(itemNameLabel);

			var kindImage = new Image
			{
				HorizontalOptions = LayoutOptions.Fill,
				WidthRequest = 25,
			};
			Grid.SetColumn(kindImage, 1);
			// Each platform gets its own FileImageSource with its own binding, and OnPlatform
			// picks the one for the running device.
			var iosKindSource = new FileImageSource();
			iosKindSource.SetBinding(FileImageSource.FileProperty,
				new Binding("KensaKindTypePath", converter: (IValueConverter)FindTemplateResource("EnumToImageConverter")));
			var androidKindSource = new FileImageSource();
			androidKindSource.SetBinding(FileImageSource.FileProperty,
				new Binding("KensaKindTypePath", converter: (IValueConverter)FindTemplateResource("EnumToImageConverter")));
			kindImage.Source = new OnPlatform<ImageSource>
			{
				iOS = iosKindSource,
				Android = androidKindSource,
			};
			headerStack.Children.Add(kindImage);

			var resultValueLabel = new Label
			{
				FontSize = 20,
				HorizontalTextAlignment = TextAlignment.End,
			};
			Grid.SetColumn(resultValueLabel, 2);
			resultValueLabel.SetBinding(Label.TextProperty, "KensaResultValue");
			headerStack.Children.Add(resultValueLabel);

			var itemUnitLabel = new Label
			{
				FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
				HorizontalTextAlignment = TextAlignment.End,
				VerticalTextAlignment = TextAlignment.Center,
			};
			Grid.SetColumn(itemUnitLabel, 3);
			itemUnitLabel.SetBinding(Label.TextProperty, "KensaItemUnit");
			headerStack.Children.Add(itemUnitLabel);

			headerGrid.Children.Add(headerStack);
			rootGrid.Children.Add(headerGrid);

			// Range gauge: marker, coloured bar and limit labels
			var gaugeGrid = new Grid
			{
				ColumnSpacing = 0,
				IsClippedToBounds = false,
			};
			// The gauge sits in the second row of the root grid; the header stays in row 0 by
			// default.
			Grid.SetRow(gaugeGrid, 1);
			gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
			gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			// The four equal columns are the gauge's quarters; the bars, marker and limit labels
			// are all positioned by these column indices.
			for (int i = 0; i < 4; i++)
			{
				gaugeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			}

			var markerGrid = new Grid
			{
				IsClippedToBounds = false,
			};
			// Picks which quarter holds the marker. The converter maps KensaKindTypePath to a
			// column index, with this template's name as parameter; the marker grid stays in row 0
			// above the bar.
			markerGrid.SetBinding(Grid.ColumnProperty,
				new Binding("KensaKindTypePath",
					converter: (IValueConverter)FindTemplateResource("EnumToIntegerConverter"),
					converterParameter: "MedicalCheckTemplateC"));
			// Ten columns split the chosen quarter into tenths. Percentage then selects one of
			// these slots, 0 to 9, for the marker.
			for (int i = 0; i < 10; i++)
			{
				markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
			}

			// The negative side margins let the glyph spread past its narrow tenth-width column.
			// IsClippedToBounds being false on the grids keeps that overflow visible.
			var markerLabel = new Label
			{
				Text = "▼",
				Margin = new Thickness(-10, 0, -10, 0),
				HorizontalTextAlignment = TextAlignment.Center,
			};
			markerLabel.SetBinding(Label.TextColorProperty,
				new Binding("KensaKindTypePath", converter: (IValueConverter)FindTemplateResource("EnumToColorConverter")));
			markerLabel.SetBinding(Grid.ColumnProperty, "Percentage");
			markerGrid.Children.Add(markerLabel);
			gaugeGrid.Children.Add(markerGrid);

			// The red bar spans all four quarters. The orange and blue bars are added later, so
			// they draw over it in columns 1 and 2, leaving red showing only in columns 0 and 3.
			var fullRangeBox = new ExBoxView { FillColor = Color.FromRgb(222, 74, 78) };
			Grid.SetRow(fullRangeBox, 1);
			Grid.SetColumnSpan(fullRangeBox, 4);
			gaugeGrid.Children.Add(fullRangeBox);

			var cautionRangeBox = new ExBoxView { FillColor = Color.FromRgb(233, 140, 62) };
			Grid.SetRow(cautionRangeBox, 1);
			Grid.SetColumn(cautionRangeBox, 1);
			gaugeGrid.Children.Add(cautionRangeBox);

			var normalRangeBox = new ExBoxView { FillColor = Color.FromRgb(54, 180, 224) };
			Grid.SetRow(normalRangeBox, 1);
			Grid.SetColumn(normalRangeBox, 2);
			gaugeGrid.Children.Add(normalRangeBox);

			// A label starting at column n and spanning two columns is centred on the line between
			// n and n+1. That puts C_Lower, A_Lower and A_Upper at the three boundaries between
			// the coloured bars.
			gaugeGrid.Children.Add(CreateRangeLimitLabel("C_Lower", 0));
			gaugeGrid.Children.Add(CreateRangeLimitLabel("A_Lower", 1));
			gaugeGrid.Children.Add(CreateRangeLimitLabel("A_Upper", 2));

			rootGrid.Children.Add(gaugeGrid);

			return new ViewCell { View = rootGrid };
		}

		private Label CreateRangeLimitLabel(string limitName, int column)
		{
			var limitLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
			};
			// The text comes from the whole KensaInfo value, with the limit name passed as the
			// converter parameter to choose which limit to show.
			limitLabel.SetBinding(Label.TextProperty,
				new Binding("KensaInfo",
					converter: (IValueConverter)FindTemplateResource("EnumToStringConverter"),
					converterParameter: limitName));
			// Row 2 is the strip under the 10-unit-high bar row.
			Grid.SetRow(limitLabel, 2);
			Grid.SetColumn(limitLabel, column);
			Grid.SetColumnSpan(limitLabel, 2);
			return limitLabel;
		}
	}
}
