/*
 * Describes a media type by id, name, icon and text, and notifies listeners of changes through
 * INotifyPropertyChanged. String properties are compared ordinally and the id with integer
 * equality. An equal value returns early; a different one is stored and announced under the
 * property's name.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.DTO.Media
{
	public class MediaTypeBasicDTO : INotifyPropertyChanged
	{
		private int _mediaTypeId;
		private string? _name;
		private string? _icon;
		private string? _text;

		[field: NonSerialized]
		public event PropertyChangedEventHandler? PropertyChanged;

		public int MediaTypeId
		{
			get => _mediaTypeId;
			set
			{
				if (_mediaTypeId == value)
				{
					return;
				}

				_mediaTypeId = value;
				OnPropertyChanged();
			}
		}

		public string? Name
		{
			get => _name;
			set
			{
				// Setting Name to its current value raises no event, so listeners never see
				// repeated notifications for the same string.
				if (string.Equals(_name, value, StringComparison.Ordinal))
				{
					return;
				}

				_name = value;
				OnPropertyChanged();
			}
		}

		public string? Icon
		{
			get => _icon;
			set
			{
				if (string.Equals(_icon, value, StringComparison.Ordinal))
				{
					return;
				}

				_icon = value;
				OnPropertyChanged();
			}
		}

		public string? Text
		{
			get => _text;
			set
			{
				if (string.Equals(_text, value, StringComparison.Ordinal))
				{
					return;
				}

				_text = value;
				OnPropertyChanged();
			}
		}

		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			PropertyChanged?.Invoke(this, eventArgs);
		}

		protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
	}
}
