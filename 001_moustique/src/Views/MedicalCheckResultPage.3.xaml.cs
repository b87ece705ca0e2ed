using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using OxyPlot;
using Prism.Services;


namespace moustique.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MedicalCheckResultPage : CustomContentPage
	{
        /// <summary>
        /// Code-behind for the checkup result page; the page's content comes from the XAML,
        /// compiled at build time.
        /// </summary>
        public MedicalCheckResultPage ()
		{
			// Must run first in the constructor, since it builds the XAML element tree.
			InitializeComponent ();

		} /* end of public MedicalCheckResultPage */

    }
}
