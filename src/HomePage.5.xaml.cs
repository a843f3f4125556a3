using Draritra.ViewModels;
using Draritra.Views.Communities;
using Draritra.Views.Content;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
    }
}
