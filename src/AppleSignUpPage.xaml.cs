/*
 * Sign-up page whose bindings come from an AppleViewModel given this page's Navigation and a
 * client; its close button pops the modal stack.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AppleSignUpPage : ContentPage
	{
		/// <summary>
		/// Sets no BindingContext; only the client overload attaches the view model.
		/// </summary>
		public AppleSignUpPage()
		{
			InitializeComponent();
		}

		public AppleSignUpPage(Client client)
		{
			InitializeComponent();
			BindingContext = new AppleViewModel(Navigation, client);
		}

		private async void OnCloseButtonClicked(object sender, EventArgs args)
		{
			// Pops the top modal page, which is this page only if it was shown with
			// PushModalAsync.
			await Navigation.PopModalAsync();
		}
	}
}
