using System;
using Xamarin.Forms;

namespace moustique.Converters
{
    /// <summary>
    /// String to image converter.
    /// </summary>
    public class StringToImageConverter : IValueConverter
    {
        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <returns>The convert.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // Null input yields no image source, so a bound Image stays empty.
            if (value == null)
            {
                return null;
            }

            // Exceptions from FromFile are swallowed and fall through to the null return.
            try
            {
                if (value is string)
                {
                    return ImageSource.FromFile((string)value);
                }
            }
            catch { }

            // Non-string values also end here and produce no image.
            return null;
        }

        /// <summary>
        /// Convert the specified value, targetType, parameter and culture.
        /// </summary>
        /// <returns>The convert.</returns>
        /// <param name="value">Value.</param>
        /// <param name="targetType">Target type.</param>
        /// <param name="parameter">Parameter.</param>
        /// <param name="culture">Culture.</param>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            // One-way only: an image source is never turned back into a file name.
            return null;
        }
    }
}
