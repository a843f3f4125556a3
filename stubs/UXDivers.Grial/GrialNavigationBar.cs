// Stand-in for the UXDivers.Grial UI kit: the strip that extends the navigation bar's background into the page.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// A box behind the top of a page that takes the navigation bar's colour or gradient and reaches
    /// <see cref="HeightRequestBeyondNativeBar"/> below it; here it only keeps those settings.
    /// </summary>
    public class GrialNavigationBar : BoxView
    {
        public static readonly BindableProperty HeightRequestBeyondNativeBarProperty =
            BindableProperty.Create(nameof(HeightRequestBeyondNativeBar), typeof(double), typeof(GrialNavigationBar), 0d,
                propertyChanged: (b, o, n) => ((GrialNavigationBar)b).HeightRequest = (double)n);

        public static readonly BindableProperty UseNavigationPageBarBackgroundColorProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundColor), typeof(bool), typeof(GrialNavigationBar), false);

        public static readonly BindableProperty UseNavigationPageBarBackgroundGradientProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundGradient), typeof(bool), typeof(GrialNavigationBar), false);

        public double HeightRequestBeyondNativeBar { get => (double)GetValue(HeightRequestBeyondNativeBarProperty); set => SetValue(HeightRequestBeyondNativeBarProperty, value); }
        public bool UseNavigationPageBarBackgroundColor { get => (bool)GetValue(UseNavigationPageBarBackgroundColorProperty); set => SetValue(UseNavigationPageBarBackgroundColorProperty, value); }
        public bool UseNavigationPageBarBackgroundGradient { get => (bool)GetValue(UseNavigationPageBarBackgroundGradientProperty); set => SetValue(UseNavigationPageBarBackgroundGradientProperty, value); }
    }
}
