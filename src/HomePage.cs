using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Forms;
using UXDivers.Grial;

namespace draritra
{
    /// <summary>
    /// Home Page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        ///  The view model instance
        /// </summary>
        HomeViewModel homeVM;

        /// <summary>
        /// Counts the times the page was left; scroll timers started before the last one stop at
        /// their next tick, and timersRun is the count the running timers were started at.
        /// </summary>
        int scrollRun, timersRun;

        /// <summary>
        /// Constructor of the Home Page
        /// </summary>
        public HomePage()
        {
            InitializeComponent();
            BindingContext = homeVM = new HomeViewModel(Navigation);
            homeVM.LoadAllDataCommand.Execute(null);

            //auto scroll for brand list view
            int run = scrollRun;
            Device.StartTimer(TimeSpan.FromSeconds(5), () =>
            {
                if (run != scrollRun)
                    return false;
                try
                {
                    // Once the offset passes the total width of all brand items, it wraps to the
                    // start; each tick advances two items.
                    if (brandListRepeater.ScrollPosition < homeVM.CompanyBrands.Count * brandListRepeater.ItemSize)
                    {
                        brandListRepeater.ScrollPosition += (brandListRepeater.ItemSize * 2);
                    }
                    else
                    {
                        brandListRepeater.ScrollPosition = 0;
                    }
                }
                catch {
                    // Any failure while scrolling, such as brands not loaded yet, resets the strip
                    // to the start instead of stopping the timer.
                    brandListRepeater.ScrollPosition = 0;
                }
                // Returning true keeps the timer running until the page is left.
                return true;
            });

            //auto scroll for offers image 
            Device.StartTimer(TimeSpan.FromSeconds(6), () =>
            {
                if (run != scrollRun)
                    return false;
                try
                {
                    // Wraps to the first slide after the last one; an empty slide list makes this
                    // reset to 0 every tick.
                    if (carousel.Position < homeVM.Slides.Count - 1) 
                    {
                        carousel.Position++;
                    }
                    else
                    {
                        carousel.Position = 0;
                    }
                }
                catch { }
                return true;
            });
        }

        /// <summary>
        /// Called when appear 
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Back on the page after leaving it: the scroll timers start again.
            if (timersRun != scrollRun)
            {
                int run = timersRun = scrollRun;
                Device.StartTimer(TimeSpan.FromSeconds(5), () => run == scrollRun && AutoScrollBrands());
                Device.StartTimer(TimeSpan.FromSeconds(6), () => run == scrollRun && AutoScrollCarousel());
            }
            homeVM.LoadClientDataCommand.Execute(null);
            // The null-conditional yields null when a list is null, and null <= 0 is false, so a
            // missing list does not trigger a reload here; only an existing empty list does.
            if (App.CategoriesList?.Count <= 0 || App.BrandList?.Count <= 0)
            {
                homeVM.LoadAllDataCommand.Execute(null);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            scrollRun++;
        }
     
        /// <summary>
        /// Open menu when tabbing on menu icon
        /// </summary>
        void MenuIconTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            (Application.Current.MainPage as MasterDetailPage).IsPresented = 
                !(Application.Current.MainPage as MasterDetailPage).IsPresented;
        }

        /// <summary>
        /// Display a message box if user hit BACK button
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();

            // The alert is awaited inside a posted callback because this override must return
            // synchronously; the return below runs before the user answers.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool answer = await DisplayAlert("DrariTra", "Are you sure you want to exit DrariTra?", "Yes", "No");

                if (answer)
                {
                    DependencyService.Get<ICloseApplication>().CloseApp(); //Exit App Statement
                }
            });
         
            // Returning true cancels the default Back handling, so the app stays open unless the
            // user confirms in the alert.
            return true;
        }

        /// <summary>
        /// OnFocused event when tap on search bar textbox
        /// </summary>
        async void SearchBar_Focused(object sender, FocusEventArgs e)
        {
            // The bar lets the focus go, so the phone does not give it back on return.
            ((VisualElement)sender).Unfocus();
            await Navigation.PushAsync(new SearchPage());
        }

        /// <summary>
        /// OnSelect event when tab on brand ""SHOW MORE"
        /// </summary>
        void ShowMoreTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Opens categories as a new root page, not pushed on this page's stack.
            MainMenuPage.OpenPageAsRoot(new NavigationPage(new CategoriesPage()));
        }

        /// <summary>
        /// OnSelect event when tab on click on cart image
        /// </summary>
        async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }
    }
}
