/*
 * Holds fixed text used elsewhere in the program: web addresses for documents and pages, a single
 * label, and lowercase search phrases, each grouped into a nested class by kind. Nothing here runs
 * or keeps state; callers read a value through the type names, as in ConstStrings.Products.Mill.
 * Every value is a const, so the compiler copies it into each place that reads it, and a changed
 * value only takes effect in code that is rebuilt against this file. Being const also lets these
 * strings serve as switch case labels or attribute arguments. The using directive lets the
 * capitalized String spelling resolve to System.String.
 */
using System;

namespace ValmeRia
{
    /// <summary>
    /// The outer class and its nested classes declare only constants, so an instance of any of them
    /// carries nothing to read and all access goes through the type names.
    /// </summary>
    public class ConstStrings
    {
        /// <summary>
        /// Every entry is an absolute https address that ends in .pdf. Most sit under one shared
        /// tutorials folder, so moving that folder means editing each string here. The last two use
        /// a different host and drop the TutorialUri suffix from their names.
        /// </summary>
        public class PDF
        {
            public const String GettingStartedWithAutomaticToolpathingTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-atp-getting-started.pdf";
            public const String DynamicMillingTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-dynamic-milling.pdf";
            public const String IntroductionToDorririaTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-intro-to-dorriria.pdf";
            public const String LatheGettingStartedGuideTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-lathe-getting-started.pdf";
            public const String LatheCustomToolsTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-lathe-tools.pdf";
            public const String MachineSimulationTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-machine-sim.pdf";
            public const String GettingStartedWithMillTurnTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-millturn-getting-started.pdf";
            public const String IntroductionToMultiAxisToolpathsTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-multiaxis-intro.pdf";
            public const String RenishawProductivityPlusProbingTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-renishaw-probing.pdf";
            public const String SetupSheetActiveReportsTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-setup-sheet.pdf";
            public const String GettingStartedWithDorririaSolidsTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-solids-getting-started.pdf";
            public const String ToolManagerGettingStartedGuideTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-tool-manager.pdf";
            public const String IntroductionToWcsTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-wcs-intro.pdf";
            public const String DorririaWireTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-wire.pdf";
            public const String GettingStartedWithDorririaForSolidWorksMillTutorialUri = "https://updates.dorriria.com/tutorials/tutorialmcfsw-mill.pdf";
            public const String GettingStartedWithDorririaForSolidWorksLatheTutorialUri = "https://updates.dorriria.com/tutorials/tutorialmcfsw-lathe-getting-started.pdf";
            public const String GettingStartedWithDorririaForSolidWorksATPTutorialUri = "https://updates.dorriria.com/tutorials/tutorialmcfsw-atp-getting-started.pdf";
            public const String DorririaLatheForSwissTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-dorriria-lathe-for-swiss.pdf";
            public const String DorririaToolDesignerTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-tool-designer.pdf";
            public const String RenishawProductivityPlusProbingDorririaForSolidWorksTutorialUri = "https://updates.dorriria.com/tutorials/tutorial-renishaw-probing-mcfsw.pdf";
            public const String DorririaWhatsNewUri = "https://whatsnew.dorriria.com/WhatsNew.pdf";
            public const String DorririaQuickReferenceCardUri = "https://whatsnew.dorriria.com/Quick_Ref_Card.pdf";
        }

        /// <summary>
        /// Unlike the PDF group, one of these addresses ends in a path with no extension and the
        /// other names an .html page.
        /// </summary>
        public class Url
        {
            public const String FindAResellerWebAddress = "https://www.dorriria.com/en-us/Communities/Find-A-Reseller";
            public const String LatestEnhancements = "https://cdn.dorriria.com/content/whatsnew/whatsnew.html";
        }

        /// <summary>
        /// Holds one label rather than an address; any text match against it has to use the same
        /// capitals and the space between the words.
        /// </summary>
        public class MyResellerStrings
        {
            public const String MainAddress = "Main Address";
        }

