/*
 * Maps a result value to a span for two templates. The value is parsed into
 * CommonDef.KensaResultType the same way as in the other converters, then the parameter string
 * picks ValueCheckTemplateA or ValueCheckTemplateB. Under ValueCheckTemplateA only
 * KensaResultD_Lower widens to 2. Every other combination gives 1. ConvertBack returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class SimpleEnumToColumnSpanConverter : IValueConverter
    {
        public SimpleEnumToColumnSpanConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A span of 1 comes back for null, for an unknown template and for an unlisted result,
            // since a grid span must be at least 1.
            int retvalue = 1;

            if (value != null)
            {
                // An unknown member name throws ArgumentException here. A numeric string parses
                // even when it names no member, and then gives the default span.
                CommonDef.KensaResultType result = (CommonDef.KensaResultType)Enum.Parse(typeof(CommonDef.KensaResultType), value.ToString());

                // The parameter must be non-null whenever the value is non-null.
                string templatetype = parameter.ToString();

                if (templatetype == "ValueCheckTemplateA")
                {
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 2; break;
                        default: break;
                    }
                }
                else if (templatetype == "ValueCheckTemplateB")
                {
                    // Every case here sets 1, the same as the fallback, so this template yields 1
                    // for any value that parses.
                    switch (result)
                    {
                        case CommonDef.KensaResultType.KensaResultA: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Lower: retvalue = 1; break;
                        case CommonDef.KensaResultType.KensaResultD_Upper: retvalue = 1; break;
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
