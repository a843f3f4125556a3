// Stand-in for the UXDivers.Grial UI kit: the attached flag that mirrors a control in right-to-left layouts.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Mirror: lay the element's parts out right to left (set from the theme's IsRtl).</summary>
    public static class Rtl
    {
        public static readonly BindableProperty MirrorProperty =
            BindableProperty.CreateAttached("Mirror", typeof(bool), typeof(Rtl), false,
                propertyChanged: (b, o, n) =>
                {
                    if (b is VisualElement element)
                        element.FlowDirection = (bool)n ? FlowDirection.RightToLeft : FlowDirection.MatchParent;
                });

        public static bool GetMirror(BindableObject view) => (bool)view.GetValue(MirrorProperty);

        public static void SetMirror(BindableObject view, bool value) => view.SetValue(MirrorProperty, value);
    }
}
