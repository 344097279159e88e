/*
 * Covers sign-in through the app's login page, a token stored on the device and refreshed across
 * restarts, signing in and out from Settings, and UserTokenManager on its own. The UI tests drive
 * pages through Harness. They ask IDorririaAuthentication, resolved from the app container,
 * whether a token is held. The stored-token test restarts with freshMachine: false so the file
 * written by FileStorageService survives. Between restarts it edits that file to force a refresh
 * and then a failed refresh.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Prism.Ioc;
using ValmeRia.CustomControls;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.oAuth;
using ValmeRia.Services;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels;
using ValmeRia.ViewModels.Settings;
using ValmeRia.Views;
using ValmeRia.Views.Community.Forum;
using ValmeRia.Views.ProductInformation;
using ValmeRia.Views.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;

namespace ValmeRia.Tests
{
    /// <summary>
    /// Signing in, staying signed in and the settings page, against the server stand-in.
    /// </summary>
    public class SignInTests : IClassFixture<ServerFixture>
    {
        [Fact]
        public void SignInGoesOnToThePageThatAskedForIt()
        {
            var app = Harness.StartApp();
            // Asking for My Reseller while signed out diverts to the login page, which also offers
            // the find-a-reseller link.
            Harness.TapMenu(app, CommonPageIds.MyReseller);
            Harness.WaitFor<LogIntoDorririaPage>(app);
            var login = Harness.ShownModel<LogIntoDorririaPageViewModel>(app);
            var button = Harness.Shown(app).FindByName<ExtendedButton>("LogInButton");

            Assert.True(login.ShowFindAReseller);
            // A whitespace-only password keeps the button disabled with DisabledStyle. Any
            // non-blank password enables it with EnabledStyle, checked by reference through
            // Assert.Same.
            login.Username = "customer1";
            login.Password = "  ";
            Assert.False(button.IsEnabled);
            Assert.Same(button.DisabledStyle, button.Style);
            login.Password = "wrong";
            Assert.True(button.IsEnabled);
            Assert.Same(button.EnabledStyle, button.Style);

            var alerts = Phone.Alerts.Count;
            // The condition also waits for Busy to go false, so the reads below see the finished
            // attempt. A refused login raises the failed-login alert, stores no token, clears the
            // password and stays on the login page.
            Harness.Tap(login.OnLoginButtonClickedCommand, null, () => Phone.Alerts.Count > alerts && !login.Busy);
            Assert.Equal(AppResources.AlertMessageDorririaLoginFailed, Harness.LastAlert);
            Assert.False(app.Container.Resolve<IDorririaAuthentication>().HasToken());
            Assert.Equal(string.Empty, login.Password);
            Assert.IsType<LogIntoDorririaPage>(Harness.Shown(app));

            Harness.Tap(login.OnFindResellerButtonClickedCommand, null, () => Harness.LastOpened?.AbsolutePath.EndsWith("Find-A-Reseller") == true);

            // A successful sign-in goes on to the page that was asked for, My Reseller, rather
            // than home.
            Harness.SignIn(app, "customer1");
            Assert.IsType<MyResellerPage>(Harness.Shown(app));
            Assert.True(app.Container.Resolve<IDorririaAuthentication>().HasToken());
        }

        [Fact]
        public void StoredTokenKeepsTheUserSignedInAndIsRefreshedWhenExpired()
        {
            var app = Harness.Open<ForumsPage>(CommonPageIds.Forum, "customer1");
            // SendSleep is what writes the token to the device. The next lines read it back with a
            // separate FileStorageService.
            app.SendSleep();

            var storage = new FileStorageService();
            var stored = storage.ReadTokenInfoFromDevice();
            Assert.False(string.IsNullOrEmpty(stored.RefreshToken));
            Assert.IsType<ForumsPage>(OpenForumAfterRestart());

            // A token requested two hours ago is expected to count as expired on the next start.
            // The app refreshes it, so the held token differs from the stored one.
            stored.RequestedOn = DateTime.Now.AddHours(-2);
            storage.WriteTokenInfoToDevice(stored);
            Assert.IsType<ForumsPage>(OpenForumAfterRestart());
            Assert.NotEqual(stored.Token, app.Container.Resolve<IDorririaAuthentication>().TokenInfo.Token);

            // With a refresh token the server does not know, the refresh fails and opening the
            // forum falls back to the login page.
            stored.RefreshToken = "unknown";
            storage.WriteTokenInfoToDevice(stored);
            Assert.IsType<LogIntoDorririaPage>(OpenForumAfterRestart());

            Page OpenForumAfterRestart()
            {
                // Reassigns the captured app, so the container read after each restart is the
                // newest app's. The helper waits for a token first, then accepts either the forum
                // or the login page and leaves the check to the caller.
                app = Harness.StartApp(freshMachine: false);
                var authentication = app.Container.Resolve<IDorririaAuthentication>();
                Phone.RunUntil(() => authentication.HasToken());
                Harness.TapMenu(app, CommonPageIds.Forum);
                Phone.RunUntil(() => Harness.Shown(app) is ForumsPage || Harness.Shown(app) is LogIntoDorririaPage);
                return Harness.Shown(app);
            }
        }

        [Fact]
        public void SettingsShowsTheSignedInUserAndSignsInAndOut()
        {
            var app = Harness.Open<SettingsPage>(CommonPageIds.Settings);
            var settings = Harness.ShownModel<SettingsPageViewModel>(app);
            // Signed out, Settings shows the login label and button texts.
            Assert.Equal(AppResources.SettingsPageDorririaLoginLabelText, settings.LoginLabelText);
            Assert.Equal(AppResources.SettingsPageLoginButtonText, settings.LoginButtonText);

            Harness.Tap(settings.LoginTappedCommand, null, () => Harness.Shown(app) is LogIntoDorririaPage);
            // Signing in from Settings returns to Settings. The view model is read again from the
            // shown page, and the user name is formatted into the logout label.
            Harness.SignIn(app, "reseller1");
            Assert.IsType<SettingsPage>(Harness.Shown(app));
            settings = Harness.ShownModel<SettingsPageViewModel>(app);
            Assert.Equal(string.Format(AppResources.SettingsPageDorririaLogoutLabelText, "reseller1"), settings.LoginLabelText);
            Assert.Equal(AppResources.SettingsPageLogoutButtonText, settings.LoginButtonText);

            // Tapping while signed in signs out at once with no page change. The labels revert,
            // the token is dropped and the user name kept by CrossSettingsManager becomes empty.
            settings.LoginTappedCommand.Execute(null);
            Assert.Equal(AppResources.SettingsPageDorririaLoginLabelText, settings.LoginLabelText);
            Assert.Equal(AppResources.SettingsPageLoginButtonText, settings.LoginButtonText);
            Assert.False(app.Container.Resolve<IDorririaAuthentication>().HasToken());
            Assert.Equal(string.Empty, new CrossSettingsManager().UserName);
        }

        [Fact]
        public async Task TokenManagerKeepsNoTokenAfterARefusalAndRefreshesOnlyWithARefreshToken()
        {
            var manager = new UserTokenManager("customer1", "wrong", "valmeria-android", "android-secret-2c84e5", "openid");
            // With a wrong password, GetToken completes without throwing, HasToken is false and
            // TokenInfo stays null.
            await manager.GetToken();
            Assert.False(manager.HasToken);
            Assert.Null(manager.TokenInfo);

            var kept = new TokenInfo { Token = "kept", ExpiresIn = 60, RequestedOn = DateTime.Now };
            manager.TokenInfo = kept;
            // A TokenInfo with no RefreshToken is left as it is: the same instance and the same
            // access token remain after RefreshToken.
            await manager.RefreshToken();
            Assert.Same(kept, manager.TokenInfo);
            Assert.Equal("kept", manager.AccessToken);

            // Fixing only the password lets the same manager obtain a fresh, unexpired token after
            // its earlier refusal.
            manager.Password = "customer1-pass";
            await manager.GetToken();
            Assert.True(manager.HasToken);
            Assert.False(manager.IsExpired);
        }
    }
}
