/*
 * An error content view whose visual tree comes from its paired XAML file. It exposes four
 * bindable properties: two visibility flags and two commands, one of each for retrying and for
 * going back. Each flag defaults to true and each command to null, so both buttons are requested
 * until a page turns them off, and a command left unset has nothing to run.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
    public partial class ErrorView : ContentView
    {
        /// <summary>
        /// These static registrations hold each property's name, type, default and binding mode.
        /// The instance properties below only read and write through them.
        /// </summary>
        public static readonly BindableProperty ShowTryAgainButtonProperty = BindableProperty.Create(nameof(ShowTryAgainButton), typeof(bool), typeof(ErrorView), true, BindingMode.OneWay);
        public static readonly BindableProperty TryAgainCommandProperty = BindableProperty.Create(nameof(TryAgainCommand), typeof(ICommand), typeof(ErrorView), null, BindingMode.OneWay);

        public static readonly BindableProperty ShowGoBackButtonProperty = BindableProperty.Create(nameof(ShowGoBackButton), typeof(bool), typeof(ErrorView), true, BindingMode.OneWay);
        public static readonly BindableProperty GoBackCommandProperty = BindableProperty.Create(nameof(GoBackCommand), typeof(ICommand), typeof(ErrorView), null, BindingMode.OneWay);

        public ErrorView()
        {
            // This has to run before the view is used, because it builds the child elements
            // declared in the XAML file.
            InitializeComponent();
        }

        public bool ShowTryAgainButton
        {
            get { return (bool)GetValue(ShowTryAgainButtonProperty); }
            set
            {
                // The setter returns early on an unchanged value so that no extra PropertyChanged
                // is raised. The other setters in these files use the same guard.
                if (ShowTryAgainButton == value)
                    return;

                SetValue(ShowTryAgainButtonProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand TryAgainCommand
        {
            get { return (ICommand)GetValue(TryAgainCommandProperty); }
            set
            {
                if (Equals(TryAgainCommand, value))
                    return;

                SetValue(TryAgainCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public bool ShowGoBackButton
        {
            get { return (bool)GetValue(ShowGoBackButtonProperty); }
            set
            {
                if (ShowGoBackButton == value)
                    return;

                SetValue(ShowGoBackButtonProperty, value);
                OnPropertyChanged();
            }
        }

        public ICommand GoBackCommand
        {
            get { return (ICommand)GetValue(GoBackCommandProperty); }
            set { if (!Equals(GoBackCommand, value)) { SetValue(GoBackCommandProperty, value); OnPropertyChanged(); } }
        }
    }
}
