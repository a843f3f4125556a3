/*
 * Declares the Apple sign-in contract: callers check IsAvailable, then sign in for an AppleAccount
 * or query a user's credential state.
 */
using System.Threading.Tasks;

namespace draritra.IServices {
    public enum AppleSignInCredentialState {
        Authorized = 0,
        Revoked = 1,
        NotFound = 2,
        Unknown = 3
    }
    public interface IAppleSignInService {
        bool IsAvailable { get; }
        Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);

        Task<AppleAccount> SignInAsync();
    }
}
