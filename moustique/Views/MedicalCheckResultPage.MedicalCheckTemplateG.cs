/*
 * Builds, in code, a list cell for one medical check result: a header with the item name, a kind
 * icon, the result value and its unit, and under it a five-band colored scale with a ▼ marker and
 * threshold labels. All of its content is bound to the row's data item. The icon, the marker's
 * band and color, and the threshold texts pass through value converters that FindConverter looks
 * up by resource key. LoadDataTemplate builds a new ViewCell on each call, so rows never share
 * controls.
 */
using Xamarin.Forms;
using moustique.Helper;
namespace moustique.Views
{
	public partial class MedicalCheckResultPage : CustomContentPage {
		private sealed partial class MedicalCheckTemplateGLoader {
			internal object LoadDataTemplate ()
			{
				var cell = new ViewCell ();
				// Three auto-height rows; the header grid takes row 0 by default and the scale
				// takes row 1. Turning clipping off here and on the inner grids lets the marker
				// glyph draw past its cell.
				var rootGrid = new Grid {
					Padding = new Thickness (15, 0, 15, 0),
					IsClippedToBounds = false
				};
				rootGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				rootGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });
				rootGrid.RowDefinitions.Add (new RowDefinition { Height = GridLength.Auto });

				var headerGrid = new Grid ();
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				headerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = GridLength.Auto });

				var headerStack = new StackLayout {
					Orientation = StackOrientation.Horizontal,
					Spacing = 5
				};

				var itemNameLabel = new Label ();
				itemNameLabel.SetValue (Grid.ColumnProperty, 0);
				itemNameLabel.SetBinding (Label.TextProperty, new Binding ("KensaItemName"));
				itemNameLabel.FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label));
				itemNameLabel.HorizontalTextAlignment = TextAlignment.End;
				itemNameLabel.VerticalTextAlignment = TextAlignment.Center;
				headerStack.Children.Add (itemNameLabel);

				var kindImage = new Image {
					HorizontalOptions = LayoutOptions.Fill,
					WidthRequest = 25
				};
				kindImage.SetValue (Grid.ColumnProperty, 1);
				var iosImageSource = new FileImageSource ();
				// Both platforms get the same binding; the converter's output from the kind value
				// is used as the image file.
				iosImageSource.SetBinding (FileImageSource.FileProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToImageConverter")));
				var androidImageSource = new FileImageSource ();
				androidImageSource.SetBinding (FileImageSource.FileProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToImageConverter")));
				var platformImageSource = new OnPlatform<ImageSource> {
					iOS = iosImageSource,
					Android = androidImageSource
				};
				kindImage.Source = platformImageSource;
				headerStack.Children.Add (kindImage);

				var resultValueLabel = new Label ();
				resultValueLabel.SetValue (Grid.ColumnProperty, 2);
				resultValueLabel.SetBinding (Label.TextProperty, new Binding ("KensaResultValue"));
				resultValueLabel.FontSize = 20;
				resultValueLabel.HorizontalTextAlignment = TextAlignment.End;
				headerStack.Children.Add (resultValueLabel);

				var itemUnitLabel = new Label ();
				itemUnitLabel.SetValue (Grid.ColumnProperty, 3);
				itemUnitLabel.SetBinding (Label.TextProperty, new Binding ("KensaItemUnit"));
				itemUnitLabel.FontSize = Device.GetNamedSize (NamedSize.Small, typeof(Label));
				itemUnitLabel.HorizontalTextAlignment = TextAlignment.End;
				itemUnitLabel.VerticalTextAlignment = TextAlignment.Center;
				headerStack.Children.Add (itemUnitLabel);

				headerGrid.Children.Add (headerStack);
				rootGrid.Children.Add (headerGrid);

				// Row 0 holds the marker, the fixed 10-unit row 1 holds the colored bands and row
				// 2 holds the threshold labels. Zero column spacing keeps the five bands touching
				// as one bar.
				var scaleGrid = new Grid {
					ColumnSpacing = 0,
					IsClippedToBounds = false
				};
				scaleGrid.SetValue (Grid.RowProperty, 1);
				scaleGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
				scaleGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (10) });
				scaleGrid.RowDefinitions.Add (new RowDefinition { Height = new GridLength (1, GridUnitType.Star) });
				for (int i = 0; i < 5; i++) {
					scaleGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				}

				var markerGrid = new Grid {
					IsClippedToBounds = false
				};
				// The converter, given this template's name as parameter, picks which of the five
				// bands (columns 0 to 4) the marker grid covers. No row is set, so it stays in row
				// 0 above the bands.
				markerGrid.SetBinding (Grid.ColumnProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateG"));
				// Ten equal sub-columns split the chosen band. Percentage must be an integer from
				// 0 to 9, because it is used directly as the sub-column index below.
				for (int i = 0; i < 10; i++) {
					markerGrid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				}

				// The -10 side margins widen the glyph's box beyond its narrow sub-column so it
				// stays centered without being cut off.
				var markerLabel = new Label {
					Text = "▼",
					Margin = new Thickness (-10, 0, -10, 0)
				};
				// The marker's color comes from the same kind value as the icon and the band
				// position.
				markerLabel.SetBinding (Label.TextColorProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToColorConverter")));
				markerLabel.HorizontalTextAlignment = TextAlignment.Center;
				markerLabel.SetBinding (Grid.ColumnProperty, new Binding ("Percentage"));
				markerGrid.Children.Add (markerLabel);
				scaleGrid.Children.Add (markerGrid);

				// Bands 0 and 2 share the same color, and the colors of bands 3 and 4 follow band
				// 2.
				var band0 = new ExBoxView ();
				band0.SetValue (Grid.RowProperty, 1);
				band0.SetValue (Grid.ColumnProperty, 0);
				band0.FillColor = Color.FromRgba (243, 188, 41, 255);
				scaleGrid.Children.Add (band0);

				var band1 = new ExBoxView ();
				band1.SetValue (Grid.RowProperty, 1);
				band1.SetValue (Grid.ColumnProperty, 1);
				band1.FillColor = Color.FromRgba (54, 180, 224, 255);
				scaleGrid.Children.Add (band1);

				var band2 = new ExBoxView ();
				band2.SetValue (Grid.RowProperty, 1);
				band2.SetValue (Grid.ColumnProperty, 2);
				band2.FillColor = Color.FromRgba (243, 188, 41, 255);
				scaleGrid.Children.Add (band2);

				var band3 = new ExBoxView ();
				band3.SetValue (Grid.RowProperty, 1);
				band3.SetValue (Grid.ColumnProperty, 3);
				band3.FillColor = Color.FromRgba (233, 140, 62, 255);
				scaleGrid.Children.Add (band3);

				var band4 = new ExBoxView ();
				band4.SetValue (Grid.RowProperty, 1);
				band4.SetValue (Grid.ColumnProperty, 4);
				band4.FillColor = Color.FromRgba (222, 74, 78, 255);
				scaleGrid.Children.Add (band4);

				// Each label spans two columns and is centered, so its middle falls on the
				// boundary between column c and c+1. For example, A_Upper at column 1 sits under
				// the line between band 1 and band 2. The four labels mark the four inner
				// boundaries.
				scaleGrid.Children.Add (CreateThresholdLabel ("A_Lower", 0));
				scaleGrid.Children.Add (CreateThresholdLabel ("A_Upper", 1));
				scaleGrid.Children.Add (CreateThresholdLabel ("B_Upper", 2));
				scaleGrid.Children.Add (CreateThresholdLabel ("C_Upper", 3));

				rootGrid.Children.Add (scaleGrid);
				cell.View = rootGrid;
				return cell;
			}

			/// <summary>
			/// Creates one threshold label for row 2 of the scale, starting at the given column and
			/// spanning two.
			/// </summary>
			private Label CreateThresholdLabel (string converterParameter, int column)
			{
				var label = new Label ();
				// Every label reads the same KensaInfo value; only the converter parameter decides
				// which threshold text it shows.
				label.SetBinding (Label.TextProperty, new Binding ("KensaInfo", converter: FindConverter ("EnumToStringConverter"), converterParameter: converterParameter));
				label.HorizontalOptions = LayoutOptions.Center;
				label.SetValue (Grid.RowProperty, 2);
				label.SetValue (Grid.ColumnProperty, column);
				label.SetValue (Grid.ColumnSpanProperty, 2);
				return label;
			}

			/// <summary>
			/// Looks up a converter by key, first in the resources of each VisualElement in
			/// parentValues, in order, and then in the application's resources; if none has the key
			/// it returns null. The first match ends the search, so a resource with that key that
			/// is not an IValueConverter yields null through the `as` cast. A binding given a null
			/// converter passes the source value through unconverted.
			/// </summary>
			private IValueConverter FindConverter (string key)
			{
				object resource;
				if (parentValues != null) {
					foreach (var parent in parentValues) {
						var element = parent as VisualElement;
						if (element != null && element.Resources != null && element.Resources.TryGetValue (key, out resource)) {
							return resource as IValueConverter;
						}
					}
				}
				// The application-level resources are only the fallback when no entry in
				// parentValues has the key.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out resource)) {
					return resource as IValueConverter;
				}
				return null;
			}
		}
	}
}
