/*
 * UI tests for the search page. Focusing Home's search bar opens the page, and typing shows
 * category suggestions in its second list. Tapping a suggestion loads paged results into the first
 * list, and a count label sits above the bar. OpenSearch, Search, Lists and Row are internal, so
 * other test classes use them to reach search results. Tests that need more catalogue rows add
 * them to the shared server's store under its lock and remove them in finally. The filter test
 * goes from the results to the filter page's category, brand and spec tabs and back.
 */
using System.Collections.Generic;
using System.Linq;
using ShopServer;
using UXDivers.Grial;
using Xamarin.Forms;
using Xunit;

namespace draritra.Tests
{
    public class SearchTests
    {
        /// <summary>Home's search bar gets the focus: the search page opens.</summary>
        internal static SearchPage OpenSearch(App app)
        {
            // Home must hold exactly one SearchBar; giving it the focus is what opens the search
            // page.
            var bar = Phone.Views(Phone.Screen(app)).OfType<SearchBar>().Single();
            AccountTests.Focus(bar);
            Phone.WaitUntil(() => Phone.Screen(app) is SearchPage, "the search page");
            return (SearchPage)Phone.Screen(app);
        }

        /// <summary>
        /// Lists come in depth-first order: on the search page, index 0 is the results list and
        /// index 1 the suggestion list.
        /// </summary>
        internal static List<ListView> Lists(Page page) => Phone.Views(page).OfType<ListView>().ToList();

        /// <summary>A row of the list, created on the main thread as the phone shows it.</summary>
        internal static View Row(ListView list, int index)
        {
            View row = null;
            // Reading a templated item can make the list build that cell, so it is done on the
            // main thread; the cast expects ViewCell rows.
            Phone.OnMainThread(() => row = ((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[index]).View);
            return row;
        }

        /// <summary>
        /// Unlike the single-recognizer taps in other test classes, this fires the first tap
        /// recognizer found.
        /// </summary>
        static void Tap(View view) => Phone.OnMainThread(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view));

        /// <summary>Types the text and taps the suggestion with this name.</summary>
        internal static void Search(SearchPage page, string text, string suggestion)
        {
            // Setting the bar's text as a user's typing would starts the suggestion lookup.
            Phone.OnMainThread(() => Phone.Views(page).OfType<SearchBar>().Single().Text = text);
            var auto = Lists(page)[1];
            Phone.WaitUntil(() => auto.IsVisible && auto.ItemsSource.Cast<CategoryDTO>().Any(c => c.Name == suggestion), "the suggestions");
            // The row tapped is the one at the suggestion's position in ItemsSource.
            var index = auto.ItemsSource.Cast<CategoryDTO>().ToList().FindIndex(c => c.Name == suggestion);
            Tap(Row(auto, index));
            // Results count as loaded once the suggestions are hidden, the view model is idle and
            // the results list has an ItemsSource.
            Phone.WaitUntil(() => !auto.IsVisible && !((SearchViewModel)page.BindingContext).IsBusy && Lists(page)[0].ItemsSource != null, "the results");
        }

        /// <summary>
        /// Names of the result rows loaded so far; the list grows as further pages are added.
        /// </summary>
        static List<string> Results(SearchPage page) => Lists(page)[0].ItemsSource.Cast<Item>().Select(i => i.Name).ToList();

        /// <summary>The result count: the label above the search bar, bound to ItemsCount.</summary>
        static string Count(SearchPage page) =>
            ((Grid)Phone.Views(page).OfType<SearchBar>().Single().Parent).Children.OfType<Label>().Single(l => Grid.GetRow(l) == 0).Text;

        [Fact]
        public void SearchSuggestsShowsCountPagesOnAndShowsNoResults()
        {
            var store = ShopServerHost.StoreOf(Phone.Server);
            // Ten extra washers, ids 901 to 910, join category 21 beside the two seeded ones,
            // making twelve results: one full page of ten plus two.
            var extra = Enumerable.Range(1, 10).Select(n => new ItemRow { Id = 900 + n, CompanyBrandID = 3, Name = "LG Washer " + n, NameAr = "غسالة " + n, CategoryIDs = { 21 } }).ToList();
            // The store is changed under its lock; Locked needs a return value, hence the 0.
            store.Locked(() => { store.Data.Items.AddRange(extra); return 0; });
            try
            {
                var page = OpenSearch(Phone.StartApp());

                Search(page, "Wash", "Washing Machines");
                Assert.Equal(10, Results(page).Count);
                Assert.Equal(new[] { "LG Front Load Washer 9kg", "Bosch Serie 4 Washer 8kg" }, Results(page).Take(2));
                // The label shows the server's total of 12 while only the first page of 10 has
                // loaded.
                Assert.Equal("12", Count(page));
                var more = (Button)Lists(page)[0].Footer;
                Assert.True(more.IsVisible);
                // The list footer's button loads the next page and hides once all 12 rows are in.
                Phone.OnMainThread(more.SendClicked);
                Phone.WaitUntil(() => Results(page).Count == 12, "the next page");
                Assert.False(more.IsVisible);
                // Index 11 is the last row, built on demand, and it holds the last added washer.
                Assert.Contains("LG Washer 10", Phone.Texts(Row(Lists(page)[0], 11)));

                Search(page, "Acc", "Accessories");
                Assert.Empty(Results(page));
                // The no-results panel is found as the visible Grid that holds a StackLayout with
                // an Image.
                var noResults = Phone.Views(page).OfType<Grid>().Single(g => g.Children.OfType<StackLayout>().Any(s => s.Children.OfType<Image>().Any()) && g.IsVisible);
                Assert.Contains("No results", string.Join(" ", Phone.Texts(noResults)));
            }
            finally
            {
                // Removes every row with an id above 900, so the other tests see the seeded
                // catalogue.
                store.Locked(() => store.Data.Items.RemoveAll(i => i.Id > 900));
            }
        }

