using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace draritra
{
    [XamlFilePath("Themes\\BlackSunTheme.xaml")]
    public partial class BlackSunTheme : ResourceDictionary
    {
        public BlackSunTheme()
        {
            // Loads every resource from BlackSunTheme.xaml; without this call the dictionary stays
            // empty.
            InitializeComponent();
        }
    }
}
