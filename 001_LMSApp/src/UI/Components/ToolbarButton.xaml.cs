/*
 * Shows a single toolbar action described by a ToolbarMenuItem, running its command on tap and
 * overlaying a count badge. When Data changes, the button moves its PropertyChanged subscription
 * to the new item, so any later property change on the item refreshes the badge.
 */
using System;
using System.ComponentModel;
using LMS.App.UI.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Components
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class ToolbarButton : ContentView
    {
        #region Properties
        public ToolbarMenuItem Data
        {
            get => (ToolbarMenuItem)GetValue(DataProperty);
            set
            {
                // Equals skips the store and notification when the same item is assigned again.
                if (Equals(Data, value)) return;
                SetValue(DataProperty, value);
                OnPropertyChanged(nameof(Data));
            }
        }
        public static readonly BindableProperty DataProperty = BindableProperty.Create(
            nameof(Data), typeof(ToolbarMenuItem), typeof(ToolbarButton), null, BindingMode.OneWay, propertyChanged: OnDataPropertyChanged);
        #endregion

        public ToolbarButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The static overload is the bindable-property callback, and the instance overload below
        /// is the event handler it subscribes. The old item is unsubscribed so a replaced item no
        /// longer updates this button.
        /// </summary>
        protected static void OnDataPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is INotifyPropertyChanged oldSource)
            {
                oldSource.PropertyChanged -= ((ToolbarButton)bindable).OnDataPropertyChanged;
            }
            if (newValue is INotifyPropertyChanged newSource)
            {
                newSource.PropertyChanged += ((ToolbarButton)bindable).OnDataPropertyChanged;
            }
            ((ToolbarButton)bindable).UpdateToolbarButtonBadge();
        }

        protected void OnDataPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateToolbarButtonBadge();
        }

        protected void UpdateToolbarButtonBadge()
        {
            // Marshalled to the main thread because the item's PropertyChanged can fire from any
            // thread and the badge elements must be changed on the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                badgeGrid.IsVisible = (Data != null && Data.Badge > 0);
                if (badgeGrid.IsVisible)
                {
                    // Counts of 100 or more are capped, so a Badge of 5 shows "5" and one of 150
                    // shows "99+". A Badge of 0 or below hides the badge.
                    badgeValue.Text = Data.Badge >= 100 ? "99+" : $"{Data.Badge}";
                }
            });
        }

        private void OnButtonTapped(object sender, EventArgs e)
        {
            // Does nothing when Data or its Command is null, and it passes the item's own
            // CommandParameter.
            Data?.Command?.Execute(Data?.CommandParameter);
        }
    }
}
