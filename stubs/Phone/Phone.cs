// Stand-in for the phone and the Xamarin.Forms platform renderer: it gives Xamarin.Forms its
// platform services (main thread, timers, ticker, sizes, the app's file store), answers alerts and shows pages the way
// a renderer would (appearing and disappearing, focus, a shown WebView loading its address), and registers the platform classes the app asks
// DependencyService for (closing the app, sign-in, the camera's QR scanner). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using draritra.IServices;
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

        /// <summary>The Apple account signed in on the device; null (the default) means nobody.</summary>
        public static AppleAccount AppleUser { get; set; }

        /// <summary>The Google account signed in on the device; null (the default) means nobody.</summary>
        public static AppleAccount GoogleUser { get; set; }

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
            DependencyService.Register<IAppleSignInService, AppleSignIn>();
            DependencyService.Register<IGoogleSignInService, GoogleSignIn>();
            DependencyService.Register<IQrCodeScanner, QrCodeScanner>();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(PhoneDevice), Page.AlertSignalName, (page, args) =>
            {
                lock (Alerts)
                    Alerts.Add(args.Title + ": " + args.Message);
                // The alert is answered at once from AlertAnswer, with no dialog shown and no wait
                // for a tap. A one-button alert (Cancel null) always gets true.
                args.SetResult(AlertAnswer || args.Cancel == null);
            });
        }

        /// <summary>
        /// Starts the app and shows its main page, as the host does when the app opens.
        /// </summary>
        public static void Start(Application app)
        {
            // The caller acts as the phone's UI thread: what the app awaits from here resumes on
            // the main thread, one piece of work at a time.
            SynchronizationContext.SetSynchronizationContext(MainThread);
            app.SendStart();
            Show(app.MainPage);
            app.ModalPushed += (sender, args) => Show(args.Modal);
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

        /// <summary>Marks a page as having a renderer, as the platform does, so its alerts show.</summary>
        static void Render(Page page)
        {
            typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(page, true);
            foreach (var view in Elements(page).OfType<VisualElement>())
            {
                view.FocusChangeRequested -= OnFocusRequested;
                view.FocusChangeRequested += OnFocusRequested;
            }
        }

        static readonly BindablePropertyKey IsFocusedKey = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);

        static void OnFocusRequested(object sender, VisualElement.FocusRequestArgs args)
        {
            SetFocused((VisualElement)sender, args.Focus);
            args.Result = true;
        }

        static void SetFocused(VisualElement view, bool focused) => ((IElementController)view).SetValueFromRenderer(IsFocusedKey, focused);

        static IEnumerable<Element> Elements(Element element) =>
            new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Elements));

        static void Show(Page page)
        {
            if (page == null)
                return;
            Render(page);
            ((IPageController)page).SendAppearing();
            LoadWebViews(page);
            if (page is NavigationPage navigation)
            {
                foreach (var shown in navigation.Pages)
                    Render(shown);
                navigation.Pushed += (sender, args) =>
                {
                    var stack = ((INavigationPageController)navigation).Pages.ToList();
                    if (stack.Count > 1)
                        ((IPageController)stack[stack.Count - 2]).SendDisappearing();
                    Render(args.Page);
                    ((IPageController)args.Page).SendAppearing();
                    LoadWebViews(args.Page);
                };
                navigation.Popped += (sender, args) =>
                {
                    ((IPageController)args.Page).SendDisappearing();
                    ((IPageController)navigation.CurrentPage).SendAppearing();
                    // The view that kept the focus on the page gets it back, as on return to a screen.
                    var focused = Elements(navigation.CurrentPage).OfType<VisualElement>().FirstOrDefault(v => v.IsFocused);
                    if (focused != null)
                    {
                        SetFocused(focused, false);
                        SetFocused(focused, true);
                    }
                };
            }
        }

        static readonly ConditionalWeakTable<WebView, object> loadedWebViews = new ConditionalWeakTable<WebView, object>();
        static readonly HttpClient browser = new HttpClient();

        /// <summary>
        /// A WebView on a shown page loads its address once, as the platform's browser would:
        /// Navigating, then the request (following redirects), then Navigated with the address it
        /// landed on.
        /// </summary>
        static void LoadWebViews(Element element)
        {
            if (element is WebView web && web.Source is UrlWebViewSource source && !loadedWebViews.TryGetValue(web, out _))
            {
                loadedWebViews.Add(web, source);
                Load(web, source);
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
                LoadWebViews(child);
        }

        static async void Load(WebView web, UrlWebViewSource source)
        {
            web.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, source.Url));
            string url = source.Url;
            var result = WebNavigationResult.Success;
            try
            {
                using (var response = await browser.GetAsync(source.Url))
                {
                    url = response.RequestMessage.RequestUri.ToString();
                    if (!response.IsSuccessStatusCode)
                        result = WebNavigationResult.Failure;
                }
            }
            catch (Exception)
            {
                result = WebNavigationResult.Failure;
            }
            web.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = url }, url, result));
        }

        /// <summary>The phone's main thread; Send runs work there and waits for it.</summary>
        public static readonly SynchronizationContext MainThread = new MainThreadContext();

        /// <summary>The phone's main thread: runs posted work in order on one thread.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback, object)> queue = new System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback, object)>();

            readonly Thread thread;

            public MainThreadContext()
            {
                thread = new Thread(Run) { IsBackground = true, Name = "Phone main thread" };
                thread.Start();
            }

            void Run()
            {
                SetSynchronizationContext(this);
                foreach (var (callback, state) in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        callback(state);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("Unhandled on the main thread: " + e);
                    }
                }
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Add((d, state));
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == thread)
                {
                    d(state);
                    return;
                }
                Exception error = null;
                using (var done = new ManualResetEventSlim())
                {
                    Post(_ =>
                    {
                        try
                        {
                            d(state);
                        }
                        catch (Exception e)
                        {
                            error = e;
                        }
                        finally
                        {
                            done.Set();
                        }
                    }, null);
                    done.Wait();
                }
                if (error != null)
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        class CloseApplication : ICloseApplication
        {
            public void CloseApp()
            {
                Closed = true;
            }
        }

        /// <summary>Sign in with Apple is offered on iOS only, so this Android phone has none.</summary>
        class AppleSignIn : IAppleSignInService
        {
            public bool IsAvailable => Device.RuntimePlatform == Device.iOS;

            public Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId) =>
                Task.FromResult(AppleUser != null && AppleUser.UserId == userId ? AppleSignInCredentialState.Authorized : AppleSignInCredentialState.NotFound);

            public Task<AppleAccount> SignInAsync() => Task.FromResult(AppleUser);
        }

        class GoogleSignIn : IGoogleSignInService
        {
            public Task<AppleAccount> SignInAsync() => Task.FromResult(GoogleUser);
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
            /// <summary>
            /// Fixed sizes of 1080 by 1920 pixels at scale 3. Android reports the actual display's
            /// sizes.
            /// </summary>
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources()
            {
                var dictionary = new ResourceDictionary();
                // Each device style here is an empty Label style. Android fills these styles from
                // the theme's text appearances, such as font size and colour.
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
                // SendSignals runs on thread-pool timer threads every 16 ms. Android's ticker is
                // driven by the frame clock on the UI thread.
                timer = new Timer(_ => SendSignals(), null, 0, 16);
            }

            protected override void DisableTimer()
            {
                timer?.Dispose();
                timer = null;
            }
        }

        /// <summary>
        /// The app's own file store (the image cache among others): $PHONE_DATA_DIR/AppStore, or
        /// the user's local data folder's Phone/AppStore.
        /// </summary>
        class AppStore : IIsolatedStorageFile
        {
            static string Full(string path)
            {
                var dir = Environment.GetEnvironmentVariable("PHONE_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Phone");
                return Path.Combine(dir, "AppStore", path);
            }

            public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }

        class PlatformServices : IPlatformServices
        {
            static readonly HttpClient http = new HttpClient();

            /// <summary>
            /// Fixed false. On Android this is true when the caller is off the UI thread, so here
            /// Device.IsInvokeRequired never tells callers to switch threads.
            /// </summary>
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// Always Light, whereas Android reports the device's dark-mode setting.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            /// <summary>
            /// Runs the action at once on the calling thread, even a background one. Android posts
            /// it to the UI thread's looper, where it runs later.
            /// </summary>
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
                return new AppStore();
            }

            /// <summary>
            /// Empty: Device.OpenUri does nothing here, whereas Android starts an activity that
            /// views the address.
            /// </summary>
            public void OpenUriAction(Uri uri)
            {
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => MainThread.Post(state =>
                {
                    if (!callback())
                        timer.Dispose();
                }, null), null, interval, interval);
            }

            public void QuitApplication()
            {
                Closed = true;
            }

            /// <summary>
            /// Every view measures 0 by 0 here. The Android renderer measures the native view, so
            /// here any layout sized by its content gets zero.
            /// </summary>
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            {
                return new SizeRequest(new Size(0, 0));
            }
        }
    }
}
