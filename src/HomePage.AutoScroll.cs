using System;
using System.Linq;
using Xamarin.Forms;
using System.CodeDom.Compiler;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using Xamarin.Forms.Xaml;

namespace draritra
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Moves the brand list forward two items per call until the position reaches brand count
        /// times item size, then goes back to the start. With 10 brands of size 100 the limit is
        /// 1000, so 900 goes to 1100 and the next call resets to 0.
        /// </summary>
        bool AutoScrollBrands()
        {
            try
            {
                if (brandListRepeater.ScrollPosition < homeVM.CompanyBrands.Count * brandListRepeater.ItemSize)
                {
                    brandListRepeater.ScrollPosition += brandListRepeater.ItemSize * 2;
                }
                else
                {
                    brandListRepeater.ScrollPosition = 0;
                }
            }
            catch
            {
                // Any failure while reading or setting the position also restarts the list.
                brandListRepeater.ScrollPosition = 0;
            }

            return true;
        }

        bool AutoScrollCarousel()
        {
            try
            {
                // Wraps to the first slide after the last one.
                if (carousel.Position < homeVM.Slides.Count - 1)
                {
                    carousel.Position += 1;
                }
                else
                {
                    carousel.Position = 0;
                }
            }
            catch
            {

            }

            // Gives true whether the slide moved or an exception left the position unchanged.
            return true;
        }
    }
}
