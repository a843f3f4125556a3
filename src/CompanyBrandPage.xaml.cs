/*
 * Code-behind for a Xamarin.Forms page that shows App.BrandList through a view model and keeps a
 * cart-count label matching App.myCartList. Search and cart taps push new pages, and the back
 * button swaps the navigation root for a home page instead of popping. A nested disposable scope
 * shows an activity indicator and keeps it visible for at least two seconds.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms ;
using Xamarin.Forms.Xaml;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CompanyBrandPage : ContentPage
    {
        class ActivityIndicatorScope : IDisposable
        {
            bool showIndicator;
            ActivityIndicator indicator;
            Task indicatorDelay;

            public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;

                if (showIndicator)
                {
                    // The delay starts now, so hiding waits only for what remains of the 2000 ms;
                    // disposed after 500 ms, the indicator stays about 1500 ms more.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    indicatorDelay = Task.FromResult(0);
                }
            }

            void SetIndicatorActivity(bool isActive)
            {
                indicator.IsVisible = isActive;
                indicator.IsRunning = isActive;
            }

            public void Dispose()
            {                    
                // The continuation runs on the captured synchronization context so the indicator
                // is changed on the UI thread, and Dispose returns without waiting.
                if (showIndicator)
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        public CompanyBrandPage()
        {
            InitializeComponent();
            CartCount.Text = App.myCartList.Count.ToString();
            BindingContext = new CompanyBrandViewModel(Navigation, App.BrandList);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refreshed on each appearance because the cart may change on pages pushed from here.
            CartCount.Text = App.myCartList.Count.ToString();
        }
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new HomePage()));
            // Returning true marks the press as handled, so the default pop does not also run.
            return true;
        }
        async void OnBannerTapped(object sender, EventArgs e)
        {
            var view = (VisualElement)sender;
            await Task.WhenAll(
                view.FadeTo(0, 250, Easing.CubicIn),
                view.ScaleTo(0, 250, Easing.CubicInOut)
                );
            // Hidden only after both animations finish, so the banner stops taking layout space.
            view.IsVisible = false;

        }

        async void SearchTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new SearchPage());
        }
        async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }

    
    }


}
