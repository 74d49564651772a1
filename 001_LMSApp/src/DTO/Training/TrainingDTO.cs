/*
 * Holds the data shown for one training: identity, class, status, image, rating, dates, progress,
 * score, accessibility and extra resources. Every setter returns early when the value is unchanged
 * and otherwise raises PropertyChanged with the property's name. OnPropertyChanged is protected so
 * derived types can announce their own properties. HasPendingPrerequisites is virtual so a derived
 * type can compute it; here it is always false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using LMS.App.Domain.Enum.Training;
namespace LMS.App.DTO.Training
{
	public class TrainingDTO : INotifyPropertyChanged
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
		private string _Description;
		public string Description
		{
			get => _Description;
			set
			{
				if (string.Equals(_Description, value, StringComparison.Ordinal))
					return;
				_Description = value;
				OnPropertyChanged(nameof(Description));
			}
		}
		private TrainingType _Type;
		public TrainingType Type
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
		private string _ClassName;
		public string ClassName
		{
			get => _ClassName;
			set
			{
				if (string.Equals(_ClassName, value, StringComparison.Ordinal))
					return;
				_ClassName = value;
				OnPropertyChanged(nameof(ClassName));
			}
		}
		private TrainingStatus _Status;
		public TrainingStatus Status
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
		private string _ImageUrl;
		public string ImageUrl
		{
			get => _ImageUrl;
			set
			{
				if (string.Equals(_ImageUrl, value, StringComparison.Ordinal))
					return;
				_ImageUrl = value;
				OnPropertyChanged(nameof(ImageUrl));
			}
		}
		private double _Rating;
		public double Rating
		{
			get => _Rating;
			set
			{
				// This is plain double equality, so assigning NaN while NaN is stored still raises
				// the event, since NaN never equals itself.
				if (_Rating == value)
					return;
				_Rating = value;
				OnPropertyChanged(nameof(Rating));
			}
		}
		private DateTime? _StartedOn;
		public DateTime? StartedOn
		{
			get => _StartedOn;
			set
			{
				// Nullable.Equals treats two nulls as equal and otherwise compares the dates, so
				// clearing an already-null date raises nothing.
				if (Nullable.Equals(_StartedOn, value))
					return;
				_StartedOn = value;
				OnPropertyChanged(nameof(StartedOn));
			}
		}
		private DateTime? _FinishedOn;
		public DateTime? FinishedOn
		{
			get => _FinishedOn;
			set
			{
				if (Nullable.Equals(_FinishedOn, value))
					return;
				_FinishedOn = value;
				OnPropertyChanged(nameof(FinishedOn));
			}
		}
		private double _Progress;
		public double Progress
		{
			get => _Progress;
			set
			{
				if (_Progress == value)
					return;
				_Progress = value;
				OnPropertyChanged(nameof(Progress));
			}
		}
		private double? _Score;
		public double? Score
		{
			get => _Score;
			set
			{
				// The same rule applies as for the dates: null to null is no change, and 80.0 to
				// 80.0 is none, but null to 0.0 is a change.
				if (Nullable.Equals(_Score, value))
					return;
				_Score = value;
				OnPropertyChanged(nameof(Score));
			}
		}
		private TrainingProgressStatus _ProgressStatus;
		public TrainingProgressStatus ProgressStatus
		{
			get => _ProgressStatus;
			set
			{
				if (_ProgressStatus == value)
					return;
				_ProgressStatus = value;
				OnPropertyChanged(nameof(ProgressStatus));
			}
		}
		private bool _IsAccessible;
		public bool IsAccessible
		{
			get => _IsAccessible;
			set
			{
				if (_IsAccessible == value)
					return;
				_IsAccessible = value;
				OnPropertyChanged(nameof(IsAccessible));
			}
		}
		private IEnumerable<TrainingResourceDTO> _OthersResources;
		public IEnumerable<TrainingResourceDTO> OthersResources
		{
			get => _OthersResources;
			set
			{
				// The collection is compared by reference unless it overrides Equals, so items
				// added to the current collection raise no event.
				if (object.Equals(_OthersResources, value))
					return;
				_OthersResources = value;
				OnPropertyChanged(nameof(OthersResources));
			}
		}
		/// <summary>
		/// TrainingTrailDTO overrides this from its prerequisite data; for a plain TrainingDTO it
		/// is always false and never announced.
		/// </summary>
		public virtual bool HasPendingPrerequisites
		{
			get => false;
		}

		/// <summary>
		/// This is protected rather than private so subclasses can raise the event for their own or
		/// computed properties, as the trail type does for HasPendingPrerequisites.
		/// </summary>
		protected void OnPropertyChanged(string propertyName) =>
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs) =>
			PropertyChanged(this, eventArgs);
	}
}
