/*
 * Holds one delivered notification: its id, deleted flag, read and update times, creation time,
 * the notification itself and the target user. Listeners are told of changes through
 * INotifyPropertyChanged. Each setter returns early on an equal value and otherwise stores it and
 * raises the event with the property name. All properties are virtual, so a subclass override that
 * does not call the base setter stores nothing here and raises no event.
 */
using LMS.App.DTO.Security;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.DTO.Notification
{
	public class NotificationSentDTO : INotifyPropertyChanged
	{
		private long _notificationSentId;
		private bool _deleted;
		private DateTime? _readOn;
		private DateTime _createdOn;
		private DateTime? _updatedOn;
		private NotificationBasicDTO? _notification;
		private UserDTO? _targetUser;

		[field: NonSerialized]
		public event PropertyChangedEventHandler? PropertyChanged;

		public virtual long NotificationSentId
		{
			get => _notificationSentId;
			set
			{
				if (_notificationSentId == value)
				{
					return;
				}

				_notificationSentId = value;
				OnPropertyChanged();
			}
		}

		public virtual bool Deleted
		{
			get => _deleted;
			set
			{
				if (_deleted == value)
				{
					return;
				}

				_deleted = value;
				OnPropertyChanged();
			}
		}

		public virtual DateTime? ReadOn
		{
			get => _readOn;
			set
			{
				// Lifted nullable equality: moving ReadOn from null to a date raises the event,
				// and clearing it back to null raises it again.
				if (_readOn == value)
				{
					return;
				}

				_readOn = value;
				OnPropertyChanged();
			}
		}

		public virtual DateTime CreatedOn
		{
			get => _createdOn;
			set
			{
				if (_createdOn == value)
				{
					return;
				}

				_createdOn = value;
				OnPropertyChanged();
			}
		}

		public virtual DateTime? UpdatedOn
		{
			get => _updatedOn;
			set
			{
				if (_updatedOn == value)
				{
					return;
				}

				_updatedOn = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The backing field starts as null, so this getter returns null until a value is assigned.
		/// </summary>
		public virtual NotificationBasicDTO Notification
		{
			get => _notification;
			set
			{
				// object.Equals is true for the same reference or two nulls; otherwise
				// NotificationBasicDTO's own Equals decides.
				if (Equals(_notification, value))
				{
					return;
				}

				_notification = value;
				OnPropertyChanged();
			}
		}

		public virtual UserDTO TargetUser
		{
			get => _targetUser;
			set
			{
				if (Equals(_targetUser, value))
				{
					return;
				}

				_targetUser = value;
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
