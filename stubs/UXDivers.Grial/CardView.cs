// Stand-in for the UXDivers.Grial UI kit: the card container (a Grid with corner radius and shadow).
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>A Grid shown as a card. CornerRadius and HasShadow are kept for a renderer; this stand-in draws neither.</summary>
    public class CardView : Grid
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CardView), 0d);

        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(CardView), false);

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool HasShadow
        {
            get => (bool)GetValue(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }
    }
}
