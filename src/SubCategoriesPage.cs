/*
 * Builds, in code, the list cell that shows one category on the sub-category page.
 * FindStaticResource supplies converters and the loading image by key, and OrientationFontSize
 * turns four font sizes into a binding. CreateEnglishCategoryCell stacks two layouts in one cell:
 * a single tile, and a header with a horizontal list of children. Converters on the bound
 * Childs.Count decide which of the two is visible. Taps on either layout call commands found on
 * the binding context of SubCategoriesListview or root, and pass the category item as the
 * parameter.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class SubCategoriesPage : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Looks in the page's own resources first, so a page entry hides an application entry with
        /// the same key. It returns null when neither has the key, and the callers' casts then pass
        /// that null on as the converter or fallback value.
        /// </summary>
        private object FindStaticResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value;
            }
            // Each step is null-checked, so a missing application or resource dictionary makes the
            // lookup fall through to null instead of throwing.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }
            return null;
        }

        /// <summary>
        /// Fills an OnOrientationDouble and asks it directly for its Binding, passing null as the
        /// service provider because no XAML parser is involved. Example: OrientationFontSize(14,
        /// 16, 16, 18) sets PortraitPhone 14, LandscapePhone 16, PortraitTablet 16 and
        /// LandscapeTablet 18.
        /// </summary>
        private static Binding OrientationFontSize(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
        {
            var fontSize = new OnOrientationDouble
            {
                PortraitPhone = portraitPhone,
                LandscapePhone = landscapePhone,
                PortraitTablet = portraitTablet,
                LandscapeTablet = landscapeTablet
            };
            return ((IMarkupExtension<Binding>)fontSize).ProvideValue(null);
        }

        /// <summary>
        /// Both layouts are added to the same cell of container, so they overlap and their
        /// visibility bindings on Childs.Count decide what the user sees. The return type is
        /// object, although a ViewCell is returned.
        /// </summary>
        private object CreateEnglishCategoryCell()
        {
            var cell = new ViewCell();
            var container = new Grid();

            // Single category tile, shown when the category has no children
            var cat = new Grid { StyleId = "Cat" };
            cat.Margin = new Thickness(0, 20);
            // OnIdiom<double> is assigned to a double property through its conversion, so the size
            // is fixed for the device's idiom when the cell is built.
            cat.WidthRequest = new OnIdiom<double> { Phone = 200, Tablet = 300 };
            cat.HeightRequest = new OnIdiom<double> { Phone = 200, Tablet = 300 };
            cat.SetBinding(VisualElement.IsVisibleProperty, new Binding("Childs.Count", converter: (IValueConverter)FindStaticResource("EqualZeroConverter")));
            cat.HorizontalOptions = LayoutOptions.CenterAndExpand;
            cat.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
            cat.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
            cat.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.2));
            cat.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

            var categoryTap = new TapGestureRecognizer();
            // The recognizer's binding context comes from SubCategoriesListview, so the next
            // binding finds CategorySelectedCommand on the list's context and not on the category
            // item. The parameter binding uses cat as its source, so the command receives the
            // tapped category item.
            categoryTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: SubCategoriesListview));
            categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CategorySelectedCommand"));
            categoryTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: cat));
            cat.GestureRecognizers.Add(categoryTap);

            var tileBackground = new Grid();
            // The 7-unit top margin leaves a strip of the tile's AccentColor showing above the
            // BasePageColor area.
            tileBackground.Margin = new Thickness(0, 7, 0, 0);
            tileBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

            var tileContent = new Grid();
            tileContent.RowSpacing = 0;
            // The star row gives the icon all the height left over after the auto row, which is
            // sized by the name's text of at most two lines.
            tileContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            tileContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var icon = new SvgCachedImage();
            icon.FadeAnimationEnabled = true;
            icon.Margin = new Thickness(20);
            // The key is looked up exactly as written. If it is not found, the binding runs with a
            // null converter. The LoadingIcon fallback is used whenever the binding cannot produce
            // a value.
            icon.SetBinding(CachedImage.SourceProperty, new Binding("IconName", converter: (IValueConverter)FindStaticResource("ImageUrlConverte"))
            {
                FallbackValue = FindStaticResource("LoadingIcon")
            });
            tileContent.Children.Add(icon);

            var tileName = new Label();
            Grid.SetRow(tileName, 1);
            tileName.Margin = new Thickness(20);
            tileName.SetBinding(Label.TextProperty, new Binding("Name"));
            tileName.SetBinding(Label.FontSizeProperty, OrientationFontSize(14, 14, 18, 18));
            tileName.LineBreakMode = LineBreakMode.TailTruncation;
            tileName.MaxLines = 2;
            tileName.HorizontalOptions = LayoutOptions.FillAndExpand;
            tileName.HorizontalTextAlignment = TextAlignment.Center;
            tileName.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
            tileContent.Children.Add(tileName);

            tileBackground.Children.Add(tileContent);
            cat.Children.Add(tileBackground);
            container.Children.Add(cat);

            // Category with children: header and horizontal list
            var item = new Grid { StyleId = "item" };
            item.SetBinding(VisualElement.IsVisibleProperty, new Binding("Childs.Count", converter: (IValueConverter)FindStaticResource("GreaterThanZeroConverter")));
            item.VerticalOptions = LayoutOptions.FillAndExpand;
            item.Margin = new Thickness(0, 0, 0, 20);
            item.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
            item.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
            item.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.4));
            item.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3f);
            item.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            item.HorizontalOptions = LayoutOptions.FillAndExpand;
            // Row 0 holds the header, with a height set by idiom; the star row below it takes the
            // child list.
            item.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 60, Tablet = 70 } });
            item.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // The box and the header grid share row 0, and the box is added first, so it is drawn
            // behind the header text.
            var headerBackground = new BoxView();
            headerBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "MainMenuIconColor");
            headerBackground.HorizontalOptions = LayoutOptions.FillAndExpand;
            headerBackground.CornerRadius = new CornerRadius(10);
            item.Children.Add(headerBackground);

            var header = new Grid();
            header.HorizontalOptions = LayoutOptions.FillAndExpand;
            header.ColumnSpacing = 14;
            header.Padding = new Thickness(20, 0);
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var seeAllTap = new TapGestureRecognizer();
            // This follows the category-tap pattern, but the command context comes from root. Its
            // parameter comes from item, so OnSeeAllCommand receives the whole category with its
            // children.
            seeAllTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: root));
            seeAllTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnSeeAllCommand"));
            seeAllTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: item));
            header.GestureRecognizers.Add(seeAllTap);

            var headerName = new Label();
            headerName.SetBinding(Label.TextProperty, new Binding("Name"));
            headerName.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
            headerName.VerticalOptions = LayoutOptions.FillAndExpand;
            headerName.VerticalTextAlignment = TextAlignment.Center;
            // The name and "see all" labels take their alignment from two separate dynamic
            // resources, so changing those resource values re-aligns both labels at run time.
            headerName.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
            headerName.HorizontalOptions = LayoutOptions.FillAndExpand;
            headerName.SetBinding(Label.FontSizeProperty, OrientationFontSize(14, 16, 16, 18));
            header.Children.Add(headerName);

            var seeAll = new Label();
            Grid.SetColumn(seeAll, 1);
            seeAll.SetBinding(VisualElement.IsVisibleProperty, new Binding("Childs.Count", converter: (IValueConverter)FindStaticResource("MoreThanOneSubCat")));
            seeAll.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
            // The translation is turned into a binding the same way OrientationFontSize turns its
            // sizes into one, with a null service provider.
            seeAll.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)new TranslateExtension { Key = "StringSeeAll" }).ProvideValue(null));
            seeAll.VerticalOptions = LayoutOptions.FillAndExpand;
            seeAll.VerticalTextAlignment = TextAlignment.Center;
            seeAll.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
            seeAll.SetBinding(Label.FontSizeProperty, OrientationFontSize(14, 16, 16, 18));
            header.Children.Add(seeAll);

            item.Children.Add(header);

            var childList = new Repeater { StyleId = "childList" };
            Grid.SetRow(childList, 1);
            childList.SetValue(Repeater.ScrollPaddingProperty, new Thickness(16, 10));
            childList.SetBinding(Repeater.ItemsSourceProperty, new Binding("Childs"));
            childList.SetValue(Repeater.ScrollBarVisibilityProperty, ScrollBarVisibility.Always);
            childList.SetValue(Repeater.SpacingProperty, 12d);
            // The negative top margin pulls the list 10 units up into the header row. Because the
            // list is added after the header, it is drawn over the bottom of the rounded header
            // box.
            childList.Margin = new Thickness(0, -10, 0, 0);
            childList.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            childList.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
            childList.HeightRequest = new OnIdiom<double> { Phone = 240, Tablet = 300 };
            // SetValue takes object, so the cast is needed to store a double. Without it, the
            // OnIdiom object itself would be stored as the item size.
            childList.SetValue(Repeater.ItemSizeProperty, (double)new OnIdiom<double> { Phone = 240, Tablet = 300 });
            // Each child gets a fresh view from CreateEnglishSubCategoryTemplate; its binding
            // context is the child item, not the category.
            childList.SetValue(Repeater.ItemTemplateProperty, CreateEnglishSubCategoryTemplate());
            item.Children.Add(childList);

            container.Children.Add(item);

            // The returned cell's views bind to whatever item the caller gives the cell as its
            // binding context.
            cell.View = container;
            return cell;
        }
    }
}
