/*
 * Builds, in code, the list row for one blood test result item: a header with a kind icon, kind
 * text and a judgement description, a line with the item name, an optional cross-check icon, the
 * value and the unit, and a four-band gauge with a marker and limit labels. LoadDataTemplate
 * assembles the tree from the helper methods. None of its bindings names a source, so each
 * resolves against the BindingContext the list gives the cell. Every converter is fetched by key
 * through FindConverter, so the keys must be registered before the template is loaded.
 */
using System.Collections.Generic;
using moustique.Helper;
using Xamarin.Forms;

namespace moustique.Views {
    public partial class BloodTestResultPage : CustomContentPage {
        private sealed partial class MedicalCheckTemplateILoader {
            /// <summary>
            /// Creates a fresh ViewCell and control tree on each call, so rows never share
            /// elements. A converter key that cannot be found throws here, while the template is
            /// being built, not later when data arrives.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                var stack = new StackLayout {
                    Padding = new Thickness(15, 0, 15, 0),
                    IsClippedToBounds = false,
                    Orientation = StackOrientation.Vertical
                };

                var headerGrid = new Grid {
                    Padding = new Thickness(0, 5, 0, 5)
                };
                // Whether the whole header shows is decided by the converter's result for the item
                // name, not by the kind.
                headerGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("KensaItemName", converter: FindConverter("CheckKensaItemConverter")));
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // Star widths split the header 1:4, so a 500-unit wide grid gives 100 to the icon
                // and 400 to the kind text.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

                var kindImage = CreateKindImage();
                Grid.SetRow(kindImage, 0);
                Grid.SetColumn(kindImage, 0);
                headerGrid.Children.Add(kindImage);

