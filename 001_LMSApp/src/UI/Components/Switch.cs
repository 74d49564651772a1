/*
 * Extends the Xamarin.Forms switch with a bindable IsSwitchToggled that mirrors IsToggled. It
 * reports changes through SwitchToggled and ToggledCommand, together with a flag telling whether
 * the user made the change. User taps come in through OnToggled, and values pushed by a binding
 * come in through the property-changed callback into the IsSwitchToggled setter.
 * _internalChangesCounter stops a tap from being reported a second time when the setter runs.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace LMS.App.UI.Components
{
	public class Switch : Xamarin.Forms.Switch
	{
		#region Bindable properties
		public static readonly BindableProperty ToggledCommandProperty = BindableProperty.Create(
		nameof(ToggledCommand), typeof(ICommand), typeof(Switch), null, BindingMode.TwoWay);
		public ICommand ToggledCommand
		{
			get => (ICommand)GetValue(ToggledCommandProperty);
			set
			{
				if (Equals(ToggledCommand, value))
					return;
				SetValue(ToggledCommandProperty, value);
				OnPropertyChanged();
			}
		}

		public static readonly BindableProperty IsSwitchToggledProperty = BindableProperty.Create(
			nameof(IsSwitchToggled), typeof(bool), typeof(Switch), false, BindingMode.OneWay,
			propertyChanged: OnStaticIsSwitchToggledPropertyChanged);
		#endregion
		/// <summary>
		/// The getter reads IsToggled, not the stored bindable value.
		/// </summary>
		public bool IsSwitchToggled
		{
			get => IsToggled;
			set
			{
				if(IsSwitchToggled == value)
				{
					if (_internalChangesCounter > 0)
						_internalChangesCounter--;
					return;
				}
				// Unhooking Toggled stops this programmatic change from running OnToggled and
				// being reported as a user toggle.
				Toggled -= OnToggled;
				IsToggled = value;
				if (_internalChangesCounter > 0)
				{
					_internalChangesCounter--;
				}
				else
				{
					SwitchToggled?.Invoke(this, new SwitchToggledEventArgs(IsToggled, false));
					// The command parameter is the by-user flag, not the new state of the switch.
					ToggledCommand?.Execute(false);
				}
				Toggled += OnToggled;
				OnPropertyChanged();
			}
		}

		public event EventHandler<SwitchToggledEventArgs> SwitchToggled;
		int _internalChangesCounter;

		#region Constructors
		public Switch()
		{
			Toggled += OnToggled;
		}
		#endregion

		#region Methods
		protected static void OnStaticIsSwitchToggledPropertyChanged(BindableObject bindable, object oldvalue, object newvalue)
		{
			((Switch)bindable).OnSwitchToggledChanged((bool)newvalue);
		}

		protected void OnSwitchToggledChanged(bool newValue)
		{
			IsSwitchToggled = newValue;
		}

		void OnToggled(object sender, Xamarin.Forms.ToggledEventArgs e)
		{
			// SetValue runs the callback and then the setter. IsToggled already holds the new
			// value, so the setter takes its early return and uses up this count rather than
			// raising a second notification.
			_internalChangesCounter++;
			SetValue(IsSwitchToggledProperty, IsToggled);
			SwitchToggled?.Invoke(this, new SwitchToggledEventArgs(IsToggled, true));
			ToggledCommand?.Execute(true);
		}
		#endregion
	}

	public class SwitchToggledEventArgs : EventArgs
	{
		public bool Value { get; private set; }
		public bool ByUser { get; private set; }

		public SwitchToggledEventArgs(bool value, bool byUser)
		{
			this.Value = value;
			this.ByUser = byUser;
		}
	}
}
