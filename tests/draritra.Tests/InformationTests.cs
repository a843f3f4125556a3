/*
 * Covers the menu's information pages, the language switch, the first-start welcome, the contact
 * form and the store update prompt. OpenFromMenu selects a menu entry by name and TapMenuLabel
 * taps a label; both look only in the root's master page and make the change on the main thread.
 * Tests that change shared state (the version, the culture, the user settings, the store version
 * or the alert answer) put it back in finally, so the next test starts from the same defaults.
 */
using System;
using System.Linq;
using System.Reflection;
using draritra.Phone;
using Plugin.LatestVersion;
using Rg.Plugins.Popup.Services;
using ShopServer;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace draritra.Tests
{
    /// <summary>About us, our customers, the language switch, the intro and the app-store update check.</summary>
    public class InformationTests
    {
        internal static void OpenFromMenu(App app, string name)
        {
            var menu = Phone.Views(Phone.Root(app).Master).OfType<ListView>().Single();
            // Single throws when no entry or more than one entry has that name, so a renamed entry
            // fails here instead of opening another page.
            Phone.OnMainThread(() => menu.SelectedItem = menu.ItemsSource.Cast<MainMenuEntry>().Single(e => e.Name == name));
        }

        internal static void TapMenuLabel(App app, string text)
        {
            var label = Phone.Views(Phone.Root(app).Master).OfType<Label>().Single(l => l.Text == text);
            // The label must be visible before it is tapped.
            Assert.True(label.IsVisible);
            Phone.OnMainThread(() => label.GestureRecognizers.OfType<TapGestureRecognizer>().Single().SendTapped(label));
        }

        static App StartOnHome(bool firstStart = false)
        {
            var app = Phone.StartApp(firstStart);
            var home = Phone.Screen(app);
            // The latest item's name marks Home as loaded before the app is returned.
            Phone.WaitUntil(() => Phone.Texts(home).Contains("Samsung Split AC 1.5HP"), "Home's latest items");
            return app;
        }

        [Fact]
        public void AboutUsAndOurCustomersOpenFromTheMenu()
        {
            // The about page's version label shows this value. finally restores 1.0.0, which the
            // Arabic about page expects.
            VersionTracking.CurrentVersion = "2.4.1";
            try
            {
                var app = StartOnHome();

                OpenFromMenu(app, "About Us");
                var about = Assert.IsType<AboutUsPage>(Phone.Screen(app));
                Assert.StartsWith("draritra was founded", about.FindByName<Label>("WhoweText").Text);
                Assert.Equal("Version 2.4.1", about.FindByName<Label>("versionNumLbL").Text);
                // The year is taken when the test runs, so the check holds in any year.
                Assert.Equal("© " + DateTime.Now.Year + " draritra", about.FindByName<Label>("versionLbL").Text);

                OpenFromMenu(app, "Our Customers");
                var customers = Phone.Views(Assert.IsType<OurCustomerPage>(Phone.Screen(app))).OfType<GridView>().Single();
                var names = customers.ItemsSource.Cast<Customer>().Select(c => c.Name).ToList();
                // At least 20 customers are required and only the first name is fixed, so the list
                // can grow without breaking the check.
                Assert.True(names.Count >= 20);
                Assert.Equal("Sample Client 01", names[0]);
            }
            finally
            {
                VersionTracking.CurrentVersion = "1.0.0";
            }
        }

        /// <summary>
        /// The phone opens the app in a new process: what earlier app starts of this run hooked to
        /// the language services goes, as it would (each start hooks a Home-opening handler).
        /// </summary>
        internal static void ForgetEarlierStarts()
        {
            // Field-like events keep their handlers in a private instance field with the event's
            // name, and setting it to null drops every handler at once. For an event without such
            // a field, GetField would return null and SetValue would throw.
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            Phone.OnMainThread(() =>
            {
                typeof(DefaultCultureService).GetField(nameof(DefaultCultureService.CurrentCultureChanged), flags).SetValue(DefaultCultureService.Instance, null);
                typeof(DefaultLayoutDirectionService).GetField(nameof(DefaultLayoutDirectionService.LayoutDirectionChanged), flags).SetValue(DefaultLayoutDirectionService.Instance, null);
            });
        }

        [Fact]
        public void LanguageSwitchesToArabicRightToLeftAndBack()
        {
            // Earlier starts are forgotten first, so only this app's handler reacts to the culture
            // change.
            ForgetEarlierStarts();
            var app = StartOnHome();
            var firstHome = Phone.Screen(app);
            try
            {
                TapMenuLabel(app, "عربي");

                // The switch opens a new Home instance, so a Home other than the first one shows
                // that Home was reopened.
                Phone.WaitUntil(() => Phone.Screen(app) is HomePage && Phone.Screen(app) != firstHome, "Home reopened");
                // The menu list is read once and reused after switching back, so the English check
                // relies on the same list getting a new ItemsSource.
                var menu = Phone.Views(Phone.Root(app).Master).OfType<ListView>().Single();
                var names = menu.ItemsSource.Cast<MainMenuEntry>().Select(e => e.Name).ToList();
                Assert.Equal("الرئيسية", names[0]);
                Assert.Contains("من نحن", names);
                var themes = Application.Current.Resources.MergedDictionaries;
                // Exactly one right-to-left theme is merged and no left-to-right theme remains, so
                // the two never apply together.
                Assert.Single(themes.OfType<RTLTheme>());
                Assert.Empty(themes.OfType<LTRTheme>());
                Assert.Equal(LayoutDirection.Rtl, CultureSettings.LayoutDirectionService.LayoutDirection);

                OpenFromMenu(app, "من نحن");
                var about = Assert.IsType<AboutUsPage>(Phone.Screen(app));
                Assert.StartsWith("تأسست", about.FindByName<Label>("WhoweText").Text);
                Assert.Equal("إصدار 1.0.0", about.FindByName<Label>("versionNumLbL").Text);

                TapMenuLabel(app, "English");
                Phone.WaitUntil(() => Phone.Screen(app) is HomePage, "Home reopened in English");
                Assert.Equal("Home", menu.ItemsSource.Cast<MainMenuEntry>().First().Name);
                Assert.Single(themes.OfType<LTRTheme>());
                Assert.Equal(LayoutDirection.Ltr, CultureSettings.LayoutDirectionService.LayoutDirection);
            }
            finally
            {
                // The culture is set back to English only when a failure left it elsewhere, so
                // later tests see English texts.
                if (CultureSettings.CultureService.CurrentCulture.Name != "en")
                    Phone.OnMainThread(() => CultureSettings.SetCulture("en"));
            }
        }

        [Fact]
        public void WelcomePageShowsOnTheFirstStartOnly()
        {
            // The data is cleared before the test so this start counts as the first, and after it
            // so the state the welcome leaves does not reach other tests.
            UserSettings.ClearAllData();
            try
            {
                var app = StartOnHome(firstStart: true);
                var welcome = Assert.IsType<WelcomeStarterPage>(app.MainPage.Navigation.ModalStack.Single());
                Assert.Contains("Welcome to DrariTra", Phone.Texts(welcome));

                // The second start is also flagged as first but opens no modal, because what the
                // first start kept is enough to skip the welcome.
                var again = StartOnHome(firstStart: true);
                Assert.Empty(again.MainPage.Navigation.ModalStack);
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void ContactUsChecksEachFieldThenTheServerKeepsTheMessage()
        {
            // The server's message store is read directly, and its count before sending shows
            // whether a message got through.
            var messages = ShopServerHost.StoreOf(Phone.Server).Messages;
            var before = messages.Count;
            var app = StartOnHome();
            OpenFromMenu(app, "Contact Us");
            var page = Assert.IsType<ContactUsPage>(Phone.Screen(app));
            // The three entries are taken in page order: name, email, then subject.
            var entries = Phone.Views(page).OfType<Entry>().ToList();
            var error = Phone.Views(page).OfType<RoundedLabel>().Single();
            var send = Phone.Views(page).OfType<Button>().Single();

            Phone.OnMainThread(() => entries[0].Text = "Mona Adel");
            Phone.OnMainThread(() => entries[1].Text = "mona@example.com");
            Phone.OnMainThread(() => Phone.Views(page).OfType<Editor>().Single().Text = "Is the split AC in stock?");
            Phone.OnMainThread(send.SendClicked);
            Assert.True(error.IsVisible);
            Assert.Equal("Please enter a subject", error.Text);
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            // With the subject missing, the form stops on the client: the error shows, no popup
            // opens and the server keeps nothing.
            Assert.Equal(before, messages.Count);

            Phone.OnMainThread(() => entries[2].Text = "Stock");
            Phone.OnMainThread(send.SendClicked);
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1, "the answer");
            Assert.False(error.IsVisible);
            Assert.Contains("Thank you! Your message has been sent.", Phone.Texts(PopupNavigation.Instance.PopupStack[0]).Select(t => t.Trim()));
            // The new message is the store's last one; its kind and four fields are compared as
            // one tuple.
            var kept = messages.Last();
            Assert.Equal(before + 1, messages.Count);
            Assert.Equal(("contact-us", "Mona Adel", "mona@example.com", "Stock", "Is the split AC in stock?"), (kept.Kind, kept.Name, kept.Email, kept.Subject, kept.Text));
            Phone.OnMainThread(() => PopupNavigation.Instance.PopAsync());
        }

        [Fact]
        public void UpdateIsOfferedOnlyWhenTheStoreHasANewerVersion()
        {
            // The store visits so far are recorded, so only the visit this test causes is counted.
            var storeVisits = CrossLatestVersion.OpenAppInStoreCount;
            StartOnHome();
            // With no store version set, no update alert appears.
            Assert.DoesNotContain(PhoneDevice.Alerts, a => a.StartsWith("DrariTra: For a better user experience"));

            // 1.1.0 is newer than the 1.0.0 the other tests expect; with the alert answered yes,
            // the store opens once more.
            CrossLatestVersion.StoreVersion = "1.1.0";
            PhoneDevice.AlertAnswer = true;
            try
            {
                StartOnHome();
                Phone.WaitUntil(() => CrossLatestVersion.OpenAppInStoreCount == storeVisits + 1, "the store to open");
                Assert.Contains(PhoneDevice.Alerts, a => a.StartsWith("DrariTra: For a better user experience"));
            }
            finally
            {
                // Both settings are reset so later starts see no newer version and a no answer.
                CrossLatestVersion.StoreVersion = null;
                PhoneDevice.AlertAnswer = false;
            }
        }
    }
}
