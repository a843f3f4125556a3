/*
 * A Xamarin.Forms resource dictionary whose entries come from its paired XAML markup.
 */
namespace draritra {
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class CabernetLightTheme : ResourceDictionary {
        public CabernetLightTheme() {
            // Loads the XAML entries; without this call the dictionary stays empty.
            this.InitializeComponent();
        }
    }
}
