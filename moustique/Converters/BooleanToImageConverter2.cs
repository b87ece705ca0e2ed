/*
 * Picks a checkup-category icon file name for a Xamarin.Forms binding. The binding parameter
 * selects the category, a false value selects the no-data icon and anything else selects the off
 * icon. The culture then picks between the Japanese and English file names.
 */
using System;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class BooleanToImageConverter2 : IValueConverter
    {
        public BooleanToImageConverter2()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter parameter must be set in the binding. It is compared case-sensitively
            // against Suger, Lipid, Uric, Renal and Liver.
            var flag = parameter.ToString();
            // Any culture whose two-letter code differs from CommonDef.LanguageJp gets the English
            // file names.
            var jp = culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp);
            // Only a boxed false reaches this branch. True, null and non-bool values go to the
            // else branch, so a null value with parameter Lipid under an English culture yields
            // lipid_metabo_icon_en_off.png.
            if (value is bool && !(bool)value)
            {
                // NoDataの処理
                if (flag.Equals("Suger"))
                    return jp ? "suger_metabo_noact_icon.png" : "suger_metabo_noact_en_icon.png";
                if (flag.Equals("Lipid"))
                    return jp ? "lipid_metabo_noact_icon.png" : "lipid_metabo_noact_en_icon.png";
                if (flag.Equals("Uric"))
                    return jp ? "uric_acid_noact_icon.png" : "uric_acid_noact_en_icon.png";
                if (flag.Equals("Renal"))
                    return jp ? "renal_func_noact_icon.png" : "renal_func_noact_en_icon.png";
                if (flag.Equals("Liver"))
                    return jp ? "liver_func_noact_icon.png" : "liver_func_noact_en_icon.png";
            }
            else
            {
                // OFFの処理
                if (flag.Equals("Suger"))
                    return jp ? "suger_metabo_icon_off.png" : "suger_metabo_icon_en_off.png";
                if (flag.Equals("Lipid"))
                    return jp ? "lipid_metabo_icon_off.png" : "lipid_metabo_icon_en_off.png";
                if (flag.Equals("Uric"))
                    return jp ? "uric_acid_icon_off.png" : "uric_acid_icon_en_off.png";
                if (flag.Equals("Renal"))
                    return jp ? "renal_func_icon_off.png" : "renal_func_icon_en_off.png";
                if (flag.Equals("Liver"))
                    return jp ? "liver_func_icon_off.png" : "liver_func_icon_en_off.png";
            }
            // Reached when the parameter matches none of the five category names.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
