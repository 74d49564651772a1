/*
 * Draws text in a given Typeface, for both drawing and measuring. If the paint's previous typeface
 * had bold or italic and the new one lacks it, that style is faked.
 */
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using LMS.App.UI.Helpers.Data;

namespace LMS.App.Droid.Helpers
{
	public class CustomTypefaceSpan : TypefaceSpan
	{
		private readonly Typeface newType;

		public CustomTypefaceSpan(string family, Typeface type) : base(family)
		{
			newType = type;
		}

		public override void UpdateDrawState(TextPaint ds)
		{
			applyCustomTypeFace(ds, newType);
		}

		public override void UpdateMeasureState(TextPaint paint)
		{
			applyCustomTypeFace(paint, newType);
		}

		private static void applyCustomTypeFace(Paint paint, Typeface tf)
		{
			Typeface old = paint.Typeface;
			int oldStyle = (old == null) ? 0 : (int)old.Style;
			// These are the style bits the old typeface had and the new one lacks. For example,
			// old bold-italic (3) and new normal (0) give 3, so fake bold and a -0.25 skew are
			// both applied.
			int fake = oldStyle & ~(int)tf.Style;

			if ((fake & (int)Android.Graphics.TypefaceStyle.Bold) != 0)
			{
				paint.FakeBoldText = true;
			}

			if ((fake & (int)Android.Graphics.TypefaceStyle.Italic) != 0)
			{
				paint.TextSkewX = -0.25f;
			}

			paint.SetTypeface(tf);
		}
	}
}
