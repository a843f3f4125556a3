using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	[XamlFilePath("Themes\\RTL\\RTLTheme.xaml")]
    public partial class RTLTheme : ResourceDictionary
    {
        public RTLTheme()
        {
                        // Loads the RTLTheme.xaml entries, which mirror the values under the
                        // LTRTheme keys.
                        InitializeComponent();
        }
    }
}
