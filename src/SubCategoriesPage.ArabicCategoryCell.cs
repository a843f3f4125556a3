/*
 * Builds, in code rather than XAML, the list cell for one category, labelled with its NameAr text,
 * in two alternative layouts stacked in one grid. Visibility bindings on Childs.Count pick the
 * layout: a tappable card with icon and name, or a header with a "see all" label above a Repeater
 * of subcategories rendered by CreateArabicSubCategoryTemplate. Taps run commands taken from the
 * list view's and the page root's binding contexts, with the tapped category as the parameter.
 * Helper methods look up resources from the page and then the application, and turn
 * per-orientation font sizes into bindings.
 */
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
	public partial class SubCategoriesPage : ContentPage
	{
		/// <summary>
		/// A new cell and new views are created on each call, so no view is shared between rows.
		/// Both layouts are added to the same container cell with no row or column set, so they
		/// overlap and only their IsVisible bindings keep one from covering the other.
		/// </summary>
		private ViewCell CreateArabicCategoryCell()
		{
			var cell = new ViewCell();
			var container = new Grid();

			// Card shown for a category without subcategories
			var categoryCard = new Grid();
			categoryCard.Margin = new Thickness(0, 20);
			categoryCard.WidthRequest = new OnIdiom<double> { Phone = 200, Tablet = 300 };
			categoryCard.HeightRequest = new OnIdiom<double> { Phone = 200, Tablet = 300 };
			// If GetStaticResource finds no EqualZeroConverter it returns null, and the cast and
			// Binding then go ahead with no converter.
			categoryCard.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("Childs.Count", converter: (IValueConverter)GetStaticResource("EqualZeroConverter")));
			categoryCard.HorizontalOptions = LayoutOptions.CenterAndExpand;
			categoryCard.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10d);
			categoryCard.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
			categoryCard.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.2));
			categoryCard.SetDynamicResource(VisualElement.BackgroundColorProperty, "AccentColor");

			var categoryTap = new TapGestureRecognizer();
			// The tap's own BindingContext is rebound to the list view's context, so the relative
			// CategorySelectedCommand path on the next line resolves against the page's context,
			// not against the category.
			categoryTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: SubCategoriesListview));
			categoryTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("CategorySelectedCommand"));
			// The parameter is the card's BindingContext, which is the category item this cell
			// displays.
			categoryTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: categoryCard));
			categoryCard.GestureRecognizers.Add(categoryTap);

			var cardBackground = new Grid();
			// The 7-unit top margin lets a strip of the outer card's AccentColor background show
			// above this BasePageColor layer.
			cardBackground.Margin = new Thickness(0, 7, 0, 0);
			cardBackground.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");

			var cardContent = new Grid();
			cardContent.RowSpacing = 0;
			// The star row gives the icon whatever height the fixed card size leaves after the
			// auto-sized name row.
			cardContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			cardContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

			var categoryIcon = new SvgCachedImage();
			categoryIcon.FadeAnimationEnabled = true;
			categoryIcon.Margin = new Thickness(20);
			// When the binding cannot yield a value, the LoadingIcon resource is used as the
			// fallback source.
			categoryIcon.SetBinding(CachedImage.SourceProperty,
				new Binding("IconName", converter: (IValueConverter)GetStaticResource("ImageUrlConverte"))
				{
					FallbackValue = GetStaticResource("LoadingIcon")
				});
			cardContent.Children.Add(categoryIcon);

			var categoryName = new Label();
			Grid.SetRow(categoryName, 1);
			categoryName.Margin = new Thickness(20);
			categoryName.SetBinding(Label.TextProperty, new Binding("NameAr"));
			// Gives 14 in both phone orientations and 18 in both tablet orientations.
			categoryName.SetBinding(Label.FontSizeProperty, CreateOrientationBinding(14, 14, 18, 18));
			categoryName.LineBreakMode = LineBreakMode.TailTruncation;
			categoryName.MaxLines = 2;
			categoryName.HorizontalOptions = LayoutOptions.FillAndExpand;
			categoryName.HorizontalTextAlignment = TextAlignment.Center;
			categoryName.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
			cardContent.Children.Add(categoryName);

			cardBackground.Children.Add(cardContent);
			categoryCard.Children.Add(cardBackground);
			container.Children.Add(categoryCard);

			// Section shown for a category with subcategories
			var item = new Grid();
			// This section's visibility goes through GreaterThanZeroConverter, the counterpart of
			// the card's EqualZeroConverter binding.
			item.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("Childs.Count", converter: (IValueConverter)GetStaticResource("GreaterThanZeroConverter")));
			item.VerticalOptions = LayoutOptions.FillAndExpand;
			item.Margin = new Thickness(0, 0, 0, 20);
			item.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 5d);
			item.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
			item.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Color(0, 0, 0, 0.4));
			item.SetValue(UXDivers.Grial.Effects.ShadowSizeProperty, 3f);
			item.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
			item.HorizontalOptions = LayoutOptions.FillAndExpand;
			// Row 0 is the header band, 60 on phones and 70 on tablets, and row 1 holds the
			// subcategory list.
			item.RowDefinitions.Add(new RowDefinition { Height = new OnIdiom<GridLength> { Phone = 60, Tablet = 70 } });
			item.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

			// Left in row 0 and added before the header, so it is drawn behind the header's labels
			// as a colored band.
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
			// Bound to root's context so OnSeeAllCommand resolves on the page. The recognizer sits
			// on the whole header grid, so tapping the name also fires it, with the category as
			// the parameter.
			seeAllTap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: root));
			seeAllTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OnSeeAllCommand"));
			seeAllTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: item));
			header.GestureRecognizers.Add(seeAllTap);

			var headerName = new Label();
			headerName.SetBinding(Label.TextProperty, new Binding("NameAr"));
			headerName.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
			headerName.VerticalOptions = LayoutOptions.FillAndExpand;
			headerName.VerticalTextAlignment = TextAlignment.Center;
			headerName.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionHorizontalTextAlignment");
			headerName.HorizontalOptions = LayoutOptions.FillAndExpand;
			headerName.SetBinding(Label.FontSizeProperty, CreateOrientationBinding(14, 16, 16, 18));
			header.Children.Add(headerName);

			var seeAll = new Label();
			Grid.SetColumn(seeAll, 1);
			seeAll.SetBinding(VisualElement.IsVisibleProperty,
				new Binding("Childs.Count", converter: (IValueConverter)GetStaticResource("MoreThanOneSubCat")));
			seeAll.SetBinding(Label.TextProperty,
				((IMarkupExtension<Binding>)new TranslateExtension { Key = "StringSeeAll" }).ProvideValue(null));
			seeAll.SetDynamicResource(Label.TextColorProperty, "OverImageTextColor");
			seeAll.VerticalOptions = LayoutOptions.FillAndExpand;
			seeAll.VerticalTextAlignment = TextAlignment.Center;
			// Uses the inverse alignment resource, so this label aligns opposite to the name in
			// the same header.
			seeAll.SetDynamicResource(Label.HorizontalTextAlignmentProperty, "LayoutDirectionInverseHorizontalTextAlignment");
			seeAll.SetBinding(Label.FontSizeProperty, CreateOrientationBinding(14, 16, 16, 18));
			header.Children.Add(seeAll);

			item.Children.Add(header);

			var childList = new Repeater();
			Grid.SetRow(childList, 1);
			childList.SetValue(Repeater.ScrollPaddingProperty, new Thickness(16, 10));
			childList.SetBinding(Repeater.ItemsSourceProperty, new Binding("Childs"));
			childList.SetValue(Repeater.ScrollBarVisibilityProperty, ScrollBarVisibility.Always);
			childList.SetValue(Repeater.SpacingProperty, 12d);
			// The -10 top margin pulls the list 10 units up under the bottom of the header row.
			childList.Margin = new Thickness(0, -10, 0, 0);
			childList.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
			childList.SetValue(UXDivers.Grial.Effects.ApplyIOSSafeAreaAsPaddingProperty, IOSSafeArea.Left | IOSSafeArea.Right);
			childList.HeightRequest = new OnIdiom<double> { Phone = 240, Tablet = 300 };
			// The OnIdiom value is converted to a double here by the current device idiom,
			// matching the list height: 240 on phones, 300 on tablets.
			childList.SetValue(Repeater.ItemSizeProperty, (double)new OnIdiom<double> { Phone = 240, Tablet = 300 });
			// Each cell gets its own template instance for its Repeater.
			childList.SetValue(Repeater.ItemTemplateProperty, CreateArabicSubCategoryTemplate());
			item.Children.Add(childList);

			container.Children.Add(item);
			cell.View = container;
			return cell;
		}

		/// <summary>
		/// Packs four sizes into an OnOrientationDouble and returns its Binding. For example, (14,
		/// 16, 16, 18) gives 14 on a portrait phone and 18 on a landscape tablet.
		/// </summary>
		private static Binding CreateOrientationBinding(double portraitPhone, double landscapePhone, double portraitTablet, double landscapeTablet)
		{
			var size = new OnOrientationDouble
			{
				PortraitPhone = portraitPhone,
				LandscapePhone = landscapePhone,
				PortraitTablet = portraitTablet,
				LandscapeTablet = landscapeTablet
			};
			return ((IMarkupExtension<Binding>)size).ProvideValue(null);
		}

		/// <summary>
		/// Page resources are checked first, so a page key shadows an application key with the same
		/// name. If neither has the key, null is returned and callers get no converter or fallback.
		/// </summary>
		private object GetStaticResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}
	}
}
