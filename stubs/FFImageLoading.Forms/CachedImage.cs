// Stand-in for FFImageLoading.Forms: an Xamarin.Forms Image whose Source also accepts resource:// embedded-resource URIs.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public static readonly BindableProperty FadeAnimationEnabledProperty =
            BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(CachedImage), true);

        /// <summary>
        /// This image's own source property, so that XAML text goes through this library's converter (the XAML
        /// compiler takes the converter from the property's declaring type). Every value is passed on to Image.Source.
        /// </summary>
        public static new readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), default(ImageSource),
                propertyChanged: (bindable, oldValue, newValue) => bindable.SetValue(Image.SourceProperty, newValue));

        /// <summary>Whether a newly loaded image fades in. Stored only: nothing is drawn here, so no fade runs.</summary>
        public bool FadeAnimationEnabled
        {
            get => (bool)GetValue(FadeAnimationEnabledProperty);
            set => SetValue(FadeAnimationEnabledProperty, value);
        }

        [TypeConverter(typeof(ImageSourceConverter))]
        public new ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }
    }
}
