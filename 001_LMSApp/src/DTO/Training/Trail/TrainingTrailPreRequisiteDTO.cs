/*
 * Reports the state of one prerequisite, of the kind held in
 * TrainingTrailPrerequisitesDataDTO.PrerequisitesStates: whether it is done, its name, a progress
 * status, and the class id and name. Setters skip writes of equal values and otherwise raise
 * PropertyChanged through OnPropertyChanged. A bound view therefore refreshes only the property
 * that changed.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Enum.Training;

namespace LMS.App.DTO.Training.Trail
{
    public class TrainingTrailPreRequisiteDTO : INotifyPropertyChanged
    {
        #region Attributes

        private bool isPrerequisiteDone;
        private string prerequisiteName;
        private TrainingProgressStatus prerequisiteState;
        private int prerequisiteClassId;
        private string prerequisiteClassName;

        #endregion

        #region Properties

        /// <summary>
        /// Nothing here derives this flag from PrerequisiteState, so whoever fills the object sets
        /// both. A listener watching one property is not told when only the other changes.
        /// </summary>
        public bool IsPrerequisiteDone
        {
            get => isPrerequisiteDone;
            set
            {
                if (isPrerequisiteDone == value)
                    return;

                isPrerequisiteDone = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsPrerequisiteDone)));
            }
        }

        public string PrerequisiteName
        {
            get => prerequisiteName;
            set
            {
                // The comparison is ordinal and accepts null. Null over null is silent, while null
                // to empty, or a change only in letter case, notifies.
                if (String.Equals(prerequisiteName, value, StringComparison.Ordinal))
                    return;

                prerequisiteName = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PrerequisiteName)));
            }
        }

        public TrainingProgressStatus PrerequisiteState
        {
            get => prerequisiteState;
            set
            {
                if (prerequisiteState == value)
                    return;

                prerequisiteState = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PrerequisiteState)));
            }
        }

        /// <summary>
        /// This starts at 0 until assigned, so setting 0 on a new object raises no event.
        /// </summary>
        public int PrerequisiteClassId
        {
            get => prerequisiteClassId;
            set
            {
                if (prerequisiteClassId == value)
                    return;

                prerequisiteClassId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PrerequisiteClassId)));
            }
        }

        public string PrerequisiteClassName
        {
            get => prerequisiteClassName;
            set
            {
                if (String.Equals(prerequisiteClassName, value, StringComparison.Ordinal))
                    return;

                prerequisiteClassName = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PrerequisiteClassName)));
            }
        }
        #endregion
        #region INotifyPropertyChanged Implementation
        /// <summary>
        /// The field: target applies NonSerialized to the event's backing field.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Handlers are invoked synchronously, with this object as sender. Without subscribers
        /// nothing happens.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
