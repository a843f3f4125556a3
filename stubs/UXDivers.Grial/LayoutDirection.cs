// Stand-in for the UXDivers.Grial UI kit: the layout direction values the app compares against.
namespace UXDivers.Grial
{
    /// <summary>Direction in which the app lays out its pages.</summary>
    public enum LayoutDirection
    {
        /// <summary>Left to right (English and other LTR cultures).</summary>
        Ltr,

        /// <summary>Right to left (Arabic and other RTL cultures).</summary>
        Rtl,

        /// <summary>The same value as <see cref="Ltr"/>, under the name some pages compare with.</summary>
        LeftToRight = Ltr,
    }
}
