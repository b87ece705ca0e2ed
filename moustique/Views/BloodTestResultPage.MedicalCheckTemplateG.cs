/*
 * Builds, in code, a list cell for one test item. The cell has a header that shows the item's
 * name, a kind icon, the result value and the unit. Below it sits a five-segment colored range bar
 * with a ▼ marker above it and limit labels beneath it. Every shown value is a binding on the
 * cell's binding context, and several bindings go through converters that FindResource looks up.
 * AddBar and AddLimitLabel address rows and columns of rangeGrid, so its rows and five columns
 * must exist before they are called.
 */
using System;
using moustique.Helper;
using Xamarin.Forms;

namespace moustique.Views
{
    public partial class BloodTestResultPage : CustomContentPage
    {
        private sealed partial class MedicalCheckTemplateGLoader
        {
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // IsClippedToBounds is false here, on rangeGrid and on markerGrid, so the marker
                // label's negative margins are not cut off at any of the three nesting levels.
                var rootGrid = new Grid
                {
                    Padding = new Thickness(15, 0, 15, 0),
                    IsClippedToBounds = false
                };
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                // Header: item name, kind icon, result value and unit
                var headerGrid = new Grid();
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

                // The four header views are added to this horizontal stack, which is headerGrid's
                // only child, so they appear side by side, 5 units apart, in the order they are
                // added.
                var headerStack = new StackLayout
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
                headerStack.Children.Add(nameLabel);

                var kindImage = new Image
                {
                    HorizontalOptions = LayoutOptions.Fill,
                    WidthRequest = 25
                };
                Grid.SetColumn(kindImage, 1);
                // Each platform gets its own FileImageSource with the same binding. OnPlatform
                // selects the one for the running platform, and EnumToImageConverter turns
                // KensaKindTypePath into the image file.
                var iosSource = new FileImageSource();
                iosSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToImageConverter")));
                var androidSource = new FileImageSource();
                androidSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToImageConverter")));
                var kindSource = new OnPlatform<ImageSource>
                {
                    iOS = iosSource,
                    Android = androidSource
                };
                kindImage.Source = kindSource;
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
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                Grid.SetColumn(unitLabel, 3);
                unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
                headerStack.Children.Add(unitLabel);

                headerGrid.Children.Add(headerStack);
                rootGrid.Children.Add(headerGrid);

                // Range bar with marker and limit labels
                var rangeGrid = new Grid
                {
                    ColumnSpacing = 0,
                    IsClippedToBounds = false
                };
                Grid.SetRow(rangeGrid, 1);
                // Row 0 holds the marker, the fixed 10-unit row 1 holds the colored bars and row 2
                // holds the limit labels. The two star rows split whatever height is left.
                rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
                rangeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                for (int i = 0; i < 5; i++)
                {
                    rangeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // markerGrid has no row set, so it sits in row 0. EnumToIntegerConverter picks its
                // column from the kind, which chooses the segment the marker appears over.
                var markerGrid = new Grid
                {
                    IsClippedToBounds = false
                };
                markerGrid.SetBinding(Grid.ColumnProperty,
                    new Binding("KensaKindTypePath",
                        converter: (IValueConverter)FindResource("EnumToIntegerConverter"),
                        converterParameter: "MedicalCheckTemplateG"));
                // Ten equal subcolumns divide the chosen segment, and the marker's column, bound
                // to Percentage, picks one tenth. For example, converter result 1 with Percentage
                // 5 puts the marker in the sixth tenth of the second segment, just past its
                // middle.
                for (int i = 0; i < 10; i++)
                {
                    markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // The negative margins let the label reach 10 units past each side of its narrow
                // subcolumn, and the centered text keeps the glyph over that subcolumn's middle.
                var markerLabel = new Label
                {
                    Text = "▼",
                    Margin = new Thickness(-10, 0, -10, 0),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // The marker's color comes from the same kind value through EnumToColorConverter.
                markerLabel.SetBinding(Label.TextColorProperty,
                    new Binding("KensaKindTypePath", converter: (IValueConverter)FindResource("EnumToColorConverter")));
                markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
                markerGrid.Children.Add(markerLabel);
                rangeGrid.Children.Add(markerGrid);

                // Fills columns 0 to 4 of the bar row from left to right. The first and third
                // segments share a color.
                AddBar(rangeGrid, 0, Color.FromHex("#F3BC29"));
                AddBar(rangeGrid, 1, Color.FromHex("#36B4E0"));
                AddBar(rangeGrid, 2, Color.FromHex("#F3BC29"));
                AddBar(rangeGrid, 3, Color.FromHex("#E98C3E"));
                AddBar(rangeGrid, 4, Color.FromHex("#DE4A4E"));

                // There are four labels for five segments. Each label spans two columns and is
                // centered, so its text falls on the boundary after its start column. For example,
                // column 1 spans segments 1 and 2, which centers A_Upper on the line between them.
                AddLimitLabel(rangeGrid, 0, "A_Lower");
                AddLimitLabel(rangeGrid, 1, "A_Upper");
                AddLimitLabel(rangeGrid, 2, "B_Upper");
                AddLimitLabel(rangeGrid, 3, "C_Upper");

                rootGrid.Children.Add(rangeGrid);

                cell.View = rootGrid;
                return cell;
            }

            /// <summary>
            /// Static because it uses no instance state. The grid passed in must already define row
            /// 1 and the given column.
            /// </summary>
            private static void AddBar(Grid grid, int column, Color color)
            {
                var bar = new ExBoxView();
                Grid.SetRow(bar, 1);
                Grid.SetColumn(bar, column);
                bar.FillColor = color;
                grid.Children.Add(bar);
            }

            private void AddLimitLabel(Grid grid, int column, string limit)
            {
                var label = new Label
                {
                    HorizontalOptions = LayoutOptions.Center
                };
                // The limit key is passed as the converter parameter, so one converter pulls a
                // different bound out of KensaInfo for each label.
                label.SetBinding(Label.TextProperty,
                    new Binding("KensaInfo",
                        converter: (IValueConverter)FindResource("EnumToStringConverter"),
                        converterParameter: limit));
                Grid.SetRow(label, 2);
                Grid.SetColumn(label, column);
                Grid.SetColumnSpan(label, 2);
                grid.Children.Add(label);
            }

            private object FindResource(string key)
            {
                object value;
                // Searches parentValues in its enumeration order, and the first element whose
                // Resources contain the key wins, ahead of application-level resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Entries that are not VisualElement are skipped, since only that type is
                        // read for Resources here.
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
                // With no match, callers cast null to IValueConverter, which gives a binding with
                // no converter, so the raw bound value is used unconverted.
                return null;
            }
        }
    }
}
