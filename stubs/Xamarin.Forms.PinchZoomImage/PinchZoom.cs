// Stand-in for Xamarin.Forms.PinchZoomImage: a content view whose content can be pinch-zoomed, panned while zoomed, and reset by a double tap.
using System;

namespace Xamarin.Forms.PinchZoomImage
{
    public class PinchZoom : ContentView
    {
        const double MinScale = 1;
        const double MaxScale = 4;

        double panStartX;
        double panStartY;

        public PinchZoom()
        {
            var pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);

            var pan = new PanGestureRecognizer();
            pan.PanUpdated += OnPanUpdated;
            GestureRecognizers.Add(pan);

            var doubleTap = new TapGestureRecognizer { NumberOfTapsRequired = 2 };
            doubleTap.Tapped += (sender, e) => Reset();
            GestureRecognizers.Add(doubleTap);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            var content = Content;
            if (content == null)
                return;

            switch (e.Status)
            {
                case GestureStatus.Started:
                    // Scale from the content's top-left corner; the translation keeps the pinch point in place.
                    content.AnchorX = 0;
                    content.AnchorY = 0;
                    break;

                case GestureStatus.Running:
                    var oldScale = content.Scale;
                    var newScale = Math.Max(MinScale, Math.Min(MaxScale, oldScale * e.Scale));

                    // The pinch point, in this view's coordinates, and the content point under it.
                    var originX = e.ScaleOrigin.X * Width - content.X;
                    var originY = e.ScaleOrigin.Y * Height - content.Y;
                    var pointX = (originX - content.TranslationX) / oldScale;
                    var pointY = (originY - content.TranslationY) / oldScale;

                    content.Scale = newScale;
                    content.TranslationX = ClampOffset(originX - pointX * newScale, content.Width, newScale);
                    content.TranslationY = ClampOffset(originY - pointY * newScale, content.Height, newScale);
                    break;
            }
        }

        void OnPanUpdated(object sender, PanUpdatedEventArgs e)
        {
            var content = Content;
            if (content == null || content.Scale <= MinScale)
                return;

            switch (e.StatusType)
            {
                case GestureStatus.Started:
                    panStartX = content.TranslationX;
                    panStartY = content.TranslationY;
                    break;

                case GestureStatus.Running:
                    content.TranslationX = ClampOffset(panStartX + e.TotalX, content.Width, content.Scale);
                    content.TranslationY = ClampOffset(panStartY + e.TotalY, content.Height, content.Scale);
                    break;
            }
        }

        /// <summary>Back to the unzoomed, unmoved content.</summary>
        void Reset()
        {
            var content = Content;
            if (content == null)
                return;
            content.Scale = MinScale;
            content.TranslationX = 0;
            content.TranslationY = 0;
        }

        // The zoomed content may move left/up only as far as its extra size, so no gap opens at its edges.
        static double ClampOffset(double offset, double size, double scale)
        {
            var extra = Math.Max(0, size) * (scale - 1);
            return Math.Max(-extra, Math.Min(0, offset));
        }
    }
}
