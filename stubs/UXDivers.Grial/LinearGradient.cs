// Stand-in for the UXDivers.Grial UI kit: the linear gradient resources of the themes.
using System.Collections.Generic;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>A linear gradient: an angle in degrees and its colour stops.</summary>
    [ContentProperty(nameof(Colors))]
    public class LinearGradient
    {
        /// <summary>Direction of the gradient in degrees.</summary>
        public double Angle { get; set; }

        /// <summary>The colour stops, in order.</summary>
        public IList<GradientColor> Colors { get; } = new List<GradientColor>();
    }

    /// <summary>One colour stop of a <see cref="LinearGradient"/>.</summary>
    public class GradientColor
    {
        public Color Color { get; set; } = Color.Default;

        /// <summary>Where the stop sits, 0 to 1; negative when not given.</summary>
        public double Position { get; set; } = -1;

        /// <summary>Opacity applied to <see cref="Color"/>, 0 to 1.</summary>
        public double Opacity { get; set; } = 1;
    }
}
