/*
 * A resource dictionary whose entries come from its XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BlackboardTheme : ResourceDictionary
	{
        public BlackboardTheme()
        {
            // Loads the XAML-defined resources into this dictionary.
            InitializeComponent();   
        }
	}
}
