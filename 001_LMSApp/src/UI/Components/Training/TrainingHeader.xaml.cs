/*
 * Header control for a training that exposes one action button. CanExecuteActionCommand is a plain
 * computed property, not a bindable one, so the class raises its change notification by hand: when
 * the command is replaced and whenever the command reports CanExecuteChanged.
 */
using LMS.App.DTO.Training;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LMS.App.UI.Components.Training
{
    [XamlCompilation(XamlCompilationOptions.Skip)]
    public partial class TrainingHeader : ContentView
    {
        #region Properties
        public TrainingDTO Training
        {
            get => (TrainingDTO)GetValue(TrainingProperty);
            set
            {
                if (Equals(Training, value)) return;
                SetValue(TrainingProperty, value);
                OnPropertyChanged(nameof(Training));
            }
        }
        public static readonly BindableProperty TrainingProperty = BindableProperty.Create(
            nameof(Training), typeof(TrainingDTO), typeof(TrainingHeader), null, BindingMode.TwoWay);

        public ICommand ActionCommand
        {
            get => (ICommand)GetValue(ActionCommandProperty);
            set
            {
                if (Equals(ActionCommand, value)) return;
                SetValue(ActionCommandProperty, value);
                // Raised before the ActionCommand notification, so listeners re-read
                // CanExecuteActionCommand against the new command.
                OnPropertyChanged(nameof(CanExecuteActionCommand));
                OnPropertyChanged(nameof(ActionCommand));
            }
        }
        public static readonly BindableProperty ActionCommandProperty = BindableProperty.Create(
            nameof(ActionCommand), typeof(ICommand), typeof(TrainingHeader), null, BindingMode.OneWay,
            propertyChanged: (b, o, n) => ((TrainingHeader)b).OnChangeActionCommand((ICommand)o, (ICommand)n));

        /// <summary>
        /// False when the control is disabled or no command is set. CanExecute is always asked with
        /// a null parameter, which matches the null that OnActionButtonClicked passes to Execute.
        /// </summary>
        public bool CanExecuteActionCommand => IsEnabled && (ActionCommand?.CanExecute(null) ?? false);

        #endregion

        public TrainingHeader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the CanExecuteChanged handler from the old command to the new one, so only the
        /// current command can refresh the enabled state. The notification is raised last so
        /// bindings read the value with the new command attached.
        /// </summary>
        protected void OnChangeActionCommand(ICommand oldValue, ICommand newValue)
        {
            if (oldValue != null)
            {
                // Remove Handler
                oldValue.CanExecuteChanged -= OnActionCommandCanExecuteChanged;
            }
            if (newValue != null)
            {
                // Attach Handler
                newValue.CanExecuteChanged += OnActionCommandCanExecuteChanged;
            }
            OnPropertyChanged(nameof(CanExecuteActionCommand));
        }

        protected void OnActionCommandCanExecuteChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(CanExecuteActionCommand));
        }

        protected void OnActionButtonClicked(object sender, EventArgs e)
        {
            // Runs without checking CanExecute, and it does nothing when no command is set.
            ActionCommand?.Execute(null);
        }
    }
}
