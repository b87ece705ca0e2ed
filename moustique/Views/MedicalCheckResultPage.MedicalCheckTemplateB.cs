
/*
 * Builds, in code, the list cell for one medical check result: a header row with the item name, a
 * kind image, the result value and its unit, and below it a five-segment colour scale with a ▼
 * marker and threshold labels. Every view binds to properties of the cell's binding context.
 * Converters are looked up by key through FindResource, which tries parentValues before the
 * application resources. LoadDataTemplate composes the views and returns them in a ViewCell, and
 * CreateThresholdLabel places the text under the scale.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using moustique.Helper;

namespace moustique.Views
{
    public partial class MedicalCheckResultPage : CustomContentPage
    {
        private sealed partial class ResultItemCellTemplate
        {
            /// <summary>
            /// Each call builds a new view tree with its own bindings, so no cell shares view
            /// instances with another.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemNameLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(itemNameLabel, 0);
                itemNameLabel.SetBinding(Label.TextProperty, "KensaItemName");

                // Separate FileImageSource instances with identical bindings are made for iOS and
                // Android, and the OnPlatform below picks the one matching the running platform.
                var iosKindSource = new FileImageSource();
                iosKindSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToImageConverter")));
                var androidKindSource = new FileImageSource();
                androidKindSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToImageConverter")));
                var kindSource = new OnPlatform<ImageSource>
                {
                    iOS = iosKindSource,
                    Android = androidKindSource
                };

                var kindImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    WidthRequest = 25.0
                };
                Grid.SetColumn(kindImage, 1);
                // The assignment relies on OnPlatform's implicit conversion to ImageSource, which
                // is resolved when the cell is built.
                kindImage.Source = kindSource;

                var resultValueLabel = new Label
                {
                    FontSize = 20.0,
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(resultValueLabel, 2);
                resultValueLabel.SetBinding(Label.TextProperty, "KensaResultValue");

                var unitLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(unitLabel, 3);
                unitLabel.SetBinding(Label.TextProperty, "KensaItemUnit");

                var headerStack = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 5.0
                };
                headerStack.Children.Add(itemNameLabel);
                headerStack.Children.Add(kindImage);
                headerStack.Children.Add(resultValueLabel);
                headerStack.Children.Add(unitLabel);

                var headerGrid = new Grid();
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.Children.Add(headerStack);

                // The rows are a flexible top row for the marker, a fixed 10-unit row for the
                // colour bar, and a flexible bottom row for the threshold text. ColumnSpacing 0
                // keeps the five segments touching, and turning clipping off lets the marker and
                // labels reach past the edges.
                var scaleGrid = new Grid
                {
                    ColumnSpacing = 0.0,
                    IsClippedToBounds = false
                };
                Grid.SetRow(scaleGrid, 1);
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                for (int i = 0; i < 5; i++)
                {
                    scaleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // markerGrid sits in row 0. EnumToIntegerConverter, given the parameter shown,
                // chooses which scale segment it occupies. Its own ten equal columns subdivide
                // that segment, so Percentage picks one tenth of it: 0 puts the marker at the
                // segment's left tenth and 9 at its right tenth.
                var markerGrid = new Grid
                {
                    IsClippedToBounds = false
                };
                markerGrid.SetBinding(Grid.ColumnProperty,
                    new Binding("KensaKindTypePath",
                        converter: (IValueConverter)FindResource("EnumToIntegerConverter"),
                        converterParameter: "MedicalCheckTemplateB"));
                for (int i = 0; i < 10; i++)
                {
                    markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // The negative 10-unit margins on each side let the glyph grow wider than its
                // narrow tenth-column while staying centred on it.
                var markerLabel = new Label
                {
                    Text = "▼",
                    Margin = new Thickness(-10.0, 0.0, -10.0, 0.0),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The marker colour is derived from the same KensaKindTypePath value that drives
                // the kind image, so the two stay consistent.
                markerLabel.SetBinding(Label.TextColorProperty,
                    new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToColorConverter")));
                markerLabel.SetBinding(Grid.ColumnProperty, "Percentage");
                markerGrid.Children.Add(markerLabel);
                scaleGrid.Children.Add(markerGrid);

                // rangeBar spans all five columns as a background. rangeA, rangeB and rangeC are
                // added after it and draw over columns 1 to 3, so only columns 0 and 4 show the
                // bar's own fill.
                var rangeBar = new ExBoxView
                {
                    FillColor = new Color(0.8705882430076599, 0.29019609093666077, 0.30588236451148987, 1.0)
                };
                Grid.SetRow(rangeBar, 1);
                Grid.SetColumnSpan(rangeBar, 5);
                scaleGrid.Children.Add(rangeBar);

                var rangeA = new ExBoxView
                {
                    FillColor = new Color(0.21176470816135406, 0.7058823704719543, 0.8784313797950745, 1.0)
                };
                Grid.SetRow(rangeA, 1);
                Grid.SetColumn(rangeA, 1);
                scaleGrid.Children.Add(rangeA);

                var rangeB = new ExBoxView
                {
                    FillColor = new Color(0.9529411792755127, 0.7372549176216125, 0.16078431904315948, 1.0)
                };
                Grid.SetRow(rangeB, 1);
                Grid.SetColumn(rangeB, 2);
                scaleGrid.Children.Add(rangeB);

                var rangeC = new ExBoxView
                {
                    FillColor = new Color(0.9137254953384399, 0.5490196347236633, 0.24313725531101227, 1.0)
                };
                Grid.SetRow(rangeC, 1);
                Grid.SetColumn(rangeC, 3);
                scaleGrid.Children.Add(rangeC);

                // Each label spans two columns from its start column and is centred, so it sits on
                // the boundary between them. For example, A_Lower at column 0 lands on the left
                // edge of rangeA, and C_Upper at column 3 lands on the right edge of rangeC.
                scaleGrid.Children.Add(CreateThresholdLabel("A_Lower", 0));
                scaleGrid.Children.Add(CreateThresholdLabel("A_Upper", 1));
                scaleGrid.Children.Add(CreateThresholdLabel("B_Upper", 2));
                scaleGrid.Children.Add(CreateThresholdLabel("C_Upper", 3));

                // The 15-unit side padding insets both the header and the scale. Clipping is off
                // so the marker's negative margins are not cut at the cell edge.
                var rootGrid = new Grid
                {
                    Padding = new Thickness(15.0, 0.0, 15.0, 0.0),
                    IsClippedToBounds = false
                };
                // Three auto rows are declared. headerGrid takes row 0 by default, and scaleGrid
                // takes row 1 from its Grid.SetRow call.
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.Children.Add(headerGrid);
                rootGrid.Children.Add(scaleGrid);

                var cell = new ViewCell();
                cell.View = rootGrid;
                return cell;
            }

            /// <summary>
            /// The parameter is passed unchanged to EnumToStringConverter as converterParameter,
            /// with KensaInfo as the bound value. The label goes in row 2 and spans column and
            /// column plus one.
            /// </summary>
            private Label CreateThresholdLabel(string parameter, int column)
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty,
                    new Binding("KensaInfo",
                        converter: (IValueConverter)FindResource("EnumToStringConverter"),
                        converterParameter: parameter));
                Grid.SetRow(label, 2);
                Grid.SetColumn(label, column);
                Grid.SetColumnSpan(label, 2);
                return label;
            }

            /// <summary>
            /// Walks parentValues in order and returns the first match found in any VisualElement's
            /// Resources, skipping other entries and null dictionaries. It then falls back to
            /// Application.Current.Resources. When nothing matches it returns null, and bindings
            /// built from that result run without a converter.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                // A null parentValues goes straight to the application-level lookup.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        var element = parent as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                        {
                            return value;
                        }
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }
}
