namespace moustique.ViewModels
{
    /// <summary>
    /// Page names that view models hand to ViewModelController.NavigationEventRecieved.
    /// </summary>
    public static class PageName
    {
        /// <summary>
        /// The result page of a medical-check record, opened once the record is posted.
        /// </summary>
        public const string ResultPage = "MedicalCheckResultPage";
    }
}
