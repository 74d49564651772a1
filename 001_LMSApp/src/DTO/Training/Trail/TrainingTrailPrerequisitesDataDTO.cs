/*
 * Groups a collection of TrainingTrailPreRequisiteDTO entries with one overall flag, both
 * bindable. Setters raise PropertyChanged through OnPropertyChanged only on real changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace LMS.App.DTO.Training.Trail
{
    public class TrainingTrailPrerequisitesDataDTO : INotifyPropertyChanged
    {
        #region Attributes

        private bool isAllPrerequisitesDone;
        private IEnumerable<TrainingTrailPreRequisiteDTO> prerequisitesStates;

        #endregion

        #region Properties

        /// <summary>
        /// This flag is stored as given, not computed from PrerequisitesStates, so the caller must
        /// set it to match. An empty or null collection leaves it at whatever was last assigned,
        /// which is false on a new object.
        /// </summary>
        public bool IsAllPrerequisitesDone
        {
            get => isAllPrerequisitesDone;
            set
            {
                if (isAllPrerequisitesDone == value)
                    return;

                isAllPrerequisitesDone = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsAllPrerequisitesDone)));
            }
        }

        public IEnumerable<TrainingTrailPreRequisiteDTO> PrerequisitesStates
        {
            get => prerequisitesStates;
            set
            {
                // This compares references, so changes to items inside the held collection are not
                // reported here. Only swapping in another instance or null notifies.
                if (prerequisitesStates == value)
                    return;

                prerequisitesStates = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PrerequisitesStates)));
            }
        }

        #endregion
        #region INotifyPropertyChanged Implementation
        /// <summary>
        /// Through the event's backing field, the subscriber list is excluded from serialization.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
