/*
 * Picks the checkbox image for a bound value in a one-way Xamarin.Forms binding. A boxed true
 * gives the selection_on image. False, null, any non-bool value and any exception all give the
 * selection_off image.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class BooleanToImageConverter : IValueConverter
    {
        private const string CheckBox_On = "selection_on.png";
        private const string CheckBox_Off = "selection_off.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                //入力値がbool型かつTrueの場合はCheckBox_Onを返す
                if ((value is bool) && ((bool)value))
                {
                    return ImageSource.FromFile(CheckBox_On);
                }
                //それ以外（bool型でない場合やFalseの場合）はCheckBox_Offを返す
                return ImageSource.FromFile(CheckBox_Off);
            }
            catch
            {
            }
            //例外発生時もCheckBox_Offを返す
            return ImageSource.FromFile(CheckBox_Off);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back is not supported: null is returned whatever image comes in.
            return null;
        }
    }
}
