using CarouselView.FormsPlugin.Abstractions;

namespace draritra
{
    /// <summary>
    /// Home's offers carousel, moved on by Home's timer through Position.
    /// </summary>
    public class ExtendedCarouselViewControl : CarouselViewControl
    {
    }
}
