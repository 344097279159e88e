/*
 * Maps each page identifier to whether opening it requires a signed-in user. The result also feeds
 * the internet check, which treats every page needing login as needing a connection.
 */
namespace ValmeRia.Factories
{
    public class LoginVerificationFactory : ILoginVerificationFactory
    {
        /// <summary>
        /// Returns true only for the listed forum, knowledge base, reseller and tutorial pages; any
        /// identifier not listed here falls to the default and returns false.
        /// </summary>
        public bool PageAccessLoginRequired(PageIds.CommonPageIds id)
        {
            switch (id)
            {
                // Every forum page, down to each language, beta and reseller sub-forum, requires
                // login.
                case PageIds.CommonPageIds.Forum:
                case PageIds.CommonPageIds.ForumCategories:
                case PageIds.CommonPageIds.ForumCustomer:
                case PageIds.CommonPageIds.ForumCustomerCustomer:
                case PageIds.CommonPageIds.ForumCustomerEducational:
                case PageIds.CommonPageIds.ForumCustomerPostProcessorDevelopment:
                case PageIds.CommonPageIds.ForumCustomerThirdPartyApplicationDevelopment:
                case PageIds.CommonPageIds.ForumNonEnglish:
                case PageIds.CommonPageIds.ForumNonEnglishChinese:
                case PageIds.CommonPageIds.ForumNonEnglishFrench:
                case PageIds.CommonPageIds.ForumNonEnglishGerman:
                case PageIds.CommonPageIds.ForumNonEnglishJapanese:
                case PageIds.CommonPageIds.ForumNonEnglishSpanish:
                case PageIds.CommonPageIds.ForumBeta:
                case PageIds.CommonPageIds.ForumBetaBeta:
                case PageIds.CommonPageIds.ForumBetaArchive:
                case PageIds.CommonPageIds.ForumReseller:
                case PageIds.CommonPageIds.ForumResellerReseller:
                case PageIds.CommonPageIds.ForumResellerMarketing:
                case PageIds.CommonPageIds.ForumResellerMachineDevelopment:
                case PageIds.CommonPageIds.ForumNonMaintenance:
                case PageIds.CommonPageIds.ForumNonMaintenanceCustomer:
                // Knowledge base pages, including its category and topic index, also require
                // login.
                case PageIds.CommonPageIds.KnowledgeBase:
                case PageIds.CommonPageIds.KnowledgeBaseCategoriesAndTopics:
                case PageIds.CommonPageIds.KnowledgeBaseAddOns:
                case PageIds.CommonPageIds.KnowledgeBaseBackplotVerifySimulation:
                case PageIds.CommonPageIds.KnowledgeBaseCustomizations:
                case PageIds.CommonPageIds.KnowledgeBaseErrorsWarnings:
                case PageIds.CommonPageIds.KnowledgeBaseInstallationConfiguration:
                case PageIds.CommonPageIds.KnowledgeBaseMdCdPosts:
                case PageIds.CommonPageIds.KnowledgeBaseToolManagerCodeExpert:
                case PageIds.CommonPageIds.KnowledgeBaseNonProductInformation:
                case PageIds.CommonPageIds.KnowledgeBaseQuameFenEmployees:
                // The reseller page and the tutorial group require login as well; Tutorials also
                // sits on the internet-only list in the internet check, so it needs both.
                case PageIds.CommonPageIds.MyReseller:
                case PageIds.CommonPageIds.Tutorials:
                case PageIds.CommonPageIds.TutorialGettingStartedLathe:
                case PageIds.CommonPageIds.TutorialGettingStartedMillTurn:
                case PageIds.CommonPageIds.TutorialGettingStartedSolids:
                case PageIds.CommonPageIds.TutorialSimulation:
                case PageIds.CommonPageIds.TutorialSetupSheets:
                case PageIds.CommonPageIds.TutorialSolidworks:
                case PageIds.CommonPageIds.TutorialSolidworksLathe:
                case PageIds.CommonPageIds.TutorialSolidworksATP:
                    return true;

                // Unlisted pages are open without signing in; making a page restricted means
                // adding its case above.
                default:
                    return false;
            }
        }
    }
}
