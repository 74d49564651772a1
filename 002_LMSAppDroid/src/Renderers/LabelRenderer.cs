/*
 * Replaces a Label's Android text with formatted text built from the element's Text, both when the
 * label is created and whenever Text changes.
 */
using System.ComponentModel;
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace LMS.App.Droid.Renderers
{
    public class LabelRenderer : Xamarin.Forms.Platform.Android.LabelRenderer
    {
        public LabelRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (!string.IsNullOrWhiteSpace(e.NewElement?.Text))
            {
                ParseTextAndUpdateFonts();
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Label.TextProperty.PropertyName)
            {
                ParseTextAndUpdateFonts();
            }
        }

        protected virtual void ParseTextAndUpdateFonts()
        {
            // Empty or whitespace text keeps whatever the base renderer set, so the helper never
            // receives blank input.
            if (!string.IsNullOrWhiteSpace(Element?.Text))
            {
                Control.TextFormatted = Helpers.StringHelper.FormatTextWithFontAwesome(Context, Element.Text);
            }
        }
    }
}
