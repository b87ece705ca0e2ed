/*
 * Tells whether one test item belongs to a test kind. The bound value is the kind's text, the
 * parameter is an item name, and both are matched against Resources strings. Items fall into three
 * families: general blood chemistry, carried by the broad kinds and the matching single-subject
 * kind; four infection items, carried only by Kensa_item_hepa; and six tumor markers spread over
 * the Kensa_item_tm kinds. A null value, a null parameter or an item matching no branch gives
 * false, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using moustique.Converters;

namespace moustique.Converters
{
    /// <summary>
    /// StringToBooleanConverter
    /// </summary>
    public class StringToBooleanConverter: Xamarin.Forms.IValueConverter
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public StringToBooleanConverter()
        {
        }

        /// <summary>
        /// Converter
        /// </summary>
        /// <param name="typevalue">検査種別</param>
        /// <param name="targetType">targetType</param>
        /// <param name="parameter">検査項目名</param>
        /// <param name="culture">culture</param>
        /// <returns></returns>
        public object Convert (object typevalue, Type targetType, object parameter, CultureInfo culture)
        {
            // Default for every path that matches no branch.
            var ret = false;
            var value = string.Empty;

            if (typevalue != null)
            {
                value = typevalue.ToString();

                if (parameter != null)
                {
                    var item = parameter.ToString();

                    // Items are compared with == and kinds with Equals. Both comparisons are
                    // ordinal and case-sensitive, so the value and parameter must be the exact
                    // Resources texts. The first matching item branch decides the result.
                    if (item == Resources.Msg_HbA1c)
                    {
                        // HbA1c is the only general item also carried by Kensa_item_hepa. So hepa
                        // with HbA1c gives true, but hepa with Glucose in the next branch gives
                        // false.
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_diabetes) ||
                        value.Equals(Resources.Top_menu_medical) ||
                        value.Equals(Resources.Kensa_item_hepa)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_Glucose)
                    {
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_diabetes) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_BloodUreaNitrogen)
                    {
                        // BUN is carried by Kensa_item_ls_10, but Creatinine further down is not,
                        // so ls_10 with Creatinine gives false even though both items share
                        // Kensa_item_reanl.
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_reanl) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_TotalProtein)
                    {
                        // Total protein, and Albumin below, match only Kensa_item_ls_14 and
                        // Top_menu_medical; no single-subject kind carries them.
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_TotalCholesterol)
                    {
                        // The three cholesterol items and Triglyceride share the same four kinds:
                        // ls_14, ls_10, cho and Top_menu_medical.
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_cho) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_HDLCholesterol)
                    {
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_cho) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_LDLCholesterol)
                    {
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_cho) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_UricAcid)
                    {
                        // Uric acid is not carried by Kensa_item_ls_10. Across all branches, ls_10
                        // matches 10 items: HbA1c, glucose, BUN, the four lipid items and the
                        // three liver items. Kensa_item_ls_14 and Top_menu_medical each match 14
                        // items.
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ua) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_Albumin)
                    {
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_GOTAST)
                    {
                        // The three liver items (GOT/AST, GPT/ALT and gamma-GTP below) all match
                        // ls_14, ls_10, liver and Top_menu_medical.
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_liver) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_GPTALT)
                    {
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_liver) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_GammaGTP)
                    {
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_liver) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_Triglyceride)
                    {
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_ls_10) ||
                        value.Equals(Resources.Kensa_item_cho) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_Creatinine)
                    {
                        // Creatinine matches one fewer kind than BUN because Kensa_item_ls_10 is
                        // absent here.
                        ret = (value.Equals(Resources.Kensa_item_ls_14) ||
                        value.Equals(Resources.Kensa_item_reanl) ||
                        value.Equals(Resources.Top_menu_medical)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_HBsAg)
                    {
                        // The four infection items (HBsAg, HCVAb, TPAb, HIVAgAb) match only
                        // Kensa_item_hepa, so every other kind, including Top_menu_medical, gives
                        // false for them.
                        ret = (value.Equals(Resources.Kensa_item_hepa)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_HCVAb)
                    {
                        ret = (value.Equals(Resources.Kensa_item_hepa)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_TPAb)
                    {
                        ret = (value.Equals(Resources.Kensa_item_hepa)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_HIVAgAb)
                    {
                        ret = (value.Equals(Resources.Kensa_item_hepa)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_PSA)
                    {
                        // Tumor markers match only the tm kinds. tm_6 carries all six markers.
                        // tm3m carries PSA, CEA and CA19_9, and tm4m adds AFP to those. tm3f
                        // carries CEA, CA15_3 and CA125, and tm4f adds CA19_9 to those.
                        ret = (value.Equals(Resources.Kensa_item_tm_6) ||
                               value.Equals(Resources.Kensa_item_tm3m) ||
                               value.Equals(Resources.Kensa_item_tm4m)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_CEA)
                    {
                        // CEA is the only marker matched by all five tm kinds.
                        ret = (value.Equals(Resources.Kensa_item_tm_6) ||
                               value.Equals(Resources.Kensa_item_tm3m) ||
                               value.Equals(Resources.Kensa_item_tm3f) ||
                               value.Equals(Resources.Kensa_item_tm4m) ||
                               value.Equals(Resources.Kensa_item_tm4f)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_AFP)
                    {
                        // AFP belongs only to tm_6 and tm4m, so tm3m with AFP gives false.
                        ret = (value.Equals(Resources.Kensa_item_tm_6) ||
                             value.Equals(Resources.Kensa_item_tm4m)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_CA19_9)
                    {
                        ret = (value.Equals(Resources.Kensa_item_tm_6) ||
                               value.Equals(Resources.Kensa_item_tm3m) ||
                               value.Equals(Resources.Kensa_item_tm4m) ||
                               value.Equals(Resources.Kensa_item_tm4f)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_CA15_3)
                    {
                        // CA15_3 and CA125 share the same three kinds, and neither tm3m nor tm4m
                        // is among them.
                        ret = (value.Equals(Resources.Kensa_item_tm_6) ||
                               value.Equals(Resources.Kensa_item_tm3f) ||
                               value.Equals(Resources.Kensa_item_tm4f)) ?
                            true : false;
                    }
                    else if (item == Resources.Msg_CA125)
                    {
                        ret = (value.Equals(Resources.Kensa_item_tm_6) ||
                               value.Equals(Resources.Kensa_item_tm3f) ||
                               value.Equals(Resources.Kensa_item_tm4f)) ?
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
