/*
 * Code-behind for a XAML-declared resource dictionary.
 */
using Xamarin.Forms;

namespace draritra
{
  public partial class IOSTabResources : ResourceDictionary
  {
    public IOSTabResources()
    {
      // Loads the resources declared in the paired XAML markup.
      InitializeComponent ();
    }
  }
}
