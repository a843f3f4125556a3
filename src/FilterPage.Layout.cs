/*
 * Builds the filter page in code: a title bar with a tappable cart badge, tabs for categories,
 * brands and specs, an apply button and a busy overlay bound to IsBusy.
 */
using System;
using Xamarin.Forms;
using System.Reflection;

using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace draritra
{
    public partial class FilterPage : ContentPage
    {
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.SetAndLoadSource(
                new Uri("/AndroidTabResources.xaml", UriKind.RelativeOrAbsolute),
                "AndroidTabResources.xaml",
                typeof(FilterPage).GetTypeInfo().Assembly,
                null);
            resources.Add("IsFavorietItemConverter", new FavorietConverter());
            Resources = resources;

            SetDynamicResource(BackgroundColorProperty, "SecondaryPageBackgroundColor");
            SetBinding(TitleProperty, ProvideBinding(new TranslateExtension { Key = "PageTitleFilterProducts" }));

            // Title bar
            var titleGrid = new Grid
            {
                ColumnSpacing = 0d,
                Padding = new Thickness(0d, 0d, 20d, 0d),
                Margin = new Thickness(0d),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.SetDynamicResource(BackgroundColorProperty, "BasePageColor");
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(new OnIdiom<double> { Phone = 44d, Tablet = 50d }) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleLabel = new Label
            {
                Opacity = 0.8,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                LineBreakMode = LineBreakMode.TailTruncation
            };
            Grid.SetColumn(titleLabel, 0);
            titleLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            titleLabel.SetBinding(Label.TextProperty, ProvideBinding(new TranslateExtension { Key = "PageTitleFilterProducts" }));
            titleLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            titleLabel.SetBinding(Label.FontSizeProperty, ProvideBinding(new OnOrientationDouble
            {
                PortraitPhone = 14d,
                LandscapePhone = 14d,
                PortraitTablet = 18d,
                LandscapeTablet = 18d
            }));
            titleGrid.Children.Add(titleLabel);

            var cartGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cartGrid, 1);
            cartGrid.SetBinding(WidthRequestProperty, ProvideBinding(new OnOrientationDouble
            {
                PortraitPhone = 40d,
                LandscapePhone = 45d,
                PortraitTablet = 50d,
                LandscapeTablet = 50d
            }));
            var cartTap = new TapGestureRecognizer();
            cartTap.Tapped += CartTapGestureRecognizer_Tapped;
            cartGrid.GestureRecognizers.Add(cartTap);

            var cartIcon = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uE9F6",
                FontFamily = (string)FindStaticResource("IconsFontFamily")
            };
            cartIcon.SetBinding(Label.FontSizeProperty, ProvideBinding(new OnOrientationDouble
            {
                PortraitPhone = 25d,
                LandscapePhone = 25d,
                PortraitTablet = 30d,
                LandscapeTablet = 30d
            }));
            cartIcon.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            cartIcon.SetBinding(WidthRequestProperty, ProvideBinding(new OnOrientationDouble
            {
                PortraitPhone = 30d,
                LandscapePhone = 30d,
                PortraitTablet = 35d,
                LandscapeTablet = 35d
            }));
            cartGrid.Children.Add(cartIcon);

            var cartCount = new Badge();
            cartCount.Style = (Style)FindStaticResource("DashboardBadgeStyle");
            cartCount.SetBinding(Badge.TextProperty, new Binding("CartitemCount", BindingMode.OneWay));
            cartCount.SetDynamicResource(Badge.TextColorProperty, "OverImageTextColor");
            cartCount.SetDynamicResource(Badge.BackgroundColorProperty, "AccentColor");
            cartCount.SetValue(Badge.AutoHideProperty, true);
            cartCount.HorizontalOptions = LayoutOptions.Center;
            cartCount.VerticalOptions = LayoutOptions.Center;
            cartCount.SetDynamicResource(TranslationXProperty, "DashboardItemBadgeTranslationX");
            cartCount.TranslationY = -10d;
            cartGrid.Children.Add(cartCount);

            titleGrid.Children.Add(cartGrid);
            NavigationPage.SetTitleView(this, titleGrid);

            // Filter view
            var filterView = new Grid { RowSpacing = 0d };
            filterView.SetDynamicResource(BackgroundColorProperty, "SecondaryPageBackgroundColor");
            filterView.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            filterView.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var filterScroll = new ScrollView { Padding = new Thickness(0d, 0d, 0d, 30d) };
            filterScroll.SetValue(UXDivers.Grial.Effects.IgnoreIOSSafeAreaOnScrollViewProperty, IOSSafeArea.All);

            var tabHost = new Grid();
            tabHost.SetDynamicResource(BackgroundColorProperty, "AndroidTabStripBackgroundColor");

            var navigationBar = new GrialNavigationBar();
            navigationBar.SetValue(GrialNavigationBar.HeightRequestBeyondNativeBarProperty, 300d);
            navigationBar.SetValue(GrialNavigationBar.UseNavigationPageBarBackgroundColorProperty, true);
            navigationBar.SetValue(GrialNavigationBar.UseNavigationPageBarBackgroundGradientProperty, true);
            tabHost.Children.Add(navigationBar);

            var tabControl = new TabControl();
            tabControl.SetValue(TabControl.TabStripPlacementProperty, TabStripPlacement.Top);
            tabControl.SetDynamicResource(TabControl.TabStripBackgroundColorProperty, "BasePageColor");
            tabControl.SetDynamicResource(TabControl.TabContentBackgroundColorProperty, "SecondaryPageBackgroundColor");
            tabControl.Style = (Style)FindStaticResource("AndroidTabStyle");

            // Categories tab
            var categoriesTab = new TabItem();
            categoriesTab.SetValue(TabItem.IconTextProperty, "\uE95F");
            categoriesTab.SetBinding(TabItem.TextProperty, ProvideBinding(new TranslateExtension { Key = "PageTitleCategories" }));

            var categoriesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = false,
                RowHeight = 80,
                Margin = new Thickness(10d)
            };
            categoriesList.SetBinding(ListView.ItemsSourceProperty, "CategoryViews");
            categoriesList.ItemTemplate = CreateFilterItemTemplate();
            categoriesTab.SetValue(TabItem.ContentProperty, categoriesList);
            tabControl.Tabs.Add(categoriesTab);

            // Brands tab
            var brandsTab = new TabItem();
            brandsTab.SetValue(TabItem.IconTextProperty, "\uE9C4");
            brandsTab.SetBinding(TabItem.TextProperty, ProvideBinding(new TranslateExtension { Key = "PageTitleBrands" }));

            var brandsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                SelectionMode = ListViewSelectionMode.None,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = false,
                RowHeight = 80,
                Margin = new Thickness(10d)
            };
            brandsList.SetBinding(ListView.ItemsSourceProperty, "BrandViews");
            brandsList.ItemTemplate = CreateFilterItemTemplate();
            brandsTab.SetValue(TabItem.ContentProperty, brandsList);
            tabControl.Tabs.Add(brandsTab);

            // Specs tab
            var specsTab = new TabItem();
            specsTab.SetValue(TabItem.IconTextProperty, "\uE984");
            specsTab.SetBinding(TabItem.TextProperty, ProvideBinding(new TranslateExtension { Key = "StringSpecs" }));

            var specsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0d),
                RowSpacing = 20d
            };
            specsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            specsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var specsScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HeightRequest = new OnIdiom<double> { Phone = 80d, Tablet = 100d }
            };
            Grid.SetRow(specsScroll, 0);
            specsScroll.SetDynamicResource(BackgroundColorProperty, "BasePageColor");

            var specsList = new GridView
            {
                ItemHeight = new OnIdiom<double> { Phone = 80d, Tablet = 100d },
                ItemWidth = new OnIdiom<double> { Phone = 100d, Tablet = 120d },
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            specsList.SetValue(Grid.ColumnSpacingProperty, 0d);
            specsList.SetValue(GridView.RowCountProperty, 1);
            specsList.SetBinding(GridView.ItemsSourceProperty, new Binding("SpecsFilterListView", BindingMode.OneWay));
            specsList.SetValue(GridView.ItemHeightAutoProperty, false);
            specsList.SetValue(GridView.ItemTemplateProperty, new DataTemplate(LoadSpecsGridItem));
            specsScroll.Content = specsList;
            specsGrid.Children.Add(specsScroll);

            var valuesList = new GridView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(10d)
            };
            Grid.SetRow(valuesList, 1);
            valuesList.SetValue(Grid.ColumnSpacingProperty, 10d);
            valuesList.SetValue(Grid.RowSpacingProperty, 10d);
            valuesList.SetValue(GridView.ColumnCountProperty, 2);
            valuesList.SetBinding(GridView.ItemsSourceProperty, "Values");
            valuesList.SetValue(GridView.ItemHeightAutoProperty, true);
            valuesList.SetValue(GridView.ItemTemplateProperty, new DataTemplate(LoadSpecValueItem));
            specsGrid.Children.Add(valuesList);

            specsTab.SetValue(TabItem.ContentProperty, specsGrid);
            tabControl.Tabs.Add(specsTab);

            tabHost.Children.Add(tabControl);
            filterScroll.Content = tabHost;
            filterView.Children.Add(filterScroll);

            var applyButton = new Button { Margin = new Thickness(20d) };
            Grid.SetRow(applyButton, 1);
            applyButton.SetBinding(Button.CommandProperty, "OnFilterResultsCommand");
            applyButton.Style = (Style)FindStaticResource("PrimaryActionButtonStyle");
            applyButton.SetBinding(Button.TextProperty, ProvideBinding(new TranslateExtension { Key = "ButtonApplyFilters" }));
            applyButton.SetBinding(WidthRequestProperty, ProvideBinding(new OnOrientationDouble
            {
                LandscapePhone = 200d,
                LandscapeTablet = 400d
            }));
            applyButton.SetBinding(View.HorizontalOptionsProperty, ProvideBinding(new OnOrientationLayoutOptions
            {
                PortraitPhone = LayoutOptions.Fill,
                LandscapePhone = LayoutOptions.Center,
                PortraitTablet = LayoutOptions.Fill,
                LandscapeTablet = LayoutOptions.Center
            }));
            filterView.Children.Add(applyButton);

            // Busy overlay
            var busyGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            busyGrid.SetBinding(IsVisibleProperty, "IsBusy");

            var shadowImage = new Image
            {
                Source = ImageSource.FromFile("ShadowBG.png"),
                Aspect = Aspect.AspectFill,
                Opacity = 0.5
            };
            busyGrid.Children.Add(shadowImage);

            var indicator = new ActivityIndicator
            {
                WidthRequest = 110d,
                HeightRequest = 70d,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            indicator.SetBinding(IsVisibleProperty, "IsBusy");
            indicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            busyGrid.Children.Add(indicator);

            var rootGrid = new Grid();
            rootGrid.Children.Add(filterView);
            rootGrid.Children.Add(busyGrid);

            main = this;
            TitleLbL = titleLabel;
            CartCount = cartCount;
            FilterView = filterView;
            specsGridList = specsList;
            syncIndicator = indicator;

            Content = rootGrid;
        }

        private static BindingBase ProvideBinding(object extension)
        {
            return ((IMarkupExtension<Binding>)extension).ProvideValue(null);
        }

        private object FindStaticResource(string key)
        {
            object value;
            // Looks in the page's resources first, then the application's, and returns null if
            // neither holds the key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
