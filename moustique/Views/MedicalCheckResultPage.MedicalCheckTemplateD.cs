/*
 * Builds in code the list cell for one check item. The top row shows the item name, a kind icon,
 * the result value and the unit. Below it sits a three-segment bar with a "▼" marker and two
 * threshold labels. Every binding reads from the cell's BindingContext. Converters are found by
 * key through FindConverter, which searches the parent elements' resources and then the
 * application's. Each call to LoadDataTemplate builds a new ViewCell with its own controls, so
 * cells never share views.
 */
namespace moustique.Views
{
	using Xamarin.Forms;

	public partial class MedicalCheckResultPage : CustomContentPage
	{
		private sealed partial class MedicalCheckTemplateDLoader
		{
			/// <summary>
			/// Returns a ViewCell whose root grid has auto-height rows. Row 0 holds the header and
			/// row 1 holds the gauge.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var viewCell = new ViewCell();

				var rootGrid = new Grid();
				rootGrid.Padding = new Thickness(15, 0, 15, 0);
				rootGrid.IsClippedToBounds = false;
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				// The header grid has one column, at index 0, and holds only the horizontal stack.
				// The stack lays out its four children left to right, 5 units apart.
				var headerGrid = new Grid();
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				var headerStack = new StackLayout();
				headerStack.Orientation = StackOrientation.Horizontal;
				headerStack.Spacing = 5.0;

				var itemNameLabel = new Label();
				Grid.SetColumn(itemNameLabel, 0);
				itemNameLabel.SetBinding(Label.TextProperty, new Binding("KensaItemName"));
				itemNameLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
				itemNameLabel.HorizontalTextAlignment = TextAlignment.End;
				itemNameLabel.VerticalTextAlignment = TextAlignment.Center;
				headerStack.Children.Add(itemNameLabel);

				var kindImage = new Image();
				kindImage.HorizontalOptions = LayoutOptions.Fill;
				kindImage.WidthRequest = 25.0;
				Grid.SetColumn(kindImage, 1);
				var iosImageSource = new FileImageSource();
				// Both platform sources bind the same property through the same converter.
				// OnPlatform hands the matching one to the image.
				iosImageSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
				var androidImageSource = new FileImageSource();
				androidImageSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
				var platformImageSource = new OnPlatform<ImageSource>();
				platformImageSource.iOS = iosImageSource;
				platformImageSource.Android = androidImageSource;
				kindImage.Source = platformImageSource;
				headerStack.Children.Add(kindImage);

				var resultValueLabel = new Label();
				Grid.SetColumn(resultValueLabel, 2);
				resultValueLabel.SetBinding(Label.TextProperty, new Binding("KensaResultValue"));
				resultValueLabel.FontSize = 20.0;
				resultValueLabel.HorizontalTextAlignment = TextAlignment.End;
				headerStack.Children.Add(resultValueLabel);

				var unitLabel = new Label();
				Grid.SetColumn(unitLabel, 3);
				unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
				unitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
				unitLabel.HorizontalTextAlignment = TextAlignment.End;
				unitLabel.VerticalTextAlignment = TextAlignment.Center;
				headerStack.Children.Add(unitLabel);

				headerGrid.Children.Add(headerStack);
				rootGrid.Children.Add(headerGrid);

