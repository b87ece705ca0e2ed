/*
 * Decides whether a body-function group belongs to a test kind and gives the answer as a bool for
 * bindings. The bound value is the kind as text, and the parameter is one of Suger, Lipid, Uric,
 * Renal or Liver. Convert returns true when that kind covers the group. ConvertBack returns null,
 * so the converter serves one-way bindings only.
 */
using System;
using System.Globalization;
using moustique.Converters;

namespace moustique.Converters
{
    /// <summary>
    /// BTTestKindToBooleanConverter
    /// </summary>
    public class BTTestKindToBooleanConverter: Xamarin.Forms.IValueConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public BTTestKindToBooleanConverter()
        {
        }

        /// <summary>
        /// Converter
        /// </summary>
        /// <param name="value">検査種別</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">Suger/Lipid/Uric/Renal/Liver</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays false when the value is null, when the parameter is null, when the kind
            // matches none of the Resources strings below, or when the group name is not one of
            // the five listed.
            var ret = false;

            if (value != null)
            {
                var kind = value.ToString();
                if (parameter != null)
                {
                    var item = parameter.ToString();

                    // Every comparison uses string.Equals, which is ordinal and case-sensitive, so
                    // the bound kind text must equal the Resources value exactly.
                    if(kind.Equals(Resources.Kensa_item_ls_14))
                    {
                        // Kensa_item_ls_14 and Top_menu_medical (next branch) both cover all five
                        // groups.
                        ret = (item.Equals("Suger") ||
                              item.Equals("Lipid") ||
                              item.Equals("Uric") ||
                              item.Equals("Renal") ||
                              item.Equals("Liver")) ?
                        true : false;
                    }else if(kind.Equals(Resources.Top_menu_medical))
                    {
                        ret = (item.Equals("Suger") ||
                                 item.Equals("Lipid") ||
                                 item.Equals("Uric") ||
                                 item.Equals("Renal") ||
                                 item.Equals("Liver")) ?
                            true : false;
                    }else if(kind.Equals(Resources.Kensa_item_ls_10))
                    {
                        // This kind covers every group except Uric. For example, Kensa_item_ls_10
                        // with "Uric" gives false, while the same kind with "Renal" gives true.
                        ret = (item.Equals("Suger") ||
                                 item.Equals("Lipid") ||
                                 item.Equals("Renal") ||
                                 item.Equals("Liver")) ?
                            true : false;
                    }else if(kind.Equals(Resources.Kensa_item_diabetes))
                    {
                        // From here on, each single-subject kind matches only its own group. For
                        // example, Kensa_item_cho with "Lipid" is true, but with "Suger" it is
                        // false.
                        ret = (item.Equals("Suger")) ?
                            true : false;
                    }else if(kind.Equals(Resources.Kensa_item_cho))
                    {
                        ret = (item.Equals("Lipid")) ?
                            true : false;
                    }else if(kind.Equals(Resources.Kensa_item_ua))
                    {
                        ret = (item.Equals("Uric")) ?
                            true : false;
                    }else if(kind.Equals(Resources.Kensa_item_reanl))
                    {
                        ret = (item.Equals("Renal")) ?
                            true : false;
                    }else if(kind.Equals(Resources.Kensa_item_liver))
                    {
                        ret = (item.Equals("Liver")) ?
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
