using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using draritra.Phone;
using Microsoft.AspNetCore.Builder;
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

        static object StartOnce()
        {
            Environment.SetEnvironmentVariable("PHONE_DATA_DIR", Path.Combine(Path.GetTempPath(), "draritra-tests-" + Guid.NewGuid().ToString("N")));
            Server = ShopServerHost.Start("http://127.0.0.1:0");
            Environment.SetEnvironmentVariable("SHOP_SERVICE_URL", ShopServerHost.Address(Server));
            PhoneDevice.Init();
            return new object();
        }

        /// <summary>Sets up before any test, so settings a test writes before starting the app go to the run's folder.</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void BeforeAnyTest() => _ = started;

        /// <summary>Opens the app afresh, as the phone does, with the settings it already has.</summary>
        public static App StartApp()
        {
            _ = started;
            PhoneDevice.Alerts.Clear();
            var app = new App();
            PhoneDevice.Start(app);
            return app;
        }

        public static MasterDetailPage Root(App app) => (MasterDetailPage)app.MainPage;

        public static Page Screen(App app) => ((NavigationPage)Root(app).Detail).CurrentPage;

        /// <summary>The views under an element, depth first.</summary>
        public static IEnumerable<Element> Views(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
                foreach (var view in Views(child))
                    yield return view;
        }

        public static List<string> Texts(Element element) =>
            Views(element).OfType<Label>().Select(l => l.Text).Where(t => !string.IsNullOrEmpty(t)).ToList();

        /// <summary>Waits for an async result the way a user watches the screen, up to ten seconds.</summary>
        public static void WaitUntil(Func<bool> condition, string what)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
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
                return condition();
            }
            catch (InvalidOperationException)
            {
                return false; // the screen changed while it was read
            }
        }
    }
}
