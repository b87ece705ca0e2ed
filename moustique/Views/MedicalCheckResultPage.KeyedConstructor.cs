/*
 * Adds a parameterless constructor that passes a fixed key string to the base page.
 */
namespace moustique.Views
{
    /// <summary>
    /// メディカルチェック結果画面
    /// </summary>
    public partial class MedicalCheckResultPage : CustomContentPage
    {
        public MedicalCheckResultPage () : base ("MedicalCheckResultPageCustom") { 
        }
    }
}
