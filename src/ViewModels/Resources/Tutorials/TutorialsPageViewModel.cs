/*
 * Lists the tutorials as a menu and opens the one the user picks. The constructor builds the menu
 * once, sorted by display text, with each item pairing a localized title, a page id and a resolved
 * icon. The page sets SelectedMenu and fires OnMenuItemSelected. The command records an analytics
 * event and gets the navigation parameters for the item's page id from the factory. It then clears
 * the selection and navigates to the page named in those parameters. A flag drops further taps
 * while a navigation is awaited.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ValmeRia.Factories;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Services;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;

namespace ValmeRia.ViewModels.Resources.Tutorials
{
    public class TutorialsPageViewModel : ViewModelBase
    {
        private readonly INavigationService navigation;
        private readonly IResourceService resolverService;
        private readonly INavigationParametersFactory navigationParametersFactory;

        private List<HamburgerMenuItem> menu;
        /// <summary>
        /// True while a navigation started by the command is awaited; this is the only guard
        /// against overlapping taps.
        /// </summary>
        private bool tapped;
        private HamburgerMenuItem selectedMenu;

        public TutorialsPageViewModel(INavigationService navigationService, 
            IResourceService imagePathResolverService,
            INavigationParametersFactory factory)
        {
            navigation = navigationService;
            resolverService = imagePathResolverService;
            navigationParametersFactory = factory;

            Title = AppResources.TutorialsPageTitle;

            CreateMenuItems();

            OnMenuItemSelected = new DelegateCommand(OnItemTappedCommand);
        }

        public ICommand OnMenuItemSelected { get; }

        public List<HamburgerMenuItem> Menu
        {
            get => menu;
            set => SetProperty(ref menu, value);
        }

        /// <summary>
        /// The command resets this to null after reading it, so choosing the same item again later
        /// is a fresh change.
        /// </summary>
        public HamburgerMenuItem SelectedMenu
        {
            get => selectedMenu;
            set => SetProperty(ref selectedMenu, value);
        }

        /// <summary>
        /// With nothing selected there is nothing to open, and a tap that arrives while a previous
        /// navigation is still awaited is dropped.
        /// </summary>
        private async void OnItemTappedCommand()
        {
            if (SelectedMenu == null)
            {
                return;
            }

            if (tapped)
            {
                return;
            }

            try
            {
                // Set before the first await, so a second tap during navigation returns early; the
                // finally block clears it even if navigation throws.
                tapped = true;
                Analytics.TrackEvent($"{SelectedMenu.DisplayText} Tutorial clicked");

                // PageId has to be read before the selection is cleared on the next line, since
                // SelectedMenu is null afterwards.
                var navigationParameters = navigationParametersFactory.GetNavigationParameters(SelectedMenu.PageId);

                SelectedMenu = null;

                // The factory's parameters must carry a pageName entry. It names the navigation
                // target, and the whole parameter set is passed on to that page.
                await navigation.NavigateAsync(navigationParameters["pageName"].ToString(), navigationParameters);
            }
            finally
            {
                tapped = false;
            }
        }

        /// <summary>
        /// OrderBy on strings uses the current culture's comparison, so the displayed order follows
        /// the localized titles rather than the order written here. Several entries reuse the same
        /// icon file.
        /// </summary>
        private void CreateMenuItems()
        {
            // The list is built in full and assigned once through Menu, so the page gets a single
            // change notification. Later changes to the list's contents would raise none, because
            // List<T> does not notify.
            Menu = new List<HamburgerMenuItem>
            {
                new() { DisplayText = AppResources.MenuTutorialGettingStartedWithAutomaticToolpathing, PageId = PageIds.CommonPageIds.TutorialToolpathing, IconSource = resolverService.ResolveImage("atp.png") },
                new() { DisplayText = AppResources.MenuTutorialDynamicMilling, PageId = PageIds.CommonPageIds.TutorialDynamicMilling, IconSource = resolverService.ResolveImage("iconmilling.png") },
                new() { DisplayText = AppResources.MenuTutorialIntroductionToDorriria, PageId = PageIds.CommonPageIds.TutorialIntroToDorriria, IconSource = resolverService.ResolveImage("Design.png") },
                new() { DisplayText = AppResources.MenuTutorialLatheGettingStartedGuide, PageId = PageIds.CommonPageIds.TutorialGettingStartedLathe, IconSource = resolverService.ResolveImage("iconturning.png") },
                new() { DisplayText = AppResources.MenuTutorialLatheCustomTools, PageId = PageIds.CommonPageIds.TutorialLatheCustomTools, IconSource = resolverService.ResolveImage("iconturning.png") },
                new() { DisplayText = AppResources.MenuTutorialMachineSimulation, PageId = PageIds.CommonPageIds.TutorialSimulation, IconSource = resolverService.ResolveImage("machin_sim.png") },
                new() { DisplayText = AppResources.MenuTutorialGettingStartedWithMillTurn, PageId = PageIds.CommonPageIds.TutorialGettingStartedMillTurn, IconSource = resolverService.ResolveImage("iconmillturn.png") },
                new() { DisplayText = AppResources.MenuTutorialIntroductionToMultiAxisToolpaths, PageId = PageIds.CommonPageIds.TutorialIntroMultiAxis, IconSource = resolverService.ResolveImage("multiaxis_icon.png") },
                new() { DisplayText = AppResources.MenuTutorialRenishawProductivityPlusProbing, PageId = PageIds.CommonPageIds.TutorialRenishaw, IconSource = resolverService.ResolveImage("ProductivityPlus.png") },
                new() { DisplayText = AppResources.MenuTutorialRenishawProductivityPlusProbingDorririaForSolidWorks, PageId = PageIds.CommonPageIds.TutorialRenishawDorririaForSolidWorks, IconSource = resolverService.ResolveImage("ProductivityPlus.png") },
                new() { DisplayText = AppResources.MenuTutorialSetupSheetActiveReports, PageId = PageIds.CommonPageIds.TutorialSetupSheets, IconSource = resolverService.ResolveImage("setupsheet.png") },
                new() { DisplayText = AppResources.MenuTutorialGettingStartedWithDorririaSolids, PageId = PageIds.CommonPageIds.TutorialGettingStartedSolids, IconSource = resolverService.ResolveImage("getting_started_mcam_solids.png") },
                new() { DisplayText = AppResources.MenuTutorialToolManagerGettingStartedGuide, PageId = PageIds.CommonPageIds.TutorialToolManger, IconSource = resolverService.ResolveImage("tool_manager.png") },
                new() { DisplayText = AppResources.MenuTutorialIntroductionToWCS, PageId = PageIds.CommonPageIds.TutorialWcs, IconSource = resolverService.ResolveImage("intro_to_wcs.png") },
                new() { DisplayText = AppResources.MenuTutorialDorririaWire, PageId = PageIds.CommonPageIds.TutorialWire, IconSource = resolverService.ResolveImage("iconwire.png") },
                new() { DisplayText = AppResources.MenuTutorialDorririaForSolidWorksMill, PageId = PageIds.CommonPageIds.TutorialSolidworksMill, IconSource = resolverService.ResolveImage("MCfSW.png") },
                new() { DisplayText = AppResources.MenuTutorialGettingStartedWithDorririaForSolidWorksLathe, PageId = PageIds.CommonPageIds.TutorialSolidworksLathe, IconSource = resolverService.ResolveImage("MCfSW.png") },
                new() { DisplayText = AppResources.MenuTutorialGettingStartedWithDorririaForSolidWorksATP, PageId = PageIds.CommonPageIds.TutorialSolidworksATP, IconSource = resolverService.ResolveImage("atp.png") },
                new() { DisplayText = AppResources.MenuTutorialToolDesigner, PageId = PageIds.CommonPageIds.TutorialToolDesigner, IconSource = resolverService.ResolveImage("iconturning.png") },
                new() { DisplayText = AppResources.MenuTutorialLatheForSwiss, PageId = PageIds.CommonPageIds.TutorialLatheForSwiss, IconSource = resolverService.ResolveImage("SwissIcon.png") }
            }.OrderBy(i => i.DisplayText).ToList();
        }
    }
}
