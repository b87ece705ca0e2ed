/*
 * ExLabel subclass whose isPhoneAndEnglish returns true only when Device.Idiom is Phone, otherwise
 * false.
 */
using Xamarin.Forms;

namespace moustique.Helper
{
    public class ExLabel2LineIfPhoneAndEnglish : ExLabel
    {
        public ExLabel2LineIfPhoneAndEnglish()
        {
        }

        public bool isPhoneAndEnglish()
        {
            if (Device.Idiom == TargetIdiom.Phone)
            {
                return true;
            }
            return false;
        }
    }
}
