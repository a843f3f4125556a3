using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// Star rating: Value out of Max, shown as whole stars (a half or more rounds up).
    /// </summary>
    public class Rating : Label
    {
        public static readonly BindableProperty MaxProperty =
            BindableProperty.Create(nameof(Max), typeof(double), typeof(Rating), 5d, propertyChanged: (b, o, n) => ((Rating)b).UpdateStars());

        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(Rating), 0d, propertyChanged: (b, o, n) => ((Rating)b).UpdateStars());

        public Rating()
        {
            // Draws the defaults at once: Value 0 of Max 5 shows five empty stars.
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
            // Rounds half up and caps at Max: 3.5 of 5 gives four full stars and one empty, and 7
            // of 5 gives five full.
            int full = System.Math.Min(max, (int)System.Math.Round(Value, System.MidpointRounding.AwayFromZero));
            // A negative Value gives zero full stars. Max is truncated, so 4.9 shows four stars in
            // total.
            Text = new string('\u2605', System.Math.Max(full, 0)) + new string('\u2606', System.Math.Max(max - System.Math.Max(full, 0), 0));
        }
    }
}
