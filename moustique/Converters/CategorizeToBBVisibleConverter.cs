/*
 * Turns a result category into a bool for bindings. Given a MstqTestContents.ResultCategorize
 * value and a group name parameter (Suger, Lipid, Uric, Renal or Liver), Convert returns true for
 * every category except the one paired with that name. A value that is not that enum, a null
 * parameter or an unknown name gives false. ConvertBack returns null.
 */
using System;
using System.Globalization;
using moustique.Converters;

namespace moustique.Converters
{
    /// <summary>
    /// CategorizeToBBVisibleConverter
    /// </summary>
    public class CategorizeToBBVisibleConverter: Xamarin.Forms.IValueConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CategorizeToBBVisibleConverter ()
        {
        }

        /// <summary>
        /// Converter
        /// </summary>
        /// <param name="value">カテゴリー</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">Suger/Lipid/Uric/Renal/Liver</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            var ret = false;

            // The type test rejects strings and integers, so the binding must supply the enum
            // itself; a string naming a category yields false.
            if(value != null && value is MstqTestContents.ResultCategorize)
            {
                // Parsing the enum's own ToString text gives back the same value, so category
                // equals the bound value.
                var category = (MstqTestContents.ResultCategorize)Enum.Parse(typeof(MstqTestContents.ResultCategorize), value.ToString());
                if (parameter != null)
                {
                    var kind = parameter.ToString();
                    // Worked case: with category CategoryLipidMetabo, the parameter "Lipid" gives
                    // false, while "Suger" gives true.
                    if (kind.Equals("Suger"))
                    {
                        ret = (category != MstqTestContents.ResultCategorize.CategorySugerMetabo) ?
                                 true : false;
                    }else if(kind.Equals("Lipid"))
                    {
                        ret = (category != MstqTestContents.ResultCategorize.CategoryLipidMetabo) ?
                                 true : false;
                    }
                    else if (kind.Equals("Uric"))
                    {
                        ret = (category != MstqTestContents.ResultCategorize.CategoryUricAcid) ?
                                 true : false;
                    }else if(kind.Equals("Renal"))
                    {
                        ret = (category != MstqTestContents.ResultCategorize.CategoryRenalFunc) ?
                                 true : false;
                    }else if(kind.Equals("Liver"))
                    {
                        // Any parameter outside the five names falls past every branch and leaves
                        // ret false.
                        ret = (category != MstqTestContents.ResultCategorize.CategoryLiverFunc) ?
                                 true : false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">パラメーター</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding that writes back through this converter receives null.
            return null;
        }
    }
}
