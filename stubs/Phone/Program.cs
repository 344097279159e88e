// Stand-in for the phone: the start program. It starts App as a phone's platform project does,
// prints what the app shows, sends Sleep and exits.
using System;
using System.Linq;
using ValmeRia.Stubs.Phone;
using ValmeRia.ViewModels;
using Xamarin.Forms;

var app = Phone.Start();
var main = (MasterDetailPage)app.MainPage;
var home = (HomePageViewModel)Phone.CurrentPage(main).BindingContext;

Console.WriteLine($"{main.GetType().Name} (menu: {main.Master.Title})");
foreach (var page in ((NavigationPage)main.Detail).Navigation.NavigationStack)
{
    Console.WriteLine($"  {main.Detail.GetType().Name} > {page.GetType().Name}: {page.Title}");
}

foreach (var group in ((MainPageViewModel)main.BindingContext).AllMenusGrouped)
{
    Console.WriteLine($"side menu [{group.Title}]: {string.Join(", ", group.Select(item => item.DisplayText))}");
}

Console.WriteLine($"home community: {string.Join(", ", home.CommunityMenu.Select(item => item.DisplayText))}");
Console.WriteLine($"home resources: {string.Join(", ", home.ResourcesMenu.Select(item => item.DisplayText))}");
Console.WriteLine($"home product information: {string.Join(", ", home.ProductInfoMenu.Select(item => item.DisplayText))}");

app.SendSleep();
return 0;
