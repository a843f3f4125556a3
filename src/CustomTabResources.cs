/*
 * Defines a Xamarin.Forms resource dictionary that InitializeComponent fills in when constructed.
 */
using Xamarin.Forms;

namespace draritra {
	public partial class CustomTabResources : ResourceDictionary {
		public CustomTabResources() {
			InitializeComponent ();
		}
	}
}
