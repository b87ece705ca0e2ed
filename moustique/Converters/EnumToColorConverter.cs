/*
 * Maps a result type to the color used to draw it. KensaResultA gets one color, and the B, C and D
 * levels each get one color shared by their _Lower and _Upper members. Anything else, including a
 * null value, falls back to #000000.
 */
using System;
using System.Globalization;
using Xamarin.Forms; 

namespace moustique.Converters
{
    public class EnumToColorConverter : IValueConverter
    {
        public EnumToColorConverter()
        {
        }

        /// <summary>
        /// The five colors are built once per converter instance from hex strings and returned on
        /// every call.
        /// </summary>
        Color Color_ResultA = Color.FromHex("#36B4E0");
        Color Color_ResultB = Color.FromHex("#F3BC29");
        Color Color_ResultC = Color.FromHex("#E98C3E");
        Color Color_ResultD = Color.FromHex("#DE4A4E");
        Color Color_ResultNone = Color.FromHex("#000000");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Parsing value.ToString() accepts an enum value or a member name. Text naming no
                // member makes Enum.Parse throw instead of reaching the #000000 fallback.
                CommonDef.KensaResultType resultType = (CommonDef.KensaResultType)System.Enum.Parse(typeof(CommonDef.KensaResultType), value.ToString());

                switch (resultType)
                {
                    case CommonDef.KensaResultType.KensaResultA:
                        return Color_ResultA;
                    // Example: KensaResultB_Lower and KensaResultB_Upper both return
                    // Color_ResultB, built from #F3BC29.
                    case CommonDef.KensaResultType.KensaResultB_Lower:
                    case CommonDef.KensaResultType.KensaResultB_Upper:
                        return Color_ResultB;
                    case CommonDef.KensaResultType.KensaResultC_Lower:
                    case CommonDef.KensaResultType.KensaResultC_Upper:
                        return Color_ResultC;
                    case CommonDef.KensaResultType.KensaResultD_Lower:
                    case CommonDef.KensaResultType.KensaResultD_Upper:
                        return Color_ResultD;
                    // Defined members with no case of their own leave the switch and get
                    // Color_ResultNone.
                    default:
                        break;
                }
            }
            return Color_ResultNone;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
