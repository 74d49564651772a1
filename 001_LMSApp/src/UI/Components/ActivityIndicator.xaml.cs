/*
 * Frame that exposes a bindable IsRunning flag, defaulting to false, which its XAML layout can
 * bind to in order to show or hide its busy state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActivityIndicator : Frame
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(
            nameof(IsRunning),
            typeof(bool),
            typeof(ActivityIndicator),
            default(bool),
            BindingMode.OneWay);

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set
            {
                // Skips the write when unchanged. Bindings and styles call SetValue directly, so
                // this check applies only to code that assigns the property.
                if (IsRunning == value)
                {
                    return;
                }

                SetValue(IsRunningProperty, value);
                OnPropertyChanged();
            }
        }

        public ActivityIndicator()
        {
            InitializeComponent();
        }
    }
}
