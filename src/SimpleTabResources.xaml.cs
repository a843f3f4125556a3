
/*
 * Xamarin.Forms resource dictionary whose entries are loaded from its XAML.
 */
namespace draritra
{
    public partial class SimpleTabResources : Xamarin.Forms.ResourceDictionary
    {
        public SimpleTabResources()
        {
            // Without this call, the dictionary stays empty.
            InitializeComponent();
        }
    }
}
