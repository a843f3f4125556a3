using FFImageLoading.Forms;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// The round profile picture of the menu and the account pages, with a coloured ring of
    /// BorderSize around it.
    /// </summary>
    public class CircleCachedImage : CachedImage
    {
        public static readonly BindableProperty BorderSizeProperty =
            BindableProperty.Create(nameof(BorderSize), typeof(float), typeof(CircleCachedImage), 0f);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleCachedImage), Color.Default);

        public float BorderSize
        {
            get { return (float)GetValue(BorderSizeProperty); }
            set { SetValue(BorderSizeProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }
    }
}
