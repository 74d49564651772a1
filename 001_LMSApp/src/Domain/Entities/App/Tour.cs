using LMS.App.Domain.Contracts.Domain;
using System;
using System.ComponentModel;
using SQLite;

namespace LMS.App.Domain.Entities.App
{
    /// <summary>
    /// Entidade de rota de tour
    /// </summary>
    [Table("Tour")]
    public class Tour : IEntity, INotifyPropertyChanged
    {
        /****************************************
         * Private variables
         ***************************************/

        /// <summary>
        /// Private attribute to store identifier (PK)
        /// </summary>
        private int _id;

        /// <summary>
        /// Private attribute to store name of tour route
        /// </summary>
        private string _name;

        /// <summary>
        /// Private attribute to store view count
        /// </summary>
        private int _viewCount;

        /****************************************
         * Public properties
         ***************************************/

        /// <summary>
        /// Identificador da rota de tour
        /// </summary>
        [Column("Id")]
        [PrimaryKey]
        [AutoIncrement]
        public int Id
        {
            // Assigned by SQLite on insert (AutoIncrement). The guard avoids a duplicate event
            // when the key is set to the same value again.
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// Nome na rota
        /// </summary>
        [Column("Name")]
        public string Name
        {
            get => _name;
            set
            {
                // The name identifies the tour route. Ordinal comparison means "Home" and "home"
                // count as different routes and raise a change.
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Contador de visualização da rota de tour
        /// </summary>
        [Column("ViewCount")]
        public int ViewCount
        {
            get => _viewCount;
            set
            {
                // Callers raise this count themselves. Setting the same number raises no event, so
                // going from 2 to 3 notifies but writing 3 again does not. Nothing here stops it
                // from overflowing past int.MaxValue.
                if (_viewCount == value) return;
                _viewCount = value;
                OnPropertyChanged(nameof(ViewCount));
            }
        }

        /****************************************
        * Events
        ***************************************/

        /// <summary>
        /// Store delegate property changed event
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Create a event to identify property changed
        /// </summary>
        /// <param name="eventArgs">Source event arguments</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Null-conditional, so raising the event with no subscribers does nothing.
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Create a event to identify property changed by name
        /// </summary>
        /// <param name="propertyName">Name of changed property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Each setter sends its nameof name here so bindings refresh the correct property.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
