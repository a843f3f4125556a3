/*
 * Resource dictionary whose entries come from its build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DotTabResources : ResourceDictionary
	{
		public DotTabResources()
		{
			// Populates this dictionary from the XAML.
			InitializeComponent();
		}
	}
}
