// Stand-in for the UXDivers.Grial UI kit: attached border and padding properties of entries and editors (stored only; nothing is drawn here).
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Border and inner padding of an Entry, kept for a renderer.</summary>
    public static class EntryProperties
    {
        public static readonly BindableProperty HorizontalPaddingProperty =
            BindableProperty.CreateAttached("HorizontalPadding", typeof(double), typeof(EntryProperties), 0d);

        public static readonly BindableProperty BorderStyleProperty =
            BindableProperty.CreateAttached("BorderStyle", typeof(BorderStyle), typeof(EntryProperties), BorderStyle.RoundRect);

        public static readonly BindableProperty BorderCornerRadiusProperty =
            BindableProperty.CreateAttached("BorderCornerRadius", typeof(double), typeof(EntryProperties), 0d);

        public static double GetHorizontalPadding(BindableObject view) => (double)view.GetValue(HorizontalPaddingProperty);

        public static void SetHorizontalPadding(BindableObject view, double value) => view.SetValue(HorizontalPaddingProperty, value);

        public static BorderStyle GetBorderStyle(BindableObject view) => (BorderStyle)view.GetValue(BorderStyleProperty);

        public static void SetBorderStyle(BindableObject view, BorderStyle value) => view.SetValue(BorderStyleProperty, value);

        public static double GetBorderCornerRadius(BindableObject view) => (double)view.GetValue(BorderCornerRadiusProperty);

        public static void SetBorderCornerRadius(BindableObject view, double value) => view.SetValue(BorderCornerRadiusProperty, value);
    }

    /// <summary>Border and inner padding of an Editor, kept for a renderer.</summary>
    public static class EditorProperties
    {
        public static readonly BindableProperty HorizontalPaddingProperty =
            BindableProperty.CreateAttached("HorizontalPadding", typeof(double), typeof(EditorProperties), 0d);

        public static readonly BindableProperty BorderStyleProperty =
            BindableProperty.CreateAttached("BorderStyle", typeof(BorderStyle), typeof(EditorProperties), BorderStyle.RoundRect);

        public static readonly BindableProperty BorderCornerRadiusProperty =
            BindableProperty.CreateAttached("BorderCornerRadius", typeof(double), typeof(EditorProperties), 0d);

        public static double GetHorizontalPadding(BindableObject view) => (double)view.GetValue(HorizontalPaddingProperty);

        public static void SetHorizontalPadding(BindableObject view, double value) => view.SetValue(HorizontalPaddingProperty, value);

        public static BorderStyle GetBorderStyle(BindableObject view) => (BorderStyle)view.GetValue(BorderStyleProperty);

        public static void SetBorderStyle(BindableObject view, BorderStyle value) => view.SetValue(BorderStyleProperty, value);

        public static double GetBorderCornerRadius(BindableObject view) => (double)view.GetValue(BorderCornerRadiusProperty);

        public static void SetBorderCornerRadius(BindableObject view, double value) => view.SetValue(BorderCornerRadiusProperty, value);
    }
}
