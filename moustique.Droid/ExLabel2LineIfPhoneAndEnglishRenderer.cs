/*
 * Renderer for ExLabel2LineIfPhoneAndEnglish. When isPhoneAndEnglish is true, it caps the native
 * text view at the element's MaxLines. It also forces the text view to at least two lines.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using moustique;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using moustique.Helper;

namespace moustique
{
    public class ExLabel2LineIfPhoneAndEnglishRenderer : LabelRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            ExLabel2LineIfPhoneAndEnglish label = (ExLabel2LineIfPhoneAndEnglish)Element;
            base.OnElementChanged(e);
            if(label.isPhoneAndEnglish())
            {
                Control.SetMaxLines(label.MaxLines);
                // Reserves two lines of height even when the text fits on one.
                Control.SetMinLines(2);

            }

        }
    }
}
