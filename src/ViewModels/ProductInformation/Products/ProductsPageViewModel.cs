/*
 * Presents a fixed list of product lines and opens the matching product web page in the system
 * browser when one is tapped. The constructor builds the ten-entry menu with resolved icons and
 * wires OnMenuItemSelected. The tap handler reads the PageId of SelectedMenu, clears the
 * selection, logs an analytics event and resolves the id through GetWebAddressForSelectedProduct.
 * The lookup covers the menu ids plus add-on and other product ids, and a failed lookup launches
 * nothing.
 */
namespace ValmeRia.ViewModels.ProductInformation.Products
{
    using ValmeRia.Localization.Resx;
    using ValmeRia.Models;
    using ValmeRia.Models.Exceptions;
    using ValmeRia.Services;
    using Microsoft.AppCenter.Analytics;
    using Prism.Commands;
    using Prism.Services;
    using System;
    using System.Collections.Generic;
    using System.Windows.Input;
    using Xamarin.Essentials;

    public class ProductsPageViewModel : ViewModelBase
    {
        private readonly IResourceService resolverService;
        private readonly IPageDialogService dialogService;
        private List<HamburgerMenuItem> menu;
        /// <summary>
        /// True only while OnItemTappedCommand runs, so a call that arrives during it returns at
        /// once.
        /// </summary>
        private bool tapped;
        private HamburgerMenuItem selectedMenu;

        public ProductsPageViewModel(IResourceService imagePathResolverService, IPageDialogService dialog)
        {
            this.resolverService = imagePathResolverService;
            this.dialogService = dialog;
            this.Title = AppResources.MenuProduct;

            // The menu is built once here, and each icon is resolved through the resource service.
            this.CreateMenuItems();
            this.OnMenuItemSelected = new DelegateCommand(this.OnItemTappedCommand);
        }

        public ICommand OnMenuItemSelected { get; }

        public List<HamburgerMenuItem> Menu
        {
            get => this.menu;
            set => this.SetProperty(ref this.menu, value);
        }

        public HamburgerMenuItem SelectedMenu
        {
            get => this.selectedMenu;
            set => this.SetProperty(ref this.selectedMenu, value);
        }

        private void OnItemTappedCommand()
        {
            // With nothing selected there is nothing to open; this is also the state right after
            // the handler clears SelectedMenu below.
            if (this.SelectedMenu == null)
            {
                return;
            }

            if (this.tapped)
            {
                return;
            }

            try
            {
                this.tapped = true;
                // The analytics name embeds the display text, so a DisplayText of Swiss would be
                // logged as "Product Swiss clicked".
                Analytics.TrackEvent("Product " + this.SelectedMenu.DisplayText + " clicked");
                // The id is copied first because the next line sets SelectedMenu to null.
                var id = this.SelectedMenu.PageId;
                this.SelectedMenu = null;

                var result = this.GetWebAddressForSelectedProduct(id);
                // Only a successful lookup is opened; an id without a case yields a failed result,
                // and the tap does nothing more.
                if (result.IsSuccess)
                {
                    // Not awaited: LaunchExternalDocument is async void, so the finally below
                    // clears the flag as soon as the browser call has started.
                    this.LaunchExternalDocument(new Uri(result.Value));
                }
            }
            finally
            {
                // Always reset, even if the analytics call or the Uri construction throws, so
                // later taps still work.
                this.tapped = false;
            }
        }

