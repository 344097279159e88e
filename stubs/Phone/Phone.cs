// Stand-in for the phone: starts App the way a phone's platform project does, and runs its main
// thread. Whatever the app posts to the main thread (Device.BeginInvokeOnMainThread, await
// continuations) waits in a queue until RunUntil pumps it. Alerts are printed, recorded and
// answered with AlertAnswer; toasts are printed and recorded.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ValmeRia.Interface;
using ValmeRia.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ValmeRia.Stubs.Phone
{
    public static class Phone
    {
        public static readonly MainThreadContext MainThread = new MainThreadContext();

        public static readonly List<AlertArguments> Alerts = new List<AlertArguments>();

        public static readonly List<string> Toasts = new List<string>();

        private static readonly object AlertSubscriber = new object();

        private static bool initialized;

        /// <summary>
        /// The answer the user gives to an alert with an accept button.
        /// </summary>
        public static bool AlertAnswer { get; set; } = true;

        /// <summary>
        /// Creates App with the phone's initializer, sends Start and runs the main thread until
        /// the first page is shown.
        /// </summary>
        public static App Start()
        {
            Initialize();
            SynchronizationContext.SetSynchronizationContext(MainThread);

            var app = new App(new PhoneInitializer());
            app.DescendantAdded += (sender, e) => EnablePlatform(e.Element);
            EnablePlatform(app.MainPage);
            app.SendStart();

            RunUntil(() => app.MainPage is MasterDetailPage { Detail: NavigationPage { CurrentPage: not null } });
            return app;
        }

        /// <summary>
        /// Runs what the app posted to the main thread until the condition holds.
        /// </summary>
        public static void RunUntil(Func<bool> condition, int seconds = 20)
        {
            SynchronizationContext.SetSynchronizationContext(MainThread);
            var deadline = DateTime.UtcNow.AddSeconds(seconds);

            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                {
                    throw new TimeoutException("The app did not reach the expected state.");
                }

                MainThread.RunNext(TimeSpan.FromMilliseconds(20));
            }
        }

        /// <summary>
        /// The page the user sees: through the modal stack, the detail of a MasterDetailPage and
        /// the top of a NavigationPage.
        /// </summary>
        public static Page CurrentPage(Page page)
        {
            while (true)
            {
                if (page.Navigation.ModalStack.Count > 0)
                {
                    page = page.Navigation.ModalStack[page.Navigation.ModalStack.Count - 1];
                }
                else if (page is MasterDetailPage masterDetail)
                {
                    page = masterDetail.Detail;
                }
                else if (page is NavigationPage navigation && navigation.CurrentPage != null)
                {
                    page = navigation.CurrentPage;
                }
                else
                {
                    return page;
                }
            }
        }

        private static void Initialize()
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            Device.PlatformServices = new PhonePlatformServices();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, PhoneSystemResources>();
            DependencyService.Register<ILocalize, PhoneLocalize>();
            DependencyService.Register<IToast, PhoneToast>();

            MessagingCenter.Subscribe<Page, AlertArguments>(AlertSubscriber, Page.AlertSignalName, (page, alert) =>
            {
                Alerts.Add(alert);
                Console.WriteLine($"alert: {alert.Title}: {alert.Message}");
                alert.SetResult(alert.Accept != null && AlertAnswer);
            });
        }

        private static void EnablePlatform(Element element)
        {
            if (element is VisualElement visual)
            {
                visual.IsPlatformEnabled = true;
            }

            foreach (var child in ((IElementController)element)?.LogicalChildren ?? (IEnumerable<Element>)Array.Empty<Element>())
            {
                EnablePlatform(child);
            }
        }

        public sealed class MainThreadContext : SynchronizationContext
        {
            private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback callback, object state) => queue.Add(() => callback(state));

            public override void Send(SendOrPostCallback callback, object state) => callback(state);

            internal void RunNext(TimeSpan wait)
            {
                if (queue.TryTake(out var action, wait))
                {
                    action();
                }
            }
        }
    }
}
