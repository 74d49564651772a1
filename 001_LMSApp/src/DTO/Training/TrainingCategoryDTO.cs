/*
 * Names a training category by id and name, notifying bound listeners only when an assigned value
 * differs from the current one.
 */
using System;
using System.ComponentModel;
namespace LMS.App.DTO.Training
{
	public class TrainingCategoryDTO : INotifyPropertyChanged
	{
		/// <summary>
		/// The empty delegate means PropertyChanged is never null, so OnPropertyChanged can invoke
		/// it directly.
		/// </summary>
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
		private string _Name;
		public string Name
		{
			get => _Name;
			set
			{
				if (string.Equals(_Name, value, StringComparison.Ordinal))
					return;
				_Name = value;
				OnPropertyChanged(nameof(Name));
			}
		}
		protected void OnPropertyChanged(string propertyName) =>
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
			PropertyChanged(this, eventArgs);
	}
}
