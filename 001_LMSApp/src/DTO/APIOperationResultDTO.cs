/*
 * Carries a status and a message for a result, raising PropertyChanged whenever either one
 * actually changes so bound views refresh.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Enum;
namespace LMS.App.DTO
{
	public class APIOperationResultDTO : INotifyPropertyChanged
	{
		/// <summary>
		/// Starting with an empty delegate lets the event be invoked without a null check, and
		/// NonSerialized keeps subscribers out of serialized state.
		/// </summary>
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged = delegate { };
		private APIOperationResultStatus _Status;
		public APIOperationResultStatus Status
		{
			get => _Status;
			set
			{
				if (_Status == value)
					return;
				_Status = value;
				OnPropertyChanged(nameof(Status));
			}
		}
		private string _Message;
		public string Message
		{
			get => _Message;
			set
			{
				if (string.Equals(_Message, value, StringComparison.Ordinal))
					return;
				_Message = value;
				OnPropertyChanged(nameof(Message));
			}
		}
		protected void OnPropertyChanged(string propertyName) =>
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
			PropertyChanged(this, eventArgs);
	}
}
