namespace moustique.ViewModels
{
    /// <summary>
    /// Names of the pages above the result pages, as used in navigation paths.
    /// </summary>
    public static class NavigationParam
    {
        public enum UpperLayerPageName
        {
            TopPage,
            MyMasterDetailPage,
            CustomNavigatePage
        }
    }
}
