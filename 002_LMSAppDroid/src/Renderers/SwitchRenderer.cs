/*
 * Tints the native SwitchCompat with the element's OnColor while it is checked and removes the
 * tint when it is unchecked. The colours are refreshed when a new element is attached, when
 * OnColor changes, and on every native checked change. That handler also writes the new state back
 * to the element's IsToggled, so the Forms value follows taps on the native control.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using aSwitch = Android.Support.V7.Widget.SwitchCompat;
using Switch = Xamarin.Forms.Switch;

namespace LMS.App.Droid.Renderers
{
	public class SwitchRenderer : Xamarin.Forms.Platform.Android.SwitchRenderer
	{
		public SwitchRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Switch> e)
		{
			base.OnElementChanged(e);
			if (e.NewElement != null)
			{
				Control.SetPadding(0, 0, -6, 0);
				// This subscription is removed in Dispose, guarded by a null check on Control.
				Control.CheckedChange += OnCheckedChange;

				UpdateTrackColor();
				UpdateThumbColor();
			}
		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == Switch.OnColorProperty.PropertyName)
			{
				UpdateTrackColor();
				UpdateThumbColor();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && Control != null)
			{
				Control.CheckedChange -= OnCheckedChange;
			}

			base.Dispose(disposing);
		}

		protected void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			((IElementController) Element).SetValueFromRenderer(Switch.IsToggledProperty, Control.Checked);
			UpdateTrackColor();
			UpdateThumbColor();
		}

		protected void UpdateTrackColor()
		{
			if (Control.Checked)
			{
				// Multiply blends OnColor with the track's own pixels. The thumb below uses
				// SrcAtop, which paints OnColor only where the thumb is drawn.
				Control.TrackDrawable.SetColorFilter(Element.OnColor.ToAndroid(), PorterDuff.Mode.Multiply);
			}
			else
			{
				Control.TrackDrawable.ClearColorFilter();
			}
		}

		protected void UpdateThumbColor()
		{
			if (Control.Checked)
			{
				Control.ThumbDrawable.SetColorFilter(Element.OnColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
			}
			else
			{
				// The control is captured so the delayed action uses this instance. After 250 ms
				// it checks Checked again, so a switch turned back on meanwhile keeps its tint.
				var control = Control;
				control.PostDelayed(() =>
				{
					if (!control.Checked)
					{
						control.ThumbDrawable.ClearColorFilter();
					}
				}, 250);
			}
		}
	}
}
