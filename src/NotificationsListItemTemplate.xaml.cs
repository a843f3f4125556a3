/*
 * A Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationsListItemTemplate : ContentView
    {
        public NotificationsListItemTemplate()
        {
            // Creates the XAML-declared child controls; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
