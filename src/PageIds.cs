/*
 * Defines numbered identifiers for the program's pages as one enum nested inside the PageIds
 * class. Only the first member has an explicit value, so each later one is one more than the
 * member before it: DrillTapChart is 0, DynamicCalculator 1, Home 24, and the last member,
 * ProductVerification, is 100, giving 101 values. Inserting or reordering a member therefore
 * shifts the number of every member after it.
 */
namespace ValmeRia
{
    public class PageIds
    {
        /// <summary>
        /// An explicit empty public constructor, the same as the one the compiler would otherwise
        /// supply; the class has no members besides this and the nested enum.
        /// </summary>
        public PageIds()
        {
        }

        /// <summary>
        /// The Common Page Ids
        /// </summary>
        public enum CommonPageIds
        {
            /// <summary>
            /// Members are not in alphabetical order and their numbers come from position alone;
            /// for example TutorialToolDesigner is 72 because it follows QuickReferenceCard at 71,
            /// apart from the other Tutorial entries. Adding new members at the end, as the
            /// trailing comma after the last one allows, keeps existing numbers fixed wherever they
            /// are stored or compared.
            /// </summary>
            DrillTapChart = 0,
            DynamicCalculator,
            Forum,
            ForumCategories,
            ForumCustomer,
            ForumCustomerCustomer,
            ForumCustomerEducational,
            ForumCustomerPostProcessorDevelopment,
            ForumCustomerThirdPartyApplicationDevelopment,
            ForumNonEnglish,
            ForumNonEnglishChinese,
            ForumNonEnglishFrench,
            ForumNonEnglishGerman,
            ForumNonEnglishJapanese,
            ForumNonEnglishSpanish,
            ForumBeta,
            ForumBetaBeta,
            ForumBetaArchive,
            ForumReseller,
            ForumResellerReseller,
            ForumResellerMarketing,
            ForumResellerMachineDevelopment,
            ForumNonMaintenance,
            ForumNonMaintenanceCustomer,
            /// <summary>
            /// Home is 24, not 0, so the enum's default value, 0, stands for DrillTapChart; an
            /// unset CommonPageIds field or default(CommonPageIds) therefore names that page, not
            /// Home.
            /// </summary>
            Home,
            KnowledgeBase,
            KnowledgeBaseCategoriesAndTopics,
            KnowledgeBaseAddOns,
            KnowledgeBaseBackplotVerifySimulation,
            KnowledgeBaseCustomizations,
            KnowledgeBaseErrorsWarnings,
            KnowledgeBaseInstallationConfiguration,
            KnowledgeBaseMdCdPosts,
            KnowledgeBaseToolManagerCodeExpert,
            KnowledgeBaseNonProductInformation,
            KnowledgeBaseQuameFenEmployees,
            MyReseller,
            NewsFeeds,
            Products,
            ProductMilling,
            ProductTurning,
            ProductMillTurn,
            ProductWire,
            ProductRouter,
            ProductEducation,
            ProductCAD,
            ProductIntegratedCAD,
            ProductThirdParty,
            RctCalculator,
            Settings,
            Tutorials,
            TutorialIntroToDorriria,
            TutorialGettingStartedLathe,
            TutorialToolManger,
            TutorialWire,
            TutorialToolpathing,
            TutorialIntroMultiAxis,
            TutorialDynamicMilling,
            TutorialGettingStartedMillTurn,
            TutorialGettingStartedSolids,
            TutorialRenishaw,
            TutorialSimulation,
            TutorialSetupSheets,
            TutorialLatheCustomTools,
            TutorialWcs,
            TutorialSolidworks,
            TutorialSolidworksLathe,
            TutorialSolidworksMill,
            Videos,
            WhatsNew,
            TutorialSolidworksATP,
            QuickReferenceCard,
            TutorialToolDesigner,
            TutorialLatheForSwiss,
            ProductSwissMachining,
            ProductDesign,
            ProductDorririaForSolidWorks,
            ProductHomeLearning,
            AddOnsMultiAxis,
            AddOnsPortExpert,
            AddOnsBladeExpert,
            AddOnsProDrill,
            AddOnsFiveAxisCurveMachining,
            AddOnsFileTranslators,
            AddOnsProductivityPlus,
            AddOnsArt,
            TutorialRenishawDorririaForSolidWorks,
            Twitter,
            LinkedIn,
            Instagram,
            Facebook,
            AddOns,
            ThirdPartyAddOns,
            ProductDncSolutions,
            ProductInspection,
            ProductPostProcessorSolutions,
            ProductRoboticsAndAdditiveTechnology,
            ProductShopManagement,
            ProductToolManagement,
            ProductTranslators,
            ProductVerification,
        }
    }
}
