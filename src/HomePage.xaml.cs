using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using draritra.ViewModels;
using System.Net.Http;
using Newtonsoft.Json;
using UXDivers.Grial;
using Xamarin.Essentials;
using FFImageLoading.Transformations;
using CarouselView.FormsPlugin.Abstractions;
using System.Windows.Input;

namespace draritra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The page builds its whole view tree in code; these fields keep the controls that later
        /// code reaches after InitializeComponent runs.
        /// </summary>
        private HomePage main;
        private ImageButton menuBtn;
        private Badge CartCount;
        private ExtendedCarouselViewControl carousel;
        private Repeater brandListRepeater;
        private GridView CategoriesListview;
        private GridView PopularListview;
        private Grid syncView;
        private ActivityIndicator syncIndicator;

        public HomePage()
        {
            NavigationPage.SetHasNavigationBar(this, false);
            this.Title = "Home";  
            InitializeComponent();
            ToolbarItems.Add(new ToolbarItem { Text = Labels.logout_button,  Command = new Command(OnLogoutClicked2) });
        }

        public void OnLogoutClicked2()
        {
            DrariTra.Logout();
            return;
        }

        public void MenuIconTapGestureRecognizer_Tapped(object sender, EventArgs args)
        {
            try
            {
                // The MasterDetailPage sits three parents above the arrow on Android and four on
                // other platforms, so the cast depends on this nesting depth.
                if (Device.RuntimePlatform == Device.Android)
                {
                    // The flag mirrors whether the side menu is open, so each tap toggles it; if
                    // it falls out of step with IsPresented, the next tap does nothing visible.
                    if (DrariTra.menuIconTapped == false)
                    {
                        DrariTra.menuIconTapped = true;
                        DrariTra.sideMenuViewModel.CloseOpenedView();
                        ((MasterDetailPage)DrariTra.arrow.Parent.Parent.Parent).IsPresented = true;
                    }
                    else
                    {
                        DrariTra.menuIconTapped = false;
                        ((MasterDetailPage)DrariTra.arrow.Parent.Parent.Parent).IsPresented = false;
                    }
                }
                else
                {
                    if (DrariTra.menuIconTapped == false)
                    {
                        DrariTra.menuIconTapped = true;
                        DrariTra.sideMenuViewModel.CloseOpenedView();
                        ((MasterDetailPage)DrariTra.arrow.Parent.Parent.Parent.Parent).IsPresented = true;
                    }
                    else
                    {
                        DrariTra.menuIconTapped = false;
                        ((MasterDetailPage)DrariTra.arrow.Parent.Parent.Parent.Parent).IsPresented = false;
                    }
                }
                
              
            }
            catch
            {
                // On any failure the menu is forced closed and the flag reset, so the next tap
                // always starts from the closed state.
                DrariTra.menuIconTapped = false;
                if (Device.RuntimePlatform == Device.Android)
                {
                    ((MasterDetailPage)DrariTra.arrow.Parent.Parent.Parent).IsPresented = false;
                }
                else
                {
                    ((MasterDetailPage)DrariTra.arrow.Parent.Parent.Parent.Parent).IsPresented = false;
                }

            }
        }

        /// <summary>
        /// This function is to open cart when cart icon tapped
        /// </summary>
        public void CartTapGestureRecognizer_Tapped(object sender, EventArgs args)
        {
            // One cart popup is created lazily and reused; its list and labels are refreshed on
            // every open so content and language stay current.
            if (DrariTra.CartPopup == null)
            {
                DrariTra.CartPopup = new CartPopupPage();
            }
            DrariTra.CartPopup.menuRepeater.LoadData();
            DrariTra.CartPopup.TitleLabel.Text = Draritra.Labels.my_cart_title;
            DrariTra.CartPopup.ClearCartLabel.Text = Draritra.Labels.clear_cart_button;
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(DrariTra.CartPopup);
            Analytics.TrackEvent("Contenu ajouté au panier ", new Dictionary<string, string> {
                { "Page", "Home page" },
                { "Action", " Item in my cart popup opened " },
                { "Date", DateTime.UtcNow.ToString() } });
            // The page is disabled while the popup is shown; only code outside this page can
            // enable it again.
            this.IsEnabled = false;
        }

        public void SearchBar_Focused(object sender, FocusEventArgs e)
        {
        }


        public void CategoryTapGestureRecognizer_Tapped(object sender, EventArgs args)
        {
            try
            {
                try
                {
                    var viewCell = ((ContentView)sender);
                    // The tapped cell is disabled during the call to block repeated taps, then
                    // enabled again once the call returns.
                    viewCell.IsEnabled = false;
                    Category category = ((Category)viewCell.BindingContext);
                    // A category with id 0 is tracked as the search entry rather than as a named
                    // category.
                    if(category.id==0)
                    Analytics.TrackEvent("Recherche de produits", new Dictionary<string, string> {
                    { "Page", "Home page" },
                    { "Action", " search category opened" },
                    { "Date", DateTime.UtcNow.ToString() } });
                    else
                    Analytics.TrackEvent("Recherche de produits", new Dictionary<string, string> {
                    { "Page", "Home page" },
                    { "Action", " Category " + category.Name + " opened" },
                    { "Date", DateTime.UtcNow.ToString() } });

                    // The page stays disabled after the tap, like the cart tap; this method never
                    // enables it again.
                    this.IsEnabled = false;
                    DrariTra.homeViewModel.GetItemsOnCategory(category);
                    viewCell.IsEnabled = true;
                }
                catch
                {
                    // A failure here, such as a sender that is not a ContentView or a null binding
                    // context, replaces the whole app with the login page.
                    App.Current.MainPage = new LoginPage();
                }

            }
            catch 
            {

                App.Current.MainPage = new LoginPage();
            }

        }
        /// <summary>
        /// This function is to open item description
        /// </summary>
        public void ItemTapGestureRecognizer_Tapped(object sender, EventArgs args)
        {
            var viewcell = ((Grid)sender);
            viewcell.IsEnabled = false;
            CompanyListItem item=((Grid)sender).BindingContext as CompanyListItem;
            // A company code of "0" marks an item opened from search; other items are tracked as
            // opened from the product sheet.
            if(item.CompanyCode=="0")
            Analytics.TrackEvent("Recherche de produits", new Dictionary<string, string> {
                { "Page", "Home page" },
                { "Action", " produit "+ item.Name+ " ouvert (recherche) " },
                { "Date", DateTime.UtcNow.ToString() } });
            else
            Analytics.TrackEvent("Contenu ajouté au panier ", new Dictionary<string, string> {
                { "Page", "Home page" },
                { "Action", " produit "+ item.Name+ " ouvert (fiche produit) " },
                { "Date", DateTime.UtcNow.ToString() } });

            Console.WriteLine("item name = " + item.Name);
            DrariTra.homeViewModel.OpenItemDetailPage(item);
            viewcell.IsEnabled = true;

        }

        public void BrandTapGestureRecognizer_Tapped(object sender, EventArgs args)
        {
            

            var viewcell = ((Grid)sender);
            viewcell.IsEnabled = false;
            CompanyBrand Brand = ((Grid)sender).BindingContext as CompanyBrand;
            // Only the tracking is guarded by this null check; a null brand still reaches the next
            // call.
            if(Brand!=null)
                Analytics.TrackEvent("Recherche de produits", new Dictionary<string, string> {
                        { "Page", "Home page" },
                        { "Action", " Suppliers  " + Brand.BrandName + " selected " },
                        { "Date", DateTime.UtcNow.ToString() } });

            DrariTra.homeViewModel.GetItemsByBrand(Brand.Brands);
            viewcell.IsEnabled = true;

        }

        /// <summary>
        /// Resources are added before any control that uses them; bound controls depend on the
        /// binding context set elsewhere, such as IsBusy, Slides and CartitemCount.
        /// </summary>
        private void InitializeComponent()
        {
            main = this;

            var englishCategoryTemplate = new DataTemplate(LoadEnglishCategoryTemplate);
            var arabicCategoryTemplate = new DataTemplate(LoadArabicCategoryTemplate);
            var categoryLangTemplateSelector = new LocalizationTemplateSelector
            {
                EnglishTemplate = englishCategoryTemplate,
                ArabicTemplate = arabicCategoryTemplate
            };
            var englishItemTemplate = new DataTemplate(LoadEnglishItemTemplate);
            var arabicItemTemplate = new DataTemplate(LoadArabicItemTemplate);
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
            headerGrid.SetValue(Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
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
            carousel.SetValue(CarouselViewControl.ItemTemplateProperty, new DataTemplate(LoadSlideTemplate));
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
            brandListRepeater.SetValue(Layout.PaddingProperty, new Thickness(10));
            brandListRepeater.SetBinding(Repeater.ItemsSourceProperty, "CompanyBrands");
            brandListRepeater.SetValue(Repeater.ScrollBarVisibilityProperty, ScrollBarVisibility.Never);
            brandListRepeater.SetValue(Repeater.SpacingProperty, 12d);
            brandListRepeater.SetValue(Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
            brandListRepeater.HeightRequest = new OnIdiom<double> { Phone = 110, Tablet = 140 };
            brandListRepeater.SetValue(Repeater.ItemSizeProperty, (double)new OnIdiom<double> { Phone = 100, Tablet = 120 });
            brandListRepeater.SetValue(Repeater.ItemTemplateProperty, new DataTemplate(LoadBrandTemplate));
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
            categoriesStack.Children.Add(categoriesTitleStack);

            CategoriesListview = new GridView
            {
                ItemHeight = Device.Idiom == TargetIdiom.Tablet ? 150d : 125d,
                VerticalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = categoryLangTemplateSelector
            };
            CategoriesListview.SetValue(Grid.ColumnSpacingProperty, 15d);
            CategoriesListview.SetValue(Grid.RowSpacingProperty, 10d);
            CategoriesListview.SetValue(Layout.PaddingProperty, new Thickness(10));
            CategoriesListview.SetValue(GridView.ColumnCountProperty, 3);
            CategoriesListview.SetValue(GridView.RowCountProperty, 3);
            CategoriesListview.SetBinding(GridView.ItemsSourceProperty, "Categories");
            CategoriesListview.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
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
            PopularListview.SetValue(Layout.PaddingProperty, new Thickness(10));
            PopularListview.SetBinding(GridView.RowCountProperty, OrientationInt(2, 2, 2, 2));
            PopularListview.SetBinding(GridView.ColumnCountProperty, OrientationInt(2, 2, 2, 2));
            PopularListview.SetBinding(GridView.ItemsSourceProperty, "PopularItems");
            PopularListview.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainWrapperBackgroundColor");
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

        /// <summary>
        /// Looks up the application-level dictionary, not this page's Resources, so the key must
        /// exist app-wide or the indexer throws.
        /// </summary>
        private static object StaticResource(string key)
        {
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Calls the markup extension directly with no service provider, so it must not depend on
        /// one.
        /// </summary>
        private static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
        }

        /// <summary>
        /// Arguments are given in the order portrait phone, landscape phone, portrait tablet,
        /// landscape tablet; for example (40, 45, 50, 50) gives 45 on a phone in landscape.
        /// </summary>
        private static BindingBase OrientationDouble(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
        {
            var orientation = new OnOrientationDouble
            {
                PortraitPhone = portraitPhone,
                LandscapePhone = landscapePhone,
                PortraitTablet = portraitTablet,
                LandscapeTablet = landscapeTablet
            };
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
