using System.Collections.Generic;
using Xamarin.Forms;
using moustique.Helper;

namespace moustique.Views {
	public partial class MedicalCheckResultPage {
		private sealed partial class ResultItemTemplate {
			internal object LoadDataTemplate () {
				var viewCell = new ViewCell ();

				var grid1 = new Grid ();
				grid1.Padding = new Thickness (15, 0, 15, 0);
				grid1.IsClippedToBounds = false;
				grid1.RowDefinitions = new RowDefinitionCollection () {
					new RowDefinition () { Height = GridLength.Auto },
					new RowDefinition () { Height = GridLength.Auto },
					new RowDefinition () { Height = GridLength.Auto }
				};

				var grid2 = new Grid ();
				grid2.ColumnDefinitions = new ColumnDefinitionCollection () {
					new ColumnDefinition () { Width = GridLength.Auto },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Auto }
				};

				var stackLayout1 = new StackLayout () { Orientation = StackOrientation.Horizontal, Spacing = 5d };

				var label1 = new Label ();
				Grid.SetColumn (label1, 0);
				label1.SetBinding (Label.TextProperty, new Binding ("KensaItemName"));
				label1.FontSize = Device.GetNamedSize (NamedSize.Small, label1);
				label1.HorizontalTextAlignment = TextAlignment.End;
				label1.VerticalTextAlignment = TextAlignment.Center;
				stackLayout1.Children.Add (label1);

