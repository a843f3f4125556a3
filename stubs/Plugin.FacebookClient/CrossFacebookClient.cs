// Stand-in for Plugin.FacebookClient: a Facebook sign-in that has no signed-in user until a test names one, and signs out on Logout.
using System.Threading.Tasks;

namespace Plugin.FacebookClient
{
    public interface IFacebookClient
    {
        bool IsLoggedIn { get; }
        string UserId { get; }
        Task<bool> LoginAsync();
        void Logout();
    }

    public static class CrossFacebookClient
    {
        static readonly IFacebookClient current = new FacebookClientStandIn();

        public static IFacebookClient Current => current;

        // Test switches.
        /// <summary>Id of the signed-in Facebook user; null or empty means nobody is signed in.</summary>
        public static string SignedInUserId { get; set; }

        sealed class FacebookClientStandIn : IFacebookClient
        {
            public bool IsLoggedIn => !string.IsNullOrEmpty(SignedInUserId);

            public string UserId => SignedInUserId;

            /// <summary>Succeeds only when a user is signed in on the device.</summary>
            public Task<bool> LoginAsync() => Task.FromResult(IsLoggedIn);

            public void Logout()
            {
                SignedInUserId = null;
            }
        }
    }
}
