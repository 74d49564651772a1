using LMS.App.Domain.Contracts.Domain;
using LMS.App.Domain.Enum.Core;
using System;
using System.ComponentModel;
using SQLite;

namespace LMS.App.Domain.Entities.App
{
    /// <summary>
    /// Entidade de configuração
    /// </summary>
    [Table("Setting")]
    public class Setting : IEntity, INotifyPropertyChanged
    {
        /****************************************
         * Private variables
         ***************************************/

        /// <summary>
        /// Private attribute to store identifier (PK)
        /// </summary>
        private int _id;

        /// <summary>
        /// Private attribute to store identifier of setting
        /// </summary>
        private SettingIdentifier _identifier;

        /// <summary>
        /// Private attribute to store identifier text of setting
        /// </summary>
        private string _identifierText;

        /// <summary>
        /// Private attribute to store setting type
        /// </summary>
        private SettingType _type;

        /// <summary>
        /// Private attribute to store current setting value
        /// </summary>
        private string _value;

        /****************************************
         * Public properties
         ***************************************/

        /// <summary>
        /// Identificador do registro de configuração
        /// </summary>
        [Column("Id")]
        [PrimaryKey]
        [AutoIncrement]
        public int Id
        {
            // Filled in by SQLite on insert (AutoIncrement). The guard stops a reload with the
            // same key from raising a change event.
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// Identificador da configuração
        /// </summary>
        [Column("Identifier")]
        public SettingIdentifier Identifier
        {
            get => _identifier;
            set
            {
                // The enum is stored in the Identifier column. Renumbering enum members would
                // change which stored rows match which setting.
                if (_identifier == value) return;
                _identifier = value;
                OnPropertyChanged(nameof(Identifier));
            }
        }

        /// <summary>
        /// Identificador textual da configuração
        /// </summary>
        [Column("IdentifierText")]
        public string IdentifierText
        {
            get => _identifierText;
            set
            {
                // Kept next to the enum identifier. Ordinal comparison means a change only in
                // letter case notifies, and null and empty string count as different.
                if (string.Equals(_identifierText, value, StringComparison.Ordinal)) return;
                _identifierText = value;
                OnPropertyChanged(nameof(IdentifierText));
            }
        }

        /// <summary>
        /// Identificador do tipo de configuração
        /// </summary>
        [Column("Type")]
        public SettingType Type
        {
            get => _type;
            set
            {
                // The enum is stored in the Type column, so reordering its members would
                // reinterpret rows already saved. An unchanged value raises no event.
                if (_type == value) return;
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        /// <summary>
        /// Valor atual da configuração
        /// </summary>
        [Column("Value")]
        public string Value
        {
            get => _value;
            set
            {
                // The value is always stored as a string whatever the Type, so callers convert it.
                // Ordinal comparison, and null and empty string count as different.
                if (string.Equals(_value, value, StringComparison.Ordinal)) return;
                _value = value;
                OnPropertyChanged(nameof(Value));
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
