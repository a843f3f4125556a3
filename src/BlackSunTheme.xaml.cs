/*
 * Xamarin.Forms resource dictionary whose entries are declared in its paired XAML.
 */
using Xamarin.Forms;

namespace draritra
{
    public partial class BlackSunTheme : ResourceDictionary
    {
        public BlackSunTheme()
        {
            // Loads those XAML-declared resources into this dictionary.
            InitializeComponent();
        }
    }
}
