/*
 * Holds one trail item as a bindable record. Each property keeps a private field. A setter writes
 * the field and raises PropertyChanged through OnPropertyChanged only when the incoming value
 * differs from the stored one. Strings are compared ordinally, the nullable date and enum
 * properties treat two nulls as equal, and the prerequisite sequence and attribute dictionary are
 * compared by reference. The constructor seeds Prerequisites with an empty sequence, so readers
 * get a non-null value until a caller assigns something else. A listener sees only the changes
 * made after it subscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using LMS.App.Domain.Enum.Training;
using LMS.App.Domain.Enum.Training.Trail;

namespace LMS.App.DTO.Training.Trail
{
    public class TrainingTrailItemDTO : INotifyPropertyChanged
    {
        #region Attributes
        /// <summary>
        /// Backing fields start at their type defaults: 0, null, false, or the enum's zero value.
        /// On a fresh object, setting a property to that default raises no event.
        /// </summary>
        private int              id;
        private int              stepId;
        private int              lmsEnterpriseId;
        private string           name;
        private string           description;
        private string           imageUrl;
        private TrainingTrailStepItemType type;
        private int              offset;
        private DateTime?        startedOn;
        private DateTime?        finishedOn;
        private bool             isAccessible;
        private IEnumerable<TrainingTrailItemPreRequisiteDTO> prerequisites;
        private TrainingProgressStatus progressStatus;
        private double                 progress;
        private double                 score;
        private string                 workload;
        private TrainingTrailItemInformalType? informalItemType;
        private Dictionary<string, string>     digitalMediaAttr;
        #endregion
        #region Properties
        public int Id 
        { 
            get => id; 
            set 
            { 
                // Every setter in these DTOs uses this guard. Assigning the value already held
                // returns before the write, so listeners are not notified and bound views do not
                // refresh for no-op assignments.
                if( id == value )
                    return;
                
                id=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id))); 
            } 
        }
        public int StepId 
        { 
            get => stepId; 
            set 
            { 
                if( stepId == value )
                    return;
                
                stepId=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(StepId))); 
            } 
        }
        public int LmsEnterpriseId 
        { 
            get => lmsEnterpriseId; 
            set 
            { 
                if( lmsEnterpriseId == value )
                    return;
            
                lmsEnterpriseId=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LmsEnterpriseId))); 
            } 
        }
        public string Name 
        { 
            get => name; 
            set 
            { 
                // The comparison is ordinal, so a change in letter case counts as a change and
                // raises the event. Null assigned over null stays silent. Null and an empty string
                // differ, so switching between them notifies.
                if( String.Equals(name, value, StringComparison.Ordinal) )
                    return;
            
                name=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name))); 
            } 
        }
        public string Description 
        { 
            get => description; 
            set 
            { 
                if( String.Equals(description, value, StringComparison.Ordinal) )
                    return;
                
                description=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description))); 
            } 
        }
        public string ImageUrl 
        { 
            get => imageUrl; 
            set 
            { 
                if( String.Equals(imageUrl, value, StringComparison.Ordinal) )
                    return;
                
                imageUrl=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImageUrl))); 
            } 
        }
        public TrainingTrailStepItemType Type 
        { 
            get => type; 
            set 
            { 
                if( type == value )
                    return;
                
                type=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Type))); 
            } 
        }
        public int Offset 
        { 
            get => offset; 
            set 
            { 
                if( offset == value )
                    return;
                
                offset=value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Offset))); 
            } 
        }
        
        public DateTime? StartedOn
        {
            get => startedOn;
            set
            {
                // This is a lifted nullable comparison: null equals null, and a set date never
                // equals null. Clearing a set date therefore raises the event once.
                if( startedOn == value )
                    return;
                
                startedOn = value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(StartedOn))); 
            }
        }
        
        public DateTime? FinishedOn
        {
            get => finishedOn;
            set
            {
                if( finishedOn == value )
                    return;
                
                finishedOn = value; 
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(FinishedOn))); 
            }
        }
        
        public bool IsAccessible
        {
            get => isAccessible;
            set
            {
                if (isAccessible == value)
                    return;
                
                isAccessible = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsAccessible)));
            }
        }
        public IEnumerable<TrainingTrailItemPreRequisiteDTO> Prerequisites
        {
            get => prerequisites;
            set
            {
                // This compares references only. Assigning a different sequence holding the same
                // items still notifies. Changing the same collection in place raises nothing here,
                // although the items raise their own events.
                if( prerequisites == value )
                    return;
                
                prerequisites = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Prerequisites)));
            }
        }
        public TrainingProgressStatus ProgressStatus { 
            get => progressStatus;
            set
            {
                if( progressStatus==value )
                    return;
                
                progressStatus = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ProgressStatus)));
            } 
        }
        public double Progress { 
            get => progress; 
            set
            {
                // This is an exact double comparison, so replacing 0.5 with 0.5 is silent. NaN
                // never equals itself, so each assignment of NaN raises the event.
                if ( progress == value )
                    return;
                
                progress = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Progress)));
            } 
        }
        public double Score { 
            get => score; 
            set
            {
                if ( score == value )
                    return;

                score = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Score)));
            } 
        }
        public string Workload { 
            get => workload; 
            set
            {
                if ( String.Equals(workload, value, StringComparison.Ordinal) )
                    return;
                
                workload = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Workload)));
            }
        }
        public TrainingTrailItemInformalType? InformalItemType {
            get => informalItemType; 
            set
            {
                // Null over null is silent. A move from null to any enum value, or from a value to
                // null, notifies.
                if ( informalItemType == value)
                    return;
                
                informalItemType = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(InformalItemType)));
            } 
        }
        public Dictionary<string,string> DigitalMediaAttr { 
            get => digitalMediaAttr; 
            set
            {
                // This compares references, as Prerequisites does, so adding or editing entries in
                // the held dictionary notifies no one.
                if ( digitalMediaAttr == value )
                    return;
                
                digitalMediaAttr = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DigitalMediaAttr)));
            }
        }
        #endregion
        
        public TrainingTrailItemDTO()
        {
            // This goes through the setter, but no handler can be attached yet, so nothing is
            // notified. Its effect is that Prerequisites starts non-null. A later assignment of
            // null is accepted and raises the event.
            Prerequisites = Enumerable.Empty<TrainingTrailItemPreRequisiteDTO>();
        }
        
        #region INotifyPropertyChanged Implementation
        /// <summary>
        /// The field target puts NonSerialized on the event's hidden delegate field. A serializer
        /// that honors the attribute then leaves the subscriber list out of the stored data.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// The null-conditional call reads the delegate once, so a handler removed on another
        /// thread between check and call cannot cause a null dereference. Handlers run
        /// synchronously inside the setter, after the field is written, so an exception from one
        /// leaves the new value stored. The method is protected, so a subclass can raise
        /// notifications for names of its own.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
