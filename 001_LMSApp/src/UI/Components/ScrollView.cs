/*
 * Extends the Xamarin.Forms scroll view with commands a view model can bind. Each Scrolled event
 * is passed to ScrolledCommand. GetMoreCommand runs once the offset reaches GetMoreScrollProgress
 * percent of the scrollable range. ContentSize changes and device orientation changes both lead to
 * OnContentSizeChanged, which tells ContentSizeChangedCommand whether the content overflows the
 * view.
 */
using Xamarin.Forms;
using System.Windows.Input;
using Plugin.DeviceOrientation;

namespace LMS.App.UI.Components
{
	public class ScrollView : Xamarin.Forms.ScrollView
	{
		#region Property
		/// <summary>
		/// Percentage, default 90, of the scrollable distance (content size minus view size) at
		/// which GetMoreCommand fires.
		/// </summary>
		public static readonly BindableProperty GetMoreScrollProgressProperty = BindableProperty.Create(
			nameof(GetMoreScrollProgress), typeof(int), typeof(ScrollView), 90, BindingMode.TwoWay);
		public int GetMoreScrollProgress
		{
			get => (int)GetValue(GetMoreScrollProgressProperty);
			set
			{
				if (GetMoreScrollProgress == value)
					return;
				SetValue(GetMoreScrollProgressProperty, value);
				OnPropertyChanged(nameof(GetMoreScrollProgress));
			}
		}
		#endregion

		#region Command
		public static readonly BindableProperty ContentSizeChangedCommandProperty = BindableProperty.Create(
			nameof(ContentSizeChangedCommand), typeof(ICommand), typeof(ScrollView), null, BindingMode.TwoWay);
		public ICommand ContentSizeChangedCommand
		{
			get => (ICommand)GetValue(ContentSizeChangedCommandProperty);
			set
			{
				if (Equals(ContentSizeChangedCommand, value))
					return;
				SetValue(ContentSizeChangedCommandProperty, value);
				OnPropertyChanged(nameof(ContentSizeChangedCommand));
			}
		}

		public static readonly BindableProperty ScrolledCommandProperty = BindableProperty.Create(
		nameof(ScrolledCommand), typeof(ICommand), typeof(ScrollView), null, BindingMode.TwoWay);
		public ICommand ScrolledCommand
		{
			get => (ICommand)GetValue(ScrolledCommandProperty);
			set
			{
				if (Equals(ScrolledCommand, value))
					return;
				SetValue(ScrolledCommandProperty, value);
				OnPropertyChanged(nameof(ScrolledCommand));
			}
		}



		public static readonly BindableProperty GetMoreCommandProperty = BindableProperty.Create(
			nameof(GetMoreCommand), typeof(ICommand), typeof(ScrollView), null, BindingMode.TwoWay);
		public ICommand GetMoreCommand
		{
			get => (ICommand)GetValue(GetMoreCommandProperty);
			set
			{
				if (Equals(GetMoreCommand, value))
					return;
				SetValue(GetMoreCommandProperty, value);
				OnPropertyChanged(nameof(GetMoreCommand));
			}
		}
		#endregion

		#region Constructors
		public ScrollView()
		{
			// This subscribes the private two-argument OnPropertyChanged; the property setters
			// call the inherited one-argument overload instead.
			PropertyChanged += OnPropertyChanged;
			Scrolled += OnScrolled;
			// The orientation event is static on the plugin; it holds only a relay with a weak
			// reference to this view, and the relay unsubscribes once the view is collected.
			new OrientationRelay(this);
		}
		#endregion

		/// <summary>
		/// The relay stays reachable through the event's delegate, and it detaches only when an
		/// orientation event arrives after the view is gone.
		/// </summary>
		private sealed class OrientationRelay
		{
			readonly System.WeakReference<ScrollView> _view;

			public OrientationRelay(ScrollView view)
			{
				_view = new System.WeakReference<ScrollView>(view);
				CrossDeviceOrientation.Current.OrientationChanged += OnChanged;
			}

			void OnChanged(object sender, Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs e)
			{
				if (_view.TryGetTarget(out var view))
					view.OnDeviceOrientationChanged(sender, e);
				else
					CrossDeviceOrientation.Current.OrientationChanged -= OnChanged;
			}
		}

		private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == ContentSizeProperty.PropertyName)
			{
				OnContentSizeChanged();
			}
		}

		void OnScrolled(object sender, ScrolledEventArgs e)
		{
			ScrolledCommand?.Execute(e);
			// Scrolling horizontal
			if (Orientation == ScrollOrientation.Both || Orientation == ScrollOrientation.Horizontal)
			{
				// Example: content width 1000, view width 400 and progress 90 give
				// (1000-400)*90/100 = 540, so a ScrollX of 540 or more fires. The check runs on
				// every Scrolled event, so the command can run repeatedly while the offset stays
				// past the threshold.
				var threshold = (ContentSize.Width - Width) * GetMoreScrollProgress/100;
				if (e.ScrollX >= threshold)
					GetMoreCommand?.Execute(null);
			}

			// Scrolling vertical
			if (Orientation == ScrollOrientation.Both || Orientation == ScrollOrientation.Vertical)
			{
				// With Both orientation, one event can run GetMoreCommand twice. When the content
				// is no taller than the view, the threshold is zero or negative, so any scroll
				// event fires it.
				var threshold = (ContentSize.Height - Height) * GetMoreScrollProgress / 100;
				if (e.ScrollY >= threshold)
					GetMoreCommand?.Execute(null);
			}
		}

		void OnDeviceOrientationChanged(object sender, Plugin.DeviceOrientation.Abstractions.OrientationChangedEventArgs e)
		{
			OnContentSizeChanged();
		}

		void OnContentSizeChanged()
		{
			var eventArgs = new ContentSizeEventArgs();
			// Content of 400x1200 in a 400x800 view gives true, and equal sizes give false.
			eventArgs.HasScroll = ContentSize.Width > Width || ContentSize.Height > Height;
			ContentSizeChangedCommand?.Execute(eventArgs);
		}
	}

	public class ContentSizeEventArgs
	{
		public bool HasScroll { get; set; }
	}
}
