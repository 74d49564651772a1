/*
 * Entry subclass that adds two bindable properties, BorderType and BorderColor, for choosing the
 * border style and colour. Each is two-way and skips writes that leave the value unchanged.
 */
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class Entry : Xamarin.Forms.Entry
    {
        /// <summary>
        /// Defaults to EntryBorderType.Line when no value is set.
        /// </summary>
        public static readonly BindableProperty BorderTypeProperty = BindableProperty.Create(nameof(BorderType), typeof(EntryBorderType), typeof(GradientView), EntryBorderType.Line, BindingMode.TwoWay);

        public EntryBorderType BorderType
        {
            get => (EntryBorderType)GetValue(BorderTypeProperty);
            set
            {
                if (BorderType == value)
                {
                    return;
                }

                SetValue(BorderTypeProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Defaults to light grey, matching the Editor component's default border colour.
        /// </summary>
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(GradientView), Color.LightGray, BindingMode.TwoWay);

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
    }
}
