/*
 * Draws a filled rectangle on a SkiaSharp canvas, with an optional border, blur and rounding for
 * chosen corners, all set through bindable properties. Every property change passes through the
 * overridden OnPropertyChanged, which invalidates the surface. The PaintSurface handler then
 * rebuilds the shape from the current values: it shrinks the pixel surface by the border thickness
 * and converts CornerRadius to pixels. It then asks BuildPath for the outline, fills that outline
 * and strokes it with the border paint.
 */
using System.Runtime.CompilerServices;
using LMS.App.UI.Enums;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
	public class SolidView : SKCanvasView
	{
		#region Bindable properties

		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(
			nameof(BorderColor), typeof(Color), typeof(SolidView), Color.White, BindingMode.OneWay);
		public Color BorderColor
		{
			get => (Color)GetValue(BorderColorProperty);
			set
			{
				if (Equals(BorderColor, value))
					return;
				SetValue(BorderColorProperty, value);
				OnPropertyChanged(nameof(BorderColor));
			}
		}

		public static readonly BindableProperty BorderThicknessProperty = BindableProperty.Create(
			nameof(BorderThickness), typeof(int), typeof(SolidView), 1, BindingMode.OneWay);
		public int BorderThickness
		{
			get => (int)GetValue(BorderThicknessProperty);
			set
			{
				if (Equals(BorderThickness, value))
					return;
				SetValue(BorderThicknessProperty, value);
				OnPropertyChanged(nameof(BorderThickness));
			}
		}

		public static readonly BindableProperty FillColorProperty = BindableProperty.Create(
			nameof(FillColor), typeof(Color), typeof(SolidView), Color.Transparent, BindingMode.OneWay);
		public Color FillColor
		{
			get => (Color)GetValue(FillColorProperty);
			set
			{
				if (Equals(FillColor, value))
					return;
				SetValue(FillColorProperty, value);
				OnPropertyChanged(nameof(FillColor));
			}
		}

		public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(
			nameof(CornerRadius), typeof(double), typeof(SolidView), 0d, BindingMode.OneWay);

		public double CornerRadius
		{
			get => (double)GetValue(CornerRadiusProperty);
			set
			{
				if (Equals(CornerRadius, value))
					return;
				SetValue(CornerRadiusProperty, value);
				OnPropertyChanged(nameof(CornerRadius));
			}
		}

		/// <summary>
		/// Treated as flags: the paint handler tests each corner with a bitwise AND, and Full is
		/// the default.
		/// </summary>
		public static readonly BindableProperty CornersProperty = BindableProperty.Create(
			nameof(Corners), typeof(UICorner), typeof(SolidView), UICorner.Full, BindingMode.TwoWay);
		public UICorner Corners
		{
			get => (UICorner)GetValue(CornersProperty);
			set
			{
				if (Equals(Corners, value))
					return;
				SetValue(CornersProperty, value);
				OnPropertyChanged(nameof(Corners));
			}
		}

		public static readonly BindableProperty BlendModeProperty = BindableProperty.Create(
			nameof(BlendMode), typeof(SKBlendMode), typeof(SolidView), SKBlendMode.SrcOver, BindingMode.OneWay);
		public SKBlendMode BlendMode
		{
			get => (SKBlendMode)GetValue(BlendModeProperty);
			set
			{
				if (Equals(BlendMode, value))
					return;
				SetValue(BlendModeProperty, value);
				OnPropertyChanged(nameof(BlendMode));
			}
		}

		/// <summary>
		/// Used as the sigma of a normal blur mask filter; zero or less draws without blur.
		/// </summary>
		public static readonly BindableProperty BlurLevelProperty = BindableProperty.Create(
			nameof(BlurLevel), typeof(int), typeof(SolidView), 0, BindingMode.OneWay);
		public int BlurLevel
		{
			get => (int)GetValue(BlurLevelProperty);
			set
			{
				if (Equals(BlurLevel, value))
					return;
				SetValue(BlurLevelProperty, value);
				OnPropertyChanged(nameof(BlurLevel));
			}
		}
		#endregion

		#region Constractors
		public SolidView()
		{
			PaintSurface += OnCanvasViewPaintSurface;
		}
		#endregion

		#region Inherits
		/// <summary>
		/// BindableObject.SetValue calls this too, so values that arrive through bindings, which
		/// bypass the CLR setters, still trigger a repaint.
		/// </summary>
		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);
			InvalidateSurface();
		}
		#endregion

		#region Methods
		protected void OnCanvasViewPaintSurface(object sender, SKPaintSurfaceEventArgs e)
		{
			SKCanvas canvas = e.Surface.Canvas;

			canvas.Clear();

			// e.Info.Size is in pixels. A negative Inflate shrinks every side: a 200x100 surface
			// with thickness 2 becomes the rect from 2,2 to 198,98. The stroke is centred on the
			// path, so it stays inside the surface.
			SKRect borderRect = SKRect.Create(e.Info.Size);
			if (BorderThickness > 0)
			{
				borderRect.Inflate(-BorderThickness, -BorderThickness);
			}

			// CornerRadius is scaled from device-independent units to pixels, so 8 at density 3
			// gives 24. BorderThickness is used as pixels without scaling.
			float radius = (float)CornerRadius * (float)DeviceDisplay.MainDisplayInfo.Density;
			SKPath path = BuildPath(
				borderRect.Left, borderRect.Top, borderRect.Right, borderRect.Bottom, radius,
				(Corners & UICorner.TopLeft) > 0, (Corners & UICorner.TopRight) > 0,
				(Corners & UICorner.BottomRight) > 0, (Corners & UICorner.BottomLeft) > 0);

			SKPaint fillPaint = new SKPaint
			{
				Color = FillColor.ToSKColor(),
				IsAntialias = true,
				MaskFilter = BlurLevel > 0 ? SKMaskFilter.CreateBlur(SKBlurStyle.Normal, BlurLevel) : null,
				Style = SKPaintStyle.Fill 
			};

			canvas.DrawPath(path, fillPaint);

			// The border is stroked over the fill along the same path, and only when both checks
			// pass.
			if (BorderThickness > 0 && BorderColor != Color.Transparent)
			{
				SKPaint paint = new SKPaint
				{
					Color = BorderColor.ToSKColor(),
					IsAntialias = true,
					IsStroke = true,
					StrokeWidth = BorderThickness,
					Style = SKPaintStyle.Stroke
				};
				canvas.DrawPath(path, paint);
			}
		}

		/// <summary>
		/// Builds a path in an SKRoundRect shape.
		/// Draws from the right edge below the top-right corner counterclockwise (math style).
		/// </summary>
		/// <param name="left">Left bounds of the round rect.</param>
		/// <param name="top">Top of the round rect.</param>
		/// <param name="right">Right bounds of the round rect.</param>
		/// <param name="bottom">Bottom of the round rect.</param>
		/// <param name="radius">The radius of the arch of the corners.</param>
		/// <param name="tl">Draws the top-left corner when true.</param>
		/// <param name="tr">Draws the top-right corner when true.</param>
		/// <param name="br">Draws the bottom-right corner when true.</param>
		/// <param name="bl">Draws the bottom-left corner when true.</param>
		/// <returns>An SKPath round rect.</returns>
		public SKPath BuildPath(float left, float top, float right, float bottom, float radius, bool tl, bool tr, bool br, bool bl)
		{
			SKPath path = new SKPath();

			// A negative radius falls back to square corners.
			if (radius < 0)
				radius = 0;

			float w = right - left;
			float h = bottom - top;

			// clamp radius
			if (radius > w / 2)
				radius = w / 2;
			if (radius > h / 2)
				radius = h / 2;

			// These are the straight runs between corners. With w 100, h 40 and radius 30, the
			// height check clamps the radius to 20, so wd is 60 and hd is 0.
			float wd = w - 2 * radius;
			float hd = h - 2 * radius;

			// Starts on the right edge one radius below the top, so each corner step begins and
			// ends on an edge.
			path.MoveTo(right, top + radius);
			if (tr)
			{
				// A quadratic curve whose control point is the corner itself, ending one radius to
				// its left. It approximates a circular arc rather than drawing one exactly.
				path.RQuadTo(0, -radius, -radius, -radius);
			}
			else
			{
				// A square corner moves by the same two offsets as the curve but passes through
				// the corner point, so the next edge starts at the same place either way.
				path.RLineTo(0, -radius);
				path.RLineTo(-radius, 0);
			}
			path.RLineTo(-wd, 0);

			if (tl)
			{
				path.RQuadTo(-radius, 0, -radius, radius);
			}
			else
			{
				path.RLineTo(-radius, 0);
				path.RLineTo(0, radius);
			}
			path.RLineTo(0, hd);

			if (bl)
			{
				path.RQuadTo(0, radius, radius, radius);
			}
			else
			{
				path.RLineTo(0, radius);
				path.RLineTo(radius, 0);
			}
			path.RLineTo(wd, 0);

			if (br)
			{
				path.RQuadTo(radius, 0, radius, -radius);
			}
			else
			{
				path.RLineTo(radius, 0);
				path.RLineTo(0, -radius);
			}
			path.RLineTo(0, -hd);

			// Joins the last right-edge segment back to the start point.
			path.Close();

			return path;
		}
		#endregion
	}
}
