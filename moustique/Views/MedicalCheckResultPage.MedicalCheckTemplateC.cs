/*
 * Builds in code the list cell for one examination result. The cell has a header row with the item
 * name, kind icon, result value and unit, and below it a coloured four-segment range bar with a ▼
 * marker and reference-value labels. Every part is bound to properties of the row's item. Each
 * converter is looked up by key through FindResource, which searches the elements in parentValues
 * before the application resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using moustique.Helper;

namespace moustique.Views
{
	public partial class MedicalCheckResultPage
	{
		private sealed partial class MedicalCheckTemplateCLoader
		{
			/// <summary>
			/// 検査結果一覧の1行分のセルを生成する
			/// </summary>
			internal object LoadDataTemplate()
			{
				var rootGrid = new Grid
				{
					Padding = new Thickness(15, 0, 15, 0),
					IsClippedToBounds = false
				};
				// Only rows 0 and 1 are filled below, by the header grid and the range bar, and
				// each row sizes to its content.
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				#region 検査項目名・種別アイコン・結果値・単位

				var headerGrid = new Grid();
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var headerStack = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 5
				};

				// 検査項目名
				var itemNameLabel = new Label
				{
					FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetColumn(itemNameLabel, 0);
				itemNameLabel.SetBinding(Label.TextProperty, new Binding("KensaItemName"));
				headerStack.Children.Add(itemNameLabel);

				// 検査種別アイコン
				var iosImageSource = new FileImageSource();
				// Both platform sources use the same binding, so the icon file comes from
				// KensaKindTypePath through EnumToImageConverter on iOS and Android alike.
				iosImageSource.SetBinding(FileImageSource.FileProperty,
					new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToImageConverter")));

				var androidImageSource = new FileImageSource();
				androidImageSource.SetBinding(FileImageSource.FileProperty,
					new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToImageConverter")));

				var kindImageSource = new OnPlatform<ImageSource>
				{
					iOS = iosImageSource,
					Android = androidImageSource
				};

				var kindImage = new Image
				{
					HorizontalOptions = LayoutOptions.Fill,
					WidthRequest = 25,
					Source = kindImageSource
				};
				Grid.SetColumn(kindImage, 1);
				headerStack.Children.Add(kindImage);

				// 検査結果値
				var resultValueLabel = new Label
				{
					FontSize = 20,
					HorizontalTextAlignment = TextAlignment.End
				};
				Grid.SetColumn(resultValueLabel, 2);
				resultValueLabel.SetBinding(Label.TextProperty, new Binding("KensaResultValue"));
				headerStack.Children.Add(resultValueLabel);

				// 単位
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

				#endregion

				#region 判定範囲バー

				var rangeGrid = new Grid
				{
					ColumnSpacing = 0,
					IsClippedToBounds = false
				};
				Grid.SetRow(rangeGrid, 1);
				rangeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				// The middle row, fixed at 10 units high, holds the coloured band, while the star
				// rows above and below share the remaining height between the marker and the
				// reference labels.
				rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
				rangeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				// 結果位置のマーカー
				var markerGrid = new Grid
				{
					IsClippedToBounds = false
				};
				// The marker area stays in row 0 and covers one of the four band columns, chosen
				// by converting KensaKindTypePath with EnumToIntegerConverter, with this
				// template's name as the parameter.
				markerGrid.SetBinding(Grid.ColumnProperty,
					new Binding("KensaKindTypePath",
						converter: (IValueConverter)FindResource("EnumToIntegerConverter"),
						converterParameter: "MedicalCheckTemplateC"));
				// Ten equal columns split the chosen segment into tenths, so the marker's position
				// inside it can be set by column index.
				for (int i = 0; i < 10; i++)
				{
					markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				}

				// Negative side margins, together with the unclipped parent grids, let the glyph
				// extend past its narrow column while staying centred on it.
				var markerLabel = new Label
				{
					Text = "▼",
					Margin = new Thickness(-10, 0, -10, 0),
					HorizontalTextAlignment = TextAlignment.Center
				};
				markerLabel.SetBinding(Label.TextColorProperty,
					new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToColorConverter")));
				// Percentage is used directly as the column index among the ten tenths, so a value
				// of 5 puts the marker at the start of the segment's second half.
				markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
				markerGrid.Children.Add(markerLabel);

				rangeGrid.Children.Add(markerGrid);

				// 範囲の色分け
				var highRangeBox = new ExBoxView
				{
					FillColor = Color.FromRgb(222, 74, 78)
				};
				// The red box spans all four columns and is added first. The orange and blue boxes
				// added after it are drawn over columns 1 and 2, which leaves red visible only in
				// columns 0 and 3.
				Grid.SetRow(highRangeBox, 1);
				Grid.SetColumnSpan(highRangeBox, 4);
				rangeGrid.Children.Add(highRangeBox);

				var middleRangeBox = new ExBoxView
				{
					FillColor = Color.FromRgb(233, 140, 62)
				};
				Grid.SetRow(middleRangeBox, 1);
				Grid.SetColumn(middleRangeBox, 1);
				rangeGrid.Children.Add(middleRangeBox);

				var lowRangeBox = new ExBoxView
				{
					FillColor = Color.FromRgb(54, 180, 224)
				};
				Grid.SetRow(lowRangeBox, 1);
				Grid.SetColumn(lowRangeBox, 2);
				rangeGrid.Children.Add(lowRangeBox);

				// 基準値
				rangeGrid.Children.Add(CreateRangeLabel("C_Lower", 0));
				rangeGrid.Children.Add(CreateRangeLabel("A_Lower", 1));
				rangeGrid.Children.Add(CreateRangeLabel("A_Upper", 2));

				rootGrid.Children.Add(rangeGrid);

				#endregion

				return new ViewCell
				{
					View = rootGrid
				};
			}

			/// <summary>
			/// 基準値を表示するラベルを生成する
			/// </summary>
			private Label CreateRangeLabel(string converterParameter, int column)
			{
				var label = new Label
				{
					HorizontalOptions = LayoutOptions.Center
				};
				// One bound KensaInfo value yields three different texts, because the converter
				// parameter differs per label.
				label.SetBinding(Label.TextProperty,
					new Binding("KensaInfo",
						converter: (IValueConverter)FindResource("EnumToStringConverter"),
						converterParameter: converterParameter));
				Grid.SetRow(label, 2);
				Grid.SetColumn(label, column);
				Grid.SetColumnSpan(label, 2);
				return label;
			}

			/// <summary>
			/// 親要素、アプリケーションの順にリソースを検索する
			/// </summary>
			private object FindResource(string key)
			{
				// Parents are checked in the order parentValues yields them, and the first
				// VisualElement holding the key wins. Non-visual entries and elements without
				// resources are skipped.
				foreach (var parent in parentValues)
				{
					var element = parent as VisualElement;
					object value;
					if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
					{
						return value;
					}
				}

				object applicationValue;
				if (Application.Current != null && Application.Current.Resources != null &&
					Application.Current.Resources.TryGetValue(key, out applicationValue))
				{
					return applicationValue;
				}

				// A key found nowhere makes template creation fail rather than yield a null
				// converter.
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
	}
}
