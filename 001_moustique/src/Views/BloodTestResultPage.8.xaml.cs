using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Navigation;
using Xamarin.Forms.Internals;
using moustique.Extentions;
namespace moustique.Views {
	public partial class BloodTestResultPage : CustomContentPage {
	}
}
