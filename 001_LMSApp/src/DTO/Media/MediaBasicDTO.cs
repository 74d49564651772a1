/*
 * Holds the core fields of a media item and reports each change to listeners through
 * INotifyPropertyChanged. Every setter compares the incoming value with its backing field, returns
 * early when they are equal, and otherwise stores the value and raises PropertyChanged. The
 * property name comes from CallerMemberName on the parameterless overload, which wraps it in event
 * args and passes them to the args overload. Both overloads are protected so derived classes such
 * as MediaDTO raise their own changes through the same event.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.DTO.Media
{
	public class MediaBasicDTO : INotifyPropertyChanged
	{
		private int _mediaId;
		private string? _name;
		private string? _typeIdentifier;
		private string? _mediaPath;
		private string? _imagePath;
		private string? _downloadUrl;
		private string? _playerUrl;
		private string? _viewUrl;
		private string? _thumbUrl;

		/// <summary>
		/// The attribute targets the compiler-generated backing field of the event, so serializers
		/// that honour NonSerialized skip the subscriber list.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler? PropertyChanged;

		public int MediaId
		{
			get => _mediaId;
			set
			{
				if (_mediaId == value)
				{
					return;
				}

				_mediaId = value;
				OnPropertyChanged();
			}
		}

		public string? Name
		{
			get => _name;
			set
			{
				// Ordinal comparison is case-sensitive: replacing "Video" with "video" raises an
				// event, while null over null returns early.
				if (string.Equals(_name, value, StringComparison.Ordinal))
				{
					return;
				}

				_name = value;
				OnPropertyChanged();
			}
		}

		public string? TypeIdentifier
		{
			get => _typeIdentifier;
			set
			{
				if (string.Equals(_typeIdentifier, value, StringComparison.Ordinal))
				{
					return;
				}

				_typeIdentifier = value;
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

		public string? ImagePath
		{
			get => _imagePath;
			set
			{
				if (string.Equals(_imagePath, value, StringComparison.Ordinal))
				{
					return;
				}

				_imagePath = value;
				OnPropertyChanged();
			}
		}

		public string? DownloadUrl
		{
			get => _downloadUrl;
			set
			{
				if (string.Equals(_downloadUrl, value, StringComparison.Ordinal))
				{
					return;
				}

				_downloadUrl = value;
				OnPropertyChanged();
			}
		}

		public string? PlayerUrl
		{
			get => _playerUrl;
			set
			{
				if (string.Equals(_playerUrl, value, StringComparison.Ordinal))
				{
					return;
				}

				_playerUrl = value;
				OnPropertyChanged();
			}
		}

		public string? ViewUrl
		{
			get => _viewUrl;
			set
			{
				if (string.Equals(_viewUrl, value, StringComparison.Ordinal))
				{
					return;
				}

				_viewUrl = value;
				OnPropertyChanged();
			}
		}

		public string? ThumbUrl
		{
			get => _thumbUrl;
			set
			{
				if (string.Equals(_thumbUrl, value, StringComparison.Ordinal))
				{
					return;
				}

				_thumbUrl = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Invokes through the null-conditional operator, so with no subscribers nothing happens.
		/// </summary>
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
		{
			PropertyChanged?.Invoke(this, eventArgs);
		}

		/// <summary>
		/// Called without arguments from a setter, propertyName receives that property's name, for
		/// example "ThumbUrl".
		/// </summary>
		protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
	}
}
