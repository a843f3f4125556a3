/*
 * Resource dictionary whose entries are defined in paired XAML markup.
 */
using Xamarin.Forms;

namespace draritra
{
	public partial class HazeTheme : ResourceDictionary
	{
		public HazeTheme()
		{
			// Loads the XAML-declared resources into this dictionary.
			InitializeComponent ();
		}
	}
}
