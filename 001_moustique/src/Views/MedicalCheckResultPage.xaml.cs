namespace moustique.Views
{
    /// <summary>
    /// メディカルチェック結果画面
    /// </summary>
    public partial class MedicalCheckResultPage : CustomContentPage
    {
    }
}
