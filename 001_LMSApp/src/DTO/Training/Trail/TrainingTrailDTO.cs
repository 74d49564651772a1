/*
 * Extends the training data with a step list, an item total and prerequisite data, and reports
 * pending prerequisites from that data instead of the base class's fixed false.
 */
using System;
using System.Collections.Generic;

namespace LMS.App.DTO.Training.Trail
{
	public class TrainingTrailDTO : TrainingDTO
	{
		private int _TotalItems;
		public int TotalItems
		{
			get => _TotalItems;
			set
			{
				if (_TotalItems == value)
					return;
				_TotalItems = value;
				OnPropertyChanged(nameof(TotalItems));
			}
		}
		private IEnumerable<TrainingTrailStepDTO> _Steps;
		public IEnumerable<TrainingTrailStepDTO> Steps
		{
			get => _Steps;
			set
			{
				if (object.Equals(_Steps, value))
					return;
				_Steps = value;
				OnPropertyChanged(nameof(Steps));
			}
		}
		private TrainingTrailPrerequisitesDataDTO _Prerequisites;
		public TrainingTrailPrerequisitesDataDTO Prerequisites
		{
			get => _Prerequisites;
			set
			{
				if (object.Equals(_Prerequisites, value))
					return;
				_Prerequisites = value;
				// HasPendingPrerequisites is computed from Prerequisites, so it is announced here;
				// it is not announced again if the same object's completion flag changes later.
				OnPropertyChanged(nameof(HasPendingPrerequisites));
				OnPropertyChanged(nameof(Prerequisites));
			}
		}
		public override bool HasPendingPrerequisites =>
			Prerequisites != null && !Prerequisites.IsAllPrerequisitesDone;
	}
}
