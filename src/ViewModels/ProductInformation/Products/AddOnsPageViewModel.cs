/*
 * Presents a fixed list of add-on products and opens the tapped product's web page in the system
 * browser. The constructor builds the menu with resolved icons and wires OnMenuItemSelected. The
 * tap handler takes the PageId of SelectedMenu, clears the selection, logs an analytics event and
 * looks the id up in GetWebAddressForSelectedProduct; the result decides whether a browser is
 * launched. Browser failures are shown as an alert.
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

    public class AddOnsPageViewModel : ViewModelBase
    {
        private readonly IResourceService resolverService;
        private readonly IPageDialogService dialogService;
        private List<HamburgerMenuItem> menu;
        /// <summary>
        /// Set while OnItemTappedCommand runs; a call that arrives while it is set returns at once.
        /// </summary>
        private bool tapped;
        private HamburgerMenuItem selectedMenu;

        public AddOnsPageViewModel(IResourceService imagePathResolverService, IPageDialogService dialog)
        {
            this.resolverService = imagePathResolverService;
            this.dialogService = dialog;
            this.Title = AppResources.MenuAddOns;

            // Icons are resolved once here, and the list is not rebuilt anywhere else in this
            // class.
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
            // Returns at once when nothing is selected, which is also the state this handler
            // leaves after clearing SelectedMenu.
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
                // The event name embeds the display text, so a DisplayText of ProDrill would be
                // logged as "Add-Ons Page ProDrill clicked".
                Analytics.TrackEvent("Add-Ons Page " + this.SelectedMenu.DisplayText + " clicked");
                // The id is read before the selection is cleared, because the next line sets
                // SelectedMenu to null and the id would be lost.
                var id = this.SelectedMenu.PageId;
                this.SelectedMenu = null;

                var result = this.GetWebAddressForSelectedProduct(id);
                // A failed result, returned for any id without a case, silently skips the launch.
                if (result.IsSuccess)
                {
                    // LaunchExternalDocument is async void and is not awaited, so this handler
                    // returns and resets the flag once the browser call has started.
                    this.LaunchExternalDocument(new Uri(result.Value));
                }
            }
            finally
            {
                // Reset in finally so that an exception thrown above does not block later taps.
                this.tapped = false;
            }
        }

        private void CreateMenuItems()
        {
            // Each entry's PageId needs a case in GetWebAddressForSelectedProduct; without one,
            // tapping the entry opens nothing.
            this.Menu = new List<HamburgerMenuItem>
            {
                new HamburgerMenuItem { DisplayText = AppResources.MenuMultiAxis, PageId = PageIds.CommonPageIds.AddOnsMultiAxis, IconSource = this.resolverService.ResolveImage("multiaxis_icon.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuPortExpert, PageId = PageIds.CommonPageIds.AddOnsPortExpert, IconSource = this.resolverService.ResolveImage("Portexpert.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuBladeExpert, PageId = PageIds.CommonPageIds.AddOnsBladeExpert, IconSource = this.resolverService.ResolveImage("BladeExpert.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuProDrill, PageId = PageIds.CommonPageIds.AddOnsProDrill, IconSource = this.resolverService.ResolveImage("ProDrill.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuFiveAxisDrilling, PageId = PageIds.CommonPageIds.AddOnsFiveAxisCurveMachining, IconSource = this.resolverService.ResolveImage("FiveAxisDrilling.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuFileTranslators, PageId = PageIds.CommonPageIds.AddOnsFileTranslators, IconSource = this.resolverService.ResolveImage("FileTranslators.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuProductivityPlus, PageId = PageIds.CommonPageIds.AddOnsProductivityPlus, IconSource = this.resolverService.ResolveImage("ProductivityPlus.png") },
                new HamburgerMenuItem { DisplayText = AppResources.MenuProductArt, PageId = PageIds.CommonPageIds.AddOnsArt, IconSource = this.resolverService.ResolveImage("Art.png") },
            };
        }

        /// <summary>
        /// Catches any exception from opening the browser and shows its message in an alert instead
        /// of letting it escape this async void method.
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
        /// Maps each of the eight add-on ids in the menu to its product page URL; any other id
        /// returns a failed result with a fixed message.
        /// </summary>
        private Result<string> GetWebAddressForSelectedProduct(PageIds.CommonPageIds id)
        {
            switch (id)
            {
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
            }

            return Result.Fail<string>("No matching product url.");
        }
    }
}
