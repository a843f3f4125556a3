// Stand-in for the UXDivers.Grial UI kit: attached properties the kit's platform effects read (stored only; nothing is drawn here).
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// Attached properties for rounded corners, shadows, background gradients and iOS safe areas.
    /// The values are kept on the element for whoever renders it; this stand-in has no renderer.
    /// </summary>
    public static class Effects
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(double), typeof(Effects), 0d);

        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);

        public static readonly BindableProperty ShadowProperty =
            BindableProperty.CreateAttached("Shadow", typeof(bool), typeof(Effects), false);

        public static bool GetShadow(BindableObject view) => (bool)view.GetValue(ShadowProperty);

        public static void SetShadow(BindableObject view, bool value) => view.SetValue(ShadowProperty, value);

        public static readonly BindableProperty ShadowIOSColorProperty =
            BindableProperty.CreateAttached("ShadowIOSColor", typeof(Color), typeof(Effects), Color.Default);

        public static Color GetShadowIOSColor(BindableObject view) => (Color)view.GetValue(ShadowIOSColorProperty);

        public static void SetShadowIOSColor(BindableObject view, Color value) => view.SetValue(ShadowIOSColorProperty, value);

        public static readonly BindableProperty BackgroundGradientProperty =
            BindableProperty.CreateAttached("BackgroundGradient", typeof(LinearGradient), typeof(Effects), null);

        public static LinearGradient GetBackgroundGradient(BindableObject view) => (LinearGradient)view.GetValue(BackgroundGradientProperty);

        public static void SetBackgroundGradient(BindableObject view, LinearGradient value) => view.SetValue(BackgroundGradientProperty, value);

        public static readonly BindableProperty ApplyIOSSafeAreaAsPaddingProperty =
            BindableProperty.CreateAttached("ApplyIOSSafeAreaAsPadding", typeof(IOSSafeArea), typeof(Effects), IOSSafeArea.None);

        public static IOSSafeArea GetApplyIOSSafeAreaAsPadding(BindableObject view) => (IOSSafeArea)view.GetValue(ApplyIOSSafeAreaAsPaddingProperty);

        public static void SetApplyIOSSafeAreaAsPadding(BindableObject view, IOSSafeArea value) => view.SetValue(ApplyIOSSafeAreaAsPaddingProperty, value);

        public static readonly BindableProperty IgnoreIOSSafeAreaOnScrollViewProperty =
            BindableProperty.CreateAttached("IgnoreIOSSafeAreaOnScrollView", typeof(IOSSafeArea), typeof(Effects), IOSSafeArea.None);

        public static IOSSafeArea GetIgnoreIOSSafeAreaOnScrollView(BindableObject view) => (IOSSafeArea)view.GetValue(IgnoreIOSSafeAreaOnScrollViewProperty);

        public static void SetIgnoreIOSSafeAreaOnScrollView(BindableObject view, IOSSafeArea value) => view.SetValue(IgnoreIOSSafeAreaOnScrollViewProperty, value);

        public static readonly BindableProperty IOSSafeAreaBottomSizeProperty =
            BindableProperty.CreateAttached("IOSSafeAreaBottomSize", typeof(double), typeof(Effects), 0d);

        public static double GetIOSSafeAreaBottomSize(BindableObject view) => (double)view.GetValue(IOSSafeAreaBottomSizeProperty);

        public static void SetIOSSafeAreaBottomSize(BindableObject view, double value) => view.SetValue(IOSSafeAreaBottomSizeProperty, value);
    }
}
