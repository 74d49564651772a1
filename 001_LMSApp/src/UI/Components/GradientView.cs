/*
 * A bindable description of a gradient-filled view: the list of gradient colors, which corners to
 * round and by what radius, and a direction flag. The view only holds these values; nothing here
 * draws them. Colors, radius and direction bind two-way, while Corners binds one-way and defaults
 * to UICorner.None.
 */
using System.Collections.ObjectModel;
using LMS.App.UI.Enums;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class GradientView : Xamarin.Forms.View
    {
        /// <summary>
        /// The defaultValueCreator runs once per instance, so each view starts with its own list of
        /// two white colors instead of sharing one mutable collection across all views.
        /// </summary>
        public static readonly BindableProperty GradientColorsProperty = BindableProperty.Create(nameof(GradientColors), typeof(ObservableCollection<Color>), typeof(GradientView), null, BindingMode.TwoWay, defaultValueCreator: bindable => new ObservableCollection<Color>() { Color.White, Color.White });
        public static readonly BindableProperty CornersProperty = BindableProperty.Create(nameof(Corners), typeof(UICorner), typeof(GradientView), UICorner.None, BindingMode.OneWay);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(GradientView), 0D, BindingMode.TwoWay);
        public static readonly BindableProperty LeftToRightProperty = BindableProperty.Create(nameof(LeftToRight), typeof(bool), typeof(GradientView), true, BindingMode.TwoWay);

        public ObservableCollection<Color> GradientColors
        {
            get { return (ObservableCollection<Color>)GetValue(GradientColorsProperty); }
            set
            {
                // Equals on the collection is reference equality, so assigning a new list with the
                // same colors still updates. Adding or removing items in the current list never
                // passes through this setter.
                if (Equals(GradientColors, value))
                    return;

                SetValue(GradientColorsProperty, value);
                OnPropertyChanged();
            }
        }

        public UICorner Corners
        {
            get { return (UICorner)GetValue(CornersProperty); }
            set
            {
                if (Corners == value)
                    return;

                SetValue(CornersProperty, value);
                OnPropertyChanged();
            }
        }

        public double CornerRadius
        {
            get { return (double)GetValue(CornerRadiusProperty); }
            set
            {
                if (CornerRadius == value)
                    return;

                SetValue(CornerRadiusProperty, value);
                OnPropertyChanged();
            }
        }

        public bool LeftToRight
        {
            get { return (bool)GetValue(LeftToRightProperty); }
            set
            {
                if (LeftToRight == value)
                    return;

                SetValue(LeftToRightProperty, value);
                OnPropertyChanged();
            }
        }
    }
}
