/*
 * A Xamarin.Forms content view that builds its layout from paired XAML markup when constructed.
 */
using System;
using Xamarin.Forms;

namespace draritra
{
    public partial class ReviewItemTemplate : ContentView
    {
        public ReviewItemTemplate()
        {
            // Creates the XAML-declared elements, which must exist before any named element is
            // used.
            InitializeComponent();
        }

        private async void DetailsTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            try
            {
            }
            catch {}
        }
    }
}
