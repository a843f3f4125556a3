/*
 * Drives the shop app through a phone harness from the catalogue side: Home's category and brand
 * tiles, the menu's Categories and Brands pages, the sorted product list, the product details with
 * their quantity stepper and full-screen image, and the price-match and review forms sent from
 * them. Each test starts an app with Phone.StartApp, directly or through OpenFridgeDetails, and
 * finds views through Phone.Views and Phone.Texts. View changes and taps run inside
 * Phone.OnMainThread, and Phone.WaitUntil is used before reading what a tap or a load brings.
 * Tests that log client 3 in with Phone.LogIn clear the user settings in finally, so later tests
 * start as a guest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using UXDivers.Grial;
using Xamarin.Forms;
using Xunit;

namespace draritra.Tests
{
    public class CatalogueTests
    {
        [Fact]
        public void CategoriesFromHomeAndMenuLeadToTheSortedProductList()
        {
            var app = Phone.StartApp();
            var home = Phone.Screen(app);
            // Home fills its tiles after the app starts, so a category name is awaited first;
            // TapNamed would throw if the tile were not there yet.
            Phone.WaitUntil(() => Phone.Texts(home).Contains("Kitchen Appliances"), "Home's categories");

            TapNamed(home, "Kitchen Appliances");
            Phone.WaitUntil(() => Phone.Screen(app) is SubCategoriesPage, "the tile's sub-categories");
            // The sub-category page's binding context holds the categories it lists; the names are
            // compared in order, so a reordering fails the check too.
            var subCategories = (CategoriesViewModel)Phone.Screen(app).BindingContext;
            Assert.Equal(new[] { "Refrigerators", "Cookers" }, subCategories.Categories.Select(c => c.Name));

            InformationTests.OpenFromMenu(app, "Categories");
            Assert.IsType<CategoriesPage>(Phone.Screen(app));

            var categories = Phone.Screen(app);
            // Accessories is a top-level category, so its text shows the Categories page has
            // loaded before the tap.
            Phone.WaitUntil(() => Phone.Texts(categories).Contains("Accessories"), "the parent categories");
            TapNamed(categories, "Kitchen Appliances");
            Phone.WaitUntil(() => Phone.Screen(app) is SubCategoriesPage, "the sub-categories");
            // The screen is read again here because the page that held the parent tile is no
            // longer the current one.
            TapNamed(Phone.Screen(app), "Refrigerators");
            Phone.WaitUntil(() => Phone.Screen(app) is ItemsCategoriesPage, "the product list");

            var list = Phone.Screen(app);
            var products = list.FindByName<GridView>("ProductList");
            var sort = list.FindByName<Picker>("SortPicker");
            // No wait follows the picker change: the grid's children are read as soon as the
            // main-thread call returns, and each child's binding context is the Item it shows.
            Phone.OnMainThread(() => sort.SelectedIndex = 0);
            Assert.Equal(new[] { 111, 102, 101 }, products.Children.Select(c => ((Item)c.BindingContext).Id));
            Assert.Contains("Bosch No Frost Fridge 505L", Phone.Texts(products));
            Phone.OnMainThread(() => sort.SelectedIndex = 1);
            // Index 1 gives the reverse of index 0 for these three products: 111, 102, 101 becomes
            // 101, 102, 111.
            Assert.Equal(new[] { 101, 102, 111 }, products.Children.Select(c => ((Item)c.BindingContext).Id));
            // Three pages are expected: the Categories page the menu opened, and the sub-category
            // and product pages pushed on it. The sub-category page opened from Home earlier would
            // make the count larger if it were still on the stack.
            Assert.Equal(3, ((NavigationPage)Phone.Root(app).Detail).Navigation.NavigationStack.Count);
        }

        [Fact]
        public void BrandsFromHomeAndMenuShowTheBrandsCategoriesAndOnlyItsProducts()
        {
            var app = Phone.StartApp();
            var home = Phone.Screen(app);
            // The brand strip is awaited on its own, apart from the category tiles.
            Phone.WaitUntil(() => Phone.Texts(home).Contains("Samsung"), "Home's brand strip");
            TapNamed(home, "Samsung");
            Phone.WaitUntil(() => Phone.Screen(app) is SubCategoriesPage, "Samsung's categories");
            // A brand opens the same sub-category page as a category does, with the brand's name
            // as the parent.
            Assert.Equal("Samsung", ((CategoriesViewModel)Phone.Screen(app).BindingContext).ParentCategoryName);

            InformationTests.OpenFromMenu(app, "Brands");
            var brands = Assert.IsType<CompanyBrandPage>(Phone.Screen(app));
            // Intersect keeps the page's order and drops duplicates. This checks that the three
            // brands appear in that order and that neither of the other two strings shows on the
            // brands page.
            Assert.Equal(new[] { "Bosch", "Samsung", "LG" }, Phone.Texts(brands).Intersect(new[] { "Bosch", "Samsung", "LG", "0", "Legacy Cool" }));

            // Several grids in a brand's template can be bound to the same brand; only the one
            // with a gesture recognizer takes the tap.
            var bosch = Phone.Views(brands).OfType<Grid>().First(g => (g.BindingContext as CompanyBrand)?.Name == "Bosch" && g.GestureRecognizers.Count > 0);
            Phone.OnMainThread(() => ((TapGestureRecognizer)bosch.GestureRecognizers[0]).SendTapped(bosch));
            Phone.WaitUntil(() => Phone.Screen(app) is SubCategoriesPage, "Bosch's categories");
            var boschCategories = (CategoriesViewModel)Phone.Screen(app).BindingContext;
            Assert.Equal(new[] { "Kitchen Appliances", "Home Appliances", "Accessories" }, boschCategories.Categories.Select(c => c.Name));
            // Every grid with StyleId Cat on the brand's page must be hidden; Assert.All also
            // passes when there is none.
            Assert.All(AllViews(Phone.Screen(app)).OfType<Grid>().Where(g => g.StyleId == "Cat"), tile => Assert.False(tile.IsVisible));

            // Refrigerators is not among the three listed categories, so its tile is found inside
            // the list rows that AllViews adds.
            TapNamed(Phone.Screen(app), "Refrigerators");
            Phone.WaitUntil(() => Phone.Screen(app) is ItemsCategoriesPage, "Bosch's fridges");
            var products = (ItemsViewModel)Phone.Screen(app).BindingContext;
            // Only 101 remains: the brand's list is narrower than the category's list, which held
            // 101, 102 and 111.
            Assert.Equal(new[] { 101 }, products.Products.Select(i => i.Id));
        }

        [Fact]
        public void ProductDetailsShowTheServersProductWithStepperAndFullScreenImage()
        {
            var (app, details) = OpenFridgeDetails();

            // The labels are read through AllViews so that text inside list rows is included.
            var texts = AllViews(details).OfType<Label>().Select(l => l.Text).ToList();
            Assert.Contains("Two-door no frost fridge", texts);
            Assert.Contains("EGP 32999", texts);
            Assert.Contains("By Bosch", texts);
            Assert.Contains("* 505", texts);
            Assert.Contains("* A++", texts);
            // The accessories are read from the repeater's ItemsSource, so the check sees the
            // items and their order rather than their rendered text.
            var accessories = details.FindByName<Repeater>("AccessoriesList").ItemsSource.Cast<Item>();
            Assert.Equal(new[] { 107, 109 }, accessories.Select(i => i.Id));
            Assert.Contains("Fridge Water Filter", texts);
            Assert.Contains("Works well, delivery was fast.", texts);
            Assert.Contains("Quiet and roomy.", texts);

            var qty = details.FindByName<Label>("QtyLbL");
            var add = details.FindByName<Button>("AddBtn");
            var remove = details.FindByName<Button>("RemoveBtn");
            // The quantity starts at 1, with remove hidden at that value. Two adds give 1→2→3 and
            // show remove; two removes give 3→2→1 and hide it again.
            Assert.False(remove.IsVisible);
            Phone.OnMainThread(add.SendClicked);
            Phone.OnMainThread(add.SendClicked);
            Assert.Equal("3", qty.Text);
            Assert.True(remove.IsVisible);
            Phone.OnMainThread(remove.SendClicked);
            Phone.OnMainThread(remove.SendClicked);
            Assert.Equal("1", qty.Text);
            Assert.False(remove.IsVisible);

            // The first cached image on the page is the one whose tap opens the full-screen view.
            var image = Phone.Views(details).OfType<FFImageLoading.Forms.CachedImage>().First();
            Phone.OnMainThread(() => ((TapGestureRecognizer)image.GestureRecognizers[0]).SendTapped(image));
            Phone.WaitUntil(() => details.Navigation.ModalStack.Count == 1, "the full-screen image");
            // The full-screen page is pushed modally inside a NavigationPage, so it is that
            // wrapper's CurrentPage.
            var fullScreen = (ViewImageFullScreenPage)((NavigationPage)details.Navigation.ModalStack[0]).CurrentPage;
            // Equal sources show that the full-screen page displays the picture that was tapped.
            Assert.Equal(image.Source, fullScreen.FindByName<Image>("img").Source);
        }

        [Fact]
        public void PriceMatchChecksCommentAndUrlThenSendsThem()
        {
            var (app, details) = OpenFridgeDetails();
            // The current binding context is kept so Loaded can later tell a freshly loaded model
            // from this one.
            var before = details.BindingContext;
            TapText(details, "Price Matching");
            Phone.WaitUntil(() => Phone.Screen(app) is PriceMatchPage, "the price match page");
            var page = Phone.Screen(app);
            // The two rounded labels are, in page order, the comment error and the link error, as
            // the visibility pairs below show.
            var errors = Phone.Views(page).OfType<RoundedLabel>().ToList();
            var send = Phone.Views(page).OfType<Button>().Single();

            Phone.OnMainThread(() => Phone.Views(page).OfType<Editor>().Single().Text = "Too short");
            Phone.OnMainThread(send.SendClicked);
            // A short comment shows the first error only; the still-empty link does not raise the
            // second one yet.
            Assert.Equal(new[] { true, false }, errors.Select(e => e.IsVisible));

            Phone.OnMainThread(() => Phone.Views(page).OfType<Editor>().Single().Text = "Seen cheaper at another shop");
            Phone.OnMainThread(() => Phone.Views(page).OfType<Entry>().Single().Text = "http://x");
            Phone.OnMainThread(send.SendClicked);
            Assert.Equal(new[] { false, true }, errors.Select(e => e.IsVisible));

            Phone.OnMainThread(() => Phone.Views(page).OfType<Entry>().Single().Text = "https://other.example/fridge-505");
            Phone.OnMainThread(send.SendClicked);
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1, "the answer");
            Assert.Contains("Thank you! We received your price match request and will contact you soon.", Phone.Texts(PopupNavigation.Instance.PopupStack[0]).Select(t => t.Trim()));
            // The details page must be the screen again and must hold a model other than the saved
            // one.
            Phone.WaitUntil(() => Phone.Screen(app) == details && Loaded(details, before), "the page to close and the product to reload");
            // The answer popup is closed so later tests start with an empty popup stack.
            Phone.OnMainThread(() => PopupNavigation.Instance.PopAsync());
        }

        [Fact]
        public void ReviewIsSentForALoggedInClientAndAGuestIsSentToLogin()
        {
            var (app, details) = OpenFridgeDetails();
            TapText(details, "Write a Review");
            // For a guest, the tap opens the login modally and leaves the details page as the
            // screen.
            Phone.WaitUntil(() => details.Navigation.ModalStack.Count == 1, "the login");
            Assert.IsType<LoginPage>(((NavigationPage)details.Navigation.ModalStack[0]).CurrentPage);
            Assert.Same(details, Phone.Screen(app));
            // The login is popped so that no modal is left over before the logged-in run.
            Phone.OnMainThread(() => details.Navigation.PopModalAsync());
            Phone.WaitUntil(() => details.Navigation.ModalStack.Count == 0, "the login to close");

            // finally clears the settings even when an assertion fails, so later tests run as a
            // guest.
            Phone.LogIn(3);
            try
            {
                (app, details) = OpenFridgeDetails();
                TapText(details, "Write a Review");
                Phone.WaitUntil(() => Phone.Screen(app) is ReviewProductPage, "the review page");
                var review = Phone.Screen(app);
                var before = details.BindingContext;
                // The stars are the labels that carry gesture recognizers, in page order, so index
                // 3 is the fourth star.
                var stars = Phone.Views(review).OfType<Label>().Where(l => l.GestureRecognizers.Count > 0).ToList();
                var fourth = (TapGestureRecognizer)stars[3].GestureRecognizers[0];
                Phone.OnMainThread(() => fourth.SendTapped(stars[3]));
                // Tapping the fourth star fills it and every star before it: four filled, one
                // empty.
                Assert.Equal(new[] { "★", "★", "★", "★", "☆" }, stars.Select(s => s.Text));
                Phone.OnMainThread(() => Phone.Views(review).OfType<Editor>().Single().Text = "Very quiet, keeps food fresh.");
                Phone.OnMainThread(() => Phone.Views(review).OfType<Button>().Single().SendClicked());

                // The thanks popup and the return to the details are awaited together; the reload
                // is awaited only after the popup is closed.
                Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1 && Phone.Screen(app) == details, "the review to be sent");
                Phone.OnMainThread(() => PopupNavigation.Instance.PopAsync());
                Phone.WaitUntil(() => Loaded(details, before), "the product to reload");
                // Seeing the sent text on the details page shows that the reloaded product
                // includes the new rating and comment.
                Assert.Contains("Very quiet, keeps food fresh.", Phone.Texts(details));
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }

        [Fact]
        public void ServerRefusalsOfPriceMatchAndReviewShowItsMessageAndKeepThePage()
        {
            var (app, details) = OpenFridgeDetails();
            TapText(details, "Price Matching");
            Phone.WaitUntil(() => Phone.Screen(app) is PriceMatchPage, "the price match page");
            var page = Phone.Screen(app);
            Phone.OnMainThread(() => Phone.Views(page).OfType<Editor>().Single().Text = "Seen cheaper at another shop");
            // An ftp link is answered with a popup rather than the link error label, and the form
            // stays the screen.
            Phone.OnMainThread(() => Phone.Views(page).OfType<Entry>().Single().Text = "ftp://other.example/fridge");
            Phone.OnMainThread(() => Phone.Views(page).OfType<Button>().Single().SendClicked());
            Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1, "the refusal");
            Assert.Contains("Please enter the link of the offer (http or https).", Phone.Texts(PopupNavigation.Instance.PopupStack[0]).Select(t => t.Trim()));
            Assert.Same(page, Phone.Screen(app));
            Phone.OnMainThread(() => PopupNavigation.Instance.PopAsync());

            Phone.LogIn(3);
            try
            {
                (app, details) = OpenFridgeDetails();
                TapText(details, "Write a Review");
                Phone.WaitUntil(() => Phone.Screen(app) is ReviewProductPage, "the review page");
                var review = Phone.Screen(app);
                // The form is sent without any star tapped.
                Phone.OnMainThread(() => Phone.Views(review).OfType<Button>().Single().SendClicked());
                Phone.WaitUntil(() => PopupNavigation.Instance.PopupStack.Count == 1, "the refusal");
                // The popup's texts are split into lines because the message is only one line of
                // them.
                Assert.Contains("The rate must be between 1 and 5 stars.", Phone.Texts(PopupNavigation.Instance.PopupStack[0]).SelectMany(t => t.Split(Environment.NewLine)));
                Assert.Same(review, Phone.Screen(app));
                Phone.OnMainThread(() => PopupNavigation.Instance.PopAsync());
            }
            finally
            {
                UserSettings.ClearAllData();
            }
        }

        /// <summary>Opens the Bosch fridge (101) from Home's latest arrivals and waits for its details.</summary>
        static (App, Page) OpenFridgeDetails()
        {
            // Home is awaited until it shows the product's name; then the tile is tapped and the
            // details page and its full load are awaited. Loaded with no earlier context accepts
            // any product model that has finished loading.
            var app = Phone.StartApp();
            var home = Phone.Screen(app);
            Phone.WaitUntil(() => Phone.Texts(home).Contains("Bosch No Frost Fridge 505L"), "the latest arrivals");
            TapNamed(home, "Bosch No Frost Fridge 505L");
            Phone.WaitUntil(() => Phone.Screen(app) is ProductDetailPage, "the product details");
            var details = Phone.Screen(app);
            Phone.WaitUntil(() => Loaded(details), "the product's details, accessories and reviews");
            return (app, details);
        }

        /// <summary>The details page has shown the product, its accessories and its reviews (loaded anew on each appearing).</summary>
        internal static bool Loaded(Page details, object before = null) =>
            details.BindingContext != before && details.BindingContext is ProductViewModel model && !model.IsBusy && model.Rates != null;

        /// <summary>Taps the tile whose tap command is given the category, brand or product of that name.</summary>
        internal static void TapNamed(Page page, string name)
        {
            // Each tap recognizer's command parameter is read by reflection, so any object with a
            // string Name property can match; a Name that is not a string, or no Name at all,
            // never matches. The first match in AllViews order is tapped, so with a duplicate name
            // only the earlier tile is reached.
            foreach (var view in AllViews(page).OfType<View>())
                foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>())
                    if (tap.CommandParameter?.GetType().GetProperty("Name")?.GetValue(tap.CommandParameter) as string == name)
                    {
                        Phone.OnMainThread(() => tap.SendTapped(view));
                        return;
                    }
            // Reached when no view's tap carries that name, including when the tiles have not
            // loaded yet.
            throw new InvalidOperationException("No tile for " + name);
        }

        static void TapText(Page page, string text)
        {
            // The first view with gesture recognizers whose texts include the text is tapped.
            // First throws when there is none, and the cast throws when that view's first
            // recognizer is not a tap.
            var view = AllViews(page).OfType<View>().First(v => v.GestureRecognizers.Count > 0 && Phone.Texts(v).Contains(text));
            Phone.OnMainThread(() => ((TapGestureRecognizer)view.GestureRecognizers[0]).SendTapped(view));
        }

        /// <summary>The page's views, with the rows of its lists created as the phone shows them.</summary>
        static IEnumerable<Element> AllViews(Page page)
        {
            // The views are copied into a list so rows can be appended to it.
            var views = Phone.Views(page).ToList();
            // The list views are taken as a snapshot before anything is appended, so the loop
            // never enumerates the list it grows, and list views inside rows are not expanded.
            foreach (var list in views.OfType<ListView>().ToList())
            {
                // A null ItemsSource counts as no rows.
                var items = list.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
                Phone.OnMainThread(() =>
                {
                    // TemplatedItems[i] is read on the main thread for each row, so a list of
                    // three items adds the views of cells 0, 1 and 2 whether or not they are on
                    // screen.
                    for (int i = 0; i < items.Count; i++)
                        views.AddRange(Phone.Views(((ITemplatedItemsView<Cell>)list).TemplatedItems[i]));
                });
            }
            return views;
        }
    }
}
