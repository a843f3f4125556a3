// Stand-in for the UXDivers.Grial UI kit: attached border properties of a Picker (stored only; nothing is drawn here).
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Attached border style, corner radius and horizontal padding of a Picker, kept for a renderer.</summary>
    public static class PickerProperties
    {
        public static readonly BindableProperty BorderStyleProperty =
            BindableProperty.CreateAttached("BorderStyle", typeof(BorderStyle), typeof(PickerProperties), BorderStyle.RoundRect);

        public static readonly BindableProperty BorderCornerRadiusProperty =
            BindableProperty.CreateAttached("BorderCornerRadius", typeof(float), typeof(PickerProperties), 0f);

        public static readonly BindableProperty HorizontalPaddingProperty =
            BindableProperty.CreateAttached("HorizontalPadding", typeof(float), typeof(PickerProperties), 0f);
    }
}
