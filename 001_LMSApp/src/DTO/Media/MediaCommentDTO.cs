/*
 * Holds one comment on a media item, including its text, like count, creation time, whether the
 * current user liked it, and its author. Each setter skips unchanged values and otherwise stores
 * the new one and raises PropertyChanged with the property's name. The name is filled in by
 * CallerMemberName and routed through the args overload.
 */
using LMS.App.DTO.Security;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.DTO.Media
{
	public class MediaCommentDTO : INotifyPropertyChanged
	{
		private int _commentId;
		private int _mediaId;
		private string? _text;
		private int _likesCount;
		private DateTime _createdOn;
		private bool _currentUserLiked;
		private UserDTO? _author;

		[field: NonSerialized]
		public event PropertyChangedEventHandler? PropertyChanged;

		public int CommentId
		{
			get => _commentId;
			set
			{
				if (_commentId == value)
				{
					return;
				}

				_commentId = value;
				OnPropertyChanged();
			}
		}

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

		public int LikesCount
		{
			get => _likesCount;
			set
			{
				if (_likesCount == value)
				{
					return;
				}

				_likesCount = value;
				OnPropertyChanged();
			}
		}

		public DateTime CreatedOn
		{
			get => _createdOn;
			set
			{
				// DateTime equality compares ticks only and ignores Kind, so assigning the same
				// ticks with a different Kind returns early and keeps the old Kind.
				if (_createdOn == value)
				{
					return;
				}

				_createdOn = value;
				OnPropertyChanged();
			}
		}

		public bool CurrentUserLiked
		{
			get => _currentUserLiked;
			set
			{
				if (_currentUserLiked == value)
				{
					return;
				}

				_currentUserLiked = value;
				OnPropertyChanged();
			}
		}

		public UserDTO? Author
		{
			get => _author;
			set
			{
				// Static object.Equals is true for the same reference or two nulls; otherwise it
				// calls _author.Equals, so any Equals override in UserDTO decides whether a new
				// author counts as unchanged.
				if (Equals(_author, value))
				{
					return;
				}

				_author = value;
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
