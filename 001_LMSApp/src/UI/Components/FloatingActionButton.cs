/*
 * A view that carries a floating button's settings as bindable properties: a detail text, an image
 * name, normal and pressed colors, a shadow flag and a command. The class does no drawing or touch
 * handling itself; ExecuteCommand is the hook that runs the bound command, and every setter skips
 * writes of an equal value. The strings default to empty, both colors to white and the shadow flag
 * to on.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public class FloatingActionButton : View
    {
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(FloatingActionButton), string.Empty, BindingMode.OneWay);
        public static readonly BindableProperty ImageNameProperty = BindableProperty.Create(nameof(ImageName), typeof(string), typeof(FloatingActionButton), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Both colors default to white, so the pressed state looks the same as the normal one
        /// unless ColorPressed is set.
        /// </summary>
        public static readonly BindableProperty ColorNormalProperty = BindableProperty.Create(nameof(ColorNormal), typeof(Color), typeof(FloatingActionButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty ColorPressedProperty = BindableProperty.Create(nameof(ColorPressed), typeof(Color), typeof(FloatingActionButton), Color.White, BindingMode.OneWay);
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(FloatingActionButton), true, BindingMode.OneWay);

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(FloatingActionButton), null, BindingMode.OneWay);

        public string Detail
        {
            get { return (string)GetValue(DetailProperty); }
            set
            {
                // This is a plain string comparison, so null and empty count as different values,
                // and setting null over the empty default still goes through.
                if (Detail == value)
                    return;

                SetValue(DetailProperty, value);
                OnPropertyChanged();
            }
        }
        public string ImageName
        {
            get { return (string)GetValue(ImageNameProperty); }
            set
            {
                if (ImageName == value)
                    return;

                SetValue(ImageNameProperty, value);
                OnPropertyChanged();
            }
        }

        public Color ColorNormal
        {
            get { return (Color)GetValue(ColorNormalProperty); }
            set
            {
                if (ColorNormal == value)
                    return;

                SetValue(ColorNormalProperty, value);
                OnPropertyChanged();
            }
        }

        public Color ColorPressed
        {
            get { return (Color)GetValue(ColorPressedProperty); }
            set
            {
                if (ColorPressed == value)
                    return;

                SetValue(ColorPressedProperty, value);
                OnPropertyChanged();
            }
        }

        public bool HasShadow
        {
            get { return (bool)GetValue(HasShadowProperty); }
            set
            {
                if (HasShadow == value)
                    return;

                SetValue(HasShadowProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            // Under default object equality, a new command instance replaces the old one even if
            // it wraps the same action.
            set { if (!Equals(Command, value)) { SetValue(CommandProperty, value); OnPropertyChanged(); } }
        }

        public void ExecuteCommand()
        {
            // The null-conditional call makes this a no-op when no command is bound. The parameter
            // passed is always null, so the bound command must not rely on one.
            Command?.Execute(null);
        }
    }
}
