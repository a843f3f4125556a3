// Stand-in for the UXDivers.Grial UI kit: the border styles that theme resources name.
namespace UXDivers.Grial
{
    /// <summary>Border drawn around entries and editors.</summary>
    public enum BorderStyle
    {
        /// <summary>A rectangle with rounded corners.</summary>
        RoundRect,

        /// <summary>A rectangle with fully rounded ends.</summary>
        Lozenge,

        /// <summary>A rectangle drawn by the app's own border renderer (spelled as the themes name it).</summary>
        CustomRectange,
    }
}
