/*
 * Collects the values for registering a media item: name, description, media path and a set of
 * integer categories. It reports each change through INotifyPropertyChanged. Setters return early
 * on an equal value and otherwise store it and raise the event, with the property name supplied by
 * CallerMemberName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.DTO.Media
{
	public class MediaRegisterDTO : INotifyPropertyChanged
	{
		private string? _name;
		private string? _description;
		private string? _mediaPath;
		private IEnumerable<int>? _categories;

		[field: NonSerialized]
		public event PropertyChangedEventHandler? PropertyChanged;

		public string? Name
		{
			get => _name;
			set
			{
				if (string.Equals(_name, value, StringComparison.Ordinal))
				{
					return;
				}

				_name = value;
				OnPropertyChanged();
			}
		}

		public string? Description
		{
			get => _description;
			set
			{
				if (string.Equals(_description, value, StringComparison.Ordinal))
				{
					return;
				}

				_description = value;
				OnPropertyChanged();
			}
		}

		public string? MediaPath
		{
			get => _mediaPath;
			set
			{
				if (string.Equals(_mediaPath, value, StringComparison.Ordinal))
				{
					return;
				}

				_mediaPath = value;
				OnPropertyChanged();
			}
		}

		public IEnumerable<int>? Categories
		{
			get => _categories;
			set
			{
				// Assigning the same collection instance again returns early even if its contents
				// changed in between. Assign a new collection for listeners to hear about category
				// changes.
				if (Equals(_categories, value))
				{
					return;
				}

				_categories = value;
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
