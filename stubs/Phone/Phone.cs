// Stand-in for the phone and the Xamarin.Forms platform renderer: it gives Xamarin.Forms its
// platform services (main thread, timers, ticker, sizes), answers alerts and shows pages the way
// a renderer would (appearing and disappearing), and registers the platform classes the app asks
// DependencyService for (closing the app, the camera's QR scanner). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace draritra.Phone
{
    public static class PhoneDevice
    {
        static bool initialized;

        /// <summary>Alerts the app showed, as "title: message", oldest first.</summary>
        public static List<string> Alerts { get; } = new List<string>();

        /// <summary>The user's answer to the next alerts: true taps accept (Yes/OK), false cancel.</summary>
        public static bool AlertAnswer { get; set; }

        /// <summary>The QR code the camera sees when the app scans; null: the user closes the scanner.</summary>
        public static string CameraCode { get; set; }

        /// <summary>Set when the app asked the platform to close it.</summary>
        public static bool Closed { get; set; }

        public static void Init()
        {
            if (initialized)
                return;
            initialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<ICloseApplication, CloseApplication>();
            DependencyService.Register<IQrCodeScanner, QrCodeScanner>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(PhoneDevice), Page.AlertSignalName, (page, args) =>
            {
                lock (Alerts)
                    Alerts.Add(args.Title + ": " + args.Message);
                args.SetResult(AlertAnswer || args.Cancel == null);
            });
        }

        /// <summary>
        /// Starts the app and shows its main page, as the host does when the app opens.
        /// </summary>
        public static void Start(Application app)
        {
            // As a renderer does for a page it shows, which lets the page's alerts through.
            app.PageAppearing += (sender, page) => page.IsPlatformEnabled = true;
            app.SendStart();
            Show(app.MainPage);
            if (app.MainPage is MasterDetailPage root)
            {
                Show(root.Master);
                Show(root.Detail);
                root.PropertyChanging += (sender, args) =>
                {
                    if (args.PropertyName == nameof(MasterDetailPage.Detail))
                        ((IPageController)root.Detail)?.SendDisappearing();
                };
                root.PropertyChanged += (sender, args) =>
                {
                    if (args.PropertyName == nameof(MasterDetailPage.Detail))
                        Show(root.Detail);
                };
            }
        }

        static void Show(Page page)
        {
            if (page == null)
                return;
            ((IPageController)page).SendAppearing();
            if (page is NavigationPage navigation)
            {
                navigation.Pushed += (sender, args) =>
                {
                    var stack = navigation.Navigation.NavigationStack;
                    if (stack.Count > 1)
                        ((IPageController)stack[stack.Count - 2]).SendDisappearing();
                    ((IPageController)args.Page).SendAppearing();
                };
                navigation.Popped += (sender, args) =>
                {
                    ((IPageController)args.Page).SendDisappearing();
                    ((IPageController)navigation.CurrentPage).SendAppearing();
                };
            }
        }

        class CloseApplication : ICloseApplication
        {
            public void CloseApp()
            {
                Closed = true;
            }
        }

        class QrCodeScanner : IQrCodeScanner
        {
            public Task<string> ScanAsync()
            {
                return Task.FromResult(CameraCode);
            }
        }

        class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var dictionary = new ResourceDictionary();
                foreach (var key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                    dictionary[key] = new Style(typeof(Label));
                return dictionary;
            }
        }

        class PhoneTicker : Ticker
        {
            Timer timer;

            protected override void EnableTimer()
            {
                timer = new Timer(_ => SendSignals(), null, 0, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                action();
            }

            public Ticker CreateTicker()
            {
                return new PhoneTicker();
            }

            public Assembly[] GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input)
            {
                return GetMD5Hash(input);
            }

            public string GetMD5Hash(string input)
            {
                using (var md5 = System.Security.Cryptography.MD5.Create())
                    return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(input))).Replace("-", "");
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 12;
                    case NamedSize.Large: return 22;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            public Color GetNamedColor(string name)
            {
                return Color.Default;
            }

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                return http.GetStreamAsync(uri, cancellationToken);
            }

            public IIsolatedStorageFile GetUserStoreForApplication()
            {
                throw new NotSupportedException();
            }

            public void OpenUriAction(Uri uri)
            {
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    if (!callback())
                        timer.Dispose();
                }, null, interval, interval);
            }

            public void QuitApplication()
            {
                Closed = true;
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest(new Size(0, 0));
            }
        }
    }
}
