/*
 * Handles a login page's events: the back button asks before closing the app through a platform
 * service, the close button pops the modal page, and focusing the phone-code entry opens a country
 * search page.
 */
using System;
using Xamarin.Forms;

namespace draritra
{
    public partial class LoginPage : ContentPage
    {
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            Device.BeginInvokeOnMainThread(async () =>
            {

                var action = await DisplayAlert("DrariTra", "Are you sure you want to exit DrariTra?",
                    "Yes", "No");
                if (action)
                {
                    Xamarin.Forms.DependencyService.Get<ICloseApplication>().CloseApp();
                }
            });

            // Returning true consumes the back press, so the app closes only if the user answers
            // Yes.
            return true;
        }

        async void OnCloseButtonClicked(object sender, EventArgs args)
        {
            await Navigation.PopModalAsync();
        }

        async void phoneCodeEntry_Focused(object sender, FocusEventArgs e)
        {
            // Every focus pushes a new picker page; the entry lets the focus go first.
            ((VisualElement)sender).Unfocus();
            await Navigation.PushAsync(new SearchCountryPage());
        }
    }
}
