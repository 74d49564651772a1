/*
 * Renders a GradientView on Android as a LinearLayout whose background is a GradientDrawable built
 * from the element's colors, direction and per-corner radius. The element's four settings are
 * cached in fields. Any change to one of them updates its field and calls CreateLayout.
 * CreateLayout rebuilds the whole drawable from all four fields and sets the layout as the native
 * control again. CreateGradient therefore depends on every field being filled before it runs.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;
using System.ComponentModel;
using System.Linq;
using LMS.App.UI.Components;
using LMS.App.UI.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace LMS.App.Droid.Renderers
{
    public class GradientViewRenderer : ViewRenderer<GradientView, Android.Views.View>
    {
        /// <summary>
        /// The single native view reused by every rebuild; only its background drawable is
        /// replaced.
        /// </summary>
        private LinearLayout layout;
        private Color[] gradientColors;
        /// <summary>
        /// Treated as bit flags selecting which corners get rounded.
        /// </summary>
        private UICorner corners;
        private float cornerRadius;
        private bool leftToRight;

        public GradientViewRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<GradientView> e)
        {
            base.OnElementChanged(e);

            // Runs only while no native control exists; the layout must be created here before
            // CreateLayout can set its background.
            if (Control == null)
            {
                layout = new LinearLayout(Context);
                layout.SetBackgroundColor(Android.Graphics.Color.White);
                // A null color list becomes an empty array so CreateGradient can still size its
                // int array.
                gradientColors = e.NewElement.GradientColors?.ToArray() ?? new Color[] { };
                corners = e.NewElement.Corners;
                cornerRadius = (float)e.NewElement.CornerRadius;
                leftToRight = e.NewElement.LeftToRight;

                CreateLayout();
            }

            if (e.NewElement != null)
            {
                gradientColors = e.NewElement.GradientColors?.ToArray() ?? new Color[] { };
                corners = e.NewElement.Corners;
                cornerRadius = (float)e.NewElement.CornerRadius;
                leftToRight = e.NewElement.LeftToRight;

                CreateLayout();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == GradientView.GradientColorsProperty.PropertyName)
            {
                gradientColors = Element.GradientColors.ToArray();
                CreateLayout();
            }
            else if (e.PropertyName == GradientView.CornersProperty.PropertyName)
            {
                corners = Element.Corners;
                CreateLayout();
            }
            else if (e.PropertyName == GradientView.CornerRadiusProperty.PropertyName)
            {
                cornerRadius = (float)Element.CornerRadius;
                CreateLayout();
            }
            else if (e.PropertyName == GradientView.LeftToRightProperty.PropertyName)
            {
                leftToRight = Element.LeftToRight;
                CreateLayout();
            }
        }

        private void CreateLayout()
        {
            CreateGradient();
            SetNativeControl(layout);
        }

        public void CreateGradient()
        {
            // Each Forms color is converted to a packed Android ARGB int, one per stop, in list
            // order.
            var colors = new int[gradientColors.Count()];
            for (int i = 0; i < gradientColors.Count(); i++)
            {
                colors[i] = gradientColors[i].ToAndroid();
            }

            // LeftToRight picks a horizontal gradient; otherwise the gradient runs from top to
            // bottom.
            var gd = new GradientDrawable(
                leftToRight ? GradientDrawable.Orientation.LeftRight : GradientDrawable.Orientation.TopBottom,
                colors
            );

            // Rounding needs at least one corner flag and a positive radius; otherwise the
            // drawable keeps square corners.
            if (corners > 0 && cornerRadius > 0)
            {
                // Each selected corner gets the radius plus one pixel, so CornerRadius 10 gives 11
                // for each chosen corner and 0 for the rest.
                var topLeft = (corners & UICorner.TopLeft) > 0 ? cornerRadius + 1 : 0;
                var bottomLeft = (corners & UICorner.BottomLeft) > 0 ? cornerRadius + 1 : 0;
                var topRight = (corners & UICorner.TopRight) > 0 ? cornerRadius + 1 : 0;
                var bottomRight = (corners & UICorner.BottomRight) > 0 ? cornerRadius + 1 : 0;

                // SetCornerRadii takes x,y pairs in the order top-left, top-right, bottom-right,
                // bottom-left, so each value appears twice to make circular corners.
                gd.SetCornerRadii(new float[] { topLeft, topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft });
            }

            layout.SetBackground(gd);
        }
    }
}
