/*
 * Turns an int setting type into a bool by checking whether the converter parameter is the keyword
 * paired with that type. This lets one bound value drive several views, each passing its own
 * keyword. Non-int values, null or non-string parameters, and types matching no CommonDef constant
 * all give false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class SettingTypeToBooleanConverter2: IValueConverter
    {
       
           public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
           {
               // Both type checks guard the int cast and the ToString call below, so a wrong
               // binding returns false instead of throwing.
               if (value != null && value is int && parameter != null && parameter is string)
               {
                   var settingType = (int)value;
                   var targetParamStr = parameter.ToString();

                   // The branches are tested in order, so if two CommonDef constants ever shared a
                   // value only the first matching branch would run.
                   if (settingType == CommonDef.MstqSettingTypeAboutApp)
                   {
                       // Example: a value equal to MstqSettingTypeAboutApp with parameter
                       // "AboutApp" gives true, and with "Help" gives false, since only the
                       // keyword of the matched type is compared.
                       return targetParamStr.Equals("AboutApp");

                   }else if (settingType == CommonDef.MstqSettingTypeHelp)
                   {
					   return targetParamStr.Equals("Help");
                   }
                   else if (settingType == CommonDef.MstqSettingTypeTutorial)
                   {
                       return targetParamStr.Equals("Tutorial");
                   }
                   else if (settingType == CommonDef.MstqSettingTypeLogin)
                   {
                       return targetParamStr.Equals("Login");
                   }
                   else if (settingType == CommonDef.MstqSettingTypeAccount)
                   {
                       return targetParamStr.Equals("Account");
                   }
                   else if (settingType == CommonDef.MstqSettingTypeChgMail)
                   {
                       return targetParamStr.Equals("ChgMail");
                   }
                   else if (settingType == CommonDef.MstqSettingTypePassword)
                   {
                       // The keyword here is the short "Pass", so a view must pass exactly that
                       // text to match MstqSettingTypePassword.
                       return targetParamStr.Equals("Pass");
                   }
                   else if (settingType == CommonDef.MstqSettingTypeReset)
                   {
                       return targetParamStr.Equals("Reset");
                   }
                   else if (settingType == CommonDef.MstqSettingTypePush)
                   {
                       return targetParamStr.Equals("Push");
                   }
                   
               }

               // Reached when a guard fails or the type matches none of the constants above.
               return false;
                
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
