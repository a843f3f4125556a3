/*
 * Builds the template for one slide item by stacking three layers in a single grid cell: a cached
 * photo bound to "Photo", a gradient overlay, and a centered description bound to "Description".
 * Children added later draw over earlier ones, so the text sits on top of the overlay and the
 * overlay sits on top of the photo.
 */
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace draritra
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Each read of this property creates a new template, and the factory runs once per
        /// displayed item, so each item gets its own controls.
        /// </summary>
        public static DataTemplate SlideItemTemplate => new DataTemplate(() =>
        {
            var grid = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var Image = new FFImageLoading.Forms.CachedImage()
            {
                FadeAnimationEnabled = true,
                Aspect = Aspect.Fill
            };
            Image.SetBinding(FFImageLoading.Forms.CachedImage.SourceProperty, "Photo");

            grid.Children.Add(Image);

            var blueRectangle = new Grid()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // Because this is a dynamic resource, the gradient follows later changes to that
            // resource.
            blueRectangle.SetDynamicResource(UXDivers.Grial.Effects.BackgroundGradientProperty, "WalkthroughShadowBGGradient");
            grid.Children.Add(blueRectangle);

            var stackView = new StackLayout()
            {
                Padding = new Thickness(20),
                BackgroundColor = Color.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // The style lookup throws if the resource key is missing. The FontSize set here is a
            // local value and takes precedence over any size the style sets.
            var textLabel = new Label()
            {
                LineBreakMode = LineBreakMode.WordWrap,
                Opacity = 4,
                TextColor = Color.Azure,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["LabelBoldStyle"],
                FontSize = new OnIdiom<double> { Phone = 20, Tablet = 26 }
            };
            textLabel.SetBinding(Label.TextProperty, "Description");

            stackView.Children.Add(textLabel);
            // The text stack is added last so it draws above the gradient.
            grid.Children.Add(stackView);
            return grid;
        });
    }
}
