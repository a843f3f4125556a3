/*
 * Launches the app and checks the startup layout: menu as master, home page on screen, and a
 * "Home" entry in the menu list.
 */
using System.Linq;
using Xamarin.Forms;
using Xunit;

namespace draritra.Tests
{
    public class StartTests
    {
        [Fact]
        public void AppStartsWithMenuAsMasterAndHomeAsDetail()
        {
            var app = Phone.StartApp();

            var root = Assert.IsType<RootMasterDetailPage>(app.MainPage);
            Assert.IsType<MainMenuPage>(root.Master);
            Assert.IsType<HomePage>(Phone.Screen(app));
            // Single throws unless the master holds exactly one ListView.
            var menu = Phone.Views(root.Master).OfType<ListView>().Single();
            Assert.Contains(menu.ItemsSource.Cast<MainMenuEntry>(), e => e.Name == "Home");
        }
    }
}
