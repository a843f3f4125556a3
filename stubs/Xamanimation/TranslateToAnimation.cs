// Stand-in for Xamanimation: moves the target to the TranslateX/TranslateY offsets within Duration.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamanimation
{
    public class TranslateToAnimation : AnimationBase
    {
        public static readonly BindableProperty TranslateXProperty =
            BindableProperty.Create(nameof(TranslateX), typeof(double), typeof(TranslateToAnimation), 0d);

        public static readonly BindableProperty TranslateYProperty =
            BindableProperty.Create(nameof(TranslateY), typeof(double), typeof(TranslateToAnimation), 0d);

        public double TranslateX
        {
            get => (double)GetValue(TranslateXProperty);
            set => SetValue(TranslateXProperty, value);
        }

        public double TranslateY
        {
            get => (double)GetValue(TranslateYProperty);
            set => SetValue(TranslateYProperty, value);
        }

        protected override Task BeginAnimation()
        {
            // No easing is passed, so the Forms default applies; Xamanimation passes the
            // animation's Easing here.
            return Target.TranslateTo(TranslateX, TranslateY, DurationInMilliseconds);
        }
    }
}
