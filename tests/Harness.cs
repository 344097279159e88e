using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.AspNetCore.Builder;
using ValmeRia.Stubs.Phone;
using ValmeRia.Stubs.Server;
using ValmeRia.ViewModels;
using ValmeRia.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static ValmeRia.PageIds;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValmeRia.Tests
{
    /// <summary>
    /// Starts the app on the phone stand-in, as the start program does, on a machine of its own.
    /// </summary>
    internal static class Harness
    {
        private static readonly string MachineFolder = Path.Combine(Path.GetTempPath(), "valmeria-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void UseOwnMachineFolder() => Environment.SetEnvironmentVariable("XDG_DATA_HOME", MachineFolder);

        /// <summary>
        /// A fresh machine (no stored token or settings), online, then App started.
        /// </summary>
        public static App StartApp(bool freshMachine = true)
        {
            if (freshMachine && Directory.Exists(MachineFolder))
            {
                Directory.Delete(MachineFolder, true);
            }

            Connectivity.NetworkAccess = NetworkAccess.Internet;
            return Phone.Start();
        }

        public static MasterDetailPage MainPage(App app) => (MasterDetailPage)app.MainPage;

        public static Page Shown(App app) => Phone.CurrentPage(app.MainPage);

        public static T ShownModel<T>(App app) => (T)Shown(app).BindingContext;

        /// <summary>
        /// Runs a command as a tap does, then the main thread until the condition holds.
        /// </summary>
        public static void Tap(ICommand command, object parameter, Func<bool> until)
        {
            command.Execute(parameter);
            Phone.RunUntil(until);
        }

        public static void WaitFor<TPage>(App app) where TPage : Page => Phone.RunUntil(() => Shown(app) is TPage);

        /// <summary>
        /// Starts the app and opens a side-menu page, signing in as the user on the login page it
        /// leads to when a user is given.
        /// </summary>
        public static App Open<TPage>(CommonPageIds id, string user = null) where TPage : Page
        {
            var app = StartApp();
            TapMenu(app, id);

            if (user != null)
            {
                WaitFor<LogIntoDorririaPage>(app);
                SignIn(app, user);
            }

            WaitFor<TPage>(app);
            return app;
        }

        /// <summary>
        /// Signs in on the login page that is shown, as the user types, and waits until the page
        /// after it shows.
        /// </summary>
        public static void SignIn(App app, string user)
        {
            var login = ShownModel<LogIntoDorririaPageViewModel>(app);
            login.Username = user;
            login.Password = user + "-pass";
            Tap(login.OnLoginButtonClickedCommand, null, () => !(Shown(app) is LogIntoDorririaPage));
        }

        public static void TapMenu(App app, CommonPageIds id)
        {
            var menu = (MainPageViewModel)MainPage(app).BindingContext;
            menu.ItemTappedCommand.Execute(menu.AllMenusGrouped.SelectMany(g => g).Single(i => i.PageId == id));
        }

        /// <summary>
        /// Runs the main thread until the task the app started has completed.
        /// </summary>
        public static void Await(Task task) => Phone.RunUntil(() => task.IsCompleted);

        public static T Await<T>(Task<T> task)
        {
            Await((Task)task);
            return task.Result;
        }

        /// <summary>
        /// Runs the main thread for a while, so that work the app should not have started shows.
        /// </summary>
        public static void RunFor(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            Phone.RunUntil(() => DateTime.UtcNow > end);
        }

        public static string LastAlert => Phone.Alerts.LastOrDefault()?.Message;

        public static Uri LastOpened => Browser.Opened.LastOrDefault();
    }

    /// <summary>
    /// The server stand-in on a free loopback port, with the app's HTTP pointed at it.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        private readonly WebApplication server;

        public ServerFixture()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            server = ServerStandIn.Start(Port);
            Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", "http://127.0.0.1:" + Port);
        }

        public int Port { get; }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("VALMERIA_SERVER_URL", null);
            server.StopAsync().Wait();
            ((IDisposable)server).Dispose();
        }
    }
}
