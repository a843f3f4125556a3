/*
 * Builds the order details page in code: a title bar with search and cart icons, a card bound to
 * Orders[0] showing items and price, and an IsBusy overlay.
 */
using FFImageLoading.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class OrderDetailsPage : ContentPage
    {
        Label TitleLbL;
        Grid SearchIcon;
        Badge CartCount;
        ListView itemListView;
        Grid syncIndicatorGrid;
        ActivityIndicator syncIndicator;

        /// <summary>
        /// The six fields are registered in the page's NameScope at the end, so FindByName can
        /// locate them.
        /// </summary>
        private void InitializeComponent()
        {
            Binding Translate(string key) =>
                ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);

            Binding OnOrientation(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet) =>
                ((IMarkupExtension<Binding>)new OnOrientationDouble
                {
                    PortraitPhone = portraitPhone,
                    LandscapePhone = landscapePhone,
                    PortraitTablet = portraitTablet,
                    LandscapeTablet = landscapeTablet
                }).ProvideValue(null);

            object StaticResource(string key) => Application.Current.Resources[key];

            SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
            SetBinding(Page.TitleProperty, Translate("PageTitleOrderDetails"));

            // Title bar
            var titleGrid = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 20, 0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 44, Tablet = 50 } });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            TitleLbL = new Label
            {
                StyleId = "TitleLbL",
                Opacity = 0.8,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetColumn(TitleLbL, 0);
            TitleLbL.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            TitleLbL.SetBinding(Label.TextProperty, Translate("PageTitleOrderDetails"));
            TitleLbL.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            TitleLbL.SetBinding(Label.FontSizeProperty, OnOrientation(14, 14, 18, 18));
            titleGrid.Children.Add(TitleLbL);

            var iconsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(iconsGrid, 1);
            iconsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            iconsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            SearchIcon = new Grid
            {
                StyleId = "SearchIcon",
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
                FontFamily = (string)StaticResource("IconsFontFamily")
            };
            searchLabel.SetBinding(Label.FontSizeProperty, OnOrientation(25, 25, 30, 30));
            searchLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            searchLabel.SetBinding(VisualElement.WidthRequestProperty, OnOrientation(30, 30, 35, 35));
            SearchIcon.Children.Add(searchLabel);
            iconsGrid.Children.Add(SearchIcon);

            var cartGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cartGrid, 1);
            cartGrid.SetBinding(VisualElement.WidthRequestProperty, OnOrientation(40, 45, 50, 50));
            var cartTap = new TapGestureRecognizer();
            cartTap.Tapped += CartTapGestureRecognizer_Tapped;
            cartGrid.GestureRecognizers.Add(cartTap);

            var cartLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uE9F6",
                FontFamily = (string)StaticResource("IconsFontFamily")
            };
            cartLabel.SetBinding(Label.FontSizeProperty, OnOrientation(25, 25, 30, 30));
            cartLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            cartLabel.SetBinding(VisualElement.WidthRequestProperty, OnOrientation(30, 30, 35, 35));
            cartGrid.Children.Add(cartLabel);

            CartCount = new Badge
            {
                StyleId = "CartCount",
                Style = (Style)StaticResource("DashboardBadgeStyle")
            };
            CartCount.SetBinding(Badge.TextProperty, "CartitemCount", BindingMode.TwoWay);
            CartCount.SetDynamicResource(Badge.TextColorProperty, "OverImageTextColor");
            CartCount.SetDynamicResource(Badge.BackgroundColorProperty, "AccentColor");
            CartCount.SetValue(Badge.AutoHideProperty, true);
            CartCount.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Center);
            CartCount.SetValue(View.VerticalOptionsProperty, LayoutOptions.Center);
            CartCount.SetDynamicResource(VisualElement.TranslationXProperty, "DashboardItemBadgeTranslationX");
            CartCount.SetValue(VisualElement.TranslationYProperty, -10.0);
            cartGrid.Children.Add(CartCount);

            iconsGrid.Children.Add(cartGrid);
            titleGrid.Children.Add(iconsGrid);
            NavigationPage.SetTitleView(this, titleGrid);

            // Page content
            var rootGrid = new Grid();
            var contentGrid = new Grid();

            var headerBackground = new Grid
            {
                Margin = new Thickness(40),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            headerBackground.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10.0);
            headerBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "DataGridHeaderTextColor");
            headerBackground.Style = (Style)StaticResource("ResponsiveLandscapeMarginStyle");
            contentGrid.Children.Add(headerBackground);

            var cardGrid = new Grid
            {
                Margin = new Thickness(20, 60, 20, 40),
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            cardGrid.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10.0);
            cardGrid.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
            cardGrid.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.2));
            cardGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            cardGrid.Style = (Style)StaticResource("ResponsiveLandscapeMarginStyle");
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            cardGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var orderHeader = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(orderHeader, 0);
            orderHeader.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

            var orderInfoGrid = new Grid
            {
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                Padding = new Thickness(20)
            };
            orderInfoGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");

            var orderDateLabel = new Label { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(orderDateLabel, 0);
            orderDateLabel.SetBinding(Label.TextProperty, "Orders[0].Orderdate");
            orderDateLabel.SetBinding(Label.FontSizeProperty, OnOrientation(14, 14, 16, 16));
            orderDateLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            orderDateLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            orderInfoGrid.Children.Add(orderDateLabel);

            var orderNumberLabel = new Label { HorizontalOptions = LayoutOptions.FillAndExpand };
            Grid.SetRow(orderNumberLabel, 1);
            orderNumberLabel.SetBinding(Label.TextProperty, "Orders[0].OrderNum");
            orderNumberLabel.SetBinding(Label.FontSizeProperty, OnOrientation(16, 16, 18, 18));
            orderNumberLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            orderNumberLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            orderInfoGrid.Children.Add(orderNumberLabel);

            orderHeader.Children.Add(orderInfoGrid);

            var statusImage = new CachedImage
            {
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit
            };
            statusImage.SetValue(CachedImage.FadeAnimationEnabledProperty, (bool?)true);
            statusImage.SetBinding(CachedImage.SourceProperty, "Orders[0].StatusIcon");
            orderHeader.Children.Add(statusImage);

            var headerSeparator = new BoxView
            {
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
            orderHeader.Children.Add(headerSeparator);

            cardGrid.Children.Add(orderHeader);

            var itemsGrid = new Grid
            {
                Padding = new Thickness(20),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(itemsGrid, 1);

            itemListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "itemListView",
                SelectionMode = ListViewSelectionMode.Single,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true,
                BackgroundColor = Color.Transparent
            };
            itemListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, "Orders[0].OrderItems");
            itemListView.ItemSelected += itemListView_ItemSelected;
            var itemTemplateLoader = new OrderItemTemplate();
            var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
            itemTemplateLoader.parentValues = new object[] { itemTemplate, itemListView, itemsGrid, cardGrid, contentGrid, rootGrid, this };
            itemTemplateLoader.root = this;
            itemListView.ItemTemplate = itemTemplate;
            itemsGrid.Children.Add(itemListView);

            cardGrid.Children.Add(itemsGrid);

            var totalLayout = new StackLayout
            {
                Padding = new Thickness(20),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };
            Grid.SetRow(totalLayout, 2);

            var totalSeparator = new BoxView
            {
                HeightRequest = 2,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            totalSeparator.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
            totalLayout.Children.Add(totalSeparator);

            var grandTotalLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = new OnIdiom<double> { Phone = 14, Tablet = 18 }
            };
            grandTotalLabel.SetBinding(Label.TextProperty, Translate("StringGrandTotal"));
            grandTotalLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            totalLayout.Children.Add(grandTotalLabel);

            var orderPriceLabel = new Label
            {
                Style = (Style)StaticResource("LabelBoldStyle"),
                HorizontalOptions = LayoutOptions.Fill,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = new OnIdiom<double> { Phone = 16, Tablet = 20 }
            };
            orderPriceLabel.SetBinding(Label.TextProperty, new Binding("Orders[0].OrderPrice", stringFormat: "{0:0.##} EGP"));
            orderPriceLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            totalLayout.Children.Add(orderPriceLabel);

            cardGrid.Children.Add(totalLayout);
            contentGrid.Children.Add(cardGrid);
            rootGrid.Children.Add(contentGrid);

            // Busy overlay
            syncIndicatorGrid = new Grid
            {
                StyleId = "syncIndicatorGrid",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            syncIndicatorGrid.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncIndicatorGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "DialogsShimBackgroundColor");

            syncIndicator = new ActivityIndicator
            {
                StyleId = "syncIndicator",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            syncIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            syncIndicatorGrid.Children.Add(syncIndicator);

            rootGrid.Children.Add(syncIndicatorGrid);

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("TitleLbL", TitleLbL);
            nameScope.RegisterName("SearchIcon", SearchIcon);
            nameScope.RegisterName("CartCount", CartCount);
            nameScope.RegisterName("itemListView", itemListView);
            nameScope.RegisterName("syncIndicatorGrid", syncIndicatorGrid);
            nameScope.RegisterName("syncIndicator", syncIndicator);

            Content = rootGrid;
        }
    }
}
