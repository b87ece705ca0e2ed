using Xamarin.Forms;

namespace moustique.Helper
{
    /// <summary>
    /// Colours shared by the pages: the grey under a heading and the white of the busy overlay.
    /// </summary>
    public static class AppColors
    {
        public static readonly Color UnderlineColor = Color.FromHex("#CFD5D9");
        public static readonly Color BaseColor = Color.White;
    }
}