                var kindLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    VerticalOptions = LayoutOptions.Center
                };
                kindLabel.SetBinding(Label.TextProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToStringConverter3")));
                Grid.SetRow(kindLabel, 0);
                Grid.SetColumn(kindLabel, 1);
                headerGrid.Children.Add(kindLabel);

                var descriptionLabel = new Label {
                    Text = global::moustique.Resources.Msg_DescriptJadgement,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 9,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                Grid.SetRow(descriptionLabel, 1);
                Grid.SetColumn(descriptionLabel, 0);
                // The description sits in the second header row and spans both columns, so it uses
                // the full header width under the icon and kind text.
                Grid.SetColumnSpan(descriptionLabel, 2);
                headerGrid.Children.Add(descriptionLabel);
                stack.Children.Add(headerGrid);

                var itemGrid = new Grid {
                    Padding = new Thickness(5)
                };
                // Four auto columns hold, in order, the name, the cross-check icon, the value and
                // the unit, each sized to its content.
                for (int i = 0; i < 4; i++) {
                    itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                }

                var itemNameLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                itemNameLabel.SetBinding(Label.TextProperty, new Binding("KensaItemName"));
                Grid.SetColumn(itemNameLabel, 0);
                itemGrid.Children.Add(itemNameLabel);

                var crossCheckImage = CreateKindImage();
                Grid.SetColumn(crossCheckImage, 1);
                // This icon repeats the header's kind image and is shown only when IsCrossCheck is
                // true.
                crossCheckImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCrossCheck"));
                itemGrid.Children.Add(crossCheckImage);

                var resultValueLabel = new Label {
                    FontSize = 20,
                    HorizontalTextAlignment = TextAlignment.End
                };
                resultValueLabel.SetBinding(Label.TextProperty, new Binding("KensaResultValue"));
                Grid.SetColumn(resultValueLabel, 2);
                itemGrid.Children.Add(resultValueLabel);

                var unitLabel = new Label {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalTextAlignment = TextAlignment.Center
                };
                unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
                Grid.SetColumn(unitLabel, 3);
                itemGrid.Children.Add(unitLabel);
                stack.Children.Add(itemGrid);

                var gaugeGrid = new Grid {
                    ColumnSpacing = 0,
                    IsClippedToBounds = false
                };
                // Rows are marker on top, a fixed 10-unit band strip, then limit labels; the four
                // star columns give each band equal width.
                gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10) });
                gaugeGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                for (int i = 0; i < 4; i++) {
                    gaugeGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                var markerGrid = new Grid {
                    IsClippedToBounds = false
                };
                // No column span is set, so the marker grid covers exactly the one band column the
                // converter returns.
                markerGrid.SetBinding(Grid.ColumnProperty, new Binding("KensaKindTypePathHbA1c", converter: FindConverter("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateA"));
                // Ten equal sub-columns split that band into tenths. Percentage selects one of
                // them: a converter result of 2 with Percentage 5 puts the marker in the sixth
                // tenth of the third band.
                for (int i = 0; i < 10; i++) {
                    markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                var markerLabel = new Label {
                    Text = "▼",
                    Margin = new Thickness(-10, 0, -10, 0),
                    HorizontalTextAlignment = TextAlignment.Center
                };
                markerLabel.SetBinding(Label.TextColorProperty, new Binding("KensaKindTypePathHbA1c", converter: FindConverter("EnumToColorConverter")));
                markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
                markerGrid.Children.Add(markerLabel);
                gaugeGrid.Children.Add(markerGrid);

                // Bands are added for columns 0 to 3 from left to right, each with its own fixed
                // color.
                AddBand(gaugeGrid, 0, new Color(0.21176470816135406, 0.70588237047195435, 0.87843137979507446, 1));
                AddBand(gaugeGrid, 1, new Color(0.9529411792755127, 0.73725491762161255, 0.16078431904315948, 1));
                AddBand(gaugeGrid, 2, new Color(0.91372549533843994, 0.54901963472366333, 0.24313725531101227, 1));
                AddBand(gaugeGrid, 3, new Color(0.87058824300765991, 0.29019609093666077, 0.30588236451148987, 1));

                // Each label spans its column and the next one and is centered, so A_Upper lands
                // on the boundary between bands 0 and 1, B_Upper between 1 and 2, and C_Upper
                // between 2 and 3.
                AddLimitLabel(gaugeGrid, 0, "A_Upper");
                AddLimitLabel(gaugeGrid, 1, "B_Upper");
                AddLimitLabel(gaugeGrid, 2, "C_Upper");
                stack.Children.Add(gaugeGrid);

                cell.View = stack;
                return cell;
            }

            private Image CreateKindImage() {
                var iosSource = new FileImageSource();
                // Both platform sources carry the same binding and converter, so iOS and Android
                // resolve the same image file; no source is given for other platforms.
                iosSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
                var androidSource = new FileImageSource();
                androidSource.SetBinding(FileImageSource.FileProperty, new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
                var source = new OnPlatform<ImageSource> {
                    iOS = iosSource,
                    Android = androidSource
                };
                return new Image {
                    HorizontalOptions = LayoutOptions.Start,
                    WidthRequest = 25,
                    Margin = new Thickness(10, 0, 0, 0),
                    Source = source
                };
            }

            /// <summary>
            /// Places one colored strip in the fixed-height middle row of the gauge at the given
            /// column.
            /// </summary>
            private static void AddBand(Grid grid, int column, Color color) {
                var band = new ExBoxView();
                Grid.SetRow(band, 1);
                Grid.SetColumn(band, column);
                band.FillColor = color;
                grid.Children.Add(band);
            }

            /// <summary>
            /// The text is the converter's output for KensaInfo with the limit name as its
            /// parameter, so one converter serves all three limits.
            /// </summary>
            private void AddLimitLabel(Grid grid, int column, string limit) {
                var label = new Label {
                    HorizontalOptions = LayoutOptions.Center
                };
                label.SetBinding(Label.TextProperty, new Binding("KensaInfo", converter: FindConverter("EnumToStringConverter"), converterParameter: limit));
                Grid.SetRow(label, 2);
                Grid.SetColumn(label, column);
                Grid.SetColumnSpan(label, 2);
                grid.Children.Add(label);
            }

            /// <summary>
            /// Searches the elements in parentValues in their order, and the first one whose
            /// resources contain the key wins; application resources are consulted only when none
            /// has it. Non-visual entries are skipped.
            /// </summary>
            private IValueConverter FindConverter(string key) {
                object resource;
                if (parentValues != null) {
                    foreach (var value in parentValues) {
                        var element = value as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out resource)) {
                            // The cast throws if the resource under that key is not a value
                            // converter.
                            return (IValueConverter)resource;
                        }
                    }
                }
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out resource)) {
                    return (IValueConverter)resource;
                }
                // Reached when neither source has the key, which aborts building the template.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
