/*
 * Offers a fixed list of social media links, sorted by display text, and opens the chosen one in
 * the browser. CreateMenuItems builds the four items when the view model is created, resolving
 * light and dark icons through the resource service. OnItemTappedCommand logs an analytics event,
 * clears the selection and launches the item's address.
 */
using ValmeRia.Extensions;
using ValmeRia.Localization.Resx;
using ValmeRia.Models;
using ValmeRia.Services;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Navigation;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ValmeRia.ViewModels.Community.NewsFeeds
{
    public class NewsFeedsPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Resolves the icon image names into image sources for each menu item.
        /// </summary>
        private readonly IResourceService resolverService;

        private List<SocialMediaMenuItem> menu;
        private bool tapped;
        private SocialMediaMenuItem selectedMenu;

        public NewsFeedsPageViewModel(IResourceService resolverService)
        {
            this.resolverService = resolverService;

            Title = AppResources.MenuNewsFeed;

            OnMenuItemSelected = new DelegateCommand(OnItemTappedCommand);
            // The menu is built once here and never rebuilt while this instance lives.
            CreateMenuItems();
        }

        public ICommand OnMenuItemSelected { get; }

        public List<SocialMediaMenuItem> Menu
        {
            get => menu;
            set => SetProperty(ref menu, value);
        }

        public SocialMediaMenuItem SelectedMenu
        {
            get => selectedMenu;
            set => SetProperty(ref selectedMenu, value);
        }

        private void CreateMenuItems()
        {
            // Sorting uses the localized DisplayText, so the order of the items can change with
            // the app language.
            Menu = new List<SocialMediaMenuItem>
            {
                new SocialMediaMenuItem
                {
                    DisplayText = AppResources.MenuSocialMediaTwitter,
                    PageId = PageIds.CommonPageIds.Twitter,
                    IconSource = resolverService.ResolveImage("twitter.png"),
                    IconSourceDark = resolverService.ResolveImage("twitter_w.png"),
                    Url = "https://twitter.com/ExampleVendor"
                },
                new SocialMediaMenuItem
                {
                    DisplayText = AppResources.MenuSocialMediaLinkedIn,
                    PageId = PageIds.CommonPageIds.LinkedIn,
                    IconSource = resolverService.ResolveImage("linkedIn.png"),
                    IconSourceDark = resolverService.ResolveImage("linkedIn_w.png"),
                    Url = "https://www.linkedin.com/company/example-vendor"
                },
                new SocialMediaMenuItem
                {
                    DisplayText = AppResources.MenuSocialMediaInstagram,
                    PageId = PageIds.CommonPageIds.Instagram,
                    IconSource = resolverService.ResolveImage("instagram.png"),
                    IconSourceDark = resolverService.ResolveImage("instagram_w.png"),
                    Url = "https://www.instagram.com/examplevendor/"
                },
                new SocialMediaMenuItem
                {
                    DisplayText = AppResources.MenuSocialMediaFacebook,
                    PageId = PageIds.CommonPageIds.Facebook,
                    IconSource = resolverService.ResolveImage("facebook.png"),
                    IconSourceDark = resolverService.ResolveImage("facebook_w.png"),
                    Url = "https://www.facebook.com/ExampleVendor/"
                }
            }.OrderBy(s => s.DisplayText).ToList();
        }

        private async void OnItemTappedCommand()
        {
            // Does nothing when no item is selected.
            if (SelectedMenu == null)
                return;

            // Re-entry guard so a repeated tap while the browser is opening is ignored.
            if (tapped)
                return;

            try
            {
                tapped = true;
                // The event name is built from the localized display text, so the same link logs
                // under different names per language.
                Analytics.TrackEvent($"{SelectedMenu.DisplayText} Social Media clicked");

                // The address is copied before the selection is cleared, since clearing it drops
                // the item reference.
                var url = SelectedMenu.Url;

                SelectedMenu = null;

                // SystemPreferred lets Xamarin.Essentials use the platform's in-app browser where
                // one is available.
                await Browser.OpenAsync(url, BrowserLaunchMode.SystemPreferred);
            }
            finally
            {
                // Reset in finally so a failed browser launch does not block later taps.
                tapped = false;
            }
        }
    }
}
