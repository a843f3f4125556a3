using System;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Read-only star rating: Value of Max stars, rounded to whole stars, shown as star glyphs.
    /// </summary>
    public class Rating : ContentView
    {
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create(nameof(Max), typeof(double), typeof(Rating), 5d, propertyChanged: (b, o, n) => ((Rating)b).UpdateStars());

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Rating), 0d, propertyChanged: (b, o, n) => ((Rating)b).UpdateStars());

        readonly Label stars = new Label();

        public Rating()
        {
            Content = stars;
            UpdateStars();
        }

        public double Max
        {
            get { return (double)GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public double Value
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        void UpdateStars()
        {
            int max = (int)Max;
            int full = Math.Max(0, Math.Min(max, (int)Math.Round(Value)));
            stars.Text = new string('★', full) + new string('☆', max - full);
        }
    }
}
