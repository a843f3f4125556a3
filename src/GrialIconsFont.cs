namespace draritra
{
    /// <summary>
    /// Glyphs of the icon font (IconsFontFamily) that the direction themes pick per layout direction.
    /// </summary>
    public static class GrialIconsFont
    {
        public const string ChevronLeft = "\uE93B";
        public const string ChevronRight = "\uE93C";
        public const string ShapeArrowLeft = "\uEA0D";
        public const string ShapeArrowRight = "\uEA0E";
    }
}
