/*
 * Chooses a list icon file name by comparing a category string with two Resources strings. The
 * infection string gives the C-type icon and the cancer string gives the cancer icon. Any other
 * non-null value falls back to the biochemistry icon, and null returns null.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace moustique.Converters
{
    public class CategoryToImageConverter : IValueConverter
    {

        private const string Image_ResultCancer = "list_canser_type_icon.png";
        private const string Image_ResultCType = "list_ctype_type_icon.png";
        private const string Image_ResultBio = "list_biochemistry_type_icon.png";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // ToString lets non-string values be compared too. The == comparison is exact and
                // case-sensitive, so any spelling that differs from the Resources text takes the
                // biochemistry branch.
                var category = value.ToString();
                if ( category == Resources.Top_menu_infection)
                    {
                        return Image_ResultCType;
                    }
                    else if (category == Resources.Top_menu_cancer)
                    {
                        return Image_ResultCancer;
                    }
                    else
                    {
                        return Image_ResultBio;
                    }
            }

            return null;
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
