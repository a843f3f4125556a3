/*
 * Shows a passed-in image full screen and closes by popping the modal stack, so callers should
 * open it modally.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewImageFullScreenPage : ContentPage
    {
        public ViewImageFullScreenPage(ImageSource source)
        {
            // Must run first, because it creates the img element from the XAML.
            InitializeComponent();
            img.Source = source;
        }

        void OnImagePreviewZoomTapped(object sender, EventArgs args)
        {
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }
    }
}
