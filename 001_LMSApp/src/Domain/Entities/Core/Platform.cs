using System;
using System.ComponentModel;
using LMS.App.Domain.Contracts.Domain;
using SQLite;

namespace LMS.App.Domain.Entities.Core
{
    /// <summary>
    /// Entidade de cliente (plataforma)
    /// </summary>
    [Table("Platform")]
    public class Platform : IEntity, INotifyPropertyChanged
    {
        /****************************************
        * Private variables
        ***************************************/

        /// <summary>
        /// Private attribute to store identifier (PK)
        /// </summary>
        private int _id;

        /// <summary>
        /// Private attribute to store name
        /// </summary>
        private string _name;

        /// <summary>
        /// Private attribute to store alias
        /// </summary>
        private string _alias;

        /// <summary>
        /// Private attribute to store passport
        /// </summary>
        private string _passport;

        /// <summary>
        /// Private attribute to store uri
        /// </summary>
        private string _url;

        /// <summary>
        /// Private attribute to store uri net
        /// </summary>
        private string _urlLmsNet;

        /// <summary>
        /// Private attribute to store api uri net
        /// </summary>
        private string _urlApiLmsNet;

        /// <summary>
        /// Private attribute to store logo url
        /// </summary>
        private string _logoUrl;

        /// <summary>
        /// Private attribute to store main color
        /// </summary>
        private string _mainColor;

        /// <summary>
        /// Private attribute to store secondary color
        /// </summary>
        private string _secondaryColor;

        /// <summary>
        /// Private attribute to store last access
        /// </summary>
        private DateTime _lastAccess;

        /****************************************
        * Public properties
        ***************************************/

        /// <summary>
        /// Identificador do cliente (plataforma)
        /// </summary>
        [Column("Id")]
        [PrimaryKey, AutoIncrement]
        public int Id
        {
            // Id is set by SQLite on insert (AutoIncrement), so the change event fires when a new
            // row gets its key. The equality guard skips the event when the same key is loaded
            // again.
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// Nome do cliente (plataforma)
        /// </summary>
        [Column("Name")]
        public string Name
        {
            get => _name;
            set
            {
                // Ordinal comparison makes the guard case-sensitive, so a change only in letter
                // case still raises the event. Null and empty string count as different, so going
                // from null to "" notifies.
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Apelido do cliente (plataforma)
        /// </summary>
        [Column("Alias")]
        public string Alias
        {
            get => _alias;
            set
            {
                if (string.Equals(_alias, value, StringComparison.Ordinal)) return;
                _alias = value;
                OnPropertyChanged(nameof(Alias));
            }
        }

        /// <summary>
        /// Passaporte da plataforma
        /// </summary>
        [Column("Passport")]
        public string Passport
        {
            get => _passport;
            set
            {
                if (string.Equals(_passport, value, StringComparison.Ordinal)) return;
                _passport = value;
                OnPropertyChanged(nameof(Passport));
            }
        }

        /// <summary>
        /// URI da plataforma
        /// </summary>
        [Column("Url")]
        public string Url
        {
            get => _url;
            set
            {
                // Same ordinal guard as the other text fields. Bindings on this address only hear
                // about real changes, and assigning an equal value is a no-op.
                if (string.Equals(_url, value, StringComparison.Ordinal)) return;
                _url = value;
                OnPropertyChanged(nameof(Url));
            }
        }

        /// <summary>
        /// URI da plataforma
        /// </summary>
        [Column("UrlLmsNet")]
        public string UrlLmsNet
        {
            get => _urlLmsNet;
            set
            {
                if (string.Equals(_urlLmsNet, value, StringComparison.Ordinal)) return;
                _urlLmsNet = value;
                OnPropertyChanged(nameof(UrlLmsNet));
            }
        }

        /// <summary>
        /// API base URI da plataforma
        /// </summary>
        [Column("UrlApiLmsNet")]
        public string UrlApiLmsNet
        {
            get => _urlApiLmsNet;
            set
            {
                if (string.Equals(_urlApiLmsNet, value, StringComparison.Ordinal)) return;
                _urlApiLmsNet = value;
                OnPropertyChanged(nameof(UrlApiLmsNet));
            }
        }

        /// <summary>
        /// Url do logotipo da plataforma
        /// </summary>
        [Column("LogoUrl")]
        public string LogoUrl
        {
            get => _logoUrl;
            set
            {
                if (string.Equals(_logoUrl, value, StringComparison.Ordinal)) return;
                _logoUrl = value;
                OnPropertyChanged(nameof(LogoUrl));
            }
        }

        /// <summary>
        /// Cor base da plataforma
        /// </summary>
        [Column("MainColor")]
        public string MainColor
        {
            get => _mainColor;
            set
            {
                if (string.Equals(_mainColor, value, StringComparison.Ordinal)) return;
                _mainColor = value;
                OnPropertyChanged(nameof(MainColor));
            }
        }

        /// <summary>
        /// Cor secundária da plataforma
        /// </summary>
        [Column("SecondaryColor")]
        public string SecondaryColor
        {
            get => _secondaryColor;
            set
            {
                if (string.Equals(_secondaryColor, value, StringComparison.Ordinal)) return;
                _secondaryColor = value;
                OnPropertyChanged(nameof(SecondaryColor));
            }
        }

        /// <summary>
        /// Última data de acesso da plataforma
        /// </summary>
        [Column("LastAccess")]
        public DateTime LastAccess
        {
            get => _lastAccess;
            set
            {
                // DateTime.Equals compares ticks only, not Kind. A local and a UTC value with the
                // same ticks count as equal and raise no event, even though they mean different
                // instants.
                if (DateTime.Equals(_lastAccess, value)) return;
                _lastAccess = value;
                OnPropertyChanged(nameof(LastAccess));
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
            // The null-conditional call lets the event be raised safely before any screen has
            // subscribed. The handler is read once, so a handler removed on another thread during
            // the call does not throw.
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Create a event to identify property changed by name
        /// </summary>
        /// <param name="propertyName">Name of changed property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Every setter sends the property name through this overload. The name has to match
            // the public property exactly, which nameof guarantees, or bindings will not refresh.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
