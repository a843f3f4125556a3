/*
 * Builds the search page in code. It has a title bar with a cart badge, a search bar, and a
 * results list whose rows use an English or Arabic template. It also stacks an autocomplete list
 * and a no-results panel in the same row, with a busy overlay on top. Everything binds to the
 * binding context's properties and commands.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class SearchPage : ContentPage
    {
        SearchPage main;
        Label TitleLbL;
        Badge CartCount;
        SearchBar searchBar;
        ListView ItemslistView;
        ListView AutoListView;
        ActivityIndicator syncIndicator;

        private void InitializeComponent()
        {
            main = this;
            Resources = new ResourceDictionary();
            Resources.SetAndLoadSource(new Uri("/AndroidTabResources.xaml", UriKind.RelativeOrAbsolute), "AndroidTabResources.xaml", typeof(SearchPage).Assembly, null);
            Resources.Add("IsFavorietItemConverter", new FavorietConverter());
            Resources.Add("hidePriceConverter", new HidePriceConverter());
            Resources.Add("englishItemTemplate", new DataTemplate(() =>
            {
                Grid EnglishItemTemplateGrid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(10, 6),
                    Margin = new Thickness(0)
                };
                EnglishItemTemplateGrid.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");
                Grid EnglishitemContent = new Grid
                {
                    RowSpacing = 0
                };
                EnglishitemContent.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");
                EnglishitemContent.ColumnSpacing = 10;
                EnglishitemContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                EnglishitemContent.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                EnglishitemContent.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                Image RMImage = new Image
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 130, WidthRequest = 130
                };
                RMImage.BackgroundColor = Color.Transparent;
                RMImage.HeightRequest = 130; RMImage.WidthRequest = 130;
                RMImage.Aspect = Aspect.AspectFill;
                RMImage.StyleId = "RMImage";
                Grid.SetColumn(RMImage, 0);

                EnglishitemContent.Children.Add(RMImage);

                Grid EnglishitemBody = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(5, 0)
                };
                Label productNameLabel = new Label
                {
                    TextColor = (Color)Resources["BaseTextColor"],
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    StyleId = "productNameLabel"
                };
                Grid.SetRow(productNameLabel, 0);
                productNameLabel.SetBinding(Label.TextProperty, "Name");

                EnglishitemBody.Children.Add(productNameLabel);


                Grid countersGrig = new Grid
                {
                    RowSpacing = 0
                };

                countersGrig.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                countersGrig.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                countersGrig.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                countersGrig.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });


                Label ViewCountlabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                ViewCountlabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                ViewCountlabel.TextType = TextType.Text;
                ViewCountlabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                ViewCountlabel.FontSize = 10;

                countersGrig.Children.Add(ViewCountlabel);

                Grid hitsCountLblandImg = new Grid
                {
                    RowSpacing = 0

                };
                hitsCountLblandImg.ColumnSpacing = 0;
                hitsCountLblandImg.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                hitsCountLblandImg.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                Label hitCount = new Label
                {
                    TextColor = (Color)Resources["BaseTextColor"],
                    FontSize = 10,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0, 3, 0, 0),
                    StyleId = "hitCount"
                };
                Grid.SetColumn(hitCount, 1);
                hitsCountLblandImg.Children.Add(hitCount);
                countersGrig.Children.Add(hitsCountLblandImg);
                countersGrig.StyleId = "RMItemCounters";
                EnglishitemBody.Children.Add(countersGrig);
                Grid.SetColumn(EnglishitemBody, 1);
                EnglishitemContent.Children.Add(EnglishitemBody);
                EnglishItemTemplateGrid.Children.Add(EnglishitemContent);
                return new ViewCell { View = EnglishItemTemplateGrid };
            }));
            Resources.Add("arabicItemTemplate", new DataTemplate(() =>
            {
                Grid ArabicItemTemplateGrid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(10, 6),
                    Margin = new Thickness(0)
                };
                ArabicItemTemplateGrid.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");
                Grid ArabicitemContent = new Grid
                {
                    RowSpacing = 0
                };
                ArabicitemContent.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");
                ArabicitemContent.ColumnSpacing = 10;
                ArabicitemContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                ArabicitemContent.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                ArabicitemContent.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                Image RMImage = new Image
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 130,
                    WidthRequest = 130
                };
                RMImage.Aspect = Aspect.AspectFill;
                RMImage.StyleId = "RMImage";
                Grid.SetColumn(RMImage, 1);
                ArabicitemContent.Children.Add(RMImage);
                Grid ArabicitemBody = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(5,0)
                };
                Label productNameLabel = new Label
                {
                    TextColor = (Color)Resources["BaseTextColor"],
                    FontSize = 14,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    StyleId = "productNameLabel"
                };
                Grid.SetRow(productNameLabel, 0);
                productNameLabel.SetBinding(Label.TextProperty, "NameAr");
                ArabicitemBody.Children.Add(productNameLabel);


                Grid countersGrig = new Grid
                {
                    RowSpacing = 0
                };

                countersGrig.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                countersGrig.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                countersGrig.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                countersGrig.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });


                Label ViewCountlabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                ViewCountlabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
                ViewCountlabel.TextType = TextType.Text;
                ViewCountlabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                ViewCountlabel.FontSize = 10;

                countersGrig.Children.Add(ViewCountlabel);

                Grid hitsCountLblandImg = new Grid
                {
                    RowSpacing = 0

                };
                hitsCountLblandImg.ColumnSpacing = 0;
                hitsCountLblandImg.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                hitsCountLblandImg.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
                Label hitCount = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.Center,
                    Text = "15",
                    TextColor = (Color)Resources["BaseTextColor"],
                    FontSize = 10,
                    StyleId = "hitCount"
                };
                Grid.SetColumn(hitCount, 0);
                hitsCountLblandImg.Children.Add(hitCount);
                countersGrig.Children.Add(hitsCountLblandImg);
                countersGrig.StyleId = "RMItemCounters";
                ArabicitemBody.Children.Add(countersGrig);
                ArabicitemContent.Children.Add(ArabicitemBody);
                ArabicItemTemplateGrid.Children.Add(ArabicitemContent);
                return new ViewCell { View = ArabicItemTemplateGrid };
            }));

            Resources.Add("ItemLangTemplateSelector", new LocalizationTemplateSelector
            {
                EnglishTemplate = Resources["englishItemTemplate"] as DataTemplate,
                ArabicTemplate = Resources["arabicItemTemplate"] as DataTemplate
            });
            Resources.Add("CheckboxHeartTemplate", new ControlTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(15),
                    WidthRequest = 25,
                    HeightRequest = 25,
                    VerticalOptions = LayoutOptions.End,
                    HorizontalOptions = LayoutOptions.End
                };
                var checkcircle = new CircleButton
                {
                    Radius = 25,
                    Padding = new Thickness(0),
                    BackgroundColour = Color.White,
                    CheckedColour = (Color)App.Current.Resources["AccentColor"],
                    CheckedButtonColour = Color.White,
                    UncheckedButtonColour = Color.Transparent,
                    HeightRequest = 25, WidthRequest = 25,
                    SetButtonVisibilty = true,
                    ButtonStrokeOpacity = 0,
                    IsEnabled = false,
                    TouchEnabled = false
                };
                var checkcircleLime = new CircleButton
                {
                    Radius = 23,
                    Padding = new Thickness(0),
                    BackgroundColour = Color.Transparent,
                    CheckedColour = Color.Transparent,
                    CheckedButtonColour = Color.Transparent,
                    UncheckedButtonColour = Color.Transparent,
                    HeightRequest = 25,
                    WidthRequest = 25,
                    SetButtonVisibilty = true,
                    ButtonStrokeOpacity = 1,
                    IsEnabled = true
                };

                var checkingIMG = new Image()
                {
                        HeightRequest = 12,
                        WidthRequest = 15,

                };
                checkingIMG.Source = "checkSmall.png";
                checkingIMG.HorizontalOptions = LayoutOptions.Center;
                checkingIMG.VerticalOptions = LayoutOptions.Center;
                checkingIMG.SetBinding(Image.IsVisibleProperty, new Binding { Source = checkcircle, Path = "Checked" });

                grid.Children.Add(checkcircle);
                grid.Children.Add(checkingIMG);
                grid.Children.Add(checkcircleLime);
                return grid;
            }));

            SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
            SetBinding(Page.TitleProperty, Translate("PageTitleFilterProducts"));

            Grid titleView = new Grid
            {
                ColumnSpacing = 0,
                Padding = new Thickness(0, 0, 20, 0),
                Margin = new Thickness(0)
            };
            titleView.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");
            titleView.VerticalOptions = LayoutOptions.FillAndExpand;
            titleView.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleView.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 44, Tablet = 50 } });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
            TitleLbL = new Label();
            Grid.SetColumn(TitleLbL, 0);
            TitleLbL.Opacity = 0.8;
            TitleLbL.VerticalOptions = LayoutOptions.FillAndExpand;
            TitleLbL.VerticalTextAlignment = TextAlignment.Center;
            TitleLbL.HorizontalOptions = LayoutOptions.FillAndExpand;
            TitleLbL.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            TitleLbL.SetBinding(Label.TextProperty, Translate("PageTitleFilterProducts"));
            TitleLbL.LineBreakMode = LineBreakMode.TailTruncation;
            TitleLbL.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            TitleLbL.SetBinding(Label.FontSizeProperty, OnOrientation(14, 14, 18, 18));
            titleView.Children.Add(TitleLbL);

            Grid GridCat = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(GridCat, 1);
            GridCat.SetBinding(VisualElement.WidthRequestProperty, OnOrientation(40, 45, 50, 50));
            TapGestureRecognizer cartTapGesture = new TapGestureRecognizer();
            cartTapGesture.Tapped += CartTapGestureRecognizer_Tapped;
            GridCat.GestureRecognizers.Add(cartTapGesture);
            Label LblSegoMDL2Assets = new Label
            {
                Text = "\uE9F6",
                FontFamily = (string)FindStaticResource("IconsFontFamily")
            };
            LblSegoMDL2Assets.SetBinding(Label.FontSizeProperty, OnOrientation(25, 25, 30, 30));
            LblSegoMDL2Assets.VerticalOptions = LayoutOptions.FillAndExpand;
            LblSegoMDL2Assets.VerticalTextAlignment = TextAlignment.Center;
            LblSegoMDL2Assets.HorizontalOptions = LayoutOptions.FillAndExpand;
            LblSegoMDL2Assets.HorizontalTextAlignment = TextAlignment.Center;
            LblSegoMDL2Assets.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            LblSegoMDL2Assets.SetBinding(VisualElement.WidthRequestProperty, OnOrientation(30, 30, 35, 35));
            CartCount = new Badge();
            CartCount.Style = (Style)FindStaticResource("DashboardBadgeStyle");
            CartCount.SetBinding(Badge.TextProperty, new Binding { Path = "CartitemCount", Mode = BindingMode.TwoWay });
            CartCount.SetDynamicResource(Badge.TextColorProperty, "OverImageTextColor");
            CartCount.SetDynamicResource(Badge.BackgroundColorProperty, "AccentColor");
            CartCount.AutoHide = true;
            CartCount.HorizontalOptions = LayoutOptions.Center;
            CartCount.VerticalOptions = LayoutOptions.Center;
            CartCount.SetDynamicResource(Badge.TranslationXProperty, "DashboardItemBadgeTranslationX");
            CartCount.TranslationY = -10;
            GridCat.Children.Add(LblSegoMDL2Assets);
            GridCat.Children.Add(CartCount);
            titleView.Children.Add(GridCat);

            NavigationPage.SetTitleView(this, titleView);

            Grid ContentGrid = new Grid
            {
                RowSpacing = 0
            };
            Grid DataShowingGrid = new Grid
            {
                RowSpacing = 0
            };
            DataShowingGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            DataShowingGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

            Grid SearchingGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(SearchingGrid, 0);
            SearchingGrid.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

            Grid SearchingMessageGrid = new Grid()
            {
                ColumnSpacing = 18,
                Margin = new Thickness(18)
            };
            SearchingMessageGrid.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");
            SearchingMessageGrid.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Top | IOSSafeArea.Bottom);
            SearchingMessageGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });
            SearchingMessageGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("44") });
            SearchingMessageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
            SearchingMessageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto") });

            Label itemsCountLabel = new Label();
            Grid.SetRow(itemsCountLabel, 0);
            itemsCountLabel.Opacity = 0.8;
            itemsCountLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            itemsCountLabel.SetBinding(Label.TextProperty, new Binding("ItemsCount"));
            itemsCountLabel.FontSize = new OnIdiom<double> { Phone = 11, Tablet = 14 };
            itemsCountLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            SearchingMessageGrid.Children.Add(itemsCountLabel);

            BoxView LineBox = new BoxView();
            Grid.SetRow(LineBox, 1);
            LineBox.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
            LineBox.SetDynamicResource(BoxView.CornerRadiusProperty, "BaseButtonCornerRadius");
            LineBox.Margin = new Thickness(0, 0, -8, 0);
            SearchingMessageGrid.Children.Add(LineBox);

            searchBar = new SearchBar();
            searchBar.SetBinding(SearchBar.TextProperty, new Binding("SearchText"));
            searchBar.SetDynamicResource(SearchBar.CancelButtonColorProperty, "AccentColor");
            Grid.SetRow(searchBar, 1);
            searchBar.BackgroundColor = Color.Transparent;
            searchBar.SetDynamicResource(SearchBar.TextColorProperty, "BaseTextColor");
            searchBar.Style = (Style)FindStaticResource("TranslucidSearchBarStyle");
            searchBar.SetBinding(SearchBar.PlaceholderProperty, Translate("StringSearch"));
            SearchingMessageGrid.Children.Add(searchBar);

            Label FilterIconLabel = new Label();
            Grid.SetColumn(FilterIconLabel, 1);
            Grid.SetRow(FilterIconLabel, 1);
            FilterIconLabel.VerticalOptions = LayoutOptions.Center;
            FilterIconLabel.FontSize = 24;
            FilterIconLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFilters"));
            FilterIconLabel.SetDynamicResource(Label.TextColorProperty, "AccentColor");
            FilterIconLabel.Text = "\uE9FA";
            FilterIconLabel.Style = (Style)FindStaticResource("FontIcon");
            TapGestureRecognizer filterTapGesture = new TapGestureRecognizer();
            filterTapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GoFilterPageCommand"));
            FilterIconLabel.GestureRecognizers.Add(filterTapGesture);
            SearchingMessageGrid.Children.Add(FilterIconLabel);

            SearchingGrid.Children.Add(SearchingMessageGrid);
            DataShowingGrid.Children.Add(SearchingGrid);

            ItemslistView = new ListView(ListViewCachingStrategy.RecycleElement);
            Grid.SetRow(ItemslistView, 1);
            ItemslistView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding { Path = "ItemsResult", Mode = BindingMode.TwoWay });
            ItemslistView.Style = (Style)FindStaticResource("ResponsiveLandscapeMarginStyle");
            ItemslistView.SeparatorVisibility = SeparatorVisibility.None;
            ItemslistView.HasUnevenRows = true;
            ItemslistView.SelectionMode = ListViewSelectionMode.Single;
            ItemslistView.ItemTemplate = (DataTemplate)FindStaticResource("ItemLangTemplateSelector");

            Button showMoreButton = new Button
            {
                Padding = new Thickness(30, 0),
                WidthRequest = 210,
                HorizontalOptions = LayoutOptions.Center,
            };
            showMoreButton.SetBinding(Button.CommandProperty, new Binding("OnShowMoreCommand"));
            showMoreButton.SetBinding(Button.IsVisibleProperty, new Binding("IsMoreItems"));
            showMoreButton.Style = (Style)FindStaticResource("OutlineButtonStyle");
            showMoreButton.SetBinding(Button.TextProperty, Translate("StringShowMore"));
            ItemslistView.Footer = showMoreButton;
            DataShowingGrid.Children.Add(ItemslistView);

            AutoListView = new ListView(ListViewCachingStrategy.RecycleElement);
            Grid.SetRow(AutoListView, 1);
            AutoListView.SetBinding(VisualElement.IsVisibleProperty, new Binding("AutoListVisibile"));
            AutoListView.Style = (Style)FindStaticResource("ResponsiveLandscapeMarginStyle");
            AutoListView.SeparatorVisibility = SeparatorVisibility.Default;
            AutoListView.HasUnevenRows = false;
            AutoListView.RowHeight = 80;
            AutoListView.SelectionMode = ListViewSelectionMode.Single;
            AutoListView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("AutoCompleteList"));
            AutoListView.VerticalScrollBarVisibility = ScrollBarVisibility.Always;
            AutoListView.HeightRequest = 400;
            AutoListView.ItemTemplate = new DataTemplate(() =>
            {
                Grid autoItemGrid = new Grid
                {
                    RowSpacing = 0,
                    Padding = new Thickness(10, 0),
                    Margin = new Thickness(0)
                };
                autoItemGrid.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");
                Grid autoItemContent = new Grid
                {
                    RowSpacing = 0
                };
                autoItemContent.SetDynamicResource(Grid.BackgroundColorProperty, "BasePageColor");

                autoItemContent.ColumnSpacing = 10;
                autoItemContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                autoItemContent.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });
                Label nameLabel = new Label();
                nameLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
                nameLabel.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");

                nameLabel.TextType = TextType.Text;
                nameLabel.SetBinding(Label.TextProperty, new Binding { Path = "Name" });
                nameLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                nameLabel.FontSize = 14;
                autoItemContent.Children.Add(nameLabel);

                autoItemGrid.Children.Add(autoItemContent);
                return new ViewCell { View = autoItemGrid };
            });
            DataShowingGrid.Children.Add(AutoListView);

            Grid NoReuslts = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(NoReuslts, 1);
            NoReuslts.SetBinding(VisualElement.IsVisibleProperty, new Binding("NoReults"));
            NoReuslts.SetDynamicResource(VisualElement.BackgroundColorProperty, "SecondaryPageBackgroundColor");
            StackLayout noResultStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 20
            };
            Image noResImg = new Image();
            noResImg.Source = "noResultIcon.png";
            noResImg.Aspect = Aspect.AspectFit;
            noResImg.HorizontalOptions = LayoutOptions.Center;
            noResImg.VerticalOptions = LayoutOptions.Center;
            noResultStackLayout.Children.Add(noResImg);
            Label noResIconLabel = new Label();
            noResIconLabel.SetBinding(Label.TextProperty, Translate("StringNoResults"));
            noResIconLabel.SetBinding(Label.FontSizeProperty, OnOrientation(16, 18, 20, 22));
            noResIconLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            noResIconLabel.HorizontalTextAlignment = TextAlignment.Center;
            noResIconLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            noResultStackLayout.Children.Add(noResIconLabel);
            NoReuslts.Children.Add(noResultStackLayout);
            DataShowingGrid.Children.Add(NoReuslts);
            ContentGrid.Children.Add(DataShowingGrid);

            Grid BusyGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            BusyGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            Image coverImg = new Image();
            coverImg.Source = "ShadowBG.png";
            coverImg.Aspect = Aspect.AspectFill;
            coverImg.Opacity = 0.5;
            BusyGrid.Children.Add(coverImg);
            syncIndicator = new ActivityIndicator();
            syncIndicator.WidthRequest = 110;
            syncIndicator.HeightRequest = 70;
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
            syncIndicator.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy"));
            syncIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            syncIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            syncIndicator.VerticalOptions = LayoutOptions.CenterAndExpand;
            BusyGrid.Children.Add(syncIndicator);
            ContentGrid.Children.Add(BusyGrid);

            Content = ContentGrid;
        }

        async void CartTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new CartListPage());
        }

        static Binding Translate(string key)
        {
            return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
        }

        static Binding OnOrientation(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
        {
            return ((IMarkupExtension<Binding>)new OnOrientationDouble
            {
                PortraitPhone = portraitPhone,
                LandscapePhone = landscapePhone,
                PortraitTablet = portraitTablet,
                LandscapeTablet = landscapeTablet
            }).ProvideValue(null);
        }

        /// <summary>
        /// Looks in the page's resources first, then in the application's, so page-level keys
        /// registered earlier in InitializeComponent take precedence.
        /// </summary>
        object FindStaticResource(string key)
        {
            if (Resources.TryGetValue(key, out object value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
