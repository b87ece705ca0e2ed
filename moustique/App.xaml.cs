/*
 * Chooses the first screen from the stored settings and registers the services and pages that
 * Prism's navigation resolves. RegisterTypes fills the container; OnInitialized then opens one of
 * three absolute navigation paths, each built from the names registered there. Setup order is
 * Prism's: RegisterTypes runs first, so every page in a path is already resolvable when
 * OnInitialized navigates.
 */
using moustique.Helper;
using moustique.Views;
using Prism.Unity;
using Unity;
using Unity.Lifetime;

namespace moustique
{
    public partial class App : PrismApplication
    {
        protected override void OnInitialized()
        {
            InitializeComponent();

            // EULA not yet accepted: the first tutorial page opens in a plain navigation page,
            // with no master-detail menu.
            if (!SettingsProperties.IsEulaAllowed)
            {
                NavigationService.NavigateAsync("/CustomNavigatePage/TutorialFirstPage");
            }
            else if (SettingsProperties.IsShowTutorial)
            {
                NavigationService.NavigateAsync("/CustomNavigatePage/TutorialSecondPage");
            }
            else
            {
                // The leading slash makes each path absolute, so it replaces the whole page stack
                // instead of pushing onto it.
                NavigationService.NavigateAsync("/MyMasterDetailPage/CustomNavigatePage/TopPage");
            }
        }

        protected override void RegisterTypes()
        {
            // Registered without a lifetime manager, so each resolve of ILocalContents builds a
            // new LocalContentsService.
            Container.RegisterType<ILocalContents, LocalContentsService>();
            // ContainerControlledLifetimeManager keeps one MstqContentsService for the app. It
            // holds the login token, mail address and master lists only in memory, so separate
            // instances per view model would each start logged out.
            Container.RegisterType<IMstqContents, MstqContentsService>(new ContainerControlledLifetimeManager());

            // RegisterTypeForNavigation keys each page by its class name. That name is what the
            // NavigateAsync paths above use, so a page must be registered here before any path
            // names it.
            Container.RegisterTypeForNavigation<MyMasterDetailPage>();
            Container.RegisterTypeForNavigation<CustomNavigatePage>();
            Container.RegisterTypeForNavigation<TopPage>();
            Container.RegisterTypeForNavigation<TutorialFirstPage>();
            Container.RegisterTypeForNavigation<TutorialSecondPage>();
            Container.RegisterTypeForNavigation<TutorialThirdPage>();
            Container.RegisterTypeForNavigation<TutorialFourthPage>();
            Container.RegisterTypeForNavigation<TutorialFifthPage>();
            Container.RegisterTypeForNavigation<SettingMenuPage>();
            Container.RegisterTypeForNavigation<SettingTutorialPage>();
            Container.RegisterTypeForNavigation<ChangeSettingPage>();
            Container.RegisterTypeForNavigation<CreateAccountPage>();
            Container.RegisterTypeForNavigation<UserIdInputPage>();
            Container.RegisterTypeForNavigation<LicensePage>();
            Container.RegisterTypeForNavigation<HelpPage>();
            Container.RegisterTypeForNavigation<PushInfoListPage>();
            Container.RegisterTypeForNavigation<PushInfoDetailPage>();
            Container.RegisterTypeForNavigation<MedicalCheckHistoryPage>();
            Container.RegisterTypeForNavigation<MedicalCheckInputPage>();
            Container.RegisterTypeForNavigation<MedicalCheckResultPage>();
            Container.RegisterTypeForNavigation<MedicalCheckDetailHistoryPage>();
            Container.RegisterTypeForNavigation<MedicalCheckGraphPage>();
            Container.RegisterTypeForNavigation<MedicalCheckGraphDetailPage>();
            Container.RegisterTypeForNavigation<DietHistoryPage>();
            Container.RegisterTypeForNavigation<DietInputPage>();
            Container.RegisterTypeForNavigation<DietRecordPage>();
            Container.RegisterTypeForNavigation<DietRecordGraphPage>();
            Container.RegisterTypeForNavigation<DietRecordGraphDetailPage>();
            Container.RegisterTypeForNavigation<BloodTestHistoryPage>();
            Container.RegisterTypeForNavigation<BloodTestResultPage>();
            Container.RegisterTypeForNavigation<BloodTestDetailResultPage>();
            Container.RegisterTypeForNavigation<BloodTestGraphPage>();
            Container.RegisterTypeForNavigation<BloodTestGraphDetailPage>();
            Container.RegisterTypeForNavigation<InfectionTestHistoryPage>();
            Container.RegisterTypeForNavigation<InfectionTestResultPage>();
            Container.RegisterTypeForNavigation<InfectionTestDetailResultPage>();
            Container.RegisterTypeForNavigation<InfectionTestGraphPage>();
            Container.RegisterTypeForNavigation<InfectionTestGraphDetailPage>();
            Container.RegisterTypeForNavigation<RequestTestFirstPage>();
            Container.RegisterTypeForNavigation<RequestTestSecondPage>();
            Container.RegisterTypeForNavigation<RequestTestThirdPage>();
            Container.RegisterTypeForNavigation<RequestTestFourthPage>();
        }
    }
}
