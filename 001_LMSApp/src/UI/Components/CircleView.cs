/*
 * SkiaSharp canvas view that draws a filled circle with an optional border ring. Its colours and
 * thickness are bindable. Every property change invalidates the surface, which triggers
 * PaintSurface, and OnCanvasViewPaintSurface then redraws from the current values.
 */
using System;
using System.Runtime.CompilerServices;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class CircleView : SKCanvasView
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleView), Color.White, BindingMode.TwoWay);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set
            {
                if (BorderColor == value)
                {
                    return;
                }

                SetValue(BorderColorProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Measured in canvas pixels, because drawing uses the surface's pixel size. A value of
        /// zero or below turns off both the inset and the border.
        /// </summary>
        public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(nameof(BorderThickness), typeof(int), typeof(CircleView), 1, BindingMode.TwoWay);

        public int BorderThickness
        {
            get => (int)GetValue(BorderThicknessProperty);
            set
            {
                if (BorderThickness == value)
                {
                    return;
                }

                SetValue(BorderThicknessProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Transparent by default, so only the border shows unless a fill colour is set.
        /// </summary>
        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(CircleView), Color.Transparent, BindingMode.TwoWay);

        public Color FillColor
        {
            get => (Color)GetValue(FillColorProperty);
            set
            {
                if (FillColor == value)
                {
                    return;
                }

                SetValue(FillColorProperty, value);
                OnPropertyChanged();
            }
        }

        public CircleView()
        {
            PaintSurface += OnCanvasViewPaintSurface;
        }

        /// <summary>
        /// Every property change notification, including size and layout changes from the base
        /// class, is routed here and requests a repaint.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            InvalidateSurface();
        }

        protected void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            // Clearing with no colour resets the surface to transparent, so earlier frames do not
            // show through.
            canvas.Clear();

            // The rectangle comes from the surface's pixel size, not from the view's layout units.
            var size = SKRect.Create(e.Info.Size);
            if (BorderThickness > 0)
            {
                // The rectangle shrinks by the thickness on each side so the stroke, which is
                // centred on the circle's edge, stays inside the surface. For example, 100×100
                // with thickness 4 becomes 92×92, giving radius 46. The stroke then reaches out to
                // radius 48.
                size.Inflate(-BorderThickness, -BorderThickness);
            }

            var fillPaint = new SKPaint
            {
                Color = FillColor.ToSKColor(),
                IsAntialias = true,
                Style = SKPaintStyle.Fill
            };
            // Using half the shorter side keeps the shape a true circle, centred even in a
            // non-square view.
            canvas.DrawCircle(size.MidX, size.MidY, Math.Min(size.Width, size.Height) / 2, fillPaint);

            // The border is skipped when it would be invisible: zero thickness or a transparent
            // colour.
            if (BorderThickness > 0 && BorderColor != Color.Transparent)
            {
                var strokePaint = new SKPaint
                {
                    Color = BorderColor.ToSKColor(),
                    IsAntialias = true,
                    IsStroke = true,
                    StrokeWidth = BorderThickness,
                    Style = SKPaintStyle.Stroke
                };
                // Uses the same centre and radius as the fill, so the ring traces the fill's edge.
                canvas.DrawCircle(size.MidX, size.MidY, Math.Min(size.Width, size.Height) / 2, strokePaint);
            }
        }
    }
}
