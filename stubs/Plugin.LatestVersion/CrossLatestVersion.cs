// Stand-in for Plugin.LatestVersion: a pretend app store that compares its version with the installed one and records store visits.
using System;
using System.Threading.Tasks;
using Plugin.LatestVersion.Abstractions;
using Xamarin.Essentials;

namespace Plugin.LatestVersion
{
    public static class CrossLatestVersion
    {
        static readonly ILatestVersion current = new StoreLatestVersion();

        public static ILatestVersion Current => current;

        // Test switches.
        /// <summary>The newest version the store offers; null means the store has the installed one.</summary>
        public static string StoreVersion { get; set; }

        /// <summary>How many times OpenAppInStore was called.</summary>
        public static int OpenAppInStoreCount { get; set; }

        sealed class StoreLatestVersion : ILatestVersion
        {
            public Task<bool> IsUsingLatestVersion()
            {
                var installed = VersionTracking.CurrentVersion;
                var store = StoreVersion;
                if (store == null)
                    return Task.FromResult(true);

                // Dotted numbers compare numerically (1.10 > 1.9); anything else must match exactly.
                if (Version.TryParse(Normalize(installed), out var have) && Version.TryParse(Normalize(store), out var offered))
                    return Task.FromResult(have >= offered);
                return Task.FromResult(string.Equals(installed, store, StringComparison.Ordinal));
            }

            public Task OpenAppInStore()
            {
                OpenAppInStoreCount++;
                return Task.CompletedTask;
            }

            // System.Version needs at least two parts: "2" becomes "2.0".
            static string Normalize(string version)
            {
                if (version == null)
                    return null;
                version = version.Trim();
                return version.IndexOf('.') < 0 ? version + ".0" : version;
            }
        }
    }
}
