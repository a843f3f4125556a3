// Stand-in for the UXDivers.Grial UI kit: attached colour properties for a SearchBar's field (stored only; nothing is drawn here).
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Attached colours of a SearchBar's text field and border, kept for a renderer.</summary>
    public static class SearchBarProperties
    {
        public static readonly BindableProperty FieldBackgroundColorProperty =
            BindableProperty.CreateAttached("FieldBackgroundColor", typeof(Color), typeof(SearchBarProperties), Color.Default);

        public static Color GetFieldBackgroundColor(BindableObject view) => (Color)view.GetValue(FieldBackgroundColorProperty);

        public static void SetFieldBackgroundColor(BindableObject view, Color value) => view.SetValue(FieldBackgroundColorProperty, value);

        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.CreateAttached("BorderColor", typeof(Color), typeof(SearchBarProperties), Color.Default);

        public static Color GetBorderColor(BindableObject view) => (Color)view.GetValue(BorderColorProperty);

        public static void SetBorderColor(BindableObject view, Color value) => view.SetValue(BorderColorProperty, value);
    }
}
