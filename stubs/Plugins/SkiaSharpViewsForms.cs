// Stands in for SkiaSharp.Views.Forms: a view that the app paints with SkiaSharp. It paints on a
// raster surface of its size in pixels, each time it is invalidated or resized.
using System;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public class SKPaintSurfaceEventArgs : EventArgs
    {
        public SKPaintSurfaceEventArgs(SKSurface surface, SKImageInfo info)
        {
            Surface = surface;
            Info = info;
        }

        /// <summary>The surface to paint on.</summary>
        public SKSurface Surface { get; }

        /// <summary>The surface's size and pixel format.</summary>
        public SKImageInfo Info { get; }
    }

    /// <summary>A view painted by the handlers of <see cref="PaintSurface"/>.</summary>
    public class SKCanvasView : View
    {
        /// <summary>Raised to paint the view.</summary>
        public event EventHandler<SKPaintSurfaceEventArgs> PaintSurface;

        /// <summary>Queues a repaint on the main thread.</summary>
        public void InvalidateSurface()
        {
            Device.BeginInvokeOnMainThread(Paint);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            InvalidateSurface();
        }

        private void Paint()
        {
            var density = DeviceDisplay.MainDisplayInfo.Density;
            var info = new SKImageInfo((int)(Width * density), (int)(Height * density));
            if (info.Width <= 0 || info.Height <= 0)
            {
                return;
            }
            using (var surface = SKSurface.Create(info))
            {
                PaintSurface?.Invoke(this, new SKPaintSurfaceEventArgs(surface, info));
                surface.Canvas.Flush();
            }
        }
    }

    public static class Extensions
    {
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
        }
    }
}