        private void CreateMenuItems()
        {
            // Ten entries, and each PageId has a matching case in GetWebAddressForSelectedProduct.
            this.Menu = new List<HamburgerMenuItem>
            {
                new HamburgerMenuItem { DisplayText = AppResources.MenuProductMillingSolutions, PageId = PageIds.CommonPageIds.ProductMilling, IconSource = this.resolverService.ResolveImage("iconmilling.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuProductTurningSolutions, PageId = PageIds.CommonPageIds.ProductTurning, IconSource = this.resolverService.ResolveImage("iconturning.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuProductMillTurnSolutions, PageId = PageIds.CommonPageIds.ProductMillTurn, IconSource = this.resolverService.ResolveImage("iconmillturn.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuSwiss, PageId = PageIds.CommonPageIds.ProductSwissMachining, IconSource = this.resolverService.ResolveImage("SwissIcon.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuProductWireEDMSolutions, PageId = PageIds.CommonPageIds.ProductWire, IconSource = this.resolverService.ResolveImage("iconwire.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuProductRouterSolutions, PageId = PageIds.CommonPageIds.ProductRouter, IconSource = this.resolverService.ResolveImage("iconrouter.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuDesign, PageId = PageIds.CommonPageIds.ProductDesign, IconSource = this.resolverService.ResolveImage("Design.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuDorririaForSolidworks, PageId = PageIds.CommonPageIds.ProductDorririaForSolidWorks, IconSource = this.resolverService.ResolveImage("MCfSW.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuEducationalSuite, PageId = PageIds.CommonPageIds.ProductEducation, IconSource = this.resolverService.ResolveImage("EducationalSuite.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuHLEDemo, PageId = PageIds.CommonPageIds.ProductHomeLearning, IconSource = this.resolverService.ResolveImage("HLEDemo.png") },
            };
        }

        /// <summary>
        /// Catches any failure from Browser.OpenAsync and shows its message in an alert, since an
        /// exception escaping this async void method would reach no caller that could handle it.
        /// </summary>
        private async void LaunchExternalDocument(Uri uri)
        {
            try
            {
                await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
            }
            catch (Exception e)
            {
                await this.dialogService.DisplayAlertAsync(
                    AppResources.AlertExceptionError,
                    e.Message,
                    AppResources.AlertOkButtonText);
            }
        }

        /// <summary>
        /// Switches from page id to product page URL. Besides the ten menu ids, it maps the two CAD
        /// ids, every add-on id that AddOnsPageViewModel uses (with the same URLs) and the
        /// third-party id. Any other id falls through to a failed result.
        /// </summary>
        private Result<string> GetWebAddressForSelectedProduct(PageIds.CommonPageIds id)
        {
            switch (id)
            {
                case PageIds.CommonPageIds.ProductMilling:
                    return Result.Ok("https://www.dorriria.example/solutions/mill/");
                case PageIds.CommonPageIds.ProductTurning:
                    return Result.Ok("https://www.dorriria.example/solutions/lathe/");
                case PageIds.CommonPageIds.ProductMillTurn:
                    return Result.Ok("https://www.dorriria.example/solutions/mill-turn/");
                case PageIds.CommonPageIds.ProductSwissMachining:
                    return Result.Ok("https://www.dorriria.example/solutions/swiss-machining-solutions/");
                case PageIds.CommonPageIds.ProductWire:
                    return Result.Ok("https://www.dorriria.example/solutions/wire/");
                case PageIds.CommonPageIds.ProductRouter:
                    return Result.Ok("https://www.dorriria.example/solutions/router/");
                case PageIds.CommonPageIds.ProductDesign:
                    return Result.Ok("https://www.dorriria.example/solutions/design/");
                case PageIds.CommonPageIds.ProductDorririaForSolidWorks:
                    return Result.Ok("https://www.dorriria.example/solutions/dorriria-for-solidworks/");
                case PageIds.CommonPageIds.ProductEducation:
                    return Result.Ok("https://www.dorriria.example/solutions/educational-suite/");
                case PageIds.CommonPageIds.ProductHomeLearning:
                    return Result.Ok("https://www.dorriria.example/solutions/home-learning-edition/");
                case PageIds.CommonPageIds.ProductCAD:
                    return Result.Ok("https://www.dorriria.example/solutions/cam-solutions/");
                case PageIds.CommonPageIds.ProductIntegratedCAD:
                    return Result.Ok("https://www.dorriria.example/solutions/cad-solutions/");
                // These add-on cases repeat AddOnsPageViewModel's mapping, so a URL changed there
                // must also be changed here to keep both pages consistent.
                case PageIds.CommonPageIds.AddOnsMultiAxis:
                    return Result.Ok("https://www.dorriria.example/solutions/multiaxis/");
                case PageIds.CommonPageIds.AddOnsPortExpert:
                    return Result.Ok("https://www.dorriria.example/solutions/port-expert/");
                case PageIds.CommonPageIds.AddOnsBladeExpert:
                    return Result.Ok("https://www.dorriria.example/solutions/blade-expert/");
                case PageIds.CommonPageIds.AddOnsProDrill:
                    return Result.Ok("https://www.dorriria.example/solutions/prodrill/");
                case PageIds.CommonPageIds.AddOnsFiveAxisCurveMachining:
                    return Result.Ok("https://www.dorriria.example/solutions/5-axis-curve-machining/");
                case PageIds.CommonPageIds.AddOnsFileTranslators:
                    return Result.Ok("https://www.dorriria.example/solutions/file-translators/");
                case PageIds.CommonPageIds.AddOnsProductivityPlus:
                    return Result.Ok("https://www.dorriria.example/solutions/productivity/");
                case PageIds.CommonPageIds.AddOnsArt:
                    return Result.Ok("https://www.dorriria.example/solutions/art/");
                case PageIds.CommonPageIds.ProductThirdParty:
                    return Result.Ok("https://www.dorriria.example/community/3rd-party-developers/");
            }

            // Reached for any id without a case; the message is never shown, because the tap
            // handler only checks IsSuccess.
            return Result.Fail<string>("No matching product url.");
        }
    }
}
