using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace moustique.ViewModels
{
    /// <summary>
    /// 生活習慣検査の履歴一覧。The page binds the same members as InfectionTestHistoryPage, and the
    /// base class lists the lifestyle tests for the category Top_menu_bloodtest.
    /// </summary>
    public class BloodTestHistoryPageViewModel : InfectionTestHistoryPageViewModel
    {
        public BloodTestHistoryPageViewModel(
            IEventAggregator eventAggregator,
            INavigationService navigationService,
            IMstqContents mstqContentsService,
            IPageDialogService pageDialogService)
            : base(eventAggregator, navigationService, mstqContentsService, pageDialogService)
        {
            // The category is fixed: the result and graph pages publish item names with
            // SelectedCategoryEvent, which must not replace it.
            eventAggregator.GetEvent<SelectedCategoryEvent>().Unsubscribe(OnSelectedCategoryReceived);
            _category = Resources.Top_menu_bloodtest;
        }
    }
}
