// Stand-in for the UXDivers.Grial UI kit: the iOS safe-area sides, combinable ("Left,Right" in XAML).
using System;

namespace UXDivers.Grial
{
    /// <summary>Sides of the iOS safe area.</summary>
    [Flags]
    public enum IOSSafeArea
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Left = 4,
        Right = 8,
        All = Top | Bottom | Left | Right,
    }
}
