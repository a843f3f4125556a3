/*
 * Builds the home page's view tree in code: a header with a menu button, a search bar and a cart
 * badge, then a scrolling body with a carousel, a brand strip and category and popular-item grids,
 * and a busy overlay on top. Content comes from bindings to the context (Slides, CompanyBrands,
 * Categories, PopularItems, IsBusy, CartitemCount), and colors come from dynamic resources.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using UXDivers.Grial;
using Xamarin.Essentials;
using CarouselView.FormsPlugin.Abstractions;
using System.Windows.Input;

namespace draritra
{
    public partial class HomePage : ContentPage
    {
        private HomePage main;
        private ImageButton menuBtn;
        private Badge CartCount;
        private ExtendedCarouselViewControl carousel;
        private Repeater brandListRepeater;
        private GridView CategoriesListview;
        private GridView PopularListview;
        private Grid syncView;
        private ActivityIndicator syncIndicator;

        /// <summary>
        /// Both grid views are registered in a new name scope, and syncView is added after mainGrid
        /// so that it covers the page while IsBusy is true.
        /// </summary>
        private void InitializeComponent()
        {
            main = this;

            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            var englishCategoryTemplate = new DataTemplate(new CategoryItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            var arabicCategoryTemplate = LoadArabicCategoryTemplate();
            var categoryLangTemplateSelector = new LocalizationTemplateSelector
            {
                EnglishTemplate = englishCategoryTemplate,
                ArabicTemplate = arabicCategoryTemplate
            };
            var englishItemTemplate = new DataTemplate(new EnglishPopularItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            var arabicItemTemplate = new DataTemplate(new ArabicPopularItemTemplate { parentValues = new object[] { this } }.LoadDataTemplate);
            var itemLangTemplateSelector = new LocalizationTemplateSelector
            {
                EnglishTemplate = englishItemTemplate,
                ArabicTemplate = arabicItemTemplate
            };

            Resources = new ResourceDictionary();
            Resources.Add("hidePriceConverter", new HidePriceConverter());
            Resources.Add("englishCategoryTemplate", englishCategoryTemplate);
            Resources.Add("arabicCategoryTemplate", arabicCategoryTemplate);
            Resources.Add("CategoryLangTemplateSelector", categoryLangTemplateSelector);
            Resources.Add("englishItemTemplate", englishItemTemplate);
            Resources.Add("arabicItemTemplate", arabicItemTemplate);
            Resources.Add("ItemLangTemplateSelector", itemLangTemplateSelector);

            NavigationPage.SetHasNavigationBar(this, false);
            SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
            Title = "Home";

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Tablet ? 150d : 120d });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(header, 0);
            header.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

            var headerGrid = new Grid { Margin = new Thickness(18, 40, 18, 0) };
            headerGrid.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = 44 });

            var searchBackground = new BoxView { Margin = new Thickness(0, 0, -8, 0) };
            searchBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            searchBackground.SetDynamicResource(BoxView.CornerRadiusProperty, "BaseButtonCornerRadius");
            headerGrid.Children.Add(searchBackground);

            var toolbarGrid = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(18, 0),
                BackgroundColor = Color.Transparent
            };
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            toolbarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            menuBtn = new ImageButton
            {
                Aspect = Aspect.AspectFit,
                BackgroundColor = Color.Transparent
            };
            Grid.SetRow(menuBtn, 0);
            Grid.SetColumn(menuBtn, 0);
            menuBtn.SetDynamicResource(ImageButton.SourceProperty, "hamburguerIcon");
            menuBtn.SetDynamicResource(View.HorizontalOptionsProperty, "LayoutDirectionHorizontalOptions");
            menuBtn.Clicked += MenuIconTapGestureRecognizer_Tapped;
            toolbarGrid.Children.Add(menuBtn);

            var searchBar = new SearchBar
            {
                BackgroundColor = Color.Transparent,
                Style = (Style)StaticResource("TranslucidSearchBarStyle"),
                FontSize = 14
            };
            Grid.SetColumn(searchBar, 1);
            Grid.SetRow(searchBar, 0);
            searchBar.SetBinding(SearchBar.PlaceholderProperty, Translate("StringSearch"));
            searchBar.Focused += SearchBar_Focused;
            searchBar.SetValue(SearchBarProperties.FieldBackgroundColorProperty, Color.Transparent);
            searchBar.SetValue(SearchBarProperties.BorderColorProperty, Color.Transparent);
            searchBar.SetDynamicResource(SearchBar.CancelButtonColorProperty, "AccentColor");
            toolbarGrid.Children.Add(searchBar);

            var cartGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cartGrid, 2);
            cartGrid.SetBinding(VisualElement.WidthRequestProperty, OrientationDouble(40, 45, 50, 50));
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
                FontFamily = (string)StaticResource("IconsFontFamily")
            };
            cartIcon.SetBinding(Label.FontSizeProperty, OrientationDouble(25, 25, 30, 30));
            cartIcon.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            cartIcon.SetBinding(VisualElement.WidthRequestProperty, OrientationDouble(30, 30, 35, 35));
            cartGrid.Children.Add(cartIcon);

            CartCount = new Badge
            {
                Style = (Style)StaticResource("DashboardBadgeStyle"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationY = -10
            };
            CartCount.SetBinding(Badge.TextProperty, new Binding("CartitemCount", BindingMode.TwoWay));
            CartCount.SetDynamicResource(Badge.TextColorProperty, "OverImageTextColor");
            CartCount.SetDynamicResource(Badge.BackgroundColorProperty, "AccentColor");
            CartCount.SetValue(Badge.AutoHideProperty, true);
            CartCount.SetDynamicResource(VisualElement.TranslationXProperty, "DashboardItemBadgeTranslationX");
            cartGrid.Children.Add(CartCount);

            toolbarGrid.Children.Add(cartGrid);
            headerGrid.Children.Add(toolbarGrid);
            header.Children.Add(headerGrid);
            mainGrid.Children.Add(header);

            var scrollView = new ScrollView();
            Grid.SetRow(scrollView, 1);

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0
            };
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Tablet ? 220d : 180d });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(200, GridUnitType.Star) });

            carousel = new ExtendedCarouselViewControl
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(carousel, 0);
            carousel.SetValue(CarouselViewControl.ShowIndicatorsProperty, true);
            carousel.SetBinding(CarouselViewControl.ItemsSourceProperty, "Slides");
            carousel.SetValue(CarouselViewControl.IndicatorsTintColorProperty, Color.White);
            carousel.SetDynamicResource(CarouselViewControl.CurrentPageIndicatorTintColorProperty, "AccentColor");
            carousel.SetValue(CarouselViewControl.InterPageSpacingProperty, 0);
            carousel.SetValue(CarouselViewControl.OrientationProperty, CarouselViewOrientation.Horizontal);
            carousel.SetValue(CarouselViewControl.ItemTemplateProperty, SlideItemTemplate);
            contentGrid.Children.Add(carousel);

            var sections = new StackLayout
            {
                Style = (Style)StaticResource("ResponsiveLandscapeMarginStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };
            Grid.SetRow(sections, 1);

            brandListRepeater = new Repeater();
            brandListRepeater.SetBinding(VisualElement.IsVisibleProperty, new Binding("CompanyBrands.Count", converter: (IValueConverter)StaticResource("GreaterThanZeroConverter")));
            brandListRepeater.SetValue(Repeater.ScrollPaddingProperty, new Thickness(16, 10));
            brandListRepeater.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10));
            brandListRepeater.SetBinding(Repeater.ItemsSourceProperty, "CompanyBrands");
            brandListRepeater.SetValue(Repeater.ScrollBarVisibilityProperty, ScrollBarVisibility.Never);
            brandListRepeater.SetValue(Repeater.SpacingProperty, 12d);
            brandListRepeater.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
            brandListRepeater.HeightRequest = new OnIdiom<double> { Phone = 110, Tablet = 140 };
            brandListRepeater.SetValue(Repeater.ItemSizeProperty, (double)new OnIdiom<double> { Phone = 100, Tablet = 120 });
            brandListRepeater.SetValue(Repeater.ItemTemplateProperty, CreateBrandItemTemplate());
            sections.Children.Add(brandListRepeater);

            var categoriesCard = new CardView { Margin = new Thickness(10) };
            categoriesCard.SetValue(CardView.CornerRadiusProperty, 10d);
            categoriesCard.SetValue(CardView.HasShadowProperty, true);
            categoriesCard.SetDynamicResource(CardView.BackgroundColorProperty, "BasePageColor");

            var categoriesStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            var categoriesTitleStack = new StackLayout
            {
                Spacing = 10,
                Padding = new Thickness(20, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var categoriesTitle = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            categoriesTitle.SetBinding(Label.TextProperty, Translate("PageTitleCategories"));
            categoriesTitle.SetBinding(Label.FontSizeProperty, OrientationDouble(16, 18, 20, 22));
            categoriesTitle.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            categoriesTitleStack.Children.Add(categoriesTitle);
            var showMoreTap = new TapGestureRecognizer();
            showMoreTap.Tapped += ShowMoreTapGestureRecognizer_Tapped;
            categoriesTitleStack.GestureRecognizers.Add(showMoreTap);
            categoriesStack.Children.Add(categoriesTitleStack);

            CategoriesListview = new GridView
            {
                ItemHeight = Device.Idiom == TargetIdiom.Tablet ? 150d : 125d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = categoryLangTemplateSelector
            };
            CategoriesListview.SetValue(Grid.ColumnSpacingProperty, 15d);
            CategoriesListview.SetValue(Grid.RowSpacingProperty, 10d);
            CategoriesListview.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10));
            CategoriesListview.SetValue(GridView.ColumnCountProperty, 3);
            CategoriesListview.SetValue(GridView.RowCountProperty, 3);
            CategoriesListview.SetBinding(GridView.ItemsSourceProperty, "Categories");
            CategoriesListview.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("CategoriesListview", CategoriesListview);
            categoriesStack.Children.Add(CategoriesListview);
            categoriesCard.Children.Add(categoriesStack);
            sections.Children.Add(categoriesCard);

            var popularCard = new CardView { Margin = new Thickness(10) };
            popularCard.SetValue(CardView.CornerRadiusProperty, 10d);
            popularCard.SetValue(CardView.HasShadowProperty, true);
            popularCard.SetDynamicResource(CardView.BackgroundColorProperty, "BasePageColor");
            popularCard.SetBinding(VisualElement.IsVisibleProperty, new Binding("PopularItems.Count", converter: (IValueConverter)StaticResource("GreaterThanZeroConverter")));

            var popularStack = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            var popularTitleStack = new StackLayout
            {
                Spacing = 10,
                Padding = new Thickness(20, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var popularTitle = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            popularTitle.SetBinding(Label.TextProperty, Translate("StringLatestArrival"));
            popularTitle.SetBinding(Label.FontSizeProperty, OrientationDouble(16, 18, 20, 22));
            popularTitle.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            popularTitleStack.Children.Add(popularTitle);
            popularStack.Children.Add(popularTitleStack);

            PopularListview = new GridView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = itemLangTemplateSelector
            };
            PopularListview.SetValue(Grid.ColumnSpacingProperty, 2d);
            PopularListview.SetValue(Grid.RowSpacingProperty, 2d);
            PopularListview.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10));
            PopularListview.SetBinding(GridView.RowCountProperty, OrientationInt(2, 2, 2, 2));
            PopularListview.SetBinding(GridView.ColumnCountProperty, OrientationInt(2, 2, 2, 2));
            PopularListview.SetBinding(GridView.ItemsSourceProperty, "PopularItems");
            PopularListview.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("PopularListview", PopularListview);
            popularStack.Children.Add(PopularListview);
            popularCard.Children.Add(popularStack);
            sections.Children.Add(popularCard);

            contentGrid.Children.Add(sections);
            scrollView.Content = contentGrid;
            mainGrid.Children.Add(scrollView);

            syncView = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            syncView.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncView.Children.Add(new Image
            {
                Source = "ShadowBG.png",
                Aspect = Aspect.AspectFill,
                Opacity = 0.5
            });

            syncIndicator = new ActivityIndicator
            {
                WidthRequest = 110,
                HeightRequest = 70,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            syncIndicator.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            syncIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            syncView.Children.Add(syncIndicator);

            var rootGrid = new Grid();
            rootGrid.Children.Add(mainGrid);
            rootGrid.Children.Add(syncView);
            Content = rootGrid;
        }

        private static object StaticResource(string key)
        {
            // The key must exist in the application's resources, or the ResourceDictionary indexer
            // throws KeyNotFoundException.
            return Application.Current.Resources[key];
        }

        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
        }

        private static BindingBase OrientationDouble(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
        {
            var orientation = new OnOrientationDouble
            {
                PortraitPhone = portraitPhone,
                LandscapePhone = landscapePhone,
                PortraitTablet = portraitTablet,
                LandscapeTablet = landscapeTablet
            };
            // The extension is asked for its binding with a null service provider.
            return ((IMarkupExtension<Binding>)orientation).ProvideValue(null);
        }

        private static BindingBase OrientationInt(int portraitPhone, int landscapePhone, int portraitTablet, int landscapeTablet)
        {
            var orientation = new OnOrientationInt
            {
                PortraitPhone = portraitPhone,
                LandscapePhone = landscapePhone,
                PortraitTablet = portraitTablet,
                LandscapeTablet = landscapeTablet
            };
            return ((IMarkupExtension<Binding>)orientation).ProvideValue(null);
        }
    }
}
