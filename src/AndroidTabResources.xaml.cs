/*
 * Resource dictionary whose entries are declared in its paired XAML.
 */
using Xamarin.Forms;

namespace draritra
{
    public partial class AndroidTabResources : ResourceDictionary
    {
        public AndroidTabResources()
        {
            // Loads those XAML-declared entries into this dictionary.
            InitializeComponent();
        }
    }
}
