using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace draritra
{
    public partial class AndroidTabResources : ResourceDictionary
    {
        public AndroidTabResources()
        {
            // Loads the XAML template and styles; without it the dictionary is empty.
            InitializeComponent();
        }
    }
}
