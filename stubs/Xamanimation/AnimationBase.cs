// Stand-in for Xamanimation: an animation of one target element, run with Begin() through Xamarin.Forms' own animation calls.
using System;
using System.Globalization;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamanimation
{
    public abstract class AnimationBase : BindableObject
    {
        public const uint DefaultDuration = 1000;

        public static readonly BindableProperty DurationProperty =
            BindableProperty.Create(nameof(Duration), typeof(string), typeof(AnimationBase), "1000");

        public static readonly BindableProperty TargetProperty =
            BindableProperty.Create(nameof(Target), typeof(VisualElement), typeof(AnimationBase));

        /// <summary>Length in milliseconds, as text (XAML and the app pass e.g. "1000").</summary>
        public string Duration
        {
            get => (string)GetValue(DurationProperty);
            set => SetValue(DurationProperty, value);
        }

        public VisualElement Target
        {
            get => (VisualElement)GetValue(TargetProperty);
            set => SetValue(TargetProperty, value);
        }

        /// <summary>Duration in milliseconds; text that is not a whole number gives the 1000 ms default.</summary>
        protected uint DurationInMilliseconds =>
            uint.TryParse(Duration, NumberStyles.Integer, CultureInfo.InvariantCulture, out var ms) ? ms : DefaultDuration;

        public Task Begin()
        {
            if (Target == null)
                return Task.FromException(new InvalidOperationException("The animation has no Target."));
            return BeginAnimation();
        }

        protected abstract Task BeginAnimation();
    }
}
