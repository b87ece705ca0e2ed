/*
 * Returns true for any string other than Resources.Msg_HbA1c. That exact string, null and
 * non-string values all give false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class CheckKensaItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var convertedResult = false;

            if (value != null && value is string)
            {
                var showTitle = value.ToString();

                // string.Equals is ordinal and case-sensitive, so a title differing only in letter
                // case still yields true.
                if (!showTitle.Equals(Resources.Msg_HbA1c))
                {
                    convertedResult = true;
                }
            }

            return convertedResult;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
