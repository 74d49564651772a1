/*
 * Editor subclass that adds a bindable BorderColor, default light grey, and re-measures itself
 * whenever its text changes.
 */
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class Editor : Xamarin.Forms.Editor
    {
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Editor), Color.LightGray, BindingMode.TwoWay);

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

        public Editor()
        {
            // Each text change invalidates the measure, so the layout can resize the editor as its
            // content grows or shrinks.
            TextChanged += (sender, e) => InvalidateMeasure();
        }
    }
}
