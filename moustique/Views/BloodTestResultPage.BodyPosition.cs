/*
 * Cycles a body-position instruction through the entries of BodyPositionsStrings.Values, rotating
 * the icon 180 degrees per position, and resizes the label and icon whenever the grid's width
 * changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views {
	[XamlFilePath("/Users/devuser/svn/project/root/MobileApp/trunk/moustique/moustique/Views/BloodTestResultPage.xaml")]
	public partial class BloodTestResultPage : CustomContentPage {
		// Parameters for body position instruction
		int pos = 0;
		double scale = 1.0;

		public BloodTestResultPage ()
		{
			InitializeComponent ();

			// body position instruction image start up setting
			BodyPositionIcon.Rotation = 180.0 * pos;
			BodyPositionLabel.Text = BodyPositionsStrings.Values [pos];
			BodyPositionsGrid.Children.Add (BodyPositionLabel, 0, GetButtonWidth() / 2, 10, GetButtonWidth() * 2 - 20);
			ContentScroll.ScrollToAsync (0, 0, false);

			BodyPositionsGrid.PropertyChanged += (sender, args) => {
				if (args.PropertyName == nameof(Grid.Width)) {
					BodyPositionLabel.WidthRequest = Double.NaN;
					BodyPositionLabel.WidthRequest = BodyPositionsGrid.Width / 4;
					// Icon scale aims at half the label width. For example, a 400-wide grid gives
					// a 100-wide label, and a 50-wide icon then gets scale 100 / 50 * 0.5 = 1.0.
					scale = BodyPositionLabel.WidthRequest / BodyPositionIcon.Width * 0.5;
					BodyPositionIcon.Scale = scale;
				}
			};
		}


		// NextButton tap event handler
		void OnNextTapped (object sender, EventArgs e) {
			// The position wraps to zero. With two strings, taps give 0, 1, 0, so the icon
			// animates over 250 ms back and forth between 0 and 180 degrees.
			pos = (pos + 1) % BodyPositionsStrings.Values.Count;
			BodyPositionIcon.RotateTo (180.0 * pos, 250);
			BodyPositionLabel.Text = BodyPositionsStrings.Values [pos];
		}
	}
}
