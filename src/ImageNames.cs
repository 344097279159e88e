/*
 * Gives fixed file names for images, one public const per picture, so the rest of the program
 * refers to an image by field name instead of spelling out the file name. The values are bare
 * names with no folder, and most end in .png. Many come in pairs where the Dark field names the
 * same file stem with a _w suffix; for example HomeMenuIconHome gives menuhome.png and
 * HomeMenuIconHomeDark gives menuhome_w.png. As with any const, each value is compiled into the
 * code that reads it, so a rename takes effect only where that code is rebuilt.
 */
using System;

namespace ValmeRia
{
    /// <summary>
    /// Declares only constants, so an instance carries nothing and every value is read through the
    /// type name, as in ImageNames.NoAvatar.
    /// </summary>
    public class ImageNames
    {
        //Resources
        public const String NoAvatar = "noavatar.png";

        //Home Buttons
        public const String ContentDrillTapChart = "drilltapchart2020.png";
        public const String IconDorriria = "icondorriria.png";
        public const String LoginDorriria = "dorririalogo.png";
        /// <summary>
        /// Each HomeIcon entry has a matching HomeMenuIcon entry below whose file name uses a menu
        /// prefix instead of an icon prefix, such as iconforum.png against menuforum.png. The two
        /// sets are separate fields, so changing one file name does not change the other.
        /// </summary>
        public const String HomeIconNewsFeed = "iconnewsfeed.png";
        public const String HomeIconVideo = "iconyoutube.png";
        public const String HomeIconForum = "iconforum.png";
        public const String HomeIconKnowledgeBase = "iconknowledgebase.png";
        public const String HomeIconDrillTapChart = "icondrilltapchart.png";
        public const String HomeIconRadialChipThinning = "iconradialchipthinning.png";
        public const String HomeIconDynamicCalculator = "icondynamiccutparameters.png";
        public const String HomeIconTutorial = "tutorial.png";
        public const String HomeIconProduct = "product.png";
        public const String HomeIconMyReseller = "iconreseller.png";
        public const String HomeMenuIconSetting = "menusetting.png";
        public const String HomeMenuIconSettingDark = "menusetting_w.png";
        public const String HomeIconQuickReference = "iconquickreference.png";
        public const String HomeIconAddOns = "addons.png";
        public const String HomeIconThirdPartyAddOns = "SDKicon";

        //Menu Items
        public const String HomeMenuIconHome = "menuhome.png";
        /// <summary>
        /// Every Dark field in this block repeats the file name of the line above with _w before
        /// the extension, so both fields must be kept in step when a menu icon is added or renamed,
        /// as with menuforum.png and menuforum_w.png.
        /// </summary>
        public const String HomeMenuIconHomeDark = "menuhome_w.png";
        public const String HomeMenuIconNewsFeed = "menunewsfeed.png";
        public const String HomeMenuIconNewsFeedDark = "menunewsfeed_w.png";
        public const String HomeMenuIconVideo = "menuyoutube.png";
        public const String HomeMenuIconVideoDark = "menuyoutube_w.png";
        public const String HomeMenuIconForum = "menuforum.png";
        public const String HomeMenuIconForumDark = "menuforum_w.png";
        public const String HomeMenuIconKnowledgeBase = "menuknowledgebase.png";
        public const String HomeMenuIconKnowledgeBaseDark = "menuknowledgebase_w.png";
        public const String HomeMenuIconDrillTapChart = "menudrilltapchart.png";
        public const String HomeMenuIconDrillTapChartDark = "menudrilltapchart_w.png";
        public const String HomeMenuIconRadialChipThinning = "menuradialchipthinning.png";
        public const String HomeMenuIconRadialChipThinningDark = "menuradialchipthinning_w.png";
        public const String HomeMenuIconDynamicCalculator = "menudynamiccutparameters.png";
        public const String HomeMenuIconDynamicCalculatorDark = "menudynamiccutparameters_w.png";
        public const String HomeMenuIconTutorial = "menututorial.png";
        public const String HomeMenuIconTutorialDark = "menututorial_w.png";
        public const String HomeMenuIconProduct = "menuproduct.png";
        public const String HomeMenuIconProductDark = "menuproduct_w.png";
        public const String HomeMenuIconMyReseller = "menureseller.png";
        public const String HomeMenuIconMyResellerDark = "menureseller_w.png";
        /// <summary>
        /// These two drop the Icon word from the field name, unlike the other menu entries, though
        /// their values still follow the menu prefix and _w pattern.
        /// </summary>
        public const String HomeMenuQuickReference = "menuquickreference.png";
        public const String HomeMenuQuickReferenceDark = "menuquickreference_w.png";



