/*
 * Gives an integer per result for the two ValueCheckTemplate names, using the same tables as those
 * entries in EnumToIntegerConverter. The value's text is parsed into CommonDef.KensaResultType and
 * the parameter string picks the table. A null value, any other template or an unlisted result
 * gives 0. ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class SimpleEnumToIntegerConverter : IValueConverter
    {
        public SimpleEnumToIntegerConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int retvalue = 0;

            if (value != null)
            {
                // A member name that matches nothing throws ArgumentException. A numeric string
                // that matches no member falls through to 0.
                CommonDef.KensaResultType result = (CommonDef.KensaResultType)Enum.Parse(typeof(CommonDef.KensaResultType), value.ToString());

                // The parameter must be non-null whenever the value is non-null.
                string templatetype = parameter.ToString();

                if (templatetype == "ValueCheckTemplateA")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 0;break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 1;break;
                        default:break;
                    }
                }
                else if (templatetype == "ValueCheckTemplateB")
                {
                    switch (result)
                    {
                        // Worked example: KensaResultD_Upper under ValueCheckTemplateB gives 2,
                        // and KensaResultD_Lower gives 0.
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 0; break;
                        case CommonDef.KensaResultType.KensaResultD_Upper: retvalue = 2; break;
                        default: break;
                    }
                }
            }

            return retvalue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding that writes back through this converter receives null.
            return null;
        }
    }
}
