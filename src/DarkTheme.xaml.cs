/*
 * Resource dictionary built from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DarkTheme : ResourceDictionary
	{
		public DarkTheme ()
		{
			// Loads the markup's resources; without this call the dictionary stays empty.
			InitializeComponent ();
		}
	}
}
