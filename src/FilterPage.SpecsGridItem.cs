/*
 * Builds, in code, one tappable grid cell that shows a centered spec name with theme colors taken
 * from dynamic resources. A tap runs `ShowSpecsCommand` from `specsGridList`'s binding context and
 * passes the cell's own data as the parameter. The font size comes from a Grial
 * `OnOrientationDouble` markup extension, and the nested provider supplies the target object and
 * property that the extension asks for.
 */
using System;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class FilterPage : ContentPage
    {
        private object LoadSpecsGridItem()
        {
            var specsGridItem = new Grid
            {
                StyleId = "SpecsGridItem",
                Margin = new Thickness(2),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            specsGridItem.SetDynamicResource(VisualElement.BackgroundColorProperty, "BasePageColor");
            // The label gets no row setting, so it sits in the first (star) row and fills the
            // remaining height.
            specsGridItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            specsGridItem.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var tapGesture = new TapGestureRecognizer();
            // The recognizer takes the list's context, not the item's, so the command binding
            // below resolves on the list's view model.
            tapGesture.SetBinding(BindableObject.BindingContextProperty, new Binding("BindingContext", source: specsGridList));
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("ShowSpecsCommand"));
            // The item's own data becomes the parameter, which tells the command which spec was
            // tapped.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("BindingContext", source: specsGridItem));
            specsGridItem.GestureRecognizers.Add(tapGesture);

            var specname = new Label
            {
                Margin = new Thickness(5)
            };
            specname.SetBinding(Label.TextProperty, new Binding("Specname"));

            // The size is 14 on phones and 18 on tablets, in either orientation.
            var fontSize = new OnOrientationDouble
            {
                PortraitPhone = 14,
                LandscapePhone = 14,
                PortraitTablet = 18,
                LandscapeTablet = 18
            };
            // The extension is called directly, as XAML would call it, and the `Binding` it
            // returns drives `FontSize`.
            specname.SetBinding(Label.FontSizeProperty,
                ((IMarkupExtension<Binding>)fontSize).ProvideValue(new ValueTargetProvider(specname, Label.FontSizeProperty)));

            specname.HorizontalOptions = LayoutOptions.FillAndExpand;
            specname.HorizontalTextAlignment = TextAlignment.Center;
            specname.VerticalOptions = LayoutOptions.FillAndExpand;
            specname.VerticalTextAlignment = TextAlignment.Center;
            specname.SetDynamicResource(Label.TextColorProperty, "BaseTextColor");

            specsGridItem.Children.Add(specname);
            return specsGridItem;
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
                // Only `IProvideValueTarget` is served; any other request returns null.
                return serviceType == typeof(IProvideValueTarget) ? this : null;
            }
        }
    }
}
