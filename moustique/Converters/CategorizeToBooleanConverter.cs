/*
 * Turns a ResultCategorize value into a boolean for Xamarin.Forms bindings: true only when the
 * value equals the category named by the binding's converter parameter.
 */
using System;

using Xamarin.Forms;

namespace moustique.Converters
{
	public class CategorizeToBooleanConverter:IValueConverter
	{
		public CategorizeToBooleanConverter ()
		{
			
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var result = false;
			if (value != null && value is MstqTestContents.ResultCategorize)
			{
				// The enum is printed and parsed back, which yields the same member it started as.
				var ec = (MstqTestContents.ResultCategorize)Enum.Parse (typeof(MstqTestContents.ResultCategorize), value.ToString ());
				if (parameter != null) {
					var p = parameter.ToString ();
					// Names are compared exactly and case-sensitively, so "Suger" matches but
					// "suger" does not.
					if (p.Equals ("Suger")) {
						result = ec == MstqTestContents.ResultCategorize.CategorySugerMetabo;
					} else if (p.Equals ("Lipid")) {
						result = ec == MstqTestContents.ResultCategorize.CategoryLipidMetabo;
					} else if (p.Equals ("Uric")) {
						result = ec == MstqTestContents.ResultCategorize.CategoryUricAcid;
					} else if (p.Equals ("Renal")) {
						result = ec == MstqTestContents.ResultCategorize.CategoryRenalFunc;
					} else if (p.Equals ("Liver")) {
						result = ec == MstqTestContents.ResultCategorize.CategoryLiverFunc;
					}
				}
			}
			// Null or non-enum values, a null parameter, or any other parameter text all leave the
			// result false.
			return result;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			
			return null;
		}
	}
}
