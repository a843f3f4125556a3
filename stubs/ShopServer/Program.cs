// Stand-in for the shop's back end: starts the small working replacement of the server behind the
// app's Refit interfaces (src/OnlineServices) on Kestrel, bound to a loopback address only.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;

namespace ShopServer
{
    /// <summary>One text message the stand-in SMS gateway "sent".</summary>
    public record SmsMessage(string Mobile, string Purpose, string Code, string Text, DateTime SentAt);

    public static class ShopServerHost
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        static readonly ConcurrentQueue<SmsMessage> sent = new ConcurrentQueue<SmsMessage>();

        /// <summary>
        /// Billing stand-in switch for the Valu and card payment pages. False (the default): every
        /// payment page answers unpaid. Only a test's own code may set it; no route or setting does.
        /// </summary>
        public static bool PaymentsAnswerPaid { get; set; }

        /// <summary>Every SMS sent so far by any server started in this process, oldest first.</summary>
        public static IReadOnlyList<SmsMessage> SentSms => sent.ToArray();

        /// <summary>The last activation code sent to this mobile number, or null.</summary>
        public static string ActivationCode(string mobile) => LastCode(mobile, "activation");

        /// <summary>The last forgotten-password code sent to this mobile number, or null.</summary>
        public static string ForgetPasswordCode(string mobile) => LastCode(mobile, "reset");

        static string LastCode(string mobile, string purpose) =>
            sent.Where(m => m.Purpose == purpose && ShopStore.SameMobile(m.Mobile, mobile)).Select(m => m.Code).LastOrDefault();

        internal static void SendSms(string mobile, string purpose, string code)
        {
            var text = purpose == "activation"
                ? $"Your DrariTra activation code is {code}"
                : $"Your DrariTra password reset code is {code}";
            sent.Enqueue(new SmsMessage(mobile, purpose, code, text, DateTime.UtcNow));
            Console.WriteLine($"[SMS to {mobile}] {text}");
        }

        /// <summary>
        /// Starts the shop server on a loopback url (e.g. http://127.0.0.1:0 for a free port) and
        /// returns the running app; <see cref="Address"/> gives the address actually bound.
        /// </summary>
        public static WebApplication Start(string url = DefaultUrl, string seedPath = null, bool quiet = true)
        {
            var uri = new Uri(url);
            if (!(uri.IsLoopback || uri.Host == "localhost"))
                throw new ArgumentException("The shop server binds to loopback addresses only: " + url);

            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.WebHost.UseUrls(url);
            if (quiet)
            {
                builder.Logging.ClearProviders();
            }
            builder.Services.ConfigureHttpJsonOptions(o => ConfigureJson(o.SerializerOptions));
            builder.Services.AddSingleton(ShopStore.Load(seedPath ?? FindSeed()));

            var app = builder.Build();
            Routes.Map(app);
            app.Start();
            return app;
        }

        /// <summary>The first address the started app listens on, e.g. http://127.0.0.1:41234.</summary>
        public static string Address(WebApplication app) =>
            app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();

        /// <summary>The in-memory store behind a started app (contact and price-match messages ...).</summary>
        public static ShopStore StoreOf(WebApplication app) => app.Services.GetRequiredService<ShopStore>();

        static string FindSeed()
        {
            foreach (var dir in new[] { AppContext.BaseDirectory, Path.GetDirectoryName(typeof(ShopServerHost).Assembly.Location), Directory.GetCurrentDirectory() })
            {
                var path = Path.Combine(dir ?? ".", "seed.json");
                if (File.Exists(path)) return path;
            }
            throw new FileNotFoundException("seed.json was not found beside the shop server.");
        }

        /// <summary>
        /// Answers carry the exact C# property names of the app's model classes; requests are read
        /// whatever their case (Refit 16.4 sends camelCase through System.Text.Json).
        /// </summary>
        internal static void ConfigureJson(JsonSerializerOptions o)
        {
            o.PropertyNamingPolicy = null;
            o.DictionaryKeyPolicy = null;
            o.PropertyNameCaseInsensitive = true;
            o.NumberHandling = JsonNumberHandling.AllowReadingFromString;
            o.ReadCommentHandling = JsonCommentHandling.Skip;
            o.AllowTrailingCommas = true;
        }
    }

    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = ShopServerHost.DefaultUrl;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--urls" && i + 1 < args.Length) url = args[++i];
                else if (args[i].StartsWith("--urls=")) url = args[i].Substring("--urls=".Length);
            }
            url = url.Split(';')[0];
            var app = ShopServerHost.Start(url, quiet: false);
            Console.WriteLine("Shop server listening on " + ShopServerHost.Address(app));
            app.WaitForShutdown();
        }
    }
}
