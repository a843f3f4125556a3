/*
 * Resource dictionary whose entries are declared in its paired XAML markup.
 */
using Xamarin.Forms;

namespace draritra
{
    public partial class SegmentedTabResources : ResourceDictionary
    {
        public SegmentedTabResources()
        {
            // Loads the XAML entries; without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
