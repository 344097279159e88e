// Stand-in for the phone: the Xamarin.Forms platform services a phone's platform project provides
// (Android as the runtime platform, a main-thread queue that Phone pumps, timers), the screen, the
// system resources, and the platform's ILocalize, IToast and IDisplaySettingsService.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Prism;
using Prism.Ioc;
using ValmeRia.Interface;
using ValmeRia.Localization;
using ValmeRia.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ValmeRia.Stubs.Phone
{
    internal class PhonePlatformServices : IPlatformServices
    {
        /// <summary>
        /// Always false here, even off the main thread, whereas a real platform checks whether the
        /// caller is on its UI thread.
        /// </summary>
        public bool IsInvokeRequired => false;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// A fixed light theme, whereas the real platform reports the theme the device is set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Phone.MainThread.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() =>
            AppDomain.CurrentDomain.GetAssemblies().Append(typeof(Xamarin.Forms.Xaml.Extensions).Assembly).Distinct().ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) =>
            string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10,
            NamedSize.Small => 12,
            NamedSize.Medium => 17,
            NamedSize.Large => 22,
            NamedSize.Title => 24,
            NamedSize.Subtitle => 16,
            NamedSize.Header => 32,
            _ => 14,
        };

        /// <summary>
        /// Every native view measures as zero by zero here, whereas the real platform asks the
        /// native control for its size.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => BeginInvokeOnMainThread(() =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }), null, interval, interval);
        }

        public void OpenUriAction(Uri uri) => Xamarin.Essentials.Browser.OpenAsync(uri);

        public Color GetNamedColor(string name) => throw new NotSupportedException();

        public Task<System.IO.Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

        public void QuitApplication() => throw new NotSupportedException();
    }

    /// <summary>
    /// Animation frames every 16 ms on the main thread.
    /// </summary>
    internal class PhoneTicker : Ticker
    {
        private Timer timer;

        protected override void EnableTimer() =>
            timer = new Timer(_ => Phone.MainThread.Post(__ => SendSignals(), null), null, 16, 16);

        protected override void DisableTimer() => timer?.Dispose();
    }

    /// <summary>
    /// A 1080 x 1920 phone screen at 2.625 pixels per unit.
    /// </summary>
    internal class PhoneDeviceInfo : DeviceInfo, IDisplaySettingsService
    {
        public override Size PixelScreenSize => new Size(GetWidth(), GetHeight());

        public override Size ScaledScreenSize => new Size(GetWidth() / ScalingFactor, GetHeight() / ScalingFactor);

        public override double ScalingFactor => 2.625;

        public int GetHeight() => 1920;

        public int GetWidth() => 1080;
    }

    internal class PhoneSystemResources : ISystemResourcesProvider
    {
        /// <summary>
        /// An empty dictionary, whereas the Android platform fills it with its built-in
        /// Device.Styles entries.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    internal class PhoneLocalize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;

        public void SetLocale(CultureInfo ci)
        {
            CultureInfo.CurrentCulture = ci;
            CultureInfo.CurrentUICulture = ci;
        }
    }

    internal class PhoneToast : IToast
    {
        public void MakeToast(string message)
        {
            Phone.Toasts.Add(message);
            Console.WriteLine("toast: " + message);
        }
    }

    public class PhoneInitializer : IPlatformInitializer
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterInstance<IDisplaySettingsService>(new PhoneDeviceInfo());
        }
    }
}
