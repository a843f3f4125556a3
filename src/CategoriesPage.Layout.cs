/*
 * Builds the categories page in code: a title bar with search and cart taps, a category grid
 * templated by language, and an overlay shown while IsBusy.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class CategoriesPage : ContentPage
    {
        Label TitleLbL;
        Grid SearchIcon;
        Badge CartCount;
        UXDivers.Grial.GridView CategoriesGridView;
        ActivityIndicator syncIndicator;

        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("ListToGroupsConverter", new ListToGroupsConverter());
            resources.Add("intToBool", new IntToBool2Converter());

            var englishCategoryTemplate = new DataTemplate(LoadEnglishCategoryTemplate);
            resources.Add("englishCategoryTemplate", englishCategoryTemplate);

            var arabicCategoryTemplate = LoadArabicCategoryTemplate();
            resources.Add("arabicCategoryTemplate", arabicCategoryTemplate);

            var categoryTemplateSelector = new LocalizationTemplateSelector
            {
                EnglishTemplate = englishCategoryTemplate,
                ArabicTemplate = arabicCategoryTemplate
            };
            resources.Add("CategoryLangTemplateSelector", categoryTemplateSelector);

            SetDynamicResource(BackgroundColorProperty, "SecondaryPageBackgroundColor");
            SetBinding(TitleProperty, ToBinding(new UXDivers.Grial.TranslateExtension { Key = "PageTitleCategories" }));

            // Navigation bar title view
            var titleView = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 20, 0),
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleView.SetDynamicResource(BackgroundColorProperty, "BasePageColor");
            titleView.RowDefinitions.Add(new RowDefinition { Height = Device.Idiom == TargetIdiom.Tablet ? 50d : 44d });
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
            TitleLbL.SetBinding(Label.TextProperty, "ParentCategoryName");
            TitleLbL.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            TitleLbL.SetBinding(Label.FontSizeProperty, ToBinding(new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 14d,
                LandscapePhone = 14d,
                PortraitTablet = 18d,
                LandscapeTablet = 18d
            }));
            titleView.Children.Add(TitleLbL);

            var actionsGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(actionsGrid, 1);
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            actionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Search button
            SearchIcon = new Grid
            {
                IsVisible = true,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(SearchIcon, 0);
            var searchTapGestureRecognizer = new TapGestureRecognizer();
            searchTapGestureRecognizer.Tapped += SearchTapGestureRecognizer_Tapped;
            SearchIcon.GestureRecognizers.Add(searchTapGestureRecognizer);

            var searchLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uE9DF",
                FontFamily = (string)Application.Current.Resources["IconsFontFamily"]
            };
            searchLabel.SetBinding(Label.FontSizeProperty, ToBinding(new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 25d,
                LandscapePhone = 25d,
                PortraitTablet = 30d,
                LandscapeTablet = 30d
            }));
            searchLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            searchLabel.SetBinding(WidthRequestProperty, ToBinding(new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 30d,
                LandscapePhone = 30d,
                PortraitTablet = 35d,
                LandscapeTablet = 35d
            }));
            SearchIcon.Children.Add(searchLabel);
            actionsGrid.Children.Add(SearchIcon);

            // Cart button
            var cartIcon = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cartIcon, 1);
            cartIcon.SetBinding(WidthRequestProperty, ToBinding(new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 40d,
                LandscapePhone = 45d,
                PortraitTablet = 50d,
                LandscapeTablet = 50d
            }));
            var cartTapGestureRecognizer = new TapGestureRecognizer();
            cartTapGestureRecognizer.Tapped += CartTapGestureRecognizer_Tapped;
            cartIcon.GestureRecognizers.Add(cartTapGestureRecognizer);

            var cartLabel = new Label
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "\uE9F6",
                FontFamily = (string)Application.Current.Resources["IconsFontFamily"]
            };
            cartLabel.SetBinding(Label.FontSizeProperty, ToBinding(new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 25d,
                LandscapePhone = 25d,
                PortraitTablet = 30d,
                LandscapeTablet = 30d
            }));
            cartLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            cartLabel.SetBinding(WidthRequestProperty, ToBinding(new UXDivers.Grial.OnOrientationDouble
            {
                PortraitPhone = 30d,
                LandscapePhone = 30d,
                PortraitTablet = 35d,
                LandscapeTablet = 35d
            }));
            cartIcon.Children.Add(cartLabel);

            CartCount = new Badge
            {
                Style = (Style)Application.Current.Resources["DashboardBadgeStyle"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationY = -10d
            };
            CartCount.SetBinding(Badge.TextProperty, "CartitemCount", BindingMode.TwoWay);
            CartCount.SetDynamicResource(Badge.TextColorProperty, "OverImageTextColor");
            CartCount.SetDynamicResource(Badge.BackgroundColorProperty, "AccentColor");
            CartCount.SetValue(Badge.AutoHideProperty, true);
            CartCount.SetDynamicResource(TranslationXProperty, "DashboardItemBadgeTranslationX");
            cartIcon.Children.Add(CartCount);
            actionsGrid.Children.Add(cartIcon);
            titleView.Children.Add(actionsGrid);

            NavigationPage.SetTitleView(this, titleView);

            // Page content
            var pageGrid = new Grid();

            var contentGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0)
            };

            var categoriesStack = new StackLayout
            {
                Spacing = 10d,
                Style = (Style)Application.Current.Resources["ResponsiveLandscapeMarginStyle"],
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            CategoriesGridView = new UXDivers.Grial.GridView
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            CategoriesGridView.SetValue(Xamarin.Forms.Layout.PaddingProperty, new Thickness(10d));
            CategoriesGridView.SetValue(Grid.ColumnSpacingProperty, 10d);
            CategoriesGridView.SetValue(Grid.RowSpacingProperty, 10d);
            CategoriesGridView.SetBinding(UXDivers.Grial.GridView.ColumnCountProperty, ToBinding(new UXDivers.Grial.OnOrientationInt
            {
                PortraitPhone = 2,
                LandscapePhone = 3,
                PortraitTablet = 3,
                LandscapeTablet = 4,
                PortraitDesktop = 3,
                LandscapeDesktop = 4
            }));
            CategoriesGridView.SetValue(UXDivers.Grial.GridView.ItemHeightProperty, 170d);
            CategoriesGridView.SetBinding(UXDivers.Grial.GridView.ItemsSourceProperty, "Categories");
            CategoriesGridView.ItemTemplate = categoryTemplateSelector;
            categoriesStack.Children.Add(CategoriesGridView);

            contentGrid.Children.Add(new ScrollView { Content = categoriesStack });
            pageGrid.Children.Add(contentGrid);

            // Busy overlay
            var busyOverlay = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            busyOverlay.SetBinding(IsVisibleProperty, "IsBusy", BindingMode.TwoWay);
            busyOverlay.Children.Add(new Image
            {
                Source = "ShadowBG.png",
                Aspect = Aspect.AspectFill,
                Opacity = 0.5
            });

            syncIndicator = new ActivityIndicator
            {
                WidthRequest = 110d,
                HeightRequest = 70d,
                Color = Color.Red,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy", BindingMode.TwoWay);
            syncIndicator.SetBinding(IsVisibleProperty, "IsBusy", BindingMode.TwoWay);
            busyOverlay.Children.Add(syncIndicator);
            pageGrid.Children.Add(busyOverlay);

            Content = pageGrid;
        }

        private static Binding ToBinding(IMarkupExtension<Binding> extension)
        {
            return extension.ProvideValue(null);
        }
	}
}
