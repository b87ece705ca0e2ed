/*
 * Builds the list-cell layout for one blood test result: a header row with the item name, a kind
 * icon, the result value and the unit, above a five-band coloured scale with a triangle marker and
 * four limit labels. LoadDataTemplate is the entry point; it assembles the grids built by
 * CreateHeaderGrid and CreateScaleGrid, which rely on AddBand, AddLimitLabel and GetConverter. All
 * content comes from bindings against the cell's binding context, so one built cell can display
 * any item. Converters are looked up by resource key through GetConverter each time a binding is
 * created.
 */
using moustique.Helper;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class BloodTestResultPage : CustomContentPage
    {
        private sealed partial class MedicalCheckTemplateELoader
        {
            /// <summary>
            /// Returns a ViewCell, not a bare view. The header grid gets no row and so lands in row
            /// 0, and the scale grid sets its own row to 1.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var rootGrid = new Grid
                {
                    Padding = new Thickness(15, 0, 15, 0),
                    IsClippedToBounds = false
                };
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // The order of adding does not decide placement; each child's Grid.Row attached
                // property does.
                rootGrid.Children.Add(CreateHeaderGrid());
                rootGrid.Children.Add(CreateScaleGrid());

                return new ViewCell { View = rootGrid };
            }

            private Grid CreateHeaderGrid()
            {
                // The name, icon, value and unit are placed by the horizontal stack, in the order
                // they are added with 5 units between them, and the stack sits in column 0 of this
                // grid.
                var headerGrid = new Grid();
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                var stack = new StackLayout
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
                stack.Children.Add(nameLabel);

                // Each platform gets its own FileImageSource with the same binding and converter,
                // and the OnPlatform below picks one at runtime.
                var iosSource = new FileImageSource();
                iosSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: GetConverter("EnumToImageConverter")));
                var androidSource = new FileImageSource();
                androidSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: GetConverter("EnumToImageConverter")));
                var platformSource = new OnPlatform<ImageSource>
                {
                    iOS = iosSource,
                    Android = androidSource
                };

                var kindImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    WidthRequest = 25,
                    Source = platformSource
                };
                Grid.SetColumn(kindImage, 1);
                stack.Children.Add(kindImage);

                var valueLabel = new Label
                {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.End
                };
                Grid.SetColumn(valueLabel, 2);
                valueLabel.SetBinding(Label.TextProperty, new Binding("KensaResultValue"));
                stack.Children.Add(valueLabel);

                var unitLabel = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(unitLabel, 3);
                unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
                stack.Children.Add(unitLabel);

                headerGrid.Children.Add(stack);
                return headerGrid;
            }

            private Grid CreateScaleGrid()
            {
                // With zero column spacing the five bands touch, forming one continuous bar.
                var scaleGrid = new Grid
                {
                    ColumnSpacing = 0,
                    IsClippedToBounds = false
                };
                // Row 0 takes the marker, row 1 the bands at a fixed 10 units high, and row 2 the
                // limit labels.
                Grid.SetRow(scaleGrid, 1);
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                for (int i = 0; i < 5; i++)
                {
                    scaleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // The band column comes from the item kind through the converter, and the ten
                // inner columns split that band into tenths so that Percentage can place the
                // marker within it. For example, a converted column of 2 with Percentage 5 puts
                // the marker in the sixth tenth of the middle band.
                var markerGrid = new Grid { IsClippedToBounds = false };
                markerGrid.SetBinding(Grid.ColumnProperty,
                    new Binding("KensaKindTypePath", converter: GetConverter("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateE"));
                // Since no row is set, the marker grid sits in row 0 and spans a single band
                // column.
                for (int i = 0; i < 10; i++)
                {
                    markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // The negative side margins let the glyph spread beyond its narrow tenth-column,
                // and unclipped parents keep it from being cut off.
                var markerLabel = new Label
                {
                    Text = "▼",
                    Margin = new Thickness(-10, 0, -10, 0),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                markerLabel.SetBinding(Label.TextColorProperty,
                    new Binding("KensaKindTypePath", converter: GetConverter("EnumToColorConverter")));
                markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
                markerGrid.Children.Add(markerLabel);
                scaleGrid.Children.Add(markerGrid);

                // There is one band per column, left to right; columns 0 and 3 share a colour.
                AddBand(scaleGrid, 0, Color.FromHex("#E98C3E"));
                AddBand(scaleGrid, 1, Color.FromHex("#36B4E0"));
                AddBand(scaleGrid, 2, Color.FromHex("#F3BC29"));
                AddBand(scaleGrid, 3, Color.FromHex("#E98C3E"));
                AddBand(scaleGrid, 4, Color.FromHex("#DE4A4E"));

                // Each label spans two columns and is centred, so it sits over the boundary
                // between band c and band c+1. For example, column 1 covers bands 1 and 2, which
                // centres the label on their shared edge. The four labels cover the four inner
                // boundaries.
                AddLimitLabel(scaleGrid, 0, "A_Lower");
                AddLimitLabel(scaleGrid, 1, "A_Upper");
                AddLimitLabel(scaleGrid, 2, "B_Upper");
                AddLimitLabel(scaleGrid, 3, "C_Upper");

                return scaleGrid;
            }

            private static void AddBand(Grid grid, int column, Color color)
            {
                // The band has no size of its own and fills its grid cell in the fixed-height row.
                var band = new ExBoxView();
                Grid.SetRow(band, 1);
                Grid.SetColumn(band, column);
                band.FillColor = color;
                grid.Children.Add(band);
            }

            private void AddLimitLabel(Grid grid, int column, string limit)
            {
                var label = new Label { HorizontalOptions = LayoutOptions.Center };
                // All four labels bind to the same KensaInfo value; only the converter parameter
                // decides which limit text is shown.
                label.SetBinding(Label.TextProperty,
                    new Binding("KensaInfo", converter: GetConverter("EnumToStringConverter"), converterParameter: limit));
                Grid.SetRow(label, 2);
                Grid.SetColumn(label, column);
                Grid.SetColumnSpan(label, 2);
                grid.Children.Add(label);
            }

            /// <summary>
            /// Resolves a converter by key, trying each VisualElement in parentValues in order
            /// before the application resources. The first resource found with the key is returned
            /// even if it is not a converter, in which case the result is null and the application
            /// resources are not consulted.
            /// </summary>
            private IValueConverter GetConverter(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        var element = value as VisualElement;
                        object resource;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out resource))
                        {
                            return resource as IValueConverter;
                        }
                    }
                }

                object appResource;
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out appResource))
                {
                    return appResource as IValueConverter;
                }

                // A null converter leaves the binding to pass the source value through
                // unconverted.
                return null;
            }
        }
    }
}
