/*
 * Builds Prism navigation parameters for a menu page id. One table maps ids to page names. Ids not
 * in that table are looked up in a tutorial table, where each entry gives a localized title,
 * localized content and a PDF constant, and every tutorial opens the same TutorialContentPage. An
 * id in neither table gives an empty parameter set.
 */
namespace ValmeRia.Factories
{
    using Prism.Navigation;
    using ValmeRia.Localization.Resx;

    /// <summary>
    /// Holds no fields; both lookups are static and depend only on the id.
    /// </summary>
    public class NavigationParametersFactory : INavigationParametersFactory
    {
        /// <summary>
        /// "pageName" is the name the page is registered under for navigation; an id without a
        /// page of its own gives empty parameters. A tutorial opens the tutorial page with its
        /// "title", "content" and "PDFDocument".
        /// </summary>
        public NavigationParameters GetNavigationParameters(PageIds.CommonPageIds id)
        {
            // A new set is built on each call, so one caller's additions never reach another
            // caller's result.
            var parameters = new NavigationParameters();
            // The page-name table is checked first, so an id that appeared in both tables would
            // never get the tutorial fields.
            var pageName = GetPageName(id);

            if (pageName != null)
            {
                // For example, Forum gives the single entry pageName = "ForumsPage" and nothing
                // else.
                parameters.Add("pageName", pageName);
            }
            else if (GetTutorial(id) is var (title, content, document))
            {
                // Reached only when GetTutorial returns a value, which is unpacked into title,
                // content and document. For example, TutorialWire gives pageName
                // TutorialContentPage, title from MenuTutorialDorririaWire, content from
                // TutorialContentDorririaWire and PDFDocument from DorririaWireTutorialUri.
                parameters.Add("pageName", "TutorialContentPage");
                parameters.Add("title", title);
                parameters.Add("content", content);
                parameters.Add("PDFDocument", document);
            }

            // An id in neither table returns a set with no "pageName" key at all.
            return parameters;
        }

        /// <summary>
        /// Maps ids that have a page of their own to registered page names. These are not always
        /// the id plus "Page": Forum becomes "ForumsPage". The discard arm returns null, which
        /// sends GetNavigationParameters on to the tutorial table.
        /// </summary>
        private static string GetPageName(PageIds.CommonPageIds id) => id switch
        {
            PageIds.CommonPageIds.Home => "HomePage",
            PageIds.CommonPageIds.NewsFeeds => "NewsFeedsPage",
            PageIds.CommonPageIds.Videos => "VideosPage",
            PageIds.CommonPageIds.Forum => "ForumsPage",
            PageIds.CommonPageIds.KnowledgeBase => "KnowledgeBasePage",
            PageIds.CommonPageIds.DrillTapChart => "DrillTapChartPage",
            PageIds.CommonPageIds.RctCalculator => "RctCalculatorPage",
            PageIds.CommonPageIds.DynamicCalculator => "DynamicCalculatorPage",
            PageIds.CommonPageIds.Tutorials => "TutorialsPage",
            PageIds.CommonPageIds.Products => "ProductsPage",
            PageIds.CommonPageIds.AddOns => "AddOnsPage",
            PageIds.CommonPageIds.ThirdPartyAddOns => "ThirdPartyAddOnsPage",
            PageIds.CommonPageIds.MyReseller => "MyResellerPage",
            PageIds.CommonPageIds.Settings => "SettingsPage",
            _ => null,
        };