				// The gauge grid has a star row for the marker, a 10-unit row for the bars and a
				// star row for the labels. Its columns are three equal thirds. ColumnSpacing 0
				// makes the three bars meet edge to edge.
				var gaugeGrid = new Grid();
				Grid.SetRow(gaugeGrid, 1);
				gaugeGrid.ColumnSpacing = 0.0;
				gaugeGrid.IsClippedToBounds = false;
				gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
				gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
				gaugeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				gaugeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				gaugeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var markerGrid = new Grid();
				// The converter, given this template's name as its parameter, turns the kind value
				// into a column index. That index picks which third of the gauge holds the marker
				// grid.
				markerGrid.SetBinding(Grid.ColumnProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateD"));
				markerGrid.IsClippedToBounds = false;
				// Splits the chosen third into ten equal columns so the marker can be placed in
				// steps of one tenth.
				for (int i = 0; i < 10; i++)
				{
					markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				}

				var markerLabel = new Label();
				markerLabel.Text = "▼";
				// Negative side margins let the glyph reach past its narrow column. Turning
				// clipping off here and on the parent grids keeps the overflow visible.
				markerLabel.Margin = new Thickness(-10, 0, -10, 0);
				markerLabel.SetBinding(Label.TextColorProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToColorConverter")));
				markerLabel.HorizontalTextAlignment = TextAlignment.Center;
				// Percentage is used directly as a column index inside the marker grid. For
				// example, Percentage 3 puts the marker in the fourth tenth of its third.
				markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
				markerGrid.Children.Add(markerLabel);
				gaugeGrid.Children.Add(markerGrid);

				// Each bar fills its own column in row 1. This one takes column 0 because no
				// column is set.
				var lowerBar = new global::moustique.Helper.ExBoxView();
				Grid.SetRow(lowerBar, 1);
				lowerBar.FillColor = new Color(0.8705882430076599, 0.29019609093666077, 0.30588236451148987, 1);
				gaugeGrid.Children.Add(lowerBar);

				var middleBar = new global::moustique.Helper.ExBoxView();
				Grid.SetRow(middleBar, 1);
				Grid.SetColumn(middleBar, 1);
				middleBar.FillColor = new Color(0.9137254953384399, 0.5490196347236633, 0.24313725531101227, 1);
				gaugeGrid.Children.Add(middleBar);

				var upperBar = new global::moustique.Helper.ExBoxView();
				Grid.SetRow(upperBar, 1);
				Grid.SetColumn(upperBar, 2);
				upperBar.FillColor = new Color(0.21176470816135406, 0.7058823704719543, 0.8784313797950745, 1);
				gaugeGrid.Children.Add(upperBar);

				var cLowerLabel = new Label();
				// Spanning columns 0 and 1 and centering puts this label over the border between
				// the first and second bars, one third of the way across.
				cLowerLabel.SetBinding(Label.TextProperty, new Binding("KensaInfo", converter: FindConverter("EnumToStringConverter"), converterParameter: "C_Lower"));
				cLowerLabel.HorizontalOptions = LayoutOptions.Center;
				Grid.SetRow(cLowerLabel, 2);
				Grid.SetColumn(cLowerLabel, 0);
				Grid.SetColumnSpan(cLowerLabel, 2);
				gaugeGrid.Children.Add(cLowerLabel);

				var aLowerLabel = new Label();
				aLowerLabel.SetBinding(Label.TextProperty, new Binding("KensaInfo", converter: FindConverter("EnumToStringConverter"), converterParameter: "A_Lower"));
				aLowerLabel.HorizontalOptions = LayoutOptions.Center;
				Grid.SetRow(aLowerLabel, 2);
				Grid.SetColumn(aLowerLabel, 1);
				// Spans columns 1 and 2, so the label centers over the border between the second
				// and third bars, two thirds of the way across.
				Grid.SetColumnSpan(aLowerLabel, 2);
				gaugeGrid.Children.Add(aLowerLabel);

				rootGrid.Children.Add(gaugeGrid);
				viewCell.View = rootGrid;
				return viewCell;
			}

			/// <summary>
			/// Returns the first resource stored under the key, cast to IValueConverter. It checks
			/// each parent that is a VisualElement, then Application.Current. It returns null when
			/// nothing matches. It also returns null when the first match is not a converter,
			/// without searching further.
			/// </summary>
			private IValueConverter FindConverter(string key)
			{
				// parentValues may be null. In that case only the application resources are
				// searched.
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						var element = parent as VisualElement;
						object value;
						if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
						{
							return value as IValueConverter;
						}
					}
				}

				object appValue;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue))
				{
					return appValue as IValueConverter;
				}

				// A Binding given a null converter passes the source value through unchanged.
				return null;
			}
		}
	}
}
