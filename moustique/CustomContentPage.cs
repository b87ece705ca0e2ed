/*
 * Base content page that holds a back-button override flag and a localized back label prefixed
 * with "< ".
 */
using Xamarin.Forms;

namespace moustique
{
  public class CustomContentPage : ContentPage
  {
    public bool OverrideBackButton;
    public string BackButtonString = "< " + moustique.Resources.Msg_Back;

    public CustomContentPage()
    {
    }
  }
}
