/*
 * One-way binding converter that collapses each KensaResultType into one of four resource labels,
 * ignoring the Lower/Upper split.
 */
namespace moustique.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Xamarin.Forms;

    public class EnumToStringConverter3 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // The value is stringified and then parsed, so both a boxed enum and its name
                // work; for example, "KensaResultB_Upper" parses and returns Resources.JadgeB.
                switch (((CommonDef.KensaResultType) Enum.Parse(typeof(CommonDef.KensaResultType), value.ToString())))
                {
                    case CommonDef.KensaResultType.KensaResultA:
                        return Resources.JadgeA;

                    // Lower and Upper variants share a label, so the direction is lost in the
                    // displayed text.
                    case CommonDef.KensaResultType.KensaResultB_Lower:
                    case CommonDef.KensaResultType.KensaResultB_Upper:
                        return Resources.JadgeB;

                    case CommonDef.KensaResultType.KensaResultC_Lower:
                    case CommonDef.KensaResultType.KensaResultC_Upper:
                        return Resources.JadgeC;

                    case CommonDef.KensaResultType.KensaResultD_Lower:
                    case CommonDef.KensaResultType.KensaResultD_Upper:
                        return Resources.JadgeD;
                }
            }
            // Reached for null input or for any case not listed above.
            return string.Empty;
        }

        /// <summary>
        /// There is no reverse mapping: this always returns null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
