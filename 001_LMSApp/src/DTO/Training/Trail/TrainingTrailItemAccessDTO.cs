/*
 * Describes how to open one trail item: its id, owning class, item type, access URL, an offset and
 * a loose dictionary of extra values. Each setter stores a value only when it differs, then raises
 * PropertyChanged with that property's name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LMS.App.Domain.Enum.Training.Trail;

namespace LMS.App.DTO.Training.Trail
{
	public class TrainingTrailItemAccessDTO : INotifyPropertyChanged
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
		private int _ClassId;
		public int ClassId
		{
			get => _ClassId;
			set
			{
				if (_ClassId == value)
					return;
				_ClassId = value;
				OnPropertyChanged(nameof(ClassId));
			}
		}
		private TrainingTrailStepItemType _Type;
		public TrainingTrailStepItemType Type
		{
			get => _Type;
			set
			{
				if (_Type == value)
					return;
				_Type = value;
				OnPropertyChanged(nameof(Type));
			}
		}
		private string _UrlAccess;
		public string UrlAccess
		{
			get => _UrlAccess;
			set
			{
				// The comparison is ordinal and case-sensitive, so a URL that differs only in
				// letter case counts as a change.
				if (string.Equals(_UrlAccess, value, StringComparison.Ordinal))
					return;
				_UrlAccess = value;
				OnPropertyChanged(nameof(UrlAccess));
			}
		}
		private int _Offset;
		public int Offset
		{
			get => _Offset;
			set
			{
				if (_Offset == value)
					return;
				_Offset = value;
				OnPropertyChanged(nameof(Offset));
			}
		}
		private Dictionary<string, object> _Data;
		public Dictionary<string, object> Data
		{
			get => _Data;
			set
			{
				// The dictionary is compared by reference, so replacing it with a new one
				// notifies, but adding or changing keys in the current dictionary raises nothing.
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
