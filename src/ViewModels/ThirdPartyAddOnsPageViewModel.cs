using System;
using System.Collections.Generic;
using System.Windows.Input;
using Microsoft.AppCenter.Analytics;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Models.Exceptions;
using ValmeRia.Services;
using Prism.Commands;
using Prism.Services;
using Xamarin.Essentials;

namespace ValmeRia.ViewModels
{
    /// <summary>
    /// Lists partner add-on categories; each tap is counted in analytics and opens the matching
    /// website in the system browser.
    /// </summary>
    public class ThirdPartyAddOnsPageViewModel : ViewModelBase
    {
        // Services
        private readonly IResourceService resolverService;
        private readonly IPageDialogService dialogService;

        // Fields
        private List<HamburgerMenuItem> menu;
        /// <summary>
        /// Guards against a second tap opening a second browser page while the first tap is still
        /// being handled.
        /// </summary>
        private bool tapped;
        private HamburgerMenuItem selectedMenu;

        /// <summary>
        /// Initializes a new instance of the <see cref="ThirdPartyAddOnsPageViewModel"/> class.
        /// </summary>
        /// <param name="imagePathResolverService">Instance of <see cref="IResourceService"/>.</param>
        /// <param name="dialog">Instance of <see cref="IPageDialogService"/>.</param>
        public ThirdPartyAddOnsPageViewModel(IResourceService imagePathResolverService, IPageDialogService dialog)
        {
            this.resolverService = imagePathResolverService;
            this.dialogService = dialog;

            this.Title = AppResources.MenuThirdPartyAddOns;

            this.CreateMenuItems();

            // The command takes no argument; the tapped item is read from SelectedMenu, which the
            // view binds as the selected item.
            this.OnMenuItemSelected = new DelegateCommand(this.OnItemTappedCommand);
        }

        /// <summary>
        /// Gets the command that is executed when a menu item is tapped.
        /// </summary>
        public ICommand OnMenuItemSelected { get; }

        /// <summary>
        /// Gets or sets the menu contents.
        /// </summary>
        public List<HamburgerMenuItem> Menu
        {
            get => this.menu;
            set => this.SetProperty(ref this.menu, value);
        }

        /// <summary>
        /// Gets or sets the selected menu item, otherwise set to <see langword="null"/>.
        /// </summary>
        public HamburgerMenuItem SelectedMenu
        {
            get => this.selectedMenu;
            set => this.SetProperty(ref this.selectedMenu, value);
        }

        /// <summary>
        /// Called when a menu item is tapped.
        /// </summary>
        private void OnItemTappedCommand()
        {
            // Clearing SelectedMenu below raises a selection change, which can run this command
            // again with null; that call stops here.
            if (this.SelectedMenu == null)
            {
                return;
            }

            // fix for multiple double click on the same item opening multiple web pages
            if (this.tapped)
            {
                return;
            }

            try
            {
                // Reset in finally, so a thrown exception never leaves taps blocked for good.
                this.tapped = true;

                // create custom event that will be logged with analytics engine
                // each add-ons page showing has a custom event for the add-on
                Analytics.TrackEvent($"Third Party Add-Ons {this.SelectedMenu.DisplayText} clicked");

                // get the page ID of the clicked item before the clean up
                var id = this.SelectedMenu.PageId;

                // clear the selection before navigating away
                this.SelectedMenu = null;

                // get the URI to the add-ons page based on the page ID
                var result = this.GetWebAddressForSelectedProduct(id);

                // A failure result means the ID has no URL mapped; the tap is then ignored without
                // an alert.
                if (result.IsSuccess)
                {
                    // LaunchExternalDocument is async void, so the flag is reset as soon as the
                    // launch starts, not when the browser opens.
                    this.LaunchExternalDocument(new Uri(result.Value));
                }
            }
            finally
            {
                this.tapped = false;
            }
        }

