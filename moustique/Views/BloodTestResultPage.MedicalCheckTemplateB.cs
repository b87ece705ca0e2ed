/*
 * Builds, in code, the list cell for one blood test item: a header showing the item name, a kind
 * icon, the result value and its unit, above a coloured band scale with a ▼ marker and range
 * labels under the band boundaries. Every displayed value comes from a binding on the cell's data
 * item, several of them through converters that FindConverter resolves by resource key.
 * LoadDataTemplate assembles the whole tree and wraps it in a ViewCell, and CreateRangeLabel
 * supplies the four boundary labels.
 */
namespace moustique.Views
{
    using System.Collections.Generic;
    using moustique.Helper;
    using Xamarin.Forms;

    public partial class BloodTestResultPage : CustomContentPage
    {
        private sealed partial class MedicalCheckTemplateBLoader
        {
            /// <summary>
            /// Each call builds a new, unshared view tree, so every cell gets its own controls and
            /// bindings; converter lookup can throw KeyNotFoundException part-way if a key is not
            /// registered.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var itemNameLabel = new Label();
                itemNameLabel.SetValue(Grid.ColumnProperty, 0);
                itemNameLabel.SetBinding(Label.TextProperty, new Binding("KensaItemName"));
                itemNameLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                itemNameLabel.HorizontalTextAlignment = TextAlignment.End;
                itemNameLabel.VerticalTextAlignment = TextAlignment.Center;

                // Both platform sources bind the same path through the same converter, which maps
                // the kind value to an image file name.
                var iosImageSource = new FileImageSource();
                iosImageSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));
                var androidImageSource = new FileImageSource();
                androidImageSource.SetBinding(FileImageSource.FileProperty,
                    new Binding("KensaKindTypePath", converter: FindConverter("EnumToImageConverter")));

                var kindImage = new Image();
                kindImage.HorizontalOptions = LayoutOptions.Fill;
                kindImage.WidthRequest = 25d;
                kindImage.SetValue(Grid.ColumnProperty, 1);
                kindImage.Source = new OnPlatform<ImageSource>
                {
                    iOS = iosImageSource,
                    Android = androidImageSource
                };

                var resultValueLabel = new Label();
                resultValueLabel.SetValue(Grid.ColumnProperty, 2);
                resultValueLabel.SetBinding(Label.TextProperty, new Binding("KensaResultValue"));
                resultValueLabel.FontSize = 20d;
                resultValueLabel.HorizontalTextAlignment = TextAlignment.End;

