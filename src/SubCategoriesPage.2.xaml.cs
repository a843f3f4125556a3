using Xamanimation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class SubCategoriesPage : ContentPage
    {
    }
}
