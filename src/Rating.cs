using System;
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// A product's rating as stars: Value of Max, rounded to whole stars.
    /// </summary>
    public class Rating : ContentView
    {
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create(nameof(Max), typeof(double), typeof(Rating), 5d, propertyChanged: (b, o, n) => ((Rating)b).ShowStars());

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Rating), 0d, propertyChanged: (b, o, n) => ((Rating)b).ShowStars());

        readonly Label stars = new Label();

        public Rating()
        {
            Content = stars;
            ShowStars();
        }

        public double Max { get { return (double)GetValue(MaxProperty); } set { SetValue(MaxProperty, value); } }

        public double Value { get { return (double)GetValue(ValueProperty); } set { SetValue(ValueProperty, value); } }

        void ShowStars()
        {
            int max = (int)Math.Max(0, Max);
            int full = (int)Math.Min(max, Math.Max(0, Math.Round(Value)));
            stars.Text = new string('★', full) + new string('☆', max - full);
        }
    }
}
