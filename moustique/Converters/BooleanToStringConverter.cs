/*
 * Maps a bound value to one of two hex colour strings. Only a boxed true gets the enable colour;
 * false, null and any non-bool value get the disable colour.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class BooleanToStringConverter : IValueConverter
    {
        private const string Button_Enable = "#42A6ED";
        private const string Button_Disable = "#CDCDCD";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is bool && ((bool)value))
                {
                    return Button_Enable;
                }
                else
                {
                    return Button_Disable;
                }
            }
            catch
            {
            }
            return Button_Disable;
        }

        /// <summary>
        /// One-way converter: converting back always yields null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
