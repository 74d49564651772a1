/*
 * Pairs an integer id with a text value and raises PropertyChanged only when an assigned value
 * differs from the stored one.
 */
using System;
using System.ComponentModel;
namespace LMS.App.DTO
{
	public class SimpleDataDTO : INotifyPropertyChanged
	{
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged = delegate { };
		private int _Id;
		public int Id
		{
			get => _Id;
			set
			{
				if (_Id == value)
					return;
				_Id = value;
				OnPropertyChanged(nameof(Id));
			}
		}
		private string _Text;
		public string Text
		{
			get => _Text;
			set
			{
				// Ordinal comparison is case-sensitive, so changing only the letter case notifies,
				// while two nulls count as equal and do not.
				if (string.Equals(_Text, value, StringComparison.Ordinal))
					return;
				_Text = value;
				OnPropertyChanged(nameof(Text));
			}
		}
		protected void OnPropertyChanged(string propertyName) =>
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
			PropertyChanged(this, eventArgs);
	}
}
