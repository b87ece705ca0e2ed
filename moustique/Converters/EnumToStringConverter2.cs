/*
 * One-way Xamarin.Forms binding converter that turns a KensaResultType, or its name as text, into
 * a resource string for three of its cases.
 */
namespace moustique.Converters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using Xamarin.Forms;

    public class EnumToStringConverter2 : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Enum.Parse takes the member name or its numeric text, so text matching neither
                // throws here instead of falling back to empty.
                switch (((CommonDef.KensaResultType) Enum.Parse(typeof(CommonDef.KensaResultType), value.ToString())))
                {
                    case CommonDef.KensaResultType.KensaResultA:
                        return Resources.JadgeDietA;

                    case CommonDef.KensaResultType.KensaResultC_Lower:
                        return Resources.JadgeDietB_low;

                    case CommonDef.KensaResultType.KensaResultC_Upper:
                        return Resources.JadgeDietC;
                }
            }
            // Null input and any unlisted case both fall through to an empty label.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
