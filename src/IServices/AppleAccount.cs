/*
 * Holds an account's email, name, token, real-user status and user id as settable strings with no
 * checks.
 */
namespace draritra.IServices
{
    public class AppleAccount
    {
        public AppleAccount()
        {
        }

        public string Email { get; set; }
        public string Name { get; set; }
        public string Token { get; set; }
        public string RealUserStatus { get; set; }
        public string UserId { get; set; }
    }
}
