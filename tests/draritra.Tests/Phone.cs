using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using draritra.Phone;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using ShopServer;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace draritra.Tests
{
    /// <summary>
    /// The shop server on a free loopback port, the setting pointing at it, and the phone stand-in:
    /// each test starts the app as the phone does and acts as its user.
    /// </summary>
    public static class Phone
    {
        static readonly object started = StartOnce();
        public static WebApplication Server;

        /// <summary>Runs at load, so a test that sets a setting before starting the app writes it to the run's folder.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Load() => _ = started;

        static object StartOnce()
        {
            Environment.SetEnvironmentVariable("PHONE_DATA_DIR", Path.Combine(Path.GetTempPath(), "draritra-tests-" + Guid.NewGuid().ToString("N")));
            Server = ShopServerHost.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("SHOP_SERVICE_URL", ShopServerHost.Address(Server));
            PhoneDevice.Init();
            return new object();
        }

        /// <summary>
        /// Opens the app afresh, as the phone does, with the settings it already has; unless it is
        /// the app's first start on this phone, its welcome page was seen before.
        /// </summary>
        public static App StartApp(bool firstStart = false)
        {
            _ = started;
            if (!firstStart)
                UserSettings.IntroShowed = true;
            PhoneDevice.Alerts.Clear();
            App app = null;
            // The phone opens the app on its main thread, where the test's steps run too (OnMainThread).
            OnMainThread(() =>
            {
                app = new App();
                PhoneDevice.Start(app);
            });
            SynchronizationContext.SetSynchronizationContext(PhoneDevice.MainThread);
            return app;
        }

        /// <summary>
        /// A client who logged in earlier on this phone: the settings the app's login stores
        /// (ClientManager.SignIn) for the client the shop server answers a login with.
        /// </summary>
        public static void LogIn(int clientId)
        {
            _ = started;
            var store = ShopServerHost.StoreOf(Server);
            var client = JsonConvert.DeserializeObject<ClientModel>(store.Locked(() =>
                System.Text.Json.JsonSerializer.Serialize(store.ClientModelOut(store.Data.Clients.Single(c => c.Id == clientId)))));
            UserSettings.IsLoggedUser = true;
            UserSettings.UserName = client.firstName + " " + client.lastName;
            UserSettings.Email = client.email;
            UserSettings.ClientId = client.id;
            UserSettings.ClientImage = string.IsNullOrEmpty(client.imageName) ? "userImage.png" : client.imageName;
            UserSettings.SerializedClient = JsonConvert.SerializeObject(client);
        }

        public static MasterDetailPage Root(App app) => (MasterDetailPage)app.MainPage;

        public static Page Screen(App app) => ((NavigationPage)Root(app).Detail).CurrentPage;

        /// <summary>
        /// Runs a step on the phone's main thread, where the user's touches arrive and the app's own
        /// work runs, and waits for it.
        /// </summary>
        public static void OnMainThread(Action step) => PhoneDevice.MainThread.Send(_ => step(), null);

        /// <summary>The views under an element, depth first, as the main thread sees them.</summary>
        public static List<Element> Views(Element element)
        {
            var views = new List<Element>();
            OnMainThread(() => Walk(element, views));
            return views;
        }

        static void Walk(Element element, List<Element> views)
        {
            views.Add(element);
            foreach (var child in ((IElementController)element).LogicalChildren)
                Walk(child, views);
        }

        public static List<string> Texts(Element element) =>
            Views(element).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToList();

        /// <summary>Waits for an async result the way a user watches the screen, up to thirty seconds.</summary>
        public static void WaitUntil(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (!Holds(condition))
            {
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("Timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        static bool Holds(Func<bool> condition)
        {
            try
            {
                var holds = false;
                OnMainThread(() => holds = condition());
                return holds;
            }
            catch (InvalidOperationException)
            {
                return false; // what the condition reads is not on the screen yet
            }
        }
    }
}
