/*
 * Resource dictionary whose entries come from its companion XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LTRTheme : ResourceDictionary
    {
        public LTRTheme()
        {
            
			// Loads the XAML-declared resources into this dictionary.
			InitializeComponent();
        }
    }
}
