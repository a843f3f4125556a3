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
        static void Tap(View view) => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view);

        static void Focus(VisualElement view)
        {
            var key = (BindablePropertyKey)typeof(VisualElement).GetField("IsFocusedPropertyKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            ((IElementController)view).SetValueFromRenderer(key, true);
        }

        /// <summary>Phone.WaitUntil with a longer limit: the first calls of a run are slow.</summary>
        static void Wait(System.Func<bool> condition, string what)
        {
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

        static void ClosePopups()
        {
            while (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();
        }

        static Page Modal(App app) => app.MainPage.Navigation.ModalStack.LastOrDefault() is NavigationPage nav ? nav.CurrentPage : null;

        static LoginPage OpenLogin(App app)
        {
            Tap(Phone.Root(app).Master.FindByName<Grid>("Login"));
            return Assert.IsType<LoginPage>(Modal(app));
        }

        /// <summary>Types into the login page's phone and password entries and taps Login.</summary>
        static void LogIn(LoginPage login, string phone, string password)
        {
            var entries = Phone.Views(login).OfType<Entry>().ToList();
            entries[0].Text = phone;
            entries[1].Text = password;
            Phone.Views(login).OfType<Button>().Single().Command.Execute(null);
        }

        static string MenuName(App app)
        {
            Phone.Root(app).IsPresented = true;
            return Phone.Root(app).Master.FindByName<Label>("NameLbL").Text;
        }

        static T Open<T>(App app, string menuEntry) where T : Page
        {
            var menu = (MainMenuViewModel)Phone.Root(app).Master.BindingContext;
            menu.MainMenuSelectedItem = menu.MainMenuEntries.Single(e => e.Name == menuEntry);
            return Assert.IsType<T>(Phone.Screen(app));
        }

        [Fact]
        public void CorporateClientLogsInWithPhoneAndPassword()
        {
            try
            {
                ClosePopups();
                var app = Phone.StartApp();
                var login = OpenLogin(app);
                var labels = Phone.Views(login).OfType<RoundedLabel>().ToList();

                LogIn(login, "", "Secret#123");
                Assert.True(labels[0].IsVisible);
                Assert.Equal("Please enter your phone number", labels[0].Text);
                LogIn(login, "01001234567", "");
                Assert.Equal("Please enter your password", labels[1].Text);
                LogIn(login, "01001234567", "Wrong#123");
                Wait(() => labels[1].IsVisible, "the wrong-password message");
                Assert.Equal("The mobile number or password is not correct.", labels[1].Text);

                LogIn(login, "01119876543", "Secret#123");
                Wait(() => PopupNavigation.Instance.PopupStack.Count > 0, "the individual-account refusal");
                Assert.Contains("Individual accounts", Phone.Texts(PopupNavigation.Instance.PopupStack.Last()).Last());
                Assert.False(UserSettings.IsLoggedUser);
                ClosePopups();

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
    }
}
