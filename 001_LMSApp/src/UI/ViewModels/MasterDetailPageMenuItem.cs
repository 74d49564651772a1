/*
 * Holds a menu item and whether it is accessible as a bindable object. Each setter raises
 * PropertyChanged with a cached event-args instance, and only when the stored value actually
 * changes, so bound menu views refresh only when something differs.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Entities.Core.Menu;
using PropertyChangedEventArgsCache = LMS.App.PropertyChangedEventArgsExtender;

namespace LMS.App.UI.ViewModels
{
    public class MasterDetailPageMenuItem : INotifyPropertyChanged
    {
        #region Private Members

        private MenuItem _item;
        private bool _isAccessible;

        #endregion

        #region Public Properties

        public MenuItem Item
        {
            get => _item;
            set
            {
                // The static Equals handles null on either side, so assigning null over null, or
                // an equal item, raises no event.
                if (Equals(_item, value))
                    return;

                _item = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.Item);
            }
        }

        public bool IsAccessible
        {
            get => _isAccessible;
            set
            {
                if (_isAccessible == value)
                    return;

                _isAccessible = value;
                OnPropertyChanged(PropertyChangedEventArgsCache.IsAccessible);
            }
        }

        #endregion

        #region INotifyPropertyChanged members

        /// <summary>
        /// The attribute targets the compiler-generated backing field of the event, so subscribers
        /// are left out if this object is binary-serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            => PropertyChanged?.Invoke(this, eventArgs);

        #endregion
    }
}
