using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using UXDivers.Grial;

namespace draritra
{
	[XamlFilePath ("Themes\\HazeTheme.xaml")]
	public partial class HazeTheme : ResourceDictionary
	{
		public HazeTheme()
		{
			// Loads HazeTheme.xaml; each StaticResource there needs its key declared above.
			InitializeComponent ();
		}
	}
}
