/*
 * Draws a Xamarin.Forms Frame on Android with a rounded solid background, an elevation shadow that
 * follows HasShadow, and its child clipped to a rounded outline. OnElementChanged applies the
 * background and elevation once an element is attached. OnElementPropertyChanged reapplies only
 * the one that the changed property affects. DrawChild clips each child draw to a rounded
 * rectangle the size of the view. If anything in that path throws, it falls back to an unclipped
 * draw.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace LMS.App.Droid.Renderers
{
    public class FrameRenderer : Xamarin.Forms.Platform.Android.FrameRenderer
    {
        public FrameRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Frame> e)
        {
            base.OnElementChanged(e);

            // A detach passes a null element; returning here avoids reading its properties.
            if (this.Element == null)
            {
                return;
            }

            this.UpdateBackground();

            this.UpdateElevation();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // A CornerRadius change does not reach UpdateBackground here, so the background keeps
            // its earlier corners.
            if (string.Equals(e.PropertyName, Xamarin.Forms.Frame.BackgroundColorProperty.PropertyName))
            {
                this.UpdateBackground();
            }
            else if (string.Equals(e.PropertyName, Xamarin.Forms.Frame.HasShadowProperty.PropertyName))
            {
                this.UpdateElevation();
            }
        }

        protected override bool DrawChild(Canvas canvas, Android.Views.View child, long drawingTime)
        {
            try
            {
                float radii = this.Element.CornerRadius;
                float borderWidth = 1;
                float borderRadius = 0;
                if (borderWidth > 0)
                {
                    var scale = this.Context.Resources.DisplayMetrics.Density;
                    // With density 2.0 this gives ceil(1 * 2 + 0.5) = 3 pixels.
                    borderRadius = (float)Math.Ceiling((borderWidth * scale + .5f));
                }

                var borderOffset = borderRadius / 2;

                var path = new Path();
                var backgroundRect = new RectF(0, 0, Width, Height);
                // CornerRadius is converted from device-independent units to pixels, so a radius
                // of 8 on a density-2.0 screen clips with 16-pixel corners.
                float scaledRadiiX = this.Context.ToPixels(this.Element.CornerRadius);
                float scaledRadiiY = this.Context.ToPixels(this.Element.CornerRadius);
                path.AddRoundRect(backgroundRect, scaledRadiiX, scaledRadiiY, Path.Direction.Ccw);
                
                // Save before clipping and Restore after drawing keep the clip from affecting
                // later drawing on the same canvas.
                canvas.Save();
                canvas.ClipPath(path);
                
                bool result = base.DrawChild(canvas, child, drawingTime);
                
                backgroundRect.Dispose();
                path.Dispose();
                
                canvas.Restore();
                path.Dispose();
                
                return result;
            }
            catch (Exception)
            { /* Do nothing. */ }

            return base.DrawChild(canvas, child, drawingTime);
        }

        private void UpdateBackground()
        {
            // Both gradient stops are the same color, so the drawable paints a solid fill.
            var colorArray = new int[] { this.Element.BackgroundColor.ToAndroid(), this.Element.BackgroundColor.ToAndroid() };
            var gradient = new Android.Graphics.Drawables.GradientDrawable(Android.Graphics.Drawables.GradientDrawable.Orientation.LeftRight, colorArray);
            // The radius goes in as raw pixels and doubled: CornerRadius 8 gives 16-pixel
            // background corners.
            gradient.SetCornerRadius(this.Element.CornerRadius * 2);
            this.SetBackground(gradient);
        }

        private void UpdateElevation()
        {
            // View elevation exists from API level 21; on older versions the HasShadow setting has
            // no effect.
            if ((int)Android.OS.Build.VERSION.SdkInt >= 21)
            {
                this.Elevation = this.Element.HasShadow ? 5 : 0;
            }
        }
    }
}
