/*
 * Checks what Home shows from the server: top-level categories, the brand strip, the latest items,
 * the scrolling of the brands, and the cart badge for a guest and for a logged-in client.
 */
using System.Linq;
using System.Threading;
using UXDivers.Grial;
using Xunit;

namespace draritra.Tests
{
    public class HomeTests
    {
        [Fact]
        public void HomeShowsTheServersCategoriesBrandsAndLatestItems()
        {
            var app = Phone.StartApp();
            var home = Phone.Screen(app);

            Phone.WaitUntil(() => Phone.Texts(home).Contains("Accessories") && Phone.Texts(home).Contains("Samsung Split AC 1.5HP"), "the categories and latest items");
            var texts = Phone.Texts(home);
            Assert.Contains("Home Appliances", texts);
            Assert.Contains("Accessories", texts);
            // Refrigerators is a sub-category, so Home lists only the top level.
            Assert.DoesNotContain("Refrigerators", texts);
            Assert.Contains("Bosch No Frost Fridge 505L", texts);
            var brands = Phone.Views(home).OfType<Repeater>().Single();
            Assert.Equal(new[] { "Bosch", "Samsung", "LG" }, brands.ItemsSource.Cast<CompanyBrand>().Select(b => b.Name));
            // With nobody logged in, the cart badge is hidden.
            Assert.False(Phone.Views(home).OfType<Badge>().Single().IsVisible);

            // The brands scroll only while Home shows: under the search page they stand still, back on Home they go on.
            var search = SearchTests.OpenSearch(app);
            var position = brands.ScrollPosition;
            // The search page stays on top for a fixed 6.5 seconds, and the position must be
            // unchanged afterwards.
            Thread.Sleep(6500);
            Assert.Equal(position, brands.ScrollPosition);
            Phone.OnMainThread(() => search.Navigation.PopAsync());
            // Once search is popped, any change of position passes.
            Phone.WaitUntil(() => brands.ScrollPosition != position, "the brands to scroll again");
        }

        [Fact]
        public void CartBadgeShowsTheLoggedInClientsCartLines()
        {
            Phone.LogIn(3);
            try
            {
                var app = Phone.StartApp();

                var badge = Phone.Views(Phone.Screen(app)).OfType<Badge>().Single();
                // The badge is awaited rather than read at once; for client 3 it shows two lines
                // and becomes visible.
                Phone.WaitUntil(() => badge.Text == "2" && badge.IsVisible, "the cart badge");
            }
            finally
            {
                // Logging out here keeps the client out of later tests, even after a failure.
                UserSettings.ClearAllData();
            }
        }
    }
}
