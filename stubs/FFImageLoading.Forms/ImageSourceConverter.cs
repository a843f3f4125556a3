// Stand-in for FFImageLoading.Forms: turns image text into an ImageSource, reading resource://name?assembly=asm from that assembly's embedded resources.
using System;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    [Xamarin.Forms.Xaml.TypeConversion(typeof(ImageSource))]
    public class ImageSourceConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value == null)
                return null;

            var text = value.Trim();
            if (EmbeddedResourceUri.TryParse(text, out var resource))
                return ImageSource.FromStream(resource.Open);

            // Files, http(s) addresses and the rest: Xamarin.Forms' own rules.
            return new Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString(text);
        }
    }
}
