/*
 * Code-behind for a reusable view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyOrdersTemplate : ContentView
    {
        public MyOrdersTemplate()
        {
            // Builds the controls declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
