/*
 * Builds in code the cell template for one medical-check result row. The top part shows the item
 * name, an icon for its result kind, the value and the unit. Below it is a four-coloured bar scale
 * with three limit labels and a ▼ marker. Two bindings place the marker: the kind picks the bar,
 * and Percentage picks one of that bar's ten slots. Converters are looked up first in the
 * resources of the objects in parentValues, then in the application's resources.
 */
using Xamarin.Forms;

namespace moustique.Views
{
	public partial class BloodTestResultPage : CustomContentPage
	{
		private sealed partial class MedicalCheckTemplateALoader
		{
			internal object LoadDataTemplate ()
			{
				var nameLabel = new Label {
					FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)),
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetColumn (nameLabel, 0);
				nameLabel.SetBinding (Label.TextProperty, new Binding ("KensaItemName"));

				var iosIcon = new FileImageSource ();
				// Each platform gets its own FileImageSource with its own binding. When OnPlatform
				// is assigned to Source, it converts to the entry for the running platform.
				iosIcon.SetBinding (FileImageSource.FileProperty, new Binding ("KensaKindTypePath", converter: (IValueConverter)FindResource ("EnumToImageConverter")));
				var androidIcon = new FileImageSource ();
				androidIcon.SetBinding (FileImageSource.FileProperty, new Binding ("KensaKindTypePath", converter: (IValueConverter)FindResource ("EnumToImageConverter")));
				var iconSource = new OnPlatform<ImageSource> {
					iOS = iosIcon,
					Android = androidIcon
				};
				var kindImage = new Image {
					HorizontalOptions = LayoutOptions.Fill,
					WidthRequest = 25.0,
					Source = iconSource
				};
				Grid.SetColumn (kindImage, 1);

				var valueLabel = new Label {
					FontSize = 20.0,
					HorizontalTextAlignment = TextAlignment.End
				};
				Grid.SetColumn (valueLabel, 2);
				valueLabel.SetBinding (Label.TextProperty, new Binding ("KensaResultValue"));

				var unitLabel = new Label {
					FontSize = Device.GetNamedSize (NamedSize.Small, typeof (Label)),
					HorizontalTextAlignment = TextAlignment.End,
					VerticalTextAlignment = TextAlignment.Center
				};
				Grid.SetColumn (unitLabel, 3);
				unitLabel.SetBinding (Label.TextProperty, new Binding ("KensaItemUnit"));

				var headerStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 5.0,
					Children = { nameLabel, kindImage, valueLabel, unitLabel }
				};

				var headerGrid = new Grid {
					ColumnDefinitions = {
						new ColumnDefinition { Width = GridLength.Auto },
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
						new ColumnDefinition { Width = GridLength.Auto }
					},
					Children = { headerStack }
				};

				// The negative side margins let the glyph spread beyond its narrow slot; the
				// enclosing grids do not clip, so the overflow stays visible.
				var marker = new Label {
					Text = "▼",
					Margin = new Thickness (-10, 0, -10, 0),
					HorizontalTextAlignment = TextAlignment.Center
				};
				// The marker takes the colour of its result kind, through the same kind value that
				// picks the icon.
				marker.SetBinding (Label.TextColorProperty, new Binding ("KensaKindTypePath", converter: (IValueConverter)FindResource ("EnumToColorConverter")));
				// Percentage is used directly as a column index into the ten equal slots below.
				// Values 0 to 9 run from the bar's left edge to its right.
				marker.SetBinding (Grid.ColumnProperty, new Binding ("Percentage"));

				var markerGrid = new Grid {
					IsClippedToBounds = false
				};
				// Ten equal columns split one bar's width into tenths for the marker.
				for (int i = 0; i < 10; i++)
					markerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				// The converter turns the kind into one of scaleGrid's four bar columns. For
				// example, a converted 2 with Percentage 5 puts the marker over the sixth tenth of
				// the third bar.
				markerGrid.SetBinding (Grid.ColumnProperty, new Binding ("KensaKindTypePath", converter: (IValueConverter)FindResource ("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateA"));
				markerGrid.Children.Add (marker);

				// Three rows: the marker row on top (row 0 by default), the 10-high bar row, and
				// the limit-label row.
				var scaleGrid = new Grid {
					ColumnSpacing = 0.0,
					IsClippedToBounds = false,
					RowDefinitions = {
						new RowDefinition { Height = new GridLength (1, GridUnitType.Star) },
						new RowDefinition { Height = new GridLength (10) },
						new RowDefinition { Height = new GridLength (1, GridUnitType.Star) }
					},
					ColumnDefinitions = {
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
					}
				};
				// Places the scale below the header, which sits in the root's row 0.
				Grid.SetRow (scaleGrid, 1);
				scaleGrid.Children.Add (markerGrid);
				// The four bars fill scaleGrid's columns 0 to 3 from left to right.
				AddBar (scaleGrid, 0, Color.FromRgba (54, 180, 224, 255));
				AddBar (scaleGrid, 1, Color.FromRgba (243, 188, 41, 255));
				AddBar (scaleGrid, 2, Color.FromRgba (233, 140, 62, 255));
				AddBar (scaleGrid, 3, Color.FromRgba (222, 74, 78, 255));
				// Each label starts at column n and spans two columns, so it is centred on the
				// border between bars n and n+1. A_Upper, for example, sits under the join of the
				// first and second bars.
				AddLimitLabel (scaleGrid, 0, "A_Upper");
				AddLimitLabel (scaleGrid, 1, "B_Upper");
				AddLimitLabel (scaleGrid, 2, "C_Upper");

				var rootGrid = new Grid {
					Padding = new Thickness (15, 0, 15, 0),
					IsClippedToBounds = false,
					RowDefinitions = {
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto },
						new RowDefinition { Height = GridLength.Auto }
					},
					Children = { headerGrid, scaleGrid }
				};

				// The template yields a new ViewCell around a freshly built grid each time it
				// runs, so no views are shared between rows.
				return new ViewCell { View = rootGrid };
			}

			void AddBar (Grid grid, int column, Color color)
			{
				// All four bars share row 1; only the column and fill colour differ.
				var bar = new Helper.ExBoxView ();
				Grid.SetRow (bar, 1);
				Grid.SetColumn (bar, column);
				bar.FillColor = color;
				grid.Children.Add (bar);
			}

			void AddLimitLabel (Grid grid, int column, string parameter)
			{
				var label = new Label {
					HorizontalOptions = LayoutOptions.Center
				};
				// The same KensaInfo value yields each limit's text, and the converter parameter
				// chooses which limit it gives.
				label.SetBinding (Label.TextProperty, new Binding ("KensaInfo", converter: (IValueConverter)FindResource ("EnumToStringConverter"), converterParameter: parameter));
				Grid.SetRow (label, 2);
				Grid.SetColumn (label, column);
				Grid.SetColumnSpan (label, 2);
				grid.Children.Add (label);
			}

			/// <summary>
			/// Runs once for each converter binding, every time a cell is built.
			/// </summary>
			object FindResource (string key)
			{
				// The first visual element in parentValues whose own Resources holds the key wins;
				// entries that are not visual elements are skipped.
				foreach (var parent in parentValues) {
					var element = parent as VisualElement;
					object value;
					if (element != null && element.Resources != null && element.Resources.TryGetValue (key, out value))
						return value;
				}
				// Used only when no parent has the key. The ResourceDictionary indexer throws a
				// KeyNotFoundException if the application lacks it too.
				return Application.Current.Resources [key];
			}
		}
	}
}
