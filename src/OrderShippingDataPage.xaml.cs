using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OrderShippingDataPage : ContentPage
	{
		public OrderShippingDataPage()
		{
			InitializeComponent();
			// The view model receives this page's Navigation so it can push pages itself.
			BindingContext = new OrderShippingViewModel(Navigation);
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Back from the country list: the picked dialling code goes before the contact phone.
			if (pickingCountryCode && SearchCountryPage.countryPhoneCode != null)
				((OrderShippingViewModel)BindingContext).CountryPrefix = SearchCountryPage.countryPhoneCode.Code;
			pickingCountryCode = false;
		}

		async void SearchTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
		{
			await Navigation.PushAsync(new SearchPage());
		}

		async void MapTapGestureRecognizer_Tapped(System.Object sender, System.EventArgs e)
		{
			// Latitude then longitude of the fixed shop location, opened in the device's map app.
			await Map.OpenAsync(new Location(30.0576046, 31.244106));
		}

		bool pickingCountryCode;

		async void PhoneCodeEntry_Focused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
		{
			pickingCountryCode = true;
			// This runs on every focus, so refocusing the entry opens the country list again; the
			// entry lets the focus go, so the phone does not give it back on return.
			((VisualElement)sender).Unfocus();
			await Navigation.PushAsync(new SearchCountryPage());
		}
	}
}
