using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlFilePath("Styles\\TabControl\\SimpleTabResources.xaml")]
    public partial class SimpleTabResources : Xamarin.Forms.ResourceDictionary
    {
        public SimpleTabResources()
        {
            // Loads SimpleTabStyle from the XAML; without it the dictionary stays empty.
            InitializeComponent();
        }
    }
}
