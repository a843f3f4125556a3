/*
 * Builds the item template for a sub-category list, where each item is a tappable card showing an
 * SVG icon above the Arabic name. A tap runs a command on the page's binding context and passes
 * the tapped item. Resources are looked up on the page first, then on the application. A small
 * service provider lets the orientation-dependent font size produce a binding outside XAML.
 */
using System;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class SubCategoriesPage : ContentPage
    {
        private DataTemplate CreateArabicSubCategoryTemplate()
        {
            // The factory runs once for each realized item, so each card gets its own controls and
            // gesture recognizer.
            return new DataTemplate(() =>
            {
                var catItem = new CardView
                {
                    StyleId = "catItem",
                    Margin = new Thickness(10)
                };
                catItem.SetValue(CardView.PaddingProperty, new Thickness(20));
                catItem.SetValue(CardView.HasShadowProperty, true);
                catItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
                catItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                var tap = new TapGestureRecognizer();
                // The tap's context is rebound to the page's context, so the command is resolved
                // on the page and not on the item.
                tap.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: this));
                tap.SetBinding(TapGestureRecognizer.CommandProperty, "SubCategorySelectedCommand");
                // The item bound to the card becomes the command parameter.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: catItem));
                catItem.GestureRecognizers.Add(tap);

                var icon = new SvgCachedImage
                {
                    FadeAnimationEnabled = true,
                    Margin = new Thickness(5)
                };
                // If the lookup finds no converter, the cast gives null and the binding runs
                // without one. LoadingIcon is shown while the binding yields no value.
                icon.SetBinding(CachedImage.SourceProperty, new Binding("IconName", converter: (IValueConverter)FindResource("ImageUrlConverte"))
                {
                    FallbackValue = FindResource("LoadingIcon")
                });
                catItem.Children.Add(icon);

                var name = new Label
                {
                    LineBreakMode = LineBreakMode.TailTruncation,
                    MaxLines = 2,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                // Row 1 is Auto-sized for the name, so the icon in row 0 takes the remaining star
                // height.
                Grid.SetRow(name, 1);
                name.SetBinding(Label.TextProperty, "NameAr");

                var fontSize = new OnOrientationDouble
                {
                    PortraitPhone = 14d,
                    LandscapePhone = 14d,
                    PortraitTablet = 18d,
                    LandscapeTablet = 18d
                };
                // This gives 14 on phones and 18 on tablets in either orientation.
                var fontSizeBinding = ((IMarkupExtension<Binding>)fontSize).ProvideValue(new ValueTargetProvider(name, Label.FontSizeProperty));
                name.SetBinding(Label.FontSizeProperty, fontSizeBinding);

                // A dynamic resource makes the color follow later changes to BaseTextColor.
                name.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");
                catItem.Children.Add(name);

                return catItem;
            });
        }

        /// <summary>
        /// Returns null when neither dictionary has the key.
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        private sealed class ValueTargetProvider : IServiceProvider, IProvideValueTarget
        {
            public ValueTargetProvider(object targetObject, object targetProperty)
            {
                TargetObject = targetObject;
                TargetProperty = targetProperty;
            }

            public object TargetObject { get; }

            public object TargetProperty { get; }

            public object GetService(Type serviceType)
            {
                // Returns itself only for IProvideValueTarget and null for any other service.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