        /// <summary>
        /// Create the third-party menu items.
        /// </summary>
        private void CreateMenuItems()
        {
            // Each PageId here needs a matching case in GetWebAddressForSelectedProduct, or its
            // tap opens nothing.
            this.Menu = new List<HamburgerMenuItem>
            {
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductCADSolutions,
                    PageId = PageIds.CommonPageIds.ProductCAD,
                    IconSource = this.resolverService.ResolveImage("iconcad.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductIntegratedCADSolutions,
                    PageId = PageIds.CommonPageIds.ProductIntegratedCAD,
                    IconSource = this.resolverService.ResolveImage("iconintegratedcad.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductDncSolutions,
                    PageId = PageIds.CommonPageIds.ProductDncSolutions,
                    IconSource = this.resolverService.ResolveImage("dncsolutions.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductInspection,
                    PageId = PageIds.CommonPageIds.ProductInspection,
                    IconSource = this.resolverService.ResolveImage("inspection.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductPostProcessorSolutions,
                    PageId = PageIds.CommonPageIds.ProductPostProcessorSolutions,
                    IconSource = this.resolverService.ResolveImage("postprocessorsolutions.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductRoboticsAndAdditiveTechnology,
                    PageId = PageIds.CommonPageIds.ProductRoboticsAndAdditiveTechnology,
                    IconSource = this.resolverService.ResolveImage("roboaddtech.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductShopManagement,
                    PageId = PageIds.CommonPageIds.ProductShopManagement,
                    IconSource = this.resolverService.ResolveImage("shopmanagement.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductToolManagement,
                    PageId = PageIds.CommonPageIds.ProductToolManagement,
                    IconSource = this.resolverService.ResolveImage("toolmanagement.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductTranslators,
                    PageId = PageIds.CommonPageIds.ProductTranslators,
                    IconSource = this.resolverService.ResolveImage("translators.png"),
                },
                new HamburgerMenuItem
                {
                    DisplayText = AppResources.MenuProductVerification,
                    PageId = PageIds.CommonPageIds.ProductVerification,
                    IconSource = this.resolverService.ResolveImage("verification.png"),
                },
            };
        }

        /// <summary>
        /// Launches external document.
        /// </summary>
        /// <param name="uri">URI to the document.</param>
        private async void LaunchExternalDocument(Uri uri)
        {
            try
            {
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception ex)
            {
                // Unlike the main page, a failed launch here only alerts the user and is not
                // reported to App Center.
                await this.dialogService.DisplayAlertAsync(
                                                    AppResources.AlertExceptionError,
                                                        ex.Message,
                                                        AppResources.AlertOkButtonText);
            }
        }

        /// <summary>
        /// Gets the web address for the selected product.
        /// </summary>
        /// <param name="id">Control ID for the selected product.</param>
        /// <returns>Success with URI if matching page ID was found, otherwise a failure.</returns>
        private Result<string> GetWebAddressForSelectedProduct(PageIds.CommonPageIds id) => id switch
        {
            PageIds.CommonPageIds.ProductCAD => Result.Ok("https://www.camvendor.example/solutions/cam-solutions/"),
            PageIds.CommonPageIds.ProductIntegratedCAD => Result.Ok("https://www.camvendor.example/solutions/cad-solutions/"),
            PageIds.CommonPageIds.ProductDncSolutions => Result.Ok("https://www.camvendor.example/solutions/dnc-solutions/"),
            PageIds.CommonPageIds.ProductInspection => Result.Ok("https://www.camvendor.example/solutions/inspection/"),
            PageIds.CommonPageIds.ProductPostProcessorSolutions => Result.Ok("https://www.camvendor.example/solutions/post-processor-solutions/"),
            PageIds.CommonPageIds.ProductRoboticsAndAdditiveTechnology => Result.Ok("https://www.camvendor.example/solutions/robotics-additive-technology/"),
            PageIds.CommonPageIds.ProductShopManagement => Result.Ok("https://www.camvendor.example/solutions/shop-management/"),
            PageIds.CommonPageIds.ProductToolManagement => Result.Ok("https://www.camvendor.example/solutions/tool-management/"),
            PageIds.CommonPageIds.ProductTranslators => Result.Ok("https://www.camvendor.example/solutions/translators/"),
            PageIds.CommonPageIds.ProductVerification => Result.Ok("https://www.camvendor.example/solutions/verification/"),
            _ => Result.Fail<string>($"No matching product url {id}."),
        };
    }
}