        /// <summary>
        /// Returns a nullable tuple so that null can mean "not a tutorial". Each arm pairs a menu
        /// title resource, a content resource and a PDF constant. The values are read afresh on
        /// every call.
        /// </summary>
        private static (string Title, string Content, string Document)? GetTutorial(PageIds.CommonPageIds id) => id switch
        {
            PageIds.CommonPageIds.TutorialToolpathing => (AppResources.MenuTutorialGettingStartedWithAutomaticToolpathing, AppResources.TutorialContentGettingStartedWithAutomaticToolpathing, ConstStrings.PDF.GettingStartedWithAutomaticToolpathingTutorialUri),
            PageIds.CommonPageIds.TutorialDynamicMilling => (AppResources.MenuTutorialDynamicMilling, AppResources.TutorialContentDynamicMilling, ConstStrings.PDF.DynamicMillingTutorialUri),
            PageIds.CommonPageIds.TutorialIntroToDorriria => (AppResources.MenuTutorialIntroductionToDorriria, AppResources.TutorialContentIntroductionToDorriria, ConstStrings.PDF.IntroductionToDorririaTutorialUri),
            PageIds.CommonPageIds.TutorialGettingStartedLathe => (AppResources.MenuTutorialLatheGettingStartedGuide, AppResources.TutorialContentLatheGettingStartedGuide, ConstStrings.PDF.LatheGettingStartedGuideTutorialUri),
            PageIds.CommonPageIds.TutorialLatheCustomTools => (AppResources.MenuTutorialLatheCustomTools, AppResources.TutorialContentLatheCustomTools, ConstStrings.PDF.LatheCustomToolsTutorialUri),
            PageIds.CommonPageIds.TutorialSimulation => (AppResources.MenuTutorialMachineSimulation, AppResources.TutorialContentMachineSimulation, ConstStrings.PDF.MachineSimulationTutorialUri),
            PageIds.CommonPageIds.TutorialGettingStartedMillTurn => (AppResources.MenuTutorialGettingStartedWithMillTurn, AppResources.TutorialContentGettingStartedWithMillTurn, ConstStrings.PDF.GettingStartedWithMillTurnTutorialUri),
            PageIds.CommonPageIds.TutorialIntroMultiAxis => (AppResources.MenuTutorialIntroductionToMultiAxisToolpaths, AppResources.TutorialContentIntroductionToMultiAxisToolpaths, ConstStrings.PDF.IntroductionToMultiAxisToolpathsTutorialUri),
            PageIds.CommonPageIds.TutorialRenishaw => (AppResources.MenuTutorialRenishawProductivityPlusProbing, AppResources.TutorialContentRenishawProductivityPlusProbing, ConstStrings.PDF.RenishawProductivityPlusProbingTutorialUri),
            PageIds.CommonPageIds.TutorialRenishawDorririaForSolidWorks => (AppResources.MenuTutorialRenishawProductivityPlusProbingDorririaForSolidWorks, AppResources.TutorialContentRenishawProductivityPlusProbingDorririaForSolidWorks, ConstStrings.PDF.RenishawProductivityPlusProbingDorririaForSolidWorksTutorialUri),
            PageIds.CommonPageIds.TutorialSetupSheets => (AppResources.MenuTutorialSetupSheetActiveReports, AppResources.TutorialContentSetupSheetActiveReports, ConstStrings.PDF.SetupSheetActiveReportsTutorialUri),
            PageIds.CommonPageIds.TutorialGettingStartedSolids => (AppResources.MenuTutorialGettingStartedWithDorririaSolids, AppResources.TutorialContentGettingStartedWithDorririaSolids, ConstStrings.PDF.GettingStartedWithDorririaSolidsTutorialUri),
            PageIds.CommonPageIds.TutorialToolManger => (AppResources.MenuTutorialToolManagerGettingStartedGuide, AppResources.TutorialContentToolManagerGettingStartedGuide, ConstStrings.PDF.ToolManagerGettingStartedGuideTutorialUri),
            PageIds.CommonPageIds.TutorialWcs => (AppResources.MenuTutorialIntroductionToWCS, AppResources.TutorialContentIntroductionToWCS, ConstStrings.PDF.IntroductionToWcsTutorialUri),
            PageIds.CommonPageIds.TutorialWire => (AppResources.MenuTutorialDorririaWire, AppResources.TutorialContentDorririaWire, ConstStrings.PDF.DorririaWireTutorialUri),
            PageIds.CommonPageIds.TutorialSolidworksMill => (AppResources.MenuTutorialDorririaForSolidWorksMill, AppResources.TutorialContentDorririaForSolidWorksMill, ConstStrings.PDF.GettingStartedWithDorririaForSolidWorksMillTutorialUri),
            PageIds.CommonPageIds.TutorialSolidworksLathe => (AppResources.MenuTutorialGettingStartedWithDorririaForSolidWorksLathe, AppResources.TutorialContentGettingStartedWithDorririaForSolidWorksLathe, ConstStrings.PDF.GettingStartedWithDorririaForSolidWorksLatheTutorialUri),
            PageIds.CommonPageIds.TutorialSolidworksATP => (AppResources.MenuTutorialGettingStartedWithDorririaForSolidWorksATP, AppResources.TutorialContentGettingStartedWithDorririaForSolidWorksATP, ConstStrings.PDF.GettingStartedWithDorririaForSolidWorksATPTutorialUri),
            PageIds.CommonPageIds.TutorialToolDesigner => (AppResources.MenuTutorialToolDesigner, AppResources.TutorialContentToolDesigner, ConstStrings.PDF.DorririaToolDesignerTutorialUri),
            PageIds.CommonPageIds.TutorialLatheForSwiss => (AppResources.MenuTutorialLatheForSwiss, AppResources.TutorialContentLatheForSwiss, ConstStrings.PDF.DorririaLatheForSwissTutorialUri),
            _ => null,
        };
    }
}
