using System.Threading.Tasks;

namespace draritra.IServices
{
    /// <summary>
    /// Google sign-in, given by the Android platform; the account carries the Google user id,
    /// name and e-mail (or null when the user did not sign in).
    /// </summary>
    public interface IGoogleSignInService
    {
        Task<AppleAccount> SignInAsync();
    }
}
