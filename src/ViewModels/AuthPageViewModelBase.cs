/*
 * Helps view models reach pages that need a valid token. It checks the authentication service and
 * refreshes an expired token once. It then either navigates to the requested page or opens the
 * login page, passing that page's name and parameters so the user can be sent on after signing in.
 */
using System;
using System.Threading.Tasks;
using ValmeRia.Models.iCentral.oAuth;
using Prism.Navigation;

namespace ValmeRia.ViewModels
{
    public class AuthPageViewModelBase : ViewModelBase
    {
        private readonly INavigationService navigationService;
        private readonly IDorririaAuthentication authenticationService;

        public AuthPageViewModelBase(INavigationService navigationService, IDorririaAuthentication authenticationService)
        {
            this.navigationService = navigationService;
            this.authenticationService = authenticationService;
        }

        protected async Task AuthNavigateAsync(string name, NavigationParameters parameters)
        {
            var navigationPath = BuildPagePath(name);

            if (authenticationService.HasToken())
            {
                if (authenticationService.IsExpired())
                {
                    // Only one refresh is tried. A token that is still expired afterwards sends
                    // the user to the login page.
                    await authenticationService.RefreshToken();
                    if (authenticationService.IsExpired())
                    {
                        await NavigateToLoginPageAsync(name, parameters);
                    }
                    else
                    {
                        await navigationService.NavigateAsync(navigationPath, parameters);
                    }
                }
                else
                {
                    await navigationService.NavigateAsync(navigationPath, parameters);
                }
            }
            else
            {
                await NavigateToLoginPageAsync(name, parameters);
            }
        }

        /// <summary>
        /// Page names become relative URIs. Subclasses may override this to build other paths.
        /// </summary>
        protected virtual Uri BuildPagePath(string pageName) => new Uri(pageName, UriKind.Relative);

        private async Task NavigateToLoginPageAsync(string target, NavigationParameters targetParams)
        {
            // The login page reads these two keys to go on to the original target, with its
            // original parameters, after signing in.
            var parameters = new NavigationParameters
            {
                { "AuthPageTarget" , target },
                { "AuthPageTargetParams", targetParams }
            };

            await navigationService.NavigateAsync(BuildPagePath("LogIntoDorririaPage"), parameters);
        }
    }
}
