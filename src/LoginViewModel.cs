/*
 * Handles both login routes and the sign-up form, and sends the client to a fresh Home root on
 * success. Phone login validates locally, prefixes the dialling code and asks ClientManager.
 * Facebook, Google and Apple sign-in look the social id up through SocialClient, which logs an
 * existing client in or returns a new Client carrying the id for a sign-up page. SignUp validates
 * its fields, registers a corporate client with the same dialling prefix and the kept social id,
 * then opens activation with the new id.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using draritra.IServices;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Backs the login page (phone and password, guest, social sign-in) and the sign-up form of
    /// TabbedLoginPage, which registers a client and opens its activation.
    /// </summary>
    public class LoginViewModel : ObservableObject
    {
        private readonly INavigation _navigation;

        public ICommand OnLoginCommand { get; private set; }
        public ICommand ContinueAsGuestCommand { get; private set; }
        public ICommand OnFBLoginCommand { get; private set; }
        public ICommand OnGoogleLoginCommand { get; private set; }
        public ICommand OnAppleLoginCommand { get; private set; }
        public ICommand OnGoSignUpCommand { get; private set; }
        public ICommand OnGoSingnInCommand { get; private set; }
        public ICommand SignUpCommand { get; private set; }

        /// <summary>
        /// Login fields and sign-up fields are kept in separate fields, so the two forms never
        /// share values.
        /// </summary>
        string _phone, _password, _phoneErrorMsg, _passwordErrorMsg;
        bool _phoneErrorMsgVisible, _passwordErrorMsgVisible, _isBusy;
        string _signUpFirstName, _signUpLastName, _signUpPhone, _signUpEmail, _signUpPassword, _signUpErrorMsg;
        bool _signUpErrorMsgVisible;
        string _faceBookID;

        /// <summary>
        /// Passes false to the base, so SetProperty works without a lock.
        /// </summary>
        public LoginViewModel(INavigation navigation) : base(false)
        {
            _navigation = navigation;
            OnLoginCommand = new Command(async () => await Login());
            // Closes the modal login and leaves whatever page was under it.
            ContinueAsGuestCommand = new Command(async () => await _navigation.PopModalAsync());
            OnFBLoginCommand = new Command(async () => await FacebookLogin());
            // The sign-in method is passed uncalled, so SocialLogin decides when sign-in starts.
            OnGoogleLoginCommand = new Command(async () => await SocialLogin(DependencyService.Get<IGoogleSignInService>().SignInAsync));
            OnAppleLoginCommand = new Command(async () =>
            {
                var apple = DependencyService.Get<IAppleSignInService>();
                // Does nothing unless an Apple sign-in service is registered and reports itself
                // available.
                if (apple?.IsAvailable == true)
                    await SocialLogin(apple.SignInAsync);
            });
            OnGoSignUpCommand = new Command(async () => await _navigation.PushAsync(new TabbedLoginPage()));
            OnGoSingnInCommand = new Command(async () => await _navigation.PopAsync());
            SignUpCommand = new Command(async () => await SignUp());
        }

        /// <summary>The sign-up form; the flag only tells this constructor from the login page's.</summary>
        public LoginViewModel(INavigation navigation, bool signUp) : this(navigation)
        {
        }

        /// <summary>The sign-up form filled from a social account that has no client yet.</summary>
        public LoginViewModel(INavigation navigation, Client client) : this(navigation)
        {
            // Only the names, the e-mail and the social id are carried over, and the phone and
            // password are left to the user. The id is kept in _faceBookID whichever provider gave
            // it, and SignUp sends it out.
            SignUpFirstName = client.firstName;
            SignUpLastName = client.lastName;
            SignUpEmail = client.email;
            _faceBookID = client.faceBookID;
        }

        public string Phone
        {
            get { return _phone; }
            // Typing hides a shown phone error before the new value is stored.
            set { PhoneErrorMsgVisible = false; SetProperty(ref _phone, value); }
        }

        public string Password
        {
            get { return _password; }
            set { PasswordErrorMsgVisible = false; SetProperty(ref _password, value); }
        }

        public string PhoneErrorMsg
        {
            get { return _phoneErrorMsg; }
            set { SetProperty(ref _phoneErrorMsg, value); }
        }

        public bool PhoneErrorMsgVisible
        {
            get { return _phoneErrorMsgVisible; }
            set { SetProperty(ref _phoneErrorMsgVisible, value); }
        }

        public string PasswordErrorMsg
        {
            get { return _passwordErrorMsg; }
            set { SetProperty(ref _passwordErrorMsg, value); }
        }

        public bool PasswordErrorMsgVisible
        {
            get { return _passwordErrorMsgVisible; }
            set { SetProperty(ref _passwordErrorMsgVisible, value); }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            // IsNotBusy is derived, so its change is raised by hand whenever IsBusy really
            // changes.
            set { if (SetProperty(ref _isBusy, value)) OnPropertyChanged(nameof(IsNotBusy)); }
        }

        public bool IsNotBusy => !IsBusy;

        public string SignUpFirstName
        {
            get { return _signUpFirstName; }
            set { SetProperty(ref _signUpFirstName, value); }
        }

        public string SignUpLastName
        {
            get { return _signUpLastName; }
            set { SetProperty(ref _signUpLastName, value); }
        }

        public string SignUpPhone
        {
            get { return _signUpPhone; }
            set { SetProperty(ref _signUpPhone, value); }
        }

        public string SignUpEmail
        {
            get { return _signUpEmail; }
            set { SetProperty(ref _signUpEmail, value); }
        }

        public string SignUpPassword
        {
            get { return _signUpPassword; }
            set { SetProperty(ref _signUpPassword, value); }
        }

        public string SignUpErrorMsg
        {
            get { return _signUpErrorMsg; }
            set { SetProperty(ref _signUpErrorMsg, value); }
        }

        public bool SignUpErrorMsgVisible
        {
            get { return _signUpErrorMsgVisible; }
            set { SetProperty(ref _signUpErrorMsgVisible, value); }
        }

        /// <summary>
        /// The number as the server knows it: the dialling code picked on SearchCountryPage (Egypt
        /// until another is picked) before the typed number.
        /// </summary>
        static string WithCode(string number)
        {
            // Example: code 12 and number 3456 give +123456. With no code picked, or an empty one,
            // the number is sent as typed.
            var code = SearchCountryPage.countryPhoneCode?.Code;
            return string.IsNullOrEmpty(code) ? number : "+" + code + number;
        }

        public async Task Login()
        {
            if (string.IsNullOrWhiteSpace(Phone))
            {
                PhoneErrorMsg = Resx.AppResources.PhoneValidatorEntry;
                PhoneErrorMsgVisible = true;
                return;
            }
            // Here the password is only checked for presence; the length rule applies to sign-up
            // only.
            if (string.IsNullOrEmpty(Password))
            {
                PasswordErrorMsg = "Please enter your password";
                PasswordErrorMsgVisible = true;
                return;
            }

            IsBusy = true;
            // The manager refuses individual accounts and shows its own popups for them.
            var result = await ClientManager.DefaultManager.ClientLoginAsync(new ClientLoginModel { mobile = WithCode(Phone), password = Password });
            IsBusy = false;
            // A model means success. Without one, the server errors are joined one per line under
            // the password field. With neither, nothing more is shown here.
            if (result?.Model != null)
                await LoggedIn();
            else if (result?.Errors?.Count > 0)
            {
                PasswordErrorMsg = string.Join(Environment.NewLine, result.Errors);
                PasswordErrorMsgVisible = true;
            }
        }

        async Task FacebookLogin()
        {
            var facebook = Plugin.FacebookClient.CrossFacebookClient.Current;
            // A cancelled or failed Facebook login ends here without a message.
            if (!await facebook.LoginAsync())
                return;
            var client = await SocialClient(facebook.UserId);
            if (client != null)
                await _navigation.PushAsync(new TabbedLoginPage(client));
        }

        async Task SocialLogin(Func<Task<AppleAccount>> signIn)
        {
            var account = await signIn();
            // No account, or an account without a user id, ends the flow without a message.
            if (string.IsNullOrEmpty(account?.UserId))
                return;
            var client = await SocialClient(account.UserId);
            if (client != null)
            {
                // Splits the display name at its first space only: "first second third" gives
                // first name "first" and last name "second third". A one-word name leaves the last
                // name null, and a null name gives an empty first name.
                var names = (account.Name ?? string.Empty).Split(new[] { ' ' }, 2);
                client.firstName = names[0];
                client.lastName = names.Length > 1 ? names[1] : null;
                client.email = account.Email;
                await _navigation.PushAsync(new AppleSignUpPage(client));
            }
        }

        /// <summary>
        /// Logs in the client the social id belongs to and returns null; when no client has it,
        /// returns a new client holding the id for the sign-up.
        /// </summary>
        async Task<Client> SocialClient(string socialId)
        {
            IsBusy = true;
            var result = await ClientManager.DefaultManager.GetClientBySocialIdAsync(socialId);
            IsBusy = false;
            // A found client returns null even when SignIn gives null, so the caller opens no
            // sign-up page. Only a failed or empty lookup yields the new Client.
            if (result?.IsSubmittedSuccessfully == true && result.Model != null)
            {
                if (await ClientManager.DefaultManager.SignIn(result) != null)
                    await LoggedIn();
                return null;
            }
            return new Client { faceBookID = socialId };
        }

        async Task LoggedIn()
        {
            // Home becomes the detail root first, and then the modal login that covered it is
            // closed.
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            await _navigation.PopModalAsync();
        }

        public async Task SignUp()
        {
            // Hides an earlier error so that only the first failing check below is shown.
            SignUpErrorMsgVisible = false;
            if (string.IsNullOrWhiteSpace(SignUpFirstName) || string.IsNullOrWhiteSpace(SignUpLastName))
            {
                SignUpErrorMsg = Resx.AppResources.StringNameIsRequired;
                SignUpErrorMsgVisible = true;
                return;
            }
            if (string.IsNullOrWhiteSpace(SignUpPhone))
            {
                SignUpErrorMsg = Resx.AppResources.PhoneValidatorEntry;
                SignUpErrorMsgVisible = true;
                return;
            }
            // Example: a seven-character password is refused and an eight-character one is
            // accepted.
            if (string.IsNullOrEmpty(SignUpPassword) || SignUpPassword.Length < 8)
            {
                SignUpErrorMsg = Resx.AppResources.StringPasswordTooShort;
                SignUpErrorMsgVisible = true;
                return;
            }

            IsBusy = true;
            // Built once so that, after registration, the same model carrying the server's id is
            // handed to the activation page.
            var clientModel = new ClientModel
            {
                firstName = SignUpFirstName,
                lastName = SignUpLastName,
                mobile = WithCode(SignUpPhone),
                email = SignUpEmail,
                password = SignUpPassword,
                faceBookID = _faceBookID,
                isCorporate = true
            };
            var result = await ClientManager.DefaultManager.RegisterClientAsync(clientModel);
            IsBusy = false;
            if (result?.IsSubmittedSuccessfully == true)
            {
                clientModel.id = result.Model.id;
                await _navigation.PushAsync(new ActivateClientPage(clientModel));
            }
            else
            {
                // Server errors are listed one per line; with none, or with no response at all,
                // the fixed apology is shown.
                SignUpErrorMsg = result?.Errors?.Count > 0 ? string.Join(Environment.NewLine, result.Errors) : "Sorry we couldn't register you now. Please try again later!";
                SignUpErrorMsgVisible = true;
            }
        }
    }
}