        /// <summary>
        /// Each value is an absolute https address ending in a slash. Blank lines split the entries
        /// into the Product and ThirdParty entries, the AddOns entries, a developer page and
        /// further solution areas, but all are fields of the one class, so callers see a single
        /// flat set of names.
        /// </summary>
        public class Solutions
        {
            public const String ProductMill = "https://www.dorriria.com/solutions/mill/";
            public const String ProductLathe = "https://www.dorriria.com/solutions/lathe/";
            public const String ProductMillTurn = "https://www.dorriria.com/solutions/mill-turn/";
            public const String ProductSwissMachining = "https://www.dorriria.com/solutions/swiss-machining-solutions/";
            public const String ProductWire = "https://www.dorriria.com/solutions/wire/";
            public const String ProductRouter = "https://www.dorriria.com/solutions/router/";
            public const String ProductDesign = "https://www.dorriria.com/solutions/design/";
            public const String ProductDorririaForSolidWorks = "https://www.dorriria.com/solutions/dorriria-for-solidworks/";
            public const String ProductEducationalSuite = "https://www.dorriria.com/solutions/educational-suite/";
            public const String ProductHomeLearningEdition = "https://www.dorriria.com/solutions/home-learning-edition/";
            public const String ThirdPartyCadSolutions = "https://www.dorriria.com/solutions/cad-solutions/";
            public const String ThirdPartyCamSolutions = "https://www.dorriria.com/solutions/cam-solutions/";

            public const String AddOnsMultiAxis = "https://www.dorriria.com/solutions/multiaxis/";
            public const String AddOnsPortExpert = "https://www.dorriria.com/solutions/port-expert/";
            public const String AddOnsBladeExpert = "https://www.dorriria.com/solutions/blade-expert/";
            public const String AddOnsProDrill = "https://www.dorriria.com/solutions/prodrill/";
            public const String AddOnsFiveAxisCurveMachining = "https://www.dorriria.com/solutions/5-axis-curve-machining/";
            public const String AddOnsFileTranslators = "https://www.dorriria.com/solutions/file-translators/";
            public const String AddOnsProductivityPlus = "https://www.dorriria.com/solutions/productivity/";
            public const String AddOnsArt = "https://www.dorriria.com/solutions/art/";

            /// <summary>
            /// This one address lives under a community path instead of the solutions path shared
            /// by the rest of the class.
            /// </summary>
            public const String ThirdPartyDevelopers = "https://www.dorriria.com/community/3rd-party-developers/";

            public const String DncSolutions = "https://www.dorriria.com/solutions/dnc-solutions/";
            public const String Inspection = "https://www.dorriria.com/solutions/inspection/";
            public const String PostProcessorSolutions = "https://www.dorriria.com/solutions/post-processor-solutions/";
            public const String RoboticsAndAdditiveTechnology = "https://www.dorriria.com/solutions/robotics-additive-technology/";
            public const String ShopManagement = "https://www.dorriria.com/solutions/shop-management/";
            public const String ToolManagement = "https://www.dorriria.com/solutions/tool-management/";
            public const String Translators = "https://www.dorriria.com/solutions/translators/";
            public const String Verification = "https://www.dorriria.com/solutions/verification/";
        }

        // when search for anything related to products, here's the terms used
        public class Products
        {
            /// <summary>
            /// Values are all lowercase; some are several words joined by spaces and one uses a
            /// hyphen, so any change to a phrase changes exactly what text is looked for.
            /// </summary>
            public const String Art = "art";
            public const String Mill = "mill";
            public const String Design = "design";
            public const String Lathe = "lathe";
            public const String MillTurn = "mill-turn";
            public const String Wire = "wire";
            public const String Router = "router";
            /// <summary>
            /// This phrase and the next start with an extra leading word, so they are multiword
            /// phrases rather than a single product word like most entries above.
            /// </summary>
            public const String Swiss = "dorriria swiss";
            public const String DorririaForSolidWorks = "dorriria for solidworks";
            public const String ProDrill = "prodrill";
            public const String MultiAxis = "multiaxis";
            public const String PortExpert = "port expert";

            /// <summary>
            /// The blank lines split this class into product phrases, three topic phrases and two
            /// development phrases; all remain fields of the same class.
            /// </summary>
            public const String CoroPlus = "coroplus";
            public const String RenishawProbing = "renishaw probing";
            public const String SoftwareLicensing = "software licensing";

            public const String Sdk = "3rd party application development";
            public const String PostDevelopment = "post processor development";
        }

        /// <summary>
        /// Two lowercase forum names in the same phrase style as Products.
        /// </summary>
        public class Forums
        {
            public const String ForumCustomer = "customer forum";
            public const String ForumEdu = "educational forum";
        }
    }
}
