/*
 * Builds the cart page's view tree in code. It adds a title bar with a search tap target, then a
 * ListView bound to CartList. An empty-state panel and a busy overlay sit in the same grid cell,
 * shown through IsNoCartItem and IsBusy.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using UXDivers.Grial;

namespace draritra
{
    public partial class CartListPage : ContentPage
    {
        private CartListPage main;
        private Label TitleLbL;
        private ListView cartlistView;
        private ActivityIndicator syncIndicator;

        static BindingBase Translate(string key)
        {
            return ((IMarkupExtension<Binding>)new TranslateExtension { Key = key }).ProvideValue(null);
        }

        /// <summary>
        /// Picks one of four values by idiom and orientation, so ByOrientation(14, 14, 18, 18)
        /// yields 14 on phones and 18 on tablets.
        /// </summary>
        static BindingBase ByOrientation(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
        {
            return ((IMarkupExtension<Binding>)new OnOrientationDouble
            {
                PortraitPhone = portraitPhone,
                LandscapePhone = landscapePhone,
                PortraitTablet = portraitTablet,
                LandscapeTablet = landscapeTablet
            }).ProvideValue(null);
        }

        private void InitializeComponent()
        {
            main = this;
            ResourceDictionary pageResources = new ResourceDictionary();
            pageResources.Add("intToBool", new IntToBool2Converter());
            Resources = pageResources;
            SetDynamicResource(BackgroundColorProperty, "SecondaryPageBackgroundColor");
            SetBinding(TitleProperty, Translate("PageTtitleCartList"));

            Grid titleGrid = new Grid();
            titleGrid.ColumnSpacing = 0;
            titleGrid.Padding = new Thickness(0, 0, 20, 0);
            titleGrid.Margin = new Thickness(0);
            titleGrid.SetDynamicResource(BackgroundColorProperty, "BasePageColor");
            titleGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            titleGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            titleGrid.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 44, Tablet = 50 } });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            TitleLbL = new Label();
            Grid.SetColumn(TitleLbL, 0);
            TitleLbL.Opacity = 0.8;
            TitleLbL.VerticalOptions = LayoutOptions.FillAndExpand;
            TitleLbL.VerticalTextAlignment = TextAlignment.Center;
            TitleLbL.HorizontalOptions = LayoutOptions.FillAndExpand;
            TitleLbL.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            TitleLbL.SetBinding(Label.TextProperty, Translate("PageTtitleCartList"));
            TitleLbL.LineBreakMode = LineBreakMode.TailTruncation;
            TitleLbL.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            TitleLbL.SetBinding(Label.FontSizeProperty, ByOrientation(14, 14, 18, 18));
            titleGrid.Children.Add(TitleLbL);

            Grid searchGrid = new Grid();
            Grid.SetColumn(searchGrid, 1);
            searchGrid.HorizontalOptions = LayoutOptions.End;
            searchGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            TapGestureRecognizer searchTap = new TapGestureRecognizer();
            searchTap.Tapped += SearchTapGestureRecognizer_Tapped;
            searchGrid.GestureRecognizers.Add(searchTap);

            Label searchIcon = new Label();
            searchIcon.SetBinding(Label.FontSizeProperty, ByOrientation(25, 25, 30, 30));
            searchIcon.VerticalOptions = LayoutOptions.FillAndExpand;
            searchIcon.VerticalTextAlignment = TextAlignment.Center;
            searchIcon.HorizontalOptions = LayoutOptions.FillAndExpand;
            searchIcon.HorizontalTextAlignment = TextAlignment.Center;
            searchIcon.Text = "\uE9DF";
            searchIcon.FontFamily = (string)Application.Current.Resources["IconsFontFamily"];
            searchIcon.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            searchIcon.SetBinding(WidthRequestProperty, ByOrientation(30, 30, 35, 35));
            searchGrid.Children.Add(searchIcon);
            titleGrid.Children.Add(searchGrid);
            NavigationPage.SetTitleView(this, titleGrid);

            Grid contentGrid = new Grid();

            Grid listGrid = new Grid();
            listGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            listGrid.VerticalOptions = LayoutOptions.FillAndExpand;

            cartlistView = new ListView(ListViewCachingStrategy.RecycleElement);
            cartlistView.Style = (Style)Application.Current.Resources["ResponsiveLandscapeMarginStyle"];
            cartlistView.SeparatorVisibility = SeparatorVisibility.None;
            cartlistView.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("CartList"));
            cartlistView.HasUnevenRows = true;
            cartlistView.ItemSelected += OnItemSelected;
            cartlistView.SetBinding(ListView.FooterProperty, new Binding("."));
            cartlistView.SetDynamicResource(BackgroundColorProperty, "MainWrapperBackgroundColor");

            cartlistView.FooterTemplate = CreateCheckoutFooterTemplate();
            cartlistView.ItemTemplate = new DataTemplate(CreateCartItemCell);

            listGrid.Children.Add(cartlistView);
            contentGrid.Children.Add(listGrid);

            Grid noResultsGrid = new Grid();
            noResultsGrid.SetBinding(IsVisibleProperty, new Binding("IsNoCartItem"));
            noResultsGrid.VerticalOptions = LayoutOptions.FillAndExpand;
            noResultsGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            noResultsGrid.SetDynamicResource(BackgroundColorProperty, "SecondaryPageBackgroundColor");

            StackLayout noResultsStack = new StackLayout();
            noResultsStack.HorizontalOptions = LayoutOptions.CenterAndExpand;
            noResultsStack.VerticalOptions = LayoutOptions.CenterAndExpand;
            noResultsStack.Spacing = 20;

            Image noResultsImage = new Image();
            noResultsImage.Source = "noResultIcon.png";
            noResultsImage.Aspect = Aspect.AspectFit;
            noResultsImage.HorizontalOptions = LayoutOptions.Center;
            noResultsImage.VerticalOptions = LayoutOptions.Center;
            noResultsStack.Children.Add(noResultsImage);

            Label noResultsLabel = new Label();
            noResultsLabel.SetBinding(Label.TextProperty, Translate("StringNoResults"));
            noResultsLabel.SetBinding(Label.FontSizeProperty, ByOrientation(16, 18, 20, 22));
            noResultsLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            noResultsLabel.HorizontalTextAlignment = TextAlignment.Center;
            noResultsLabel.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            noResultsStack.Children.Add(noResultsLabel);
            noResultsGrid.Children.Add(noResultsStack);
            contentGrid.Children.Add(noResultsGrid);

            Grid busyGrid = new Grid();
            busyGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            busyGrid.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.TwoWay));

            Image shadowImage = new Image();
            shadowImage.Source = "ShadowBG.png";
            shadowImage.Aspect = Aspect.AspectFill;
            shadowImage.Opacity = 0.5;
            busyGrid.Children.Add(shadowImage);

            syncIndicator = new ActivityIndicator();
            syncIndicator.WidthRequest = 110;
            syncIndicator.HeightRequest = 70;
            syncIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy", BindingMode.TwoWay));
            syncIndicator.SetBinding(IsVisibleProperty, new Binding("IsBusy", BindingMode.TwoWay));
            syncIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "AccentColor");
            syncIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            syncIndicator.VerticalOptions = LayoutOptions.CenterAndExpand;
            busyGrid.Children.Add(syncIndicator);
            contentGrid.Children.Add(busyGrid);

            Content = contentGrid;
        }
    }
}
