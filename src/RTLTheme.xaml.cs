/*
 * Resource dictionary populated from its own compiled XAML markup, like its sibling theme.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RTLTheme : ResourceDictionary
    {
        public RTLTheme()
        {
                        // Adds the resources declared in the XAML to this dictionary.
                        InitializeComponent();
        }
    }
}
