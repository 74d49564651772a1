/*
 * Names one extra training resource with a link, raising PropertyChanged only when the name or
 * link is replaced by a different string.
 */
using System;
using System.ComponentModel;
namespace LMS.App.DTO.Training
{
	public class TrainingResourceDTO : INotifyPropertyChanged
	{
		[field: NonSerialized]
		public event PropertyChangedEventHandler PropertyChanged = delegate { };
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
		private string _Link;
		public string Link
		{
			get => _Link;
			set
			{
				// The comparison is ordinal, so links that differ only in letter case count as
				// different and notify, while null to null does not.
				if (string.Equals(_Link, value, StringComparison.Ordinal))
					return;
				_Link = value;
				OnPropertyChanged(nameof(Link));
			}
		}
		protected void OnPropertyChanged(string propertyName) =>
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
			PropertyChanged(this, eventArgs);
	}
}
