/*
 * A Xamarin.Forms resource dictionary whose entries come from its markup when constructed.
 */
namespace draritra {
    
    
    /// <summary>
    ///
    ///        VideoPlayer defaults visual elements
    ///      
    /// </summary>
    public partial class VideoPlayerResources : global::Xamarin.Forms.ResourceDictionary {
        
        public VideoPlayerResources() {
            // Fills the dictionary from the paired XAML; without this call it stays empty.
            this.InitializeComponent();
        }
    }
}
