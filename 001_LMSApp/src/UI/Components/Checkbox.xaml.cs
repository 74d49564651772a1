/*
 * Tappable checkbox view with a two-way bindable Checked flag that each tap inverts.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Checkbox : ContentView
    {
        /// <summary>
        /// Two-way, so a tap that flips Checked also updates the bound source.
        /// </summary>
        public static readonly BindableProperty CheckedProperty = BindableProperty.Create(
            nameof(Checked),
            typeof(bool),
            typeof(Checkbox),
            default(bool),
            BindingMode.TwoWay);

        public bool Checked
        {
            get => (bool)GetValue(CheckedProperty);
            set
            {
                if (Checked == value)
                {
                    return;
                }

                SetValue(CheckedProperty, value);
                OnPropertyChanged();
            }
        }

        public Checkbox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Goes through the Checked setter, so the change is written and raised as a notification.
        /// </summary>
        private void OnCheckboxTapped(object sender, EventArgs e)
        {
            Checked = !Checked;
        }
    }
}
