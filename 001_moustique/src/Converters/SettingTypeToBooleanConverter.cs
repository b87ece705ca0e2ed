using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    /// <summary>
    /// For ChangeSettingPage: true when the parameter names the setting type held in value
    /// ("Mail", "ChgMail", "Pass" or "Reset").
    /// </summary>
    public class SettingTypeToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int settingType && parameter is string targetParamStr)
            {
                if (settingType == CommonDef.MstqSettingTypeMail)
                {
                    return targetParamStr.Equals("Mail");
                }
                else if (settingType == CommonDef.MstqSettingTypeChgMail)
                {
                    return targetParamStr.Equals("ChgMail");
                }
                else if (settingType == CommonDef.MstqSettingTypePassword)
                {
                    return targetParamStr.Equals("Pass");
                }
                else if (settingType == CommonDef.MstqSettingTypeReset)
                {
                    return targetParamStr.Equals("Reset");
                }
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
