using Prism.Events;
using Prism.Navigation;
using Prism.Services;

namespace moustique.ViewModels
{
    /// <summary>
    /// 生活習慣検査の履歴一覧。The page binds the same members as InfectionTestHistoryPage, and the
    /// base class lists the lifestyle tests when the selected category is Top_menu_bloodtest.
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
        }
    }
}
