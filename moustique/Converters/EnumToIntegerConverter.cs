/*
 * Turns a result value into a small integer chosen by the template name given as the binding
 * parameter. Convert parses the value's text into CommonDef.KensaResultType, then picks one of
 * eleven per-template switch tables. Within each table the listed results get distinct numbers
 * running from 0 up to the count of listed results minus one. A null value, an unknown template
 * name or a result not listed in the chosen table all give 0. ConvertBack returns null, so only
 * the source-to-target direction carries data.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class EnumToIntegerConverter : IValueConverter
    {
        public EnumToIntegerConverter()
        {
        }

        /// <summary>
        /// The template string picks the table and the result picks the entry. There is no lookup
        /// structure: each template is a separate string comparison followed by a switch, tried in
        /// the order written.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A fallback of 0 collides with whichever result a table maps to 0. For example, under
            // MedicalCheckTemplateA an unlisted KensaResultD_Upper also gives 0, the same as
            // KensaResultA.
            int retvalue = 0;

            if (value != null)
            {
                // Enum.Parse accepts a member name or a numeric string. A name that matches no
                // member throws ArgumentException. A number that matches no member still parses,
                // and then no switch case matches, so the result falls to 0.
                CommonDef.KensaResultType result = (CommonDef.KensaResultType)Enum.Parse(typeof(CommonDef.KensaResultType), value.ToString());

                // The parameter must be non-null whenever the value is non-null, or ToString
                // throws. The comparisons below are exact and case-sensitive.
                string templatetype = parameter.ToString();

                // Worked example: with value KensaResultC_Lower and parameter
                // MedicalCheckTemplateA, this branch is taken and the switch sets 2.
                if (templatetype == "MedicalCheckTemplateA")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 0;break;
                        case CommonDef.KensaResultType.KensaResultB_Lower: retvalue = 1;break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 2;break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 3;break;
                        default:break;
                    }
                }
                else if (templatetype == "MedicalCheckTemplateB")
                {
                    // Here KensaResultD_Lower takes 0 and KensaResultD_Upper takes 4, so all five
                    // listed results map onto 0 to 4 with no gaps.
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultB_Lower: retvalue = 2; break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 3; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultD_Upper: retvalue = 4; break;
                        default: break;
                    }
                }
                else if (templatetype == "MedicalCheckTemplateC")
                {
                    // This table repeats the MedicalCheckTemplateD mapping for its three shared
                    // results and adds KensaResultD_Upper as 3.
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 2; break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultD_Upper: retvalue = 3; break;
                        default: break;
                    }
                }
                else if (templatetype == "MedicalCheckTemplateD")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 2; break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 0; break;
                        default: break;
                    }
                }
                else if (templatetype == "MedicalCheckTemplateE")
                {
                    switch (result)
                    {
                        // This is the only template besides DietCheckTemplate that lists
                        // KensaResultC_Upper.
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultB_Lower: retvalue = 2; break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultC_Upper: retvalue = 3; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 4; break;
                        default: break;
                    }
                }
                else if (templatetype == "MedicalCheckTemplateF")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 2; break;
                        case CommonDef.KensaResultType.KensaResultB_Lower: retvalue = 3; break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultD_Upper: retvalue = 4; break;
                        default: break;
                    }
                }
                else if (templatetype == "MedicalCheckTemplateG")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultB_Lower: retvalue = 0; break;
                        // No other template in this converter lists KensaResultB_Upper.
                        case CommonDef.KensaResultType.KensaResultB_Upper: retvalue = 2; break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 3; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 4; break;
                        default: break;
                    }
                }
                else if (templatetype == "MedicalCheckTemplateH")
                {
                    switch (result)
                    {
                        // This mapping is identical to the ValueCheckTemplateA table below.
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 1; break;
                        default: break;
                    }
                }
                else if (templatetype == "DietCheckTemplate")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultC_Lower: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultC_Upper: retvalue = 2; break;
                        default: break;
                    }
                }
                else if (templatetype == "ValueCheckTemplateA")
                {
                    // The ValueCheckTemplateA and ValueCheckTemplateB tables match those in
                    // SimpleEnumToIntegerConverter. Editing one leaves the other unchanged.
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 1; break;
                        default: break;
                    }
                }
                else if (templatetype == "ValueCheckTemplateB")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Upper: retvalue = 2; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 0; break;
                        default: break;
                    }
                }
            }

            // The int is returned boxed as object, whatever targetType asks for.
            return retvalue;
        }

        /// <summary>
        /// A two-way binding that writes back through this converter receives null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
