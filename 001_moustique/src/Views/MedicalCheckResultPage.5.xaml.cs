using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace moustique.Views
{
    public partial class MedicalCheckResultPage : CustomContentPage
    {
    }
}
