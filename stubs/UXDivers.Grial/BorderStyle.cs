// Stand-in for the UXDivers.Grial UI kit: the border styles that theme resources name.
namespace UXDivers.Grial
{
    /// <summary>Border drawn around entries and editors.</summary>
    public enum BorderStyle
    {
        /// <summary>A rectangle with rounded corners.</summary>
        RoundRect,
    }
}