				var image1 = new Image () { HorizontalOptions = LayoutOptions.Fill, WidthRequest = 25d };
				Grid.SetColumn (image1, 1);
				var onplatform1 = new OnPlatform<ImageSource> ();
				var filesource1 = new FileImageSource ();
				filesource1.SetBinding (FileImageSource.FileProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToImageConverter")));
				onplatform1.iOS = filesource1;
				var filesource2 = new FileImageSource ();
				filesource2.SetBinding (FileImageSource.FileProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToImageConverter")));
				onplatform1.Android = filesource2;
				image1.Source = onplatform1;
				stackLayout1.Children.Add (image1);

				var label2 = new Label ();
				Grid.SetColumn (label2, 2);
				label2.SetBinding (Label.TextProperty, new Binding ("KensaResultValue"));
				label2.FontSize = 20d;
				label2.HorizontalTextAlignment = TextAlignment.End;
				stackLayout1.Children.Add (label2);

				var label3 = new Label ();
				Grid.SetColumn (label3, 3);
				label3.SetBinding (Label.TextProperty, new Binding ("KensaItemUnit"));
				label3.FontSize = Device.GetNamedSize (NamedSize.Small, label3);
				label3.HorizontalTextAlignment = TextAlignment.End;
				label3.VerticalTextAlignment = TextAlignment.Center;
				stackLayout1.Children.Add (label3);

				grid2.Children.Add (stackLayout1);
				grid1.Children.Add (grid2);

				var grid3 = new Grid ();
				Grid.SetRow (grid3, 1);
				grid3.ColumnSpacing = 0d;
				grid3.IsClippedToBounds = false;
				grid3.RowDefinitions = new RowDefinitionCollection () {
					new RowDefinition () { Height = GridLength.Star },
					new RowDefinition () { Height = new GridLength (10) },
					new RowDefinition () { Height = GridLength.Star }
				};
				grid3.ColumnDefinitions = new ColumnDefinitionCollection () {
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star }
				};

				var grid4 = new Grid ();
				grid4.SetBinding (Grid.ColumnProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToIntegerConverter"), converterParameter: "MedicalCheckTemplateE"));
				grid4.IsClippedToBounds = false;
				grid4.ColumnDefinitions = new ColumnDefinitionCollection () {
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star },
					new ColumnDefinition () { Width = GridLength.Star }
				};

				var label4 = new Label () { Text = "▼", Margin = new Thickness (-10, 0, -10, 0) };
				label4.SetBinding (Label.TextColorProperty, new Binding ("KensaKindTypePath", converter: FindConverter ("EnumToColorConverter")));
				label4.HorizontalTextAlignment = TextAlignment.Center;
				label4.SetBinding (Grid.ColumnProperty, new Binding ("Percentage"));
				grid4.Children.Add (label4);
				grid3.Children.Add (grid4);

				var boxview1 = new ExBoxView ();
				Grid.SetRow (boxview1, 1);
				Grid.SetColumn (boxview1, 0);
				boxview1.FillColor = new Color (0.913725495338440, 0.549019634723663, 0.243137255311012, 1);
				grid3.Children.Add (boxview1);

				var boxview2 = new ExBoxView ();
				Grid.SetRow (boxview2, 1);
				Grid.SetColumn (boxview2, 1);
				boxview2.FillColor = new Color (0.211764708161354, 0.705882370471954, 0.878431379795074, 1);
				grid3.Children.Add (boxview2);

				var boxview3 = new ExBoxView ();
				Grid.SetRow (boxview3, 1);
				Grid.SetColumn (boxview3, 2);
				boxview3.FillColor = new Color (0.952941179275513, 0.737254917621613, 0.160784319043159, 1);
				grid3.Children.Add (boxview3);

				var boxview4 = new ExBoxView ();
				Grid.SetRow (boxview4, 1);
				Grid.SetColumn (boxview4, 3);
				boxview4.FillColor = new Color (0.913725495338440, 0.549019634723663, 0.243137255311012, 1);
				grid3.Children.Add (boxview4);

				var boxview5 = new ExBoxView ();
				Grid.SetRow (boxview5, 1);
				Grid.SetColumn (boxview5, 4);
				boxview5.FillColor = new Color (0.870588243007660, 0.290196090936661, 0.305882364511490, 1);
				grid3.Children.Add (boxview5);

				var label5 = new Label ();
				label5.SetBinding (Label.TextProperty, new Binding ("KensaInfo", converter: FindConverter ("EnumToStringConverter"), converterParameter: "A_Lower"));
				label5.HorizontalOptions = LayoutOptions.Center;
				Grid.SetRow (label5, 2);
				Grid.SetColumn (label5, 0);
				Grid.SetColumnSpan (label5, 2);
				grid3.Children.Add (label5);

				var label6 = new Label ();
				label6.SetBinding (Label.TextProperty, new Binding ("KensaInfo", converter: FindConverter ("EnumToStringConverter"), converterParameter: "A_Upper"));
				label6.HorizontalOptions = LayoutOptions.Center;
				Grid.SetRow (label6, 2);
				Grid.SetColumn (label6, 1);
				Grid.SetColumnSpan (label6, 2);
				grid3.Children.Add (label6);

				var label7 = new Label ();
				label7.SetBinding (Label.TextProperty, new Binding ("KensaInfo", converter: FindConverter ("EnumToStringConverter"), converterParameter: "B_Upper"));
				label7.HorizontalOptions = LayoutOptions.Center;
				Grid.SetRow (label7, 2);
				Grid.SetColumn (label7, 2);
				Grid.SetColumnSpan (label7, 2);
				grid3.Children.Add (label7);

				var label8 = new Label ();
				label8.SetBinding (Label.TextProperty, new Binding ("KensaInfo", converter: FindConverter ("EnumToStringConverter"), converterParameter: "C_Upper"));
				label8.HorizontalOptions = LayoutOptions.Center;
				Grid.SetRow (label8, 2);
				Grid.SetColumn (label8, 3);
				Grid.SetColumnSpan (label8, 2);
				grid3.Children.Add (label8);

				grid1.Children.Add (grid3);

				viewCell.View = grid1;
				return viewCell;
			}

			private IValueConverter FindConverter (string key) {
				foreach (var parent in parentValues) {
					var element = parent as VisualElement;
					object value;
					if (element != null && element.Resources != null && element.Resources.TryGetValue (key, out value))
						return (IValueConverter)value;
				}
				object applicationValue;
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue (key, out applicationValue))
					return (IValueConverter)applicationValue;
				throw new KeyNotFoundException ("StaticResource not found for key " + key);
			}
		}
	}
}
