/*
 * Checks the My Reseller page for several users and MyResellerManager on its own. Label texts are
 * read by element name. OpenMyReseller opens the page as a given user and waits until the view
 * model is no longer busy, so every label read afterwards holds loaded data. Users with a reseller
 * see its details, or a localized placeholder for each missing field. Resellers and employees see
 * their role, and a user with neither sees a not-found text and a find button. The manager test
 * swaps FakeResellerService.Answer between calls to drive each branch without a network.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ValmeRia.Localization.Resx;
using ValmeRia.Models.iCentral.MyReseller.DataTransferObjects;
using ValmeRia.Services.iCentral.MyReseller;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels.ProductInformation;
using ValmeRia.Views;
using ValmeRia.Views.ProductInformation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;
using MyReseller = ValmeRia.Models.iCentral.MyReseller.DataTransferObjects.MyReseller;

namespace ValmeRia.Tests
{
    /// <summary>
    /// The signed-in user's reseller, against the server stand-in.
    /// </summary>
    public class ResellerTests : IClassFixture<ServerFixture>
    {
        [Fact]
        public void CustomerSeesTheResellerAndMissingFieldsTheirTexts()
        {
            // customer1's reseller has every field filled. The fifth address line is built from
            // city, state, zip and country through the localized MyResellerPageAddressFormat, in
            // that argument order.
            var page = OpenMyReseller("customer1");
            Assert.Equal("Northfield CAM Solutions", Text(page, "ResellerName"));
            Assert.Equal("Dana Whitfield", Text(page, "ResellerContact"));
            Assert.Equal("+1 555 0142", Text(page, "ResellerPhoneNumber"));
            Assert.Equal("support@northfieldcam.example", Text(page, "ResellerEmailAddress"));
            Assert.Equal("www.northfieldcam.example", Text(page, "ResellerWebsite"));
            Assert.Equal("1200 Industrial Parkway", Text(page, "AddressPart1"));
            Assert.Equal(string.Format(AppResources.MyResellerPageAddressFormat, "Springfield", "OH", "45501", "USA"), Text(page, "AddressPart5"));

            // customer2's reseller lacks contact, email, website and address, and each label falls
            // back to its own localized placeholder.
            page = OpenMyReseller("customer2");
            Assert.Equal("Harbor Machine Software", Text(page, "ResellerName"));
            Assert.Equal(AppResources.MyResellerPageMissingContact, Text(page, "ResellerContact"));
            Assert.Equal(AppResources.MyResellerPageMissingEmailAddress, Text(page, "ResellerEmailAddress"));
            Assert.Equal(AppResources.MyResellerPageMissingWebUrl, Text(page, "ResellerWebsite"));
            Assert.Equal(AppResources.MyResellerPageMissingAddress, Text(page, "AddressPart1"));
            // The website label's colour is expected to stay Color.Black when it holds the
            // placeholder text.
            Assert.Equal(Color.Black, page.FindByName<Label>("ResellerWebsite").TextColor);
        }

        [Fact]
        public void ResellersAndEmployeesSeeTheirRoleAndOthersTheFindButton()
        {
            // For reseller1 the name label holds the localized reseller role, and the contact and
            // address labels stay null or empty.
            var page = OpenMyReseller("reseller1");
            Assert.Equal(AppResources.UserReseller, Text(page, "ResellerName"));
            Assert.True(string.IsNullOrEmpty(Text(page, "ResellerContact")));
            Assert.True(string.IsNullOrEmpty(Text(page, "AddressPart1")));

            // cnc1 is shown the employee role, with the phone label null or empty.
            page = OpenMyReseller("cnc1");
            Assert.Equal(AppResources.UserCNCEmployee, Text(page, "ResellerName"));
            Assert.True(string.IsNullOrEmpty(Text(page, "ResellerPhoneNumber")));

            // partner1 has no reseller, so the name label shows the not-found alert text and
            // ShowButton is true.
            page = OpenMyReseller("partner1");
            var reseller = (MyResellerPageViewModel)page.BindingContext;
            Assert.Equal(AppResources.AlertMessageNoResellerFound, Text(page, "ResellerName"));
            Assert.True(reseller.ShowButton);
            // The counts are taken as one tuple before the three taps and compared as one after
            // half a second of run time. With no web address, phone or email, none of the commands
            // may open the browser or the launcher.
            var (opened, launched) = (Browser.Opened.Count, Launcher.Opened.Count);
            reseller.WebUrlTappedCommand.Execute(null);
            reseller.PhoneTappedCommand.Execute(null);
            reseller.EmailTappedCommand.Execute(null);
            Harness.RunFor(TimeSpan.FromSeconds(0.5));
            Assert.Equal((opened, launched), (Browser.Opened.Count, Launcher.Opened.Count));
            // The find button is the one action that opens something for this user: an address
            // whose path ends in Find-A-Reseller.
            Harness.Tap(reseller.OnFindResellerButtonClickedCommand, null, () => Harness.LastOpened?.AbsolutePath.EndsWith("Find-A-Reseller") == true);
        }

        [Fact]
        public void WebPhoneAndEmailOpenInTheBrowserAndLauncher()
        {
            var reseller = (MyResellerPageViewModel)OpenMyReseller("customer1").BindingContext;
            // Launcher.Opened is indexed from the count taken here. The phone launch lands at
            // index launched and the email launch at launched + 1.
            var launched = Launcher.Opened.Count;

            Harness.Tap(reseller.WebUrlTappedCommand, null, () => Harness.LastOpened?.OriginalString == "https://www.northfieldcam.example");
            Harness.Tap(reseller.PhoneTappedCommand, null, () => Launcher.Opened.Count == launched + 1);
            Assert.Equal("tel", Launcher.Opened[launched].Scheme);
            // The number is sent as a tel: URI whose path is escaped, so it is unescaped before
            // being compared with the number containing spaces.
            Assert.Equal("+1 555 0142", Uri.UnescapeDataString(Launcher.Opened[launched].AbsolutePath));
            Harness.Tap(reseller.EmailTappedCommand, null, () => Launcher.Opened.Count == launched + 2);
            Assert.Equal("mailto:support@northfieldcam.example", Launcher.Opened[launched + 1].OriginalString);
        }

        [Fact]
        public async Task ManagerPicksTheAddressAndFillsMissingFields()
        {
            var service = new FakeResellerService();
            var manager = new MyResellerManager(service);
            // Every field except Description and Part1 gets fixed one-letter values, so the
            // formatted fifth line is known in advance.
            ResellerAddress Address(string description, string part1) => new ResellerAddress { Description = description, Part1 = part1, City = "C", State = "S", Zip = "Z", Country = "N" };

            // A branch address comes first and a padded, lower-case " main address " second. The
            // manager still picks the second, so the match tolerates surrounding spaces and lower
            // case.
            service.Answer = new MyReseller { Reseller = "R", ResellerAddresses = new List<ResellerAddress> { Address("Branch", "branch"), Address(" main address ", "main") } };
            var information = await manager.GetMyResellerAsync("token");
            Assert.Equal("main", information.AddressPart1);
            // Parts not given come back as empty strings. The missing phone number and contact get
            // their placeholders.
            Assert.Equal(string.Empty, information.AddressPart2);
            Assert.Equal(string.Format(AppResources.MyResellerPageAddressFormat, "C", "S", "Z", "N"), information.AddressPart5);
            Assert.Equal(AppResources.MyResellerPageMissingPhoneNumber, information.PhoneNumber);
            Assert.Equal(AppResources.MyResellerPageMissingContact, information.LeadContactName);

            // A null entry in the list is skipped. A main address whose Part1 is only whitespace
            // gives the missing-address placeholder for line one, while line five is still
            // formatted.
            service.Answer = new MyReseller { ResellerAddresses = new List<ResellerAddress> { null, Address("Main Address", " ") } };
            information = await manager.GetMyResellerAsync("token");
            Assert.Equal(AppResources.MyResellerPageMissingAddress, information.AddressPart1);
            Assert.Equal(string.Format(AppResources.MyResellerPageAddressFormat, "C", "S", "Z", "N"), information.AddressPart5);

            // A null answer from the service makes the manager return null rather than an object
            // filled with placeholders.
            service.Answer = null;
            Assert.Null(await manager.GetMyResellerAsync("token"));
        }

        private static Page OpenMyReseller(string user)
        {
            var page = Harness.Shown(Harness.Open<MyResellerPage>(CommonPageIds.MyReseller, user));
            // Waits until IsBusy turns false so the labels hold the loaded reseller. The cast
            // throws if the page is bound to another view model.
            Phone.RunUntil(() => !((MyResellerPageViewModel)page.BindingContext).IsBusy);
            return page;
        }

        private static string Text(Page page, string name) => page.FindByName<Label>(name).Text;

        /// <summary>
        /// Answers every GetAsync call with Answer and ignores the token and URI. Answer is cast to
        /// T through object, so a T that MyReseller does not derive from throws
        /// InvalidCastException when Answer is not null.
        /// </summary>
        private class FakeResellerService : IMyResellerService
        {
            public MyReseller Answer { get; set; }

            public Task<T> GetAsync<T>(string token, Uri uri) => Task.FromResult((T)(object)Answer);
        }
    }
}
