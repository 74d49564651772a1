/*
 * Draws a circular progress indicator with SkiaSharp: a full ring in Color, overlaid by an arc in
 * ProgressColor that starts at twelve o'clock and spans Progress times a full turn. The bindable
 * properties feed the paint handler registered in the constructor, and OnPropertyChanging asks for
 * a repaint when the size, either colour or the progress is about to change. Thickness must be
 * positive and Progress must lie between 0 and 1, and values outside those ranges fail the
 * bindable property validation.
 */
using System;
using System.Runtime.CompilerServices;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class ProgressCircle : SKCanvasView
    {
        /// <summary>
        /// Colour of the background ring, light grey by default.
        /// </summary>
        public static readonly BindableProperty ColorProperty =
            BindableProperty.Create(
                nameof(Color),
                typeof(Color),
                typeof(ProgressCircle),
                Color.FromHex("#CCCCCC"),
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create(
                nameof(ProgressColor),
                typeof(Color),
                typeof(ProgressCircle),
                Color.DarkRed,
                defaultBindingMode: BindingMode.TwoWay);

        public static readonly BindableProperty ThicknessProperty =
            BindableProperty.Create(
                nameof(Thickness),
                typeof(int),
                typeof(CircleView),
                4,
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: (b, v) => (v is int it && it > 0));

        /// <summary>
        /// validateValue rejects anything outside 0 to 1 inclusive, so a percentage must be passed
        /// as a fraction, for example 0.42 rather than 42.
        /// </summary>
        public static readonly BindableProperty ProgressProperty =
            BindableProperty.Create(
                nameof(Progress),
                typeof(double),
                typeof(CircleView),
                0.0,
                defaultBindingMode: BindingMode.TwoWay,
                validateValue: (b, v) => (v is double it && it >= 0 && it <= 1));


        public Color Color
        {
            get
            {
                return (Color)GetValue(ColorProperty);
            }
            set
            {
                if (this.Color.Equals(value))
                {
                    return;
                }

                SetValue(ColorProperty, value);
                OnPropertyChanged();
            }
        }

        public Color ProgressColor
        {
            get
            {
                return (Color)GetValue(ProgressColorProperty);
            }
            set
            {
                if (this.ProgressColor.Equals(value))
                {
                    return;
                }

                SetValue(ProgressColorProperty, value);
                OnPropertyChanged();
            }
        }

        public int Thickness
        {
            get
            {
                return (int)GetValue(ThicknessProperty);
            }
            set
            {
                if (this.Thickness.Equals(value))
                {
                    return;
                }

                SetValue(ThicknessProperty, value);
                OnPropertyChanged();
            }
        }

        public double Progress
        {
            get
            {
                return (double)GetValue(ProgressProperty);
            }
            set
            {
                if (this.Progress.Equals(value))
                {
                    return;
                }

                SetValue(ProgressProperty, value);
                OnPropertyChanged();
            }
        }

        public ProgressCircle() : base()
        {
            // Painting happens only through this handler; InvalidateSurface schedules another
            // PaintSurface call.
            base.PaintSurface += OnCanvasViewPaintSurface;
        }

        /// <summary>
        /// Runs for every property about to change, but only the names listed below trigger a
        /// redraw.
        /// </summary>
        protected override void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanging(propertyName);

            if (propertyName == VisualElement.WidthProperty.PropertyName ||
                    propertyName == VisualElement.HeightProperty.PropertyName ||
                    propertyName == ProgressCircle.ColorProperty.PropertyName ||
                    propertyName == ProgressCircle.ProgressColorProperty.PropertyName ||
                    propertyName == ProgressCircle.ProgressProperty.PropertyName)
            {
                InvalidateSurface();
            }
        }

        protected void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            // Clears to transparent, so the previous frame's longer arc does not show beneath a
            // shorter one.
            canvas.Clear();

            // Integer radius that leaves room for the stroke: on a 200 by 151 pixel surface with
            // Thickness 4, 151 / 2 = 75 and the radius is 71.
            int radius = Math.Min(e.Info.Width, e.Info.Height) / 2 - Thickness;

            SKPaint strokePaint = new SKPaint
            {
                Color = Color.ToSKColor(),
                IsAntialias = true,
                StrokeWidth = Thickness,
                Style = SKPaintStyle.Stroke
            };

            canvas.DrawCircle(e.Info.Rect.MidX, e.Info.Rect.MidY, radius, strokePaint);

            // Square bounding box of the ring, so the arc follows the same circle as the
            // background stroke.
            SKRect rect = SKRect.Create(
                (e.Info.Rect.MidX - radius),
                (e.Info.Rect.MidY - radius),
                radius * 2,
                radius * 2);

            var path = new SKPath();

            // -90 degrees is the top of the circle and positive sweeps run clockwise on Skia's
            // y-down canvas; Progress 0.25 sweeps 90 degrees and ends at three o'clock.
            path.AddArc(rect, -90, System.Convert.ToSingle(360 * Progress));

            // Same stroke width as the ring, so the arc covers it exactly, and round caps give
            // both ends of the arc rounded tips.
            SKPaint fillPaint = new SKPaint
            {
                Color = ProgressColor.ToSKColor(),
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round,
                StrokeWidth = Thickness,
                Style = SKPaintStyle.Stroke
            };

            canvas.DrawPath(path, fillPaint);
        }
    }
}
