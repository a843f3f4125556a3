/*
 * Resource dictionary whose XAML-defined resources load when InitializeComponent runs in the
 * constructor.
 */
using Xamarin.Forms;

namespace draritra
{
    public partial class MyAppTheme : ResourceDictionary
    {
        public MyAppTheme()
        {
            InitializeComponent();
        }
    }
}
