/*
 * Draws a single BoxView whose corner radius and colour are set from Radius and the Checked state.
 * Fill runs only when Checked changes, so Radius and the colours must already be set by then;
 * later changes to them show nothing until Checked changes again.
 */
using Xamarin.Forms;

namespace draritra
{
    /// <summary>
    /// A round button of the wish-list heart template: a circle of Radius filled with
    /// BackgroundColour, or with CheckedColour while Checked.
    /// </summary>
    public class CircleButton : ContentView
    {
        public static readonly BindableProperty CheckedProperty =
            BindableProperty.Create(nameof(Checked), typeof(bool), typeof(CircleButton), false, propertyChanged: (b, o, n) => ((CircleButton)b).Fill());

        public CircleButton()
        {
            Content = new BoxView();
        }

        public bool Checked { get { return (bool)GetValue(CheckedProperty); } set { SetValue(CheckedProperty, value); } }

        public double Radius { get; set; }
        public Color BackgroundColour { get; set; }
        public Color CheckedColour { get; set; }
        public Color CheckedButtonColour { get; set; }
        public Color UncheckedButtonColour { get; set; }
        public bool SetButtonVisibilty { get; set; }
        public double ButtonStrokeOpacity { get; set; }
        public bool TouchEnabled { get; set; }

        void Fill()
        {
            // The cast holds because the constructor sets Content to a BoxView; any other Content
            // would make it throw.
            var circle = (BoxView)Content;
            circle.CornerRadius = Radius;
            circle.Color = Checked ? CheckedColour : BackgroundColour;
        }
    }
}