                var unitLabel = new Label();
                unitLabel.SetValue(Grid.ColumnProperty, 3);
                unitLabel.SetBinding(Label.TextProperty, new Binding("KensaItemUnit"));
                unitLabel.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label));
                unitLabel.HorizontalTextAlignment = TextAlignment.End;
                unitLabel.VerticalTextAlignment = TextAlignment.Center;

                // The four header views sit side by side in this horizontal stack, with 5 units
                // between them.
                var headerStack = new StackLayout();
                headerStack.Orientation = StackOrientation.Horizontal;
                headerStack.Spacing = 5d;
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

                // The horizontal padding of 15 on each side insets the whole cell; clipping is off
                // so the marker's negative margins can draw past the grid edges.
                var rootGrid = new Grid();
                rootGrid.Padding = new Thickness(15d, 0d, 15d, 0d);
                rootGrid.IsClippedToBounds = false;
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                rootGrid.Children.Add(headerGrid);

                // Row 1 is a fixed 10-unit strip holding the coloured bands, with the marker in
                // row 0 above it and the range labels in row 2 below it; the five equal star
                // columns are the scale's segments.
                var scaleGrid = new Grid();
                scaleGrid.SetValue(Grid.RowProperty, 1);
                scaleGrid.ColumnSpacing = 0d;
                scaleGrid.IsClippedToBounds = false;
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10d) });
                scaleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                for (int i = 0; i < 5; i++)
                {
                    scaleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                // The converter, given this template's name as parameter, turns the kind value
                // into which of the five scale columns the marker area occupies.
                var markerGrid = new Grid();
                markerGrid.SetBinding(Grid.ColumnProperty,
                    new Binding("KensaKindTypePath", converter: FindConverter("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateB"));
                markerGrid.IsClippedToBounds = false;
                // Ten equal sub-columns split one scale segment so Percentage can place the marker
                // at one of ten positions inside it.
                for (int i = 0; i < 10; i++)
                {
                    markerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                }

                var markerLabel = new Label();
                markerLabel.Text = "▼";
                // The -10 side margins widen the glyph beyond its narrow sub-column so it is not
                // squeezed, and it stays visible because both containers disable clipping.
                markerLabel.Margin = new Thickness(-10d, 0d, -10d, 0d);
                markerLabel.SetBinding(Label.TextColorProperty,
                    new Binding("KensaKindTypePath", converter: FindConverter("EnumToColorConverter")));
                markerLabel.HorizontalTextAlignment = TextAlignment.Center;
                // Percentage is used directly as the sub-column index, so it is expected to be a
                // whole number in the grid's 0 to 9 range.
                markerLabel.SetBinding(Grid.ColumnProperty, new Binding("Percentage"));
                markerGrid.Children.Add(markerLabel);
                scaleGrid.Children.Add(markerGrid);

                // Red spans all five columns and is added first; Grid draws later children on top,
                // so the blue, yellow and orange bands added next cover columns 1 to 3 and red
                // stays visible only in columns 0 and 4.
                var redBand = new ExBoxView();
                redBand.SetValue(Grid.RowProperty, 1);
                redBand.SetValue(Grid.ColumnSpanProperty, 5);
                redBand.FillColor = new Color(0.8705882430076599, 0.29019609093666077, 0.30588236451148987, 1d);
                scaleGrid.Children.Add(redBand);

                var blueBand = new ExBoxView();
                blueBand.SetValue(Grid.RowProperty, 1);
                blueBand.SetValue(Grid.ColumnProperty, 1);
                blueBand.FillColor = new Color(0.21176470816135406, 0.7058823704719543, 0.8784313797950745, 1d);
                scaleGrid.Children.Add(blueBand);

                var yellowBand = new ExBoxView();
                yellowBand.SetValue(Grid.RowProperty, 1);
                yellowBand.SetValue(Grid.ColumnProperty, 2);
                yellowBand.FillColor = new Color(0.9529411792755127, 0.7372549176216125, 0.16078431904315948, 1d);
                scaleGrid.Children.Add(yellowBand);

                var orangeBand = new ExBoxView();
                orangeBand.SetValue(Grid.RowProperty, 1);
                orangeBand.SetValue(Grid.ColumnProperty, 3);
                orangeBand.FillColor = new Color(0.9137254953384399, 0.5490196347236633, 0.24313725531101227, 1d);
                scaleGrid.Children.Add(orangeBand);

                // Each label is centred over two columns starting at the given one, so it sits on
                // a band boundary: A_Lower in column 0 is centred where column 0 meets column 1,
                // the start of blue, and C_Upper in column 3 is centred where orange meets the
                // right-hand red.
                scaleGrid.Children.Add(CreateRangeLabel("A_Lower", 0));
                scaleGrid.Children.Add(CreateRangeLabel("A_Upper", 1));
                scaleGrid.Children.Add(CreateRangeLabel("B_Upper", 2));
                scaleGrid.Children.Add(CreateRangeLabel("C_Upper", 3));

                rootGrid.Children.Add(scaleGrid);

                var viewCell = new ViewCell();
                viewCell.View = rootGrid;
                return viewCell;
            }

            /// <summary>
            /// The converter turns KensaInfo into the boundary value named by converterParameter;
            /// the two-column span is what centres the text on the boundary line rather than inside
            /// a band.
            /// </summary>
            private Label CreateRangeLabel(string converterParameter, int column)
            {
                var label = new Label();
                label.SetBinding(Label.TextProperty,
                    new Binding("KensaInfo", converter: FindConverter("EnumToStringConverter"), converterParameter: converterParameter));
                label.HorizontalOptions = LayoutOptions.Center;
                label.SetValue(Grid.RowProperty, 2);
                label.SetValue(Grid.ColumnProperty, column);
                label.SetValue(Grid.ColumnSpanProperty, 2);
                return label;
            }

            /// <summary>
            /// Resolves a converter the way a StaticResource lookup would: each entry of
            /// parentValues is checked in order and the first VisualElement whose Resources holds
            /// the key wins, then application-level resources are tried.
            /// </summary>
            private IValueConverter FindConverter(string key)
            {
                object resource;
                foreach (object parent in parentValues)
                {
                    var element = parent as VisualElement;
                    if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out resource))
                    {
                        // The cast throws InvalidCastException if the resource under this key is
                        // not an IValueConverter.
                        return (IValueConverter)resource;
                    }
                }

                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out resource))
                {
                    return (IValueConverter)resource;
                }

                // Reached when no parent and no application resource dictionary has the key,
                // including when Application.Current is null.
                throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
