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
            // The page lists one category only, whenever the home page's event for it arrives.
            _category = Resources.Top_menu_bloodtest;
        }
    }
}
