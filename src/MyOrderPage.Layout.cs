/*
 * Builds the order page's view tree in code: a title bar with search and cart icons and a cart
 * badge, then a recycling order list bound to "Orders", with empty-state and busy overlays stacked
 * over it in one grid.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;
namespace draritra
{
    public partial class MyOrderPage : ContentPage
    {
        Label TitleLbL;
        Grid SearchIcon;
        Badge CartCount;
        ListView orderList;
        ActivityIndicator syncIndicator;

        void InitializeComponent()
        {
            SetBinding(TitleProperty, Translate("PageTitleMyOrders"));
            SetDynamicResource(BackgroundColorProperty, "SecondaryPageBackgroundColor");

            // Title bar
            var titleView = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 20, 0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleView.SetDynamicResource(BackgroundColorProperty, "BasePageColor");
            titleView.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 44, Tablet = 50 } });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            TitleLbL = new Label
            {
                Opacity = 0.8,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetColumn(TitleLbL, 0);
            TitleLbL.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            TitleLbL.SetBinding(Label.TextProperty, Translate("PageTitleMyOrders"));
            TitleLbL.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            TitleLbL.SetBinding(Label.FontSizeProperty, OrientationSize(14, 14, 18, 18));
            titleView.Children.Add(TitleLbL);

            var iconsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(iconsGrid, 1);
            iconsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            iconsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Search icon
            SearchIcon = new Grid
            {
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(SearchIcon, 0);
            var searchTap = new TapGestureRecognizer();
            searchTap.Tapped += SearchTapGestureRecognizer_Tapped;
            SearchIcon.GestureRecognizers.Add(searchTap);

            var searchLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uE9DF",
                FontFamily = (string)Application.Current.Resources["IconsFontFamily"]
            };
            searchLabel.SetBinding(Label.FontSizeProperty, OrientationSize(25, 25, 30, 30));
            searchLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            searchLabel.SetBinding(WidthRequestProperty, OrientationSize(30, 30, 35, 35));
            SearchIcon.Children.Add(searchLabel);
            iconsGrid.Children.Add(SearchIcon);

            // Cart icon
            var cartIcon = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cartIcon, 1);
            cartIcon.SetBinding(WidthRequestProperty, OrientationSize(40, 45, 50, 50));
            var cartTap = new TapGestureRecognizer();
            cartTap.Tapped += CartTapGestureRecognizer_Tapped;
            cartIcon.GestureRecognizers.Add(cartTap);

            var cartLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uE9F6",
                FontFamily = (string)Application.Current.Resources["IconsFontFamily"]
            };
            cartLabel.SetBinding(Label.FontSizeProperty, OrientationSize(25, 25, 30, 30));
            cartLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            cartLabel.SetBinding(WidthRequestProperty, OrientationSize(30, 30, 35, 35));
            cartIcon.Children.Add(cartLabel);

            CartCount = new Badge
            {
                Style = (Style)Application.Current.Resources["DashboardBadgeStyle"]
            };
            CartCount.SetBinding(Badge.TextProperty, new Binding("CartitemCount", BindingMode.TwoWay));
            CartCount.SetDynamicResource(Badge.TextColorProperty, "OverImageTextColor");
            CartCount.SetDynamicResource(Badge.BackgroundColorProperty, "AccentColor");
            CartCount.SetValue(Badge.AutoHideProperty, true);
            CartCount.HorizontalOptions = LayoutOptions.Center;
            CartCount.VerticalOptions = LayoutOptions.Center;
            CartCount.SetDynamicResource(TranslationXProperty, "DashboardItemBadgeTranslationX");
            CartCount.TranslationY = -10;
            cartIcon.Children.Add(CartCount);
            iconsGrid.Children.Add(cartIcon);
            titleView.Children.Add(iconsGrid);

            NavigationPage.SetTitleView(this, titleView);

            // Page content
            var rootGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var listGrid = new Grid
            {
                Padding = new Thickness(0, 20, 0, 20),
                Style = (Style)Application.Current.Resources["ResponsiveLandscapeMarginStyle"]
            };
            orderList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = false,
                RowHeight = 220,
            };
            orderList.ItemTemplate = new DataTemplate(new OrderRowTemplate { parentValues = new object[] { orderList, listGrid, rootGrid, this }, root = this }.LoadDataTemplate);
            // The row template reaches the list by the name "orderList".
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("orderList", orderList);
            orderList.SetBinding(ListView.ItemsSourceProperty, "Orders");
            listGrid.Children.Add(orderList);
            rootGrid.Children.Add(listGrid);

            // Empty state
            var noOrdersGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            noOrdersGrid.SetBinding(IsVisibleProperty, "IsNoOrders");
            noOrdersGrid.SetDynamicResource(BackgroundColorProperty, "SecondaryPageBackgroundColor");

            var noOrdersStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 20
            };
            noOrdersStack.Children.Add(new Image
            {
                Source = "noResultIcon.png",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            });

            var noOrdersLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            noOrdersLabel.SetBinding(Label.TextProperty, Translate("StringNoResults"));
            noOrdersLabel.SetBinding(Label.FontSizeProperty, OrientationSize(16, 18, 20, 22));
            noOrdersLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            noOrdersStack.Children.Add(noOrdersLabel);
            noOrdersGrid.Children.Add(noOrdersStack);
            rootGrid.Children.Add(noOrdersGrid);

            // Busy overlay
            var busyGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            busyGrid.SetBinding(IsVisibleProperty, "IsBusy");
            busyGrid.Children.Add(new Image
            {
                Source = "ShadowBG.png",
                Aspect = Aspect.AspectFill,
                Opacity = 0.5
            });

            syncIndicator = new ActivityIndicator
            {
                WidthRequest = 110,
                HeightRequest = 70,
                Color = Color.Red,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            syncIndicator.SetBinding(IsVisibleProperty, "IsBusy");
            busyGrid.Children.Add(syncIndicator);
            rootGrid.Children.Add(busyGrid);

            Content = rootGrid;
        }

        static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
        }

        static BindingBase OrientationSize(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
        {
            var size = new OnOrientationDouble
            {
                PortraitPhone = portraitPhone,
                LandscapePhone = landscapePhone,
                PortraitTablet = portraitTablet,
                LandscapeTablet = landscapeTablet
            };
            // The four sizes are given in the order portrait phone, landscape phone, portrait
            // tablet, landscape tablet.
            return ((IMarkupExtension<Binding>)size).ProvideValue(null);
        }
    }
}