        //Product Menu Items
        public const String ProductMenuIconMilling = "iconmilling.png";
        public const String ProductMenuIconTurning = "iconturning.png";
        public const String ProductMenuIconMillTurn = "iconmillturn.png";
        public const String ProductMenuIconWire = "iconwire.png";
        public const String ProductMenuIconRouter = "iconrouter.png";
        public const String ProductMenuIconEducation = "iconeducational.png";
        public const String ProductMenuIconCad = "iconcad.png";
        public const String ProductMenuIconIntegratedCad = "iconintegratedcad.png";
        public const String ProductMenuIconThirdParty = "SDKicon.png";
        /// <summary>
        /// Letter case varies between values from here on; where files are looked up
        /// case-sensitively, each value must match the resource file's spelling exactly, so keep
        /// the case when copying or renaming.
        /// </summary>
        public const String ProductMenuArt = "Art.png";
        public const String ProductMenuBladeExpert = "BladeExpert.png";
        public const String ProductMenuDesign = "Design.png";
        public const String ProductMenuEducationalSuite = "EducationalSuite.png";
        public const String ProductMenuFileTranslators = "FileTranslators.png";
        public const String ProductMenuFiveAxisDrilling = "FiveAxisDrilling.png";
        /// <summary>
        /// Several field names here differ from their file names, for example
        /// ProductMenuHomeLearningEdition reads HLEDemo.png, so search by value rather than by
        /// field name when looking for a given file.
        /// </summary>
        public const String ProductMenuHomeLearningEdition = "HLEDemo.png";
        public const String ProductMenuDorririaForSolidworks = "MCfSW.png";
        public const String ProductMenuMultiAxis = "multiaxis_icon.png";
        public const String ProductMenuPortExpert = "Portexpert.png";
        public const String ProductMenuProDrill = "ProDrill.png";
        public const String ProductMenuProductivityPlus = "ProductivityPlus.png";
        public const String ProductMenuSwiss = "SwissIcon.png";
        public const String ProductMenuAtp = "atp.png";
        public const String ProductMenuGettingStartedWithDorririaSolids = "getting_started_mcam_solids.png";
        public const String ProductMenuIntroToWcs = "intro_to_wcs.png";
        public const String ProductMenuMachineSimulation = "machin_sim.png";
        public const String ProductMenuSetupSheet = "setupsheet.png";
        public const String ProductMenuToolManager = "tool_manager.png";
        public const String ProductMenuDncSolutions = "dncsolutions.png";
        public const String ProductMenuInspection = "inspection.png";
        public const String ProductMenuPostProcessorSolutions = "postprocessorsolutions.png";
        public const String ProductMenuRoboticsAndAdditiveTechnology = "roboaddtech.png";
        public const String ProductMenuShopManagement = "shopmanagement.png";
        public const String ProductMenuToolManagement = "toolmanagement.png";
        public const String ProductMenuTranslators = "translators.png";
        public const String ProductMenuVerification = "verification.png";



        /// <summary>
        /// The social link images follow the same light and Dark pairing with a _w suffix as the
        /// menu icons.
        /// </summary>
        public const String Facebook = "facebook.png";
        public const String FacebookDark = "facebook_w.png";

        public const String Instagram = "instagram.png";
        public const String InstagramDark = "instagram_w.png";

        public const String Twitter = "twitter.png";
        public const String TwitterDark = "twitter_w.png";

        public const String LinkedIn = "linkedIn.png";
        public const String LinkedInDark = "linkedIn_w.png";

        /// <summary>
        /// Two separate files whose names differ only by a large suffix.
        /// </summary>
        public const String IconTutorial = "icontutorial.png";
        public const String IconTutorialLarge = "icontutoriallarge.png";

        /// <summary>
        /// These two file names, custom.png and installation.png, do not echo their field names, so
        /// the image used for each is fixed only here.
        /// </summary>
        public const String CoroPlus = "custom.png";
        public const String SoftwareLicensing = "installation.png";

        /// <summary>
        /// The two topic images differ only by the hot part of the name, and none of the forum
        /// entries has a Dark counterpart.
        /// </summary>
        public const String ForumTopicHot = "forumtopichot.png";
        public const String ForumTopic = "forumtopic.png";
        public const String CustomerForum = "maintenancecustomer.png";
    }
}