        [Fact]
        public void AResultRowOpensTheProductsDetails()
        {
            var app = Phone.StartApp();
            var page = OpenSearch(app);
            Search(page, "Refri", "Refrigerators");

            // Only the two seeded fridges match, and the second one is item 102.
            Assert.Equal(new[] { "Bosch No Frost Fridge 505L", "Samsung Twin Cooling Fridge 430L" }, Results(page));
            Tap(Row(Lists(page)[0], 1));
            // The details page counts as open once its view model carries the tapped item's id.
            Phone.WaitUntil(() => Phone.Screen(app) is ProductDetailPage details && (details.BindingContext as ProductViewModel)?.Item?.Id == 102, "the second result's details");
        }

        [Fact]
        public void FilterByBrandAndSpecValueBringsTheServersResults()
        {
            var store = ShopServerHost.StoreOf(Phone.Server);
            // A part with brand id 1 but in category 31, so a filter that left the search's
            // category would list it.
            store.Locked(() => { store.Data.Items.Add(new ItemRow { Id = 950, CompanyBrandID = 1, Name = "Bosch Washer Drain Pump", NameAr = "طلمبة غسالة", CategoryIDs = { 31 } }); return 0; });
            // A washer with no brand: the server sends no brand id for it.
            store.Locked(() => { store.Data.Items.Add(new ItemRow { Id = 951, Name = "Washer Stand", NameAr = "حامل غسالة", CategoryIDs = { 21 } }); return 0; });
            try
            {
                var app = Phone.StartApp();
                var page = OpenSearch(app);
                Search(page, "Wash", "Washing Machines");
                // The label with this icon text opens the filter page.
                Tap(Phone.Views(page).OfType<Label>().Single(l => l.Text == "\uE9FA"));
                Phone.WaitUntil(() => Phone.Screen(app) is FilterPage, "the filter page");
                var filter = Phone.Screen(app);
                // The filter page's tabs come in this order: categories, brands, specs.
                var tabs = Phone.Views(filter).OfType<TabItem>().ToList();

                // The category tab offers only the category picked in the search.
                Assert.Equal(new[] { "Washing Machines" }, Lists(filter).Single().ItemsSource.Cast<FilterOption>().Select(c => c.Name));
                Tap(tabs[1]);
                var brands = Lists(filter).Single();
                Assert.Equal(new[] { "Bosch", "LG" }, brands.ItemsSource.Cast<FilterOption>().Select(b => b.Name));
                // Ticks the checkbox in the first brand row.
                Tap(Phone.Views(Row(brands, 0)).OfType<Checkbox>().Single());
                Tap(tabs[2]);
                // The first GridView lists spec names; tapping Color fills the last GridView with
                // its values, and White is ticked there.
                var specs = Phone.Views(filter).OfType<GridView>().First();
                Tap(specs.Children.Single(v => Phone.Texts(v).Contains("Color")));
                var white = Phone.Views(filter).OfType<GridView>().Last().Children.Single(v => Phone.Texts(v).Contains("White"));
                Tap(Phone.Views(white).OfType<Checkbox>().Single());
                // The filter page's only button applies the choices and returns to the search
                // page.
                Phone.OnMainThread(() => Phone.Views(filter).OfType<Button>().Single().SendClicked());

                // Brand plus colour leave a single washer, and the count label agrees.
                Phone.WaitUntil(() => Phone.Screen(app) is SearchPage && Results(page).Count == 1, "the filtered results");
                Assert.Equal(new[] { "Bosch Serie 4 Washer 8kg" }, Results(page));
                Assert.Equal("1", Count(page));

                // With nothing ticked the filter still keeps to the search's category: no drain pump.
                Tap(Phone.Views(page).OfType<Label>().Single(l => l.Text == "\uE9FA"));
                Phone.WaitUntil(() => Phone.Screen(app) is FilterPage, "the filter page again");
                Phone.OnMainThread(() => Phone.Views(Phone.Screen(app)).OfType<Button>().Single().SendClicked());
                Phone.WaitUntil(() => Phone.Screen(app) is SearchPage && Results(page).Count > 1, "the unfiltered results");
                // With no brand ticked, the brandless stand is listed, and the part in another
                // category stays out.
                Assert.Equal(new[] { "LG Front Load Washer 9kg", "Bosch Serie 4 Washer 8kg", "Washer Stand" }, Results(page));
            }
            finally
            {
                // Both added rows are removed whether or not the asserts passed.
                store.Locked(() => store.Data.Items.RemoveAll(i => i.Id == 950 || i.Id == 951));
            }
        }
    }
}
