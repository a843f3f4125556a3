// Stand-in for Xamarin.Essentials: the installed app version, which a test can set.
namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        /// <summary>Test switch: the version the phone has installed.</summary>
        public static string CurrentVersion { get; set; } = "1.0.0";
    }
}
