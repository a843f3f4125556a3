/*
 * Backs a Xamarin.Forms resource dictionary whose resources come from its paired XAML.
 */
using Xamarin.Forms;

namespace draritra
{
	public partial class DialogsResources : ResourceDictionary
	{
		public DialogsResources()
		{
			// Without this call, the dictionary stays empty.
			InitializeComponent();
		}
	}
}
