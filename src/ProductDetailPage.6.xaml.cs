using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using draritra.APIRefit.BP;
using draritra.Classes.Exceptions;
using draritra.Interfaces;
using draritra.Views.Product;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDetailPage : ContentPage
    {
    }
}
