/*
 * Maps a test-result enum value, or a string holding its name, to one of four judgement icon file
 * names for a Xamarin.Forms binding. The Lower and Upper variants of a grade share one icon.
 */
using System;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class EnumToImageConverter : IValueConverter
    {
        /// <summary>
        /// Grades A to D map to icons 1 to 4, in that order.
        /// </summary>
        private const string Image_ResultA = "list_detail_jadge_icon_1.png";
        private const string Image_ResultB = "list_detail_jadge_icon_2.png";
        private const string Image_ResultC = "list_detail_jadge_icon_3.png";
        private const string Image_ResultD = "list_detail_jadge_icon_4.png";

        public EnumToImageConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Going through ToString and Enum.Parse accepts either an enum value or a string
                // with a member name. A string that names no member makes Enum.Parse throw.
                CommonDef.KensaResultType kensaResult = (CommonDef.KensaResultType)Enum.Parse(typeof(CommonDef.KensaResultType), value.ToString());
                switch (kensaResult)
                {
                    case CommonDef.KensaResultType.KensaResultA:
                        return Image_ResultA;
                    case CommonDef.KensaResultType.KensaResultB_Lower:
                    case CommonDef.KensaResultType.KensaResultB_Upper:
                        return Image_ResultB;
                    case CommonDef.KensaResultType.KensaResultC_Lower:
                    case CommonDef.KensaResultType.KensaResultC_Upper:
                        return Image_ResultC;
                    case CommonDef.KensaResultType.KensaResultD_Lower:
                    case CommonDef.KensaResultType.KensaResultD_Upper:
                        return Image_ResultD;
                    // Any other member yields null, the same result as a null value.
                    default:
                        break;
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
