/*
 * UI tests that drive the draritra app through its account flows: login and its checks, sign-up
 * with SMS activation, Facebook and Google sign-in, password reset and change, guest use and
 * logout, profile edits across restarts, the country-code picker, the no-connection page and the
 * back-button exit. Every step that touches a view runs through Phone.OnMainThread, and views are
 * found by type, order or x:Name. Asynchronous results are awaited with Wait, and SMS codes are
 * read from ShopServerHost. Most tests restore the shared statics (UserSettings, PhoneDevice,
 * Connectivity, the Facebook switch) in finally, so the next test starts logged out and online.
 */
using System.Linq;
using System.Reflection;
using draritra.IServices;
using draritra.Phone;
using Rg.Plugins.Popup.Services;
using ShopServer;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace draritra.Tests
{
    public class AccountTests
    {
        /// <summary>A user's tap: every tap recognizer of the view hears it.</summary>
        internal static void Tap(View view)
        {
            // The recognizer list is copied before the loop, so a tap handler that changes the
            // view's recognizers cannot break the enumeration.
            Phone.OnMainThread(() =>
            {
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    tap.SendTapped(view);
            });
        }

        /// <summary>
        /// Plain text must match exactly, but formatted text only has to contain the string; the
        /// "== true" turns a null FormattedText into no match. First throws when no label matches.
        /// </summary>
        static Label LabelWith(Page page, string text) => Phone.Views(page).OfType<Label>().First(l => l.Text == text || l.FormattedText?.ToString().Contains(text) == true);

        /// <summary>
        /// Throws when no modal is open (Last) or when the top modal is not a NavigationPage (the
        /// cast); Modal below returns null in both cases instead.
        /// </summary>
        static Page Top(App app) => ((NavigationPage)app.MainPage.Navigation.ModalStack.Last()).CurrentPage;

        /// <summary>Opens the login from the menu and logs in; the login closes.</summary>
        static void LogInFromMenu(App app, string phone)
        {
            // Every caller passes a number whose test-server account takes this password.
            LogIn(OpenLogin(app), phone, "Secret#123");
            Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the login to close");
        }

        /// <summary>Types the activation code the server sent by SMS and taps Activate; the account is logged in.</summary>
        static void Activate(App app, string mobile)
        {
            // The first tap is made with the code entry empty, so the code check label must appear
            // before the real code is typed.
            var activate = Assert.IsType<ActivateClientPage>(Top(app));
            Phone.OnMainThread(() => activate.FindByName<Button>("ActivationBtn").SendClicked());
            Assert.True(activate.FindByName<RoundedLabel>("codeVldLbL").IsVisible);
            // The code is the one the server host generated for this mobile number.
            Phone.OnMainThread(() => activate.FindByName<Entry>("codeEntry").Text = ShopServerHost.ActivationCode(mobile));
            Phone.OnMainThread(() => activate.FindByName<Button>("ActivationBtn").SendClicked());
            Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the activation to log in");
        }

        /// <summary>The view gets the focus, as the phone's renderer reports it.</summary>
        internal static void Focus(VisualElement view)
        {
            // IsFocused is read-only, so its key is read by reflection from VisualElement's static
            // field and set the way a renderer does. This fires the Focused handlers that a plain
            // property set cannot reach. The flags find the field whether it is public or not.
            var key = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Phone.OnMainThread(() => ((IElementController)view).SetValueFromRenderer(key, true));
        }

        /// <summary>Phone.WaitUntil with a longer limit: the first calls of a run are slow.</summary>
        static void Wait(System.Func<bool> condition, string what)
        {
            // Up to three tries: the filter swallows a timeout only while i is 0 or 1, so the
            // third timeout (i = 2) reaches the test. That gives three times Phone.WaitUntil's
            // limit.
            for (int i = 0; ; i++)
            {
                try
                {
                    Phone.WaitUntil(condition, what);
                    return;
                }
                catch (System.TimeoutException) when (i < 2)
                {
                }
            }
        }

        /// <summary>
        /// Pops every open popup on the main thread, so a popup left by an earlier step or test
        /// cannot hide the next one.
        /// </summary>
        internal static void ClosePopups()
        {
            Phone.OnMainThread(() =>
            {
                while (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync();
            });
        }

        /// <summary>
        /// Null when no modal is open or the top modal is not a NavigationPage.
        /// </summary>
        static Page Modal(App app) => app.MainPage.Navigation.ModalStack.LastOrDefault() is NavigationPage nav ? nav.CurrentPage : null;

        static LoginPage OpenLogin(App app)
        {
            // Taps the "Login" grid in the menu; the login must then be the top modal.
            Tap(Phone.Root(app).Master.FindByName<Grid>("Login"));
            return Assert.IsType<LoginPage>(Modal(app));
        }

        /// <summary>Types into the login page's phone and password entries and taps Login.</summary>
        static void LogIn(LoginPage login, string phone, string password)
        {
            // Entries in visual-tree order: the first takes the phone number, the second the
            // password. The login page must hold exactly one Button, whose command is run
            // directly.
            var entries = Phone.Views(login).OfType<Entry>().ToList();
            Phone.OnMainThread(() => entries[0].Text = phone);
            Phone.OnMainThread(() => entries[1].Text = password);
            Phone.OnMainThread(() => Phone.Views(login).OfType<Button>().Single().Command.Execute(null));
        }

        static string MenuName(App app)
        {
            // Opens the menu before the name label is read.
            Phone.OnMainThread(() => Phone.Root(app).IsPresented = true);
            return Phone.Root(app).Master.FindByName<Label>("NameLbL").Text;
        }

        static T Open<T>(App app, string menuEntry) where T : Page
        {
            // Picks the entry through the menu's view model instead of a tap; the name must match
            // exactly one entry, and the screen shown must then be of type T.
            var menu = (MainMenuViewModel)Phone.Root(app).Master.BindingContext;
            Phone.OnMainThread(() => menu.MainMenuSelectedItem = menu.MainMenuEntries.Single(e => e.Name == menuEntry));
            return Assert.IsType<T>(Phone.Screen(app));
        }

        [Fact]
        public void CorporateClientLogsInWithPhoneAndPassword()
        {
            try
            {
                // Clears popups a previous test may have left open.
                ClosePopups();
                var app = Phone.StartApp();
                var login = OpenLogin(app);
                // labels[0] shows the phone check and labels[1] the password check and the
                // server's answer.
                var labels = Phone.Views(login).OfType<RoundedLabel>().ToList();
                // The busy overlay is the one grid that holds an ActivityIndicator.
                var overlay = Phone.Views(login).OfType<Grid>().Single(g => g.Children.OfType<ActivityIndicator>().Any());
                bool overlayShown = false;
                // Records whether the overlay was ever shown, since it may already be hidden again
                // when the wait ends.
                overlay.PropertyChanged += (sender, args) => overlayShown |= args.PropertyName == nameof(Grid.IsVisible) && overlay.IsVisible;

                // The empty-field checks answer at once, without a Wait.
                LogIn(login, "", "Secret#123");
                Assert.True(labels[0].IsVisible);
                Assert.Equal("Please enter your phone number", labels[0].Text);
                LogIn(login, "01001234567", "");
                Assert.Equal("Please enter your password", labels[1].Text);
                // The wrong-password answer comes from the server, so the test waits for it.
                LogIn(login, "01001234567", "Wrong#123");
                Wait(() => labels[1].IsVisible, "the wrong-password message");
                Assert.Equal("The mobile number or password is not correct.", labels[1].Text);
                Assert.True(overlayShown);

                // This number belongs to an individual account: the app refuses it with a popup
                // and stays logged out.
                LogIn(login, "01119876543", "Secret#123");
                Wait(() => PopupNavigation.Instance.PopupStack.Count > 0, "the individual-account refusal");
                Assert.Contains("Individual accounts", Phone.Texts(PopupNavigation.Instance.PopupStack.Last()).Last());
                Assert.False(UserSettings.IsLoggedUser);
                ClosePopups();

                // The corporate account logs in: the login closes, the menu shows the client's
                // name, and Logout replaces Login.
                LogIn(login, "01001234567", "Secret#123");
                Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the login to close");
                Assert.Equal("Mona Adel", MenuName(app));
                Assert.True(Phone.Root(app).Master.FindByName<Grid>("Logout").IsVisible);
                Assert.False(Phone.Root(app).Master.FindByName<Grid>("Login").IsVisible);
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }
    
        [Fact]
        public void SignUpRegistersAndTheSmsCodeActivates()
        {
            try
            {
                var app = Phone.StartApp();
                Tap(LabelWith(OpenLogin(app), "Sign"));
                var signUp = Assert.IsType<TabbedLoginPage>(Top(app));
                // Indices follow the page's entries in visual-tree order; 3 to 7 are the fields
                // the sign-up needs here.
                var entries = Phone.Views(signUp).OfType<Entry>().ToList();
                Phone.OnMainThread(() => entries[3].Text = "Laila");
                Phone.OnMainThread(() => entries[4].Text = "Hassan");
                Phone.OnMainThread(() => entries[5].Text = "01555000111");
                Phone.OnMainThread(() => entries[6].Text = "laila@example.com");
                Phone.OnMainThread(() => entries[7].Text = "Laila#2024");
                // The last Button of the page is the one that submits the sign-up.
                Phone.OnMainThread(() => Phone.Views(signUp).OfType<Button>().Last().SendClicked());
                Wait(() => Top(app) is ActivateClientPage, "the activation page");

                Activate(app, "01555000111");
                Assert.True(UserSettings.IsLoggedUser);
                Assert.Equal("Laila Hassan", MenuName(app));

                // The account it made logs in again.
                UserSettings.ClearAllData();
                LogIn(OpenLogin(app), "01555000111", "Laila#2024");
                Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the login of the new account");
                Assert.True(UserSettings.IsLoggedUser);
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void SocialSignInLogsInOrCompletesANewAccount()
        {
            try
            {
                var app = Phone.StartApp();
                var login = OpenLogin(app);
                var buttons = Phone.Views(login).OfType<ImageButton>().ToList();
                Assert.True(buttons[1].IsVisible); // Google on Android
                // The Apple sign-in is the grid whose image is appleIcon.png; it must stay hidden.
                Assert.False(Phone.Views(login).OfType<Grid>().Single(g => g.Children.OfType<Image>().Any(i => i.Source is FileImageSource f && f.File == "appleIcon.png")).IsVisible);

                // An unknown Facebook id makes the app open the sign-up instead of logging in; the
                // test pops that page again.
                Plugin.FacebookClient.CrossFacebookClient.SignedInUserId = "fb-9999";
                Phone.OnMainThread(() => buttons[0].Command.Execute(null));
                Wait(() => Top(app) is TabbedLoginPage, "the sign-up for an unknown Facebook user");
                Phone.OnMainThread(() => Top(app).Navigation.PopAsync());

                // A Facebook id the server knows logs straight in.
                Plugin.FacebookClient.CrossFacebookClient.SignedInUserId = "fb-1001";
                Phone.OnMainThread(() => buttons[0].Command.Execute(null));
                Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the Facebook login");
                Assert.Equal("Mona Adel", MenuName(app));

                UserSettings.ClearAllData();
                // A Google user the server does not know is sent to AppleSignUpPage, which asks
                // for a mobile number that must then be activated by SMS.
                PhoneDevice.GoogleUser = new AppleAccount { UserId = "g-2002", Name = "Sara Nabil", Email = "sara@example.com" };
                login = OpenLogin(app);
                Phone.OnMainThread(() => Phone.Views(login).OfType<ImageButton>().ElementAt(1).Command.Execute(null));
                Wait(() => Top(app) is AppleSignUpPage, "the sign-up of a new Google user");
                var appleSignUp = Top(app);
                Phone.OnMainThread(() => Phone.Views(appleSignUp).OfType<Entry>().First().Text = "01555000222");
                Phone.OnMainThread(() => Phone.Views(appleSignUp).OfType<Button>().Single().SendClicked());
                Wait(() => Top(app) is ActivateClientPage, "the activation page");
                Activate(app, "01555000222");
                Assert.Equal("Sara Nabil", MenuName(app));

                // The same Google user now has an account, so the second sign-in logs straight in.
                UserSettings.ClearAllData();
                login = OpenLogin(app);
                Phone.OnMainThread(() => Phone.Views(login).OfType<ImageButton>().ElementAt(1).Command.Execute(null));
                Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the Google login of the new account");
                Assert.True(UserSettings.IsLoggedUser);
            }
            finally
            {
                // Resets the sign-in switches so later tests start with no social user.
                Plugin.FacebookClient.CrossFacebookClient.SignedInUserId = null;
                PhoneDevice.GoogleUser = null;
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void ForgottenPasswordIsResetWithTheSmsCode()
        {
            try
            {
                ClosePopups();
                var app = Phone.StartApp();
                Tap(LabelWith(OpenLogin(app), "Forgot Password?"));
                var forget = Assert.IsType<ForgetPasswordPage>(Top(app));
                Phone.OnMainThread(() => forget.FindByName<Entry>("phoneEntry").Text = "01223334444");
                Phone.OnMainThread(() => forget.FindByName<Button>("SendBtn").SendClicked());
                Wait(() => Top(app) is ResetPasswordPage, "the reset page");

                var reset = Top(app);
                var send = reset.FindByName<Button>("SendBtn");
                // Sending with the code empty must show the code check first.
                Phone.OnMainThread(send.SendClicked);
                Assert.True(reset.FindByName<RoundedLabel>("codeVldLbL").IsVisible);
                Phone.OnMainThread(() => reset.FindByName<Entry>("codeEntry").Text = ShopServerHost.ForgetPasswordCode("01223334444"));
                // "Short#1" is seven characters, one below the eight the check asks for.
                Phone.OnMainThread(() => reset.FindByName<Entry>("newPasswordEntry").Text = "Short#1");
                Phone.OnMainThread(send.SendClicked);
                Assert.Equal("Password must be at least 8 characters", reset.FindByName<RoundedLabel>("newPassVldLbL").Text);
                Phone.OnMainThread(() => reset.FindByName<Entry>("newPasswordEntry").Text = "Secret#123");
                Phone.OnMainThread(() => reset.FindByName<Entry>("confirmationPasswordEntry").Text = "Secret#321");
                // The mismatch label is checked before the tap, so it must appear as the
                // confirmation is typed.
                Assert.True(reset.FindByName<RoundedLabel>("confPassVldLbL").IsVisible);
                Phone.OnMainThread(send.SendClicked);
                Phone.OnMainThread(() => reset.FindByName<Entry>("confirmationPasswordEntry").Text = "Secret#123");
                Phone.OnMainThread(send.SendClicked);
                Wait(() => PopupNavigation.Instance.PopupStack.Count > 0, "the reset confirmation");
                Assert.Contains("Your password has been reset!", Phone.Texts(PopupNavigation.Instance.PopupStack.Last()).Last());
                ClosePopups();

                // After the confirmation popup closes, the top modal's current page is itself a
                // NavigationPage that holds the login.
                Wait(() => Top(app) is NavigationPage, "the login after the reset");
                var login = Assert.IsType<LoginPage>(((NavigationPage)Top(app)).CurrentPage);
                LogIn(login, "01223334444", "Secret#123");
                Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the login with the new password");
                // 3 is the client id of this number's account on the test server.
                Assert.Equal(3, UserSettings.ClientId);
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void GuestContinuesAndLogoutAsksClearsAndShowsLogin()
        {
            try
            {
                var app = Phone.StartApp();
                Tap(LabelWith(OpenLogin(app), "Continue as guest"));
                Wait(() => app.MainPage.Navigation.ModalStack.Count == 0, "the login to close");
                Assert.False(UserSettings.IsLoggedUser);

                LogInFromMenu(app, "01001234567");
                // True answers yes to the next alert.
                PhoneDevice.AlertAnswer = true;
                Tap(Phone.Root(app).Master.FindByName<Grid>("Logout"));
                Wait(() => Modal(app) is LoginPage, "the login after logging out");
                // Alerts are recorded as title, a colon and the message.
                Assert.Contains("DrariTra: Are you sure you want to log out?", PhoneDevice.Alerts);
                Assert.False(UserSettings.IsLoggedUser);
                Assert.Equal(0, UserSettings.ClientId);
            }
            finally
            {
                PhoneDevice.AlertAnswer = false;
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void ProfileEditsHoldAcrossARestart()
        {
            try
            {
                // Logs in on one app start, then starts the app again, so every later check reads
                // state that survived a restart.
                LogInFromMenu(Phone.StartApp(), "01223334444");
                var app = Phone.StartApp();
                var name = Open<UpdateClientNamePage>(app, "Update Name");
                var entries = Phone.Views(name).OfType<Entry>().ToList();
                // entries[0] holds the first name and entries[1] the part that is replaced; the
                // menu shows both joined by a space.
                Assert.Equal("Hany", entries[0].Text);
                Phone.OnMainThread(() => entries[1].Text = "Fawzy Co");
                Phone.OnMainThread(() => Phone.Views(name).OfType<Button>().Single().Command.Execute(null));
                Wait(() => Phone.Root(app).Master.FindByName<Label>("NameLbL").Text == "Hany Fawzy Co", "the new name in the menu");
                Wait(() => Phone.Screen(app) is HomePage, "Home after the save");

                app = Phone.StartApp();
                Assert.Equal("Hany Fawzy Co", MenuName(app));
                var address = Open<UpdateClientAddressPage>(app, "Update Default Address");
                var pickers = Phone.Views(address).OfType<Picker>().ToList();
                // The cities load after the page opens, so the test waits for the client's city to
                // be selected.
                Wait(() => (pickers[1].SelectedItem as City)?.Name == "Alexandria" && pickers[1].SelectedIndex >= 0, "the client's city");
                // Choosing a country reloads the city list; Riyadh appears only after that reload.
                Phone.OnMainThread(() => pickers[0].SelectedIndex = pickers[0].ItemsSource.Cast<Country>().ToList().FindIndex(c => c.Name == "Saudi Arabia"));
                Wait(() => pickers[1].ItemsSource?.Cast<City>().Any(c => c.Name == "Riyadh") == true, "the Saudi cities");
                // City, street and save run in one main-thread step, so the save sees both new
                // values.
                Phone.OnMainThread(() =>
                {
                    pickers[1].SelectedIndex = pickers[1].ItemsSource.Cast<City>().ToList().FindIndex(c => c.Name == "Riyadh");
                    Phone.Views(address).OfType<Entry>().Single().Text = "King Fahd Rd";
                    Phone.Views(address).OfType<Button>().Single().Command.Execute(null);
                });
                Wait(() => Phone.Screen(app) is HomePage, "Home after the address is saved");

                // A third start proves that the address and the name were stored, not only shown.
                app = Phone.StartApp();
                address = Open<UpdateClientAddressPage>(app, "Update Default Address");
                pickers = Phone.Views(address).OfType<Picker>().ToList();
                Wait(() => (pickers[1].SelectedItem as City)?.Name == "Riyadh", "the saved city");
                Assert.Equal("Saudi Arabia", ((Country)pickers[0].SelectedItem).Name);
                Assert.Equal("King Fahd Rd", Phone.Views(address).OfType<Entry>().Single().Text);
                Assert.Equal("Hany Fawzy Co", MenuName(app));
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void PasswordChangeChecksOldNewAndConfirmation()
        {
            try
            {
                LogInFromMenu(Phone.StartApp(), "01001234567");
                var app = Phone.StartApp();
                var page = Open<UpdateClientPasswordPage>(app, "Change Password");
                var entries = Phone.Views(page).OfType<Entry>().ToList();
                var error = Phone.Views(page).OfType<RoundedLabel>().Single();
                // Each attempt waits until the view model is no longer busy, so the error label is
                // read after the server has answered.
                void Change(string old, string password, string confirmation)
                {
                    Phone.OnMainThread(() => entries[0].Text = old);
                    Phone.OnMainThread(() => entries[1].Text = password);
                    Phone.OnMainThread(() => entries[2].Text = confirmation);
                    Phone.OnMainThread(() => Phone.Views(page).OfType<Button>().Single().Command.Execute(null));
                    Wait(() => !((ChangePasswordViewModel)page.BindingContext).IsBusy, "the change");
                }

                Change("Secret#123", "Short#1", "Short#1");
                Assert.Equal("Password must be at least 8 characters", error.Text);
                Change("Secret#123", "Changed#456", "Changed#654");
                Assert.Equal("Passwords do not match", error.Text);
                Change("Wrong#123", "Changed#456", "Changed#456");
                Assert.Equal("The current password is not correct.", error.Text);
                // A successful change hides the error and returns to Home.
                Change("Secret#123", "Changed#456", "Changed#456");
                Assert.False(error.IsVisible);
                Wait(() => Phone.Screen(app) is HomePage, "Home after the change");
                page = Open<UpdateClientPasswordPage>(app, "Change Password");
                entries = Phone.Views(page).OfType<Entry>().ToList();
                error = Phone.Views(page).OfType<RoundedLabel>().Single();
                // The password is changed back, because other tests log in to this account with
                // Secret#123.
                Change("Changed#456", "Secret#123", "Secret#123");
                Assert.False(error.IsVisible);
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void PickedCountryCodeGoesBeforeTheSignUpNumber()
        {
            var app = Phone.StartApp();
            Tap(LabelWith(OpenLogin(app), "Sign"));
            var signUp = Assert.IsType<TabbedLoginPage>(Top(app));
            // Focusing the code entry, as a renderer would, opens the country search page.
            Focus(signUp.FindByName<Entry>("phoneCodeEntry"));
            var picker = Assert.IsType<SearchCountryPage>(Top(app));
            var list = picker.FindByName<ListView>("CountrieslistView");
            // The search filters the list as it is typed: "zimb" leaves only the country with code
            // 263.
            Phone.OnMainThread(() => picker.FindByName<SearchBar>("searchBar").Text = "zimb");
            Assert.Equal("263", Assert.Single(list.ItemsSource.Cast<CountryCode>()).Code);
            Phone.OnMainThread(() => picker.FindByName<SearchBar>("searchBar").Text = "saudi");
            var saudi = Assert.Single(list.ItemsSource.Cast<CountryCode>());
            // Selecting a country closes the picker and writes its code into the code entry.
            Phone.OnMainThread(() => list.SelectedItem = saudi);
            Wait(() => Top(app) == signUp, "the picker to close");
            Assert.Equal("966", signUp.FindByName<Entry>("phoneCodeEntry").Text);

            var entries = Phone.Views(signUp).OfType<Entry>().ToList();
            Phone.OnMainThread(() => entries[3].Text = "Omar");
            Phone.OnMainThread(() => entries[4].Text = "Saleh");
            Phone.OnMainThread(() => entries[5].Text = "0501234567");
            // entries[6] is left empty here, and the activation page still appears.
            Phone.OnMainThread(() => entries[7].Text = "Omar#2024x");
            Phone.OnMainThread(() => Phone.Views(signUp).OfType<Button>().Last().SendClicked());
            Wait(() => Top(app) is ActivateClientPage, "the activation page");
            // The SMS number is "+", the code and the number as typed, leading zero kept: "+" +
            // "966" + "0501234567" gives "+9660501234567".
            Assert.Equal("+9660501234567", ShopServerHost.SentSms.Last().Mobile);
        }

        [Fact]
        public void WithoutConnectionTheNoInternetPageShows()
        {
            try
            {
                var app = Phone.StartApp();
                var name = Open<UpdateClientNamePage>(app, "Update Name");
                // The network is cut only after the page is open, so the failure comes from the
                // save.
                Connectivity.NetworkAccess = NetworkAccess.None;
                Phone.OnMainThread(() => Phone.Views(name).OfType<Button>().Single().Command.Execute(null));
                Wait(() => Phone.Screen(app) is NoInternetConnectionPage, "the no-connection page");
            }
            finally
            {
                // Connectivity is static and shared, so it must be set back to online for the
                // other tests.
                Connectivity.NetworkAccess = NetworkAccess.Internet;
            }
        }

        [Fact]
        public void BackOnHomeOrLoginAsksAndYesClosesTheApp()
        {
            try
            {
                var app = Phone.StartApp();
                // With a no answer the question is asked but the app stays open.
                PhoneDevice.AlertAnswer = false;
                Phone.OnMainThread(() => Phone.Screen(app).SendBackButtonPressed());
                Wait(() => PhoneDevice.Alerts.Contains("DrariTra: Are you sure you want to exit DrariTra?"), "the exit question");
                Assert.False(PhoneDevice.Closed);
                PhoneDevice.AlertAnswer = true;
                Phone.OnMainThread(() => Phone.Screen(app).SendBackButtonPressed());
                Wait(() => PhoneDevice.Closed, "the app to close");

                PhoneDevice.Closed = false;
                var login = OpenLogin(app);
                // AlertAnswer is still true, so the question asked from the login is answered yes
                // and the app closes.
                Phone.OnMainThread(() => login.SendBackButtonPressed());
                Wait(() => PhoneDevice.Closed, "the app to close from the login");
            }
            finally
            {
                // Both device switches are static; they are set back so later alerts are answered
                // no and the app counts as open.
                PhoneDevice.AlertAnswer = false;
                PhoneDevice.Closed = false;
            }
        }
    }
}
