/*
 * Pairs a menu entry with a flag for whether it can currently be opened, notifying bindings when
 * either one changes.
 */
using LMS.App.Domain.Entities.Core.Menu;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.UI.ViewModels.Home
{
    public class HomePageMenuItem : INotifyPropertyChanged
    {
        private MenuItem _item;
        private bool _isAccessible;

        public event PropertyChangedEventHandler PropertyChanged;

        public MenuItem Item
        {
            get => _item;
            set
            {
                // The static object.Equals treats two nulls as equal and otherwise uses the item's
                // own Equals, so an equal item raises no notification.
                if (Equals(_item, value))
                    return;

                _item = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The home page view model sets this from connectivity and the entry's offline flag.
        /// </summary>
        public bool IsAccessible
        {
            get => _isAccessible;
            set
            {
                if (_isAccessible == value)
                    return;

                _isAccessible = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
