using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(compilation: XamlCompilationOptions.Compile)]
    public partial class DialogsResources : ResourceDictionary
    {
    }
}
