using LMS.App.Domain.Contracts.Domain;
using System;
using System.ComponentModel;
using SQLite;

namespace LMS.App.Domain.Entities.Core.Menu
{
    /// <summary>
    /// Entidade de item de menu
    /// </summary>
    [Table("MenuItem")]
    public class MenuItem : IEntity, INotifyPropertyChanged
    {
        /****************************************
         * Private variables
         ***************************************/

        /// <summary>
        /// Private attribute to store identifier (PK)
        /// </summary>
        private int _id;

        /// <summary>
        /// Private attribute to store platform identifier (FK)
        /// </summary>
        private int _platformId;

        /// <summary>
        /// Private attribute to store user identifier (FK)
        /// </summary>
        private int _userId;

        /// <summary>
        /// Private attribute to store menu item text
        /// </summary>
        private string _text;

        /// <summary>
        /// Private attribute to store menu item identifier
        /// </summary>
        private string _identifier;

        /// <summary>
        /// Private attribute to store menu item url
        /// </summary>
        private string _url;

        /// <summary>
        /// Private attribute to store menu ticon image name
        /// </summary>
        private string _icon;

        /// <summary>
        /// Private attribute to store menu item selection
        /// </summary>
        private bool _isSelected;

        /****************************************
         * Public properties
         ***************************************/

        /// <summary>
        /// Identificador do item de menu
        /// </summary>
        [Column("Id")]
        [PrimaryKey]
        [AutoIncrement]
        public int Id
        {
            // SQLite assigns this on insert. The guard keeps a reload with the same key from
            // raising a change event.
            get => _id;
            set
            {
                if (_id == value) return;
                _id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        /// <summary>
        /// Identificador da plataforma ao qual este item de menu está associado (FK)
        /// </summary>
        [Column("PlatformId")]
        public int PlatformId
        {
            get => _platformId;
            set
            {
                // Rows are tied to one platform and one user, so both keys have to be set before
                // the row is saved, or it is stored under 0.
                if (_platformId == value) return;
                _platformId = value;
                OnPropertyChanged(nameof(PlatformId));
            }
        }

        /// <summary>
        /// Identificador do usuário ao qual este item de menu está associado (FK)
        /// </summary>
        [Column("UserId")]
        public int UserId
        {
            get => _userId;
            set
            {
                if (_userId == value) return;
                _userId = value;
                OnPropertyChanged(nameof(UserId));
            }
        }

        /// <summary>
        /// Texto exibido do item de menu
        /// </summary>
        [Column("Text")]
        public string Text
        {
            get => _text;
            set
            {
                if (string.Equals(_text, value, StringComparison.Ordinal)) return;
                _text = value;
                OnPropertyChanged(nameof(Text));
            }
        }

        /// <summary>
        /// Identificador do item de menu
        /// </summary>
        [Column("Identifier")]
        public string Identifier
        {
            get => _identifier;
            set
            {
                if (string.Equals(_identifier, value, StringComparison.Ordinal)) return;
                _identifier = value;
                // IsAccessibleOffline is computed from Identifier and has no setter, so its change
                // has to be announced here. Without this, bound views would keep the old offline
                // state after Identifier changes.
                OnPropertyChanged(nameof(IsAccessibleOffline));
                // Both events fire after the field is assigned, so a handler of either one reads
                // the new Identifier.
                OnPropertyChanged(nameof(Identifier));
            }
        }

        /// <summary>
        /// Url para redirecinamento (opcional)
        /// </summary>
        [Column("Url")]
        public string Url
        {
            get => _url;
            set
            {
                if (string.Equals(_url, value, StringComparison.Ordinal)) return;
                _url = value;
                OnPropertyChanged(nameof(Url));
            }
        }

        /// <summary>
        /// Nome do arquivo (png, svg) para o ícone do item de menu
        /// </summary>
        [Column("Icon")]
        public string Icon
        {
            get => _icon;
            set
            {
                if (string.Equals(_icon, value, StringComparison.Ordinal)) return;
                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }

        /// <summary>
        /// Define se o item de menu está selecionaod
        /// </summary>
        [Ignore]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Marked Ignore, so selection is never stored. Every item loaded from the database
                // starts unselected.
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        /// <summary>
        /// Verifica se o item de menu que está sendo acessado é exibido offline
        /// </summary>
        [Ignore]
        public bool IsAccessibleOffline
        {
            // Exact, case-sensitive match against three identifiers. Any other value, including
            // null, gives false. For example, "Settings" gives false and "settings" gives true. If
            // this list changes, it stays in step with Identifier on its own, because the
            // notification is already raised in the Identifier setter.
            get => Identifier == "MeuPainel" ||
                   Identifier == "MidiaDigital" ||
                   Identifier == "settings";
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
            // Null-conditional, so raising the event before any view binds does nothing and does
            // not throw.
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Create a event to identify property changed by name
        /// </summary>
        /// <param name="propertyName">Name of changed property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Names come from nameof, so they always match a real property.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
    }
}
