/*
 * A slide, made of a photo string and a description.
 */
namespace draritra
{
    public class Slider
    {
        public string Photo { get; set; }
        public string Description { get; set; }
    }
}
