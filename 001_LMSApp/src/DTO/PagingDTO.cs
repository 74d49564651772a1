/*
 * Holds one page of items of any type together with a count, notifying listeners when either
 * property is replaced.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace LMS.App.DTO
{
	public class PagingDTO<T> : INotifyPropertyChanged
	{
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged = delegate { };
		private int _Count;
		public int Count
		{
			get => _Count;
			set
			{
				if (_Count == value)
					return;
				_Count = value;
				OnPropertyChanged(nameof(Count));
			}
		}
		private IEnumerable<T> _Data;
		public IEnumerable<T> Data
		{
			get => _Data;
			set
			{
				// object.Equals compares by reference unless the collection overrides Equals, so a
				// new list with equal items still notifies, but editing the current list does not.
				if (object.Equals(_Data, value))
					return;
				_Data = value;
				OnPropertyChanged(nameof(Data));
			}
		}
		protected void OnPropertyChanged(string propertyName) =>
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
			PropertyChanged(this, eventArgs);
	}
}
