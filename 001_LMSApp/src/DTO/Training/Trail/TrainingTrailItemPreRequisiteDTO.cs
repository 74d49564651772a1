/*
 * Describes one prerequisite of the kind held in TrainingTrailItemDTO.Prerequisites: an id, a
 * name, two independent flags and a type. Each property raises PropertyChanged through
 * OnPropertyChanged only when its setter receives a value different from the stored one.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Enum.Training.Trail;

namespace LMS.App.DTO.Training.Trail
{
    public class TrainingTrailItemPreRequisiteDTO : INotifyPropertyChanged
    {
        #region Attributes
        private int id;
        private string name;
        private bool concluded;
        private bool approved;
        private TrainingTrailItemPreRequisiteType type;
        #endregion
        #region Properties
        public int Id {
            get => id;
            set
            {
                if( id == value )
                    return;

                id = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }
        public string Name 
        { 
            get => name;
            set
            {
                // The comparison is ordinal, so renaming only by letter case still raises the
                // event.
                if (String.Equals(name, value, StringComparison.Ordinal))
                    return;
                
                name = value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name))); 
            }
        }
        /// <summary>
        /// Concluded and Approved are separate fields with no rule tying them together here. Any
        /// combination can be set, such as approved but not concluded, and each change notifies on
        /// its own.
        /// </summary>
        public bool Concluded { 
            get => concluded; 
            set
            {
                if ( concluded==value )
                    return;
                
                concluded = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Concluded)));
            }
        }
        public bool Approved { 
            get => approved;
            set
            {
                if( approved == value )
                    return;
                
                approved = value;
                OnPropertyChanged(new PropertyChangedEventArgs( nameof(Approved) ));
            }
        }
        public TrainingTrailItemPreRequisiteType Type { 
            get => type;
            set
            {
                if (type == value)
                    return;
                
                type = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Type)));
            }
        }
        #endregion
        #region INotifyPropertyChanged Implementation
        /// <summary>
        /// Marking the event's hidden backing field keeps the subscriber delegate out of serialized
        /// data.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// The method is protected, so subclasses can raise notifications too. It does nothing when
        /// nobody is subscribed.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
