// Stand-in for the CarouselView.FormsPlugin.Abstractions library: the direction in which pages follow each other.
namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical,
    }
}
