using System;
using Xamarin.Forms;

namespace draritra
{
    public partial class ReviewItemTemplate : ContentView
    {
        public ReviewItemTemplate()
        {
            InitializeComponent();
        }

        private async void DetailsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The page receives null if the card's binding context is not a Rate.
                await Navigation.PushAsync(new ReviewDetailsPage(this.BindingContext as Rate));
            }
            catch {}
        }
    }
}
