using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    /// <summary>
    /// For ChangeSettingPage: SettingTypeToBooleanConverter2 plus the mail setting, which is true for
    /// the parameter "Mail".
    /// </summary>
    public class SettingTypeToBooleanConverter : SettingTypeToBooleanConverter2, IValueConverter
    {
        public new object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int settingType && settingType == CommonDef.MstqSettingTypeMail)
            {
                return "Mail".Equals(parameter);
            }
            return base.Convert(value, targetType, parameter, culture);
        }
    }
}
