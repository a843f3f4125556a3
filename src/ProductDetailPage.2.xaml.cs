using System;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ProductDetailPage : ContentPage
	{
        private bool isBarVisible;
        private UserViewModel userViewModel;
        private FavoriteViewModel favoriteViewModel;
        private ProductDetailViewModel viewModel;
        
        public ProductDetailPage (int id, int? CatId = null)
        {
            userViewModel = new UserViewModel();
            viewModel = new ProductDetailViewModel(Navigation, id, CatId);
            favoriteViewModel = new FavoriteViewModel(Navigation, id);

            BindingContext = viewModel;
            
			InitializeComponent();
           
            scroll.MaxValue = 350f;

            // The product is usually not loaded yet here, so the null checks fall back to false;
            // OnAppearing sets both again once data arrives.
            SetCheckboxVisibility(viewModel.product?.Compare ?? false);
            SetNavigationBarVisibility(viewModel.product?.Compare ?? false);
        }

        /// <summary>
        /// Shows the indicator for the lifetime of a scope and hides it on Dispose; with
        /// showIndicator false it never touches the indicator.
        /// </summary>
        private class ActivityIndicatorScope : IDisposable
        {
            public ActivityIndicatorScope(ActivityIndicator indicator, bool showIndicator)
            {
                this.indicator = indicator;
                this.showIndicator = showIndicator;
                if (showIndicator)
                {
                    // Keeps the spinner up at least 2000 ms once shown, so a fast load does not
                    // make it flash on and straight off.
                    indicatorDelay = Task.Delay(2000);
                    SetIndicatorActivity(true);
                }
                else
                {
                    indicatorDelay = Task.FromResult(0);
                }
            }

            private void SetIndicatorActivity(bool isActive)
            {
                indicator.IsVisible = isActive;
                indicator.IsRunning = isActive;
            }

            public void Dispose()
            {
                if (showIndicator)
                {
                    // Hides the spinner only after the minimum delay ends, and goes back to the
                    // captured UI context because the continuation may otherwise run off the main
                    // thread.
                    indicatorDelay.ContinueWith(t => SetIndicatorActivity(false), 
                        TaskScheduler.FromCurrentSynchronizationContext());
                }
            }

            private readonly bool showIndicator;
            private readonly ActivityIndicator indicator;
            private readonly Task indicatorDelay;
        }

        private static DataTemplate CreateValueItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var label = new Label
                {
                    FontSize = Device.Idiom == TargetIdiom.Tablet ? 18d : 14d
                };
                // Each specification value is shown as a bullet line, for example "* 8 GB".
                label.SetBinding(Label.TextProperty, new Binding("Value", stringFormat: "* {0}"));
                label.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                label.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

                var grid = new Grid
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = new Thickness(10d)
                };
                grid.Children.Add(label);

                return new ViewCell { View = grid };
            });
        }

        private async void AddClicked(object sender, EventArgs e)
        {
            // Disabled while the request runs so repeated taps cannot add the item twice.
            AddBtn.IsEnabled = false;
            AddBtn.Source = "loader.png";
            var add = await viewModel.AddToCart();

            AddBtn.Source = "add_to_cart.png";
            AddBtn.IsEnabled = true;

            if (add)
            {
                await DisplayAlert("Success", "Item added to cart successfuly", "Ok");
                await viewModel.GetCartCount(Navigation);
                if (App.ShowCart)
                {
                    // With App.ShowCart set, this page is replaced by the cart rather than the
                    // cart being stacked on top of it.
                    await Navigation.PopAsync();
                    await Navigation.PushAsync(new ShoppingCartPage());
                }              
            }

        }

        private void RemoveClicked(object sender, EventArgs e)
        {
            viewModel.Remove();
        }

        private void PushProduct(object sender, EventArgs e)
        {
            // ClassId must hold an integer product id; int.Parse throws on anything else.
            if (viewModel.RelatedLists.Count > 0)
            {
                int product_id = int.Parse(((Button)sender).ClassId);
                Navigation.PushModalAsync(new ProductDetailPage(product_id));
            }
            
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            NavigationPage.SetHasNavigationBar(this, !viewModel.product.Compare);

            var localImageScope = new ActivityIndicatorScope(syncIndicator, true);

            // The cart count is started in parallel with the product load and is not awaited.
            var userTask = Task.Run(() =>
            {
                viewModel.GetCartCount(Navigation);
            });

            await viewModel.GetData();
            syncView.IsVisible = false;

            SetCheckboxVisibility(viewModel.product.Compare);
            SetNavigationBarVisibility(viewModel.product.Compare);

            // An empty or missing name hides the title label instead of showing a blank one.
            if((viewModel.product?.Name != null) && (viewModel.product.Name != ""))
            {
                TitleLbL.IsVisible = true;
                TitleLbL.Text = viewModel.product.Name;
            }
            else
            {
                TitleLbL.IsVisible = false;
            }
        }

        private void SetCheckboxVisibility(bool compare)
        {
            checkbox.IsVisible = compare;
        }

        private void SetNavigationBarVisibility(bool compare)
        {
            if (compare)
            {
                // Saves the current bar state before hiding it, so a later call with compare false
                // can put it back.
                isBarVisible = NavigationPage.GetHasNavigationBar(this);
                NavigationPage.SetHasNavigationBar(this, false);
            }
            else
            {
                // Restores whatever was saved; isBarVisible starts false, so with no earlier
                // compare call the bar is hidden.
                NavigationPage.SetHasNavigationBar(this, isBarVisible);
            }
        }
    }
}
