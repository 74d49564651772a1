/*
 * Carries the descriptive data for one item as a bindable object: name, text, image, links,
 * address, a few category strings and a type. Each setter stores the new value and raises
 * PropertyChanged through OnPropertyChanged only when it differs from the current one. There is no
 * constructor of its own, so every string starts null and Type starts at its enum's zero value. It
 * holds no reference to TrainingTrailItemDTO, whose nullable InformalItemType uses the same enum.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Enum.Training.Trail;

namespace LMS.App.DTO.Training.Trail
{
    public class TrainingTrailItemInformalDTO : INotifyPropertyChanged
    {
        #region Attributes
        private string name;
        private string description;
        private string imageUrl;
        private TrainingTrailItemInformalType type;
        private string source;
        private string genre;
        private string url;
        private string address;
        private string siteType;
        #endregion
        
        #region Properties
        public string Name { 
            get => name; 
            set
            {
                // The string == operator compares ordinally, the same test TrainingTrailItemDTO
                // writes out with String.Equals. Case changes notify, and null over null does not.
                // Every string property here repeats this check.
                if (name == value)
                    return;
                
                name = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            } 
        }
        public string Description { 
            get => description; 
            set
            {
                if (description == value)
                    return;
                
                description = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description)));
            } 
        }
        public string ImageUrl { 
            get => imageUrl; 
            set
            {
                if (imageUrl == value)
                    return;
                
                imageUrl = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImageUrl)));
            } 
        }
        public TrainingTrailItemInformalType Type { 
            get => type; 
            set
            {
                // Enum values compare by their underlying number, so a cast of an undefined number
                // is stored and notified like any other value.
                if (type == value)
                    return;
                
                type = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Type)));
            } 
        }
        public string Source { 
            get => source; 
            set
            {
                if (source == value)
                    return;
                
                source = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Source)));
            } 
        }
        public string Genre { 
            get => genre; 
            set
            {
                if (genre == value)
                    return;
                
                genre = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Genre)));
            } 
        }
        /// <summary>
        /// The URL and the other strings are stored as given, with no format, emptiness or length
        /// check before the event is raised.
        /// </summary>
        public string Url { 
            get => url; 
            set
            {
                if (url == value)
                    return;
                
                url = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Url)));
            } 
        }
        public string Address { 
            get => address; 
            set
            {
                if (address == value)
                    return;
                
                address = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Address)));
            } 
        }
        public string SiteType { 
            get => siteType; 
            set
            {
                if (siteType == value)
                    return;
                
                siteType = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(SiteType)));
            }
        }
        #endregion
        
        #region INotifyPropertyChanged Implementation
        /// <summary>
        /// As in the other DTOs, this applies NonSerialized to the event's backing delegate field,
        /// so subscribers are not carried along when the object is serialized.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// The null-conditional invoke reads the handler list once, and with no subscribers the
        /// call does nothing. Handlers run on the setter's thread after the field has changed.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
