/*
 * Sign-up page whose handlers only navigate: tapping login pushes a new LoginPage over it, and the
 * close button pops back to the previous page.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignUpPage : ContentPage
    {
        public SignUpPage()
        {
            InitializeComponent();
        }

        async void OnLoginTapped(object sender, EventArgs e)
        {
            // Each tap pushes a fresh LoginPage, leaving this page beneath it on the stack.
            await Navigation.PushAsync(new LoginPage());
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopAsync();
        }
    }
}
