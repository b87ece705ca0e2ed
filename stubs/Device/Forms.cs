// Stand-in for Xamarin.Forms.Forms.Init on Android: the platform services that the shared code and
// Xamarin.Forms itself reach through Device, run on the phone's one UI thread.
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DeviceStandIn
{
    public static class Forms
    {
        /// <summary>What Forms.Init does: Device.PlatformServices, Device.Info, the idiom, system resources.</summary>
        public static Phone Init()
        {
            var phone = new Phone();
            Device.PlatformServices = new PlatformServices(phone);
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            return phone;
        }
    }

    class PlatformServices : IPlatformServices
    {
        readonly Phone _phone;

        public PlatformServices(Phone phone) => _phone = phone;

        public bool IsInvokeRequired => !_phone.IsUiThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light in this stub, whereas Xamarin.Forms on Android reads the system's
        /// night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _phone.Post(action);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _phone.Post(() =>
            {
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else timer.Dispose();
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public Ticker CreateTicker() => new PhoneTicker(_phone);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>Android's sizes in sp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        /// <summary>A text's size as a 360-wide phone would lay it out: 7 per character, 20 a line.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // Estimates from the text length in this stub, whereas Android measures the rendered
            // native view.
            var text = (view as Label)?.Text ?? (view as Button)?.Text ?? string.Empty;
            var width = Math.Min(Math.Max(text.Length * 7, 40), double.IsInfinity(widthConstraint) ? 360 : widthConstraint);
            return new SizeRequest(new Size(width, 20 * Math.Max(1, Math.Ceiling(text.Length * 7 / Math.Max(width, 1)))));
        }

        /// <summary>
        /// Always throws here, whereas Xamarin.Forms on Android downloads the stream over HTTP.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            => throw new NotSupportedException("The stand-in phone loads no images from the network: " + uri);

        public IIsolatedStorageFile GetUserStoreForApplication()
            => throw new NotSupportedException("The stand-in phone has no isolated storage.");

        /// <summary>
        /// Only records the link as a note, whereas Android opens it in another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => _phone.Opened(uri);

        public void QuitApplication() => _phone.Close("the app quit");
    }

    /// <summary>A 360x640 dp portrait phone at 3x.</summary>
    class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    /// <summary>Animation frames every 16 ms on the UI thread while any animation runs.</summary>
    class PhoneTicker : Ticker
    {
        readonly Phone _phone;
        Timer _timer;

        public PhoneTicker(Phone phone) => _phone = phone;

        protected override void EnableTimer()
            => _timer = new Timer(_ => _phone.Post(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer()
        {
            _timer?.Dispose();
            _timer = null;
        }
    }

    /// <summary>The platform's resource dictionary that Application merges in (the device styles).</summary>
    class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var resources = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.BodyStyleKey,
                                        Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                resources[key] = new Style(typeof(Label));
            return resources;
        }
    }
}
