/*
 * Builds one category tile in code and returns it as the template's root element. The outer grid
 * carries the rounded corners, shadow, accent background and a tap gesture. An inner grid stacks
 * an SVG icon above the category name. parentValues must be assigned before LoadDataTemplate runs,
 * because both helper lookups iterate it (a null array would throw in foreach). Named elements
 * come from parent name scopes, and resources come from parent elements first and then the
 * application.
 */
namespace draritra
{
    public partial class HomePage : Xamarin.Forms.ContentPage
    {
        private sealed partial class CategoryItemTemplate
        {
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                Xamarin.Forms.Grid item = new Xamarin.Forms.Grid();
                Xamarin.Forms.Internals.NameScope nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(item, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("item", item);
                // The tile's name is used as its StyleId only when nothing has set one yet.
                if (item.StyleId == null)
                    item.StyleId = "item";
                item.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                item.SetValue(UXDivers.Grial.Effects.CornerRadiusProperty, 10.0);
                item.SetValue(UXDivers.Grial.Effects.ShadowProperty, true);
                // The iOS shadow colour is black at 20% opacity.
                item.SetValue(UXDivers.Grial.Effects.ShadowIOSColorProperty, new Xamarin.Forms.Color(0.0, 0.0, 0.0, 0.20000000298023224));
                item.SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, "AccentColor");

                Xamarin.Forms.TapGestureRecognizer tapGestureRecognizer = new Xamarin.Forms.TapGestureRecognizer();
                // The recognizer takes the list view's BindingContext rather than the tile's, so
                // the command is resolved on that context instead of on the category item. If no
                // parent scope holds that name, the source is null.
                tapGestureRecognizer.SetBinding(Xamarin.Forms.BindableObject.BindingContextProperty,
                    new Xamarin.Forms.Binding("BindingContext", source: FindByNameInParents("CategoriesListview")));
                tapGestureRecognizer.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandProperty,
                    new Xamarin.Forms.Binding("CategorySelectedCommand"));
                // The recognizer's own context was redirected above, so the parameter is bound to
                // the tile's BindingContext. This hands the tapped category to the command.
                tapGestureRecognizer.SetBinding(Xamarin.Forms.TapGestureRecognizer.CommandParameterProperty,
                    new Xamarin.Forms.Binding("BindingContext", source: item));
                item.GestureRecognizers.Add(tapGestureRecognizer);

                Xamarin.Forms.Grid grid = new Xamarin.Forms.Grid();
                grid.Margin = new Xamarin.Forms.Thickness(0.0, 8.0, 0.0, 0.0);
                grid.SetDynamicResource(Xamarin.Forms.VisualElement.BackgroundColorProperty, "BasePageColor");
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Auto });
                grid.RowDefinitions.Add(new Xamarin.Forms.RowDefinition { Height = Xamarin.Forms.GridLength.Star });

                // Tablets get 70 and phones get 50. Any other idiom gets -1, which leaves the
                // image's requested width and height unset.
                double imageSize = Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet ? 70.0
                    : Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Phone ? 50.0 : -1.0;

                FFImageLoading.Svg.Forms.SvgCachedImage svgCachedImage = new FFImageLoading.Svg.Forms.SvgCachedImage();
                svgCachedImage.SetValue(FFImageLoading.Forms.CachedImage.FadeAnimationEnabledProperty, new bool?(true));
                Xamarin.Forms.Grid.SetRow(svgCachedImage, 0);
                // The icon name passes through the converter found under that key. If the lookup
                // fails or returns a non-converter, the `as` cast yields null and the binding uses
                // the raw value.
                svgCachedImage.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty,
                    new Xamarin.Forms.Binding("IconName", converter: FindResource("SvgImageUrlConverte") as Xamarin.Forms.IValueConverter));
                svgCachedImage.HeightRequest = imageSize;
                svgCachedImage.WidthRequest = imageSize;
                svgCachedImage.Margin = new Xamarin.Forms.Thickness(10.0, 10.0, 10.0, 0.0);
                svgCachedImage.BackgroundColor = Xamarin.Forms.Color.Transparent;
                grid.Children.Add(svgCachedImage);

                Xamarin.Forms.Label label = new Xamarin.Forms.Label();
                Xamarin.Forms.Grid.SetRow(label, 1);
                label.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding("Name"));
                // Tablets get 14 and every other idiom gets 12.
                label.FontSize = Xamarin.Forms.Device.Idiom == Xamarin.Forms.TargetIdiom.Tablet ? 14.0 : 12.0;
                label.HorizontalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                label.VerticalOptions = Xamarin.Forms.LayoutOptions.FillAndExpand;
                label.HorizontalTextAlignment = Xamarin.Forms.TextAlignment.Center;
                label.VerticalTextAlignment = Xamarin.Forms.TextAlignment.Start;
                label.Margin = new Xamarin.Forms.Thickness(5.0, 0.0);
                label.SetDynamicResource(Xamarin.Forms.Label.TextColorProperty, "BaseTextColor");
                grid.Children.Add(label);

                item.Children.Add(grid);
                return item;
            }

            private object FindByNameInParents(string name)
            {
                // Parents are searched in array order, and the first name scope containing the
                // name wins. Non-bindable entries and entries without a scope are skipped.
                foreach (object parent in parentValues)
                {
                    if (parent is Xamarin.Forms.BindableObject bindable)
                    {
                        Xamarin.Forms.Internals.INameScope scope = Xamarin.Forms.Internals.NameScope.GetNameScope(bindable);
                        object found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                // Returns null when no parent scope knows the name.
                return null;
            }

            private object FindResource(string key)
            {
                foreach (object parent in parentValues)
                {
                    // The first parent element whose resource dictionary holds the key supplies
                    // the value. Nearer entries in parentValues therefore shadow later ones.
                    if (parent is Xamarin.Forms.VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out object value))
                        return value;
                }
                // Application resources are consulted only after every parent has missed. If those
                // miss too, the result is null.
                if (Xamarin.Forms.Application.Current != null && Xamarin.Forms.Application.Current.Resources != null
                    && Xamarin.Forms.Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;
                return null;
            }
        }
    }
}
