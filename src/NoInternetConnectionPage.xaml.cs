/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetConnectionPage
    {
        public NoInternetConnectionPage()
        {
            // Builds the XAML-declared elements; they stay null until this runs.
            InitializeComponent();
        }
    }
}
