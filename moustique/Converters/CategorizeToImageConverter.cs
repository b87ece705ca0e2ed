/*
 * Picks an icon file name for a result category so a view can show one of five group icons either
 * lit or unlit. The binding's ConverterParameter names the group: Suger, Lipid, Uric, Renal or
 * Liver. The "_on" file is returned when the bound category is exactly that group's category, and
 * the "_off" file otherwise. Each file name comes in two forms, chosen by the converter's culture:
 * the plain name when its two-letter language equals CommonDef.LanguageJp, and an "_en" name for
 * every other language.
 */
using moustique;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace moustique.Converters
{
	public class CategorizeToImageConverter : IValueConverter
	{
		public CategorizeToImageConverter()
		{
		}

		/// <summary>
		/// Returns null when value is null or when the parameter names none of the five groups, so
		/// the target gets no image in those cases. The five group blocks are tested in order, and
		/// every branch inside a block returns, so at most one block decides the result.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != null)
			{
                // Parsing value.ToString() accepts either an enum value or a string holding a
                // member name or number. Text that names no member makes Enum.Parse throw instead
                // of reaching the null return.
                var enumVal = (MstqTestContents.ResultCategorize)Enum.Parse(typeof(MstqTestContents.ResultCategorize), value.ToString());
                // The parameter is read without a null check, so every binding that uses this
                // converter is expected to pass a ConverterParameter.
                var param = parameter.ToString();

				// Group names are matched case-sensitively with string.Equals. For example,
				// "suger" matches no block and the method returns null.
				if (param.Equals("Suger"))
				{
                    // Only the exact group category lights the icon. With parameter "Suger",
                    // CategorySugerMetabo gives an "_on" file, while CategorySugerMetaboUn or any
                    // other value gives the "_off" one.
                    if(enumVal.Equals(MstqTestContents.ResultCategorize.CategorySugerMetabo))
                    {
                        // The language comes from the culture argument of the binding. A culture
                        // whose two-letter name equals CommonDef.LanguageJp gets
                        // "suger_metabo_icon_on.png", and any other culture gets
                        // "suger_metabo_icon_en_on.png". The same test repeats in every branch
                        // below.
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "suger_metabo_icon_on.png";
                        }
                        else
                        {
                            return "suger_metabo_icon_en_on.png";
                        }
                    }
                    else
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "suger_metabo_icon_off.png";
                        }
                        else
                        {
                            return "suger_metabo_icon_en_off.png";
                        }
                    }
				}
				if (param.Equals("Lipid"))
				{
                    if (enumVal.Equals(MstqTestContents.ResultCategorize.CategoryLipidMetabo))
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "lipid_metabo_icon_on.png";
                        }
                        else
                        {
                            return "lipid_metabo_icon_en_on.png";
                        }
                    }
                    else
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "lipid_metabo_icon_off.png";
                        }
                        else
                        {
                            return "lipid_metabo_icon_en_off.png";
                        }
                    }
				}
				if (param.Equals("Uric"))
				{
                    if (enumVal.Equals(MstqTestContents.ResultCategorize.CategoryUricAcid))
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "uric_acid_icon_on.png";
                        }
                        else
                        {
                            return "uric_acid_icon_en_on.png";
                        }
                    }
                    else
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "uric_acid_icon_off.png";
                        }
                        else
                        {
                            return "uric_acid_icon_en_off.png";
                        }
                    }
				}
				if (param.Equals("Renal"))
				{
                    if (enumVal.Equals(MstqTestContents.ResultCategorize.CategoryRenalFunc))
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "renal_func_icon_on.png";
                        }
                        else
                        {
                            return "renal_func_icon_en_on.png";
                        }
                    }
                    else
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "renal_func_icon_off.png";
                        }
                        else
                        {
                            return "renal_func_icon_en_off.png";
                        }
                    }
				}
				if (param.Equals("Liver"))
				{
                    if (enumVal.Equals(MstqTestContents.ResultCategorize.CategoryLiverFunc))
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "liver_func_icon_on.png";
                        }
                        else
                        {
                            return "liver_func_icon_en_on.png";
                        }
                    }
                    else
                    {
                        if (culture.TwoLetterISOLanguageName.Equals(CommonDef.LanguageJp))
                        {
                            return "liver_func_icon_off.png";
                        }
                        else
                        {
                            return "liver_func_icon_en_off.png";
                        }
                    }
				}
			}
			// Reached only for a null value or a parameter matching none of the five group names.
			return null;
		}

		/// <summary>
		/// There is no reverse conversion: null is returned, so bindings using this converter are
		/// meant to run from source to target only.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
