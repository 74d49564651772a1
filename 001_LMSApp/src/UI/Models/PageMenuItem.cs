/*
 * Holds one tab's icon, text, selection and access for a bound page menu. IsSelected and
 * IsAccessible raise PropertyChanged only when their value actually changes, using shared
 * event-args instances from PropertyChangedEventArgsExtender. Icon and Text raise nothing, so
 * changes made to them after binding do not reach the view.
 */
using System;
using System.ComponentModel;

namespace LMS.App.UI.Models
{
    /// <summary>
    /// One tab of a page menu; selection and access change while the page is shown, so both raise
    /// change.
    /// </summary>
    public class PageMenuItem : INotifyPropertyChanged
    {
        #region Private Members

        private bool _isSelected;
        private bool _isAccessible;

        #endregion

        #region Public Properties

        /// <summary>
        /// FontAwesome key, e.g. "fa-globe".
        /// </summary>
        public string Icon { get; set; }

        public string Text { get; set; }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                // Returning early on an equal value keeps repeated sets from notifying bindings
                // again.
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.IsSelected);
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
                OnPropertyChanged(PropertyChangedEventArgsExtender.IsAccessible);
            }
        }

        #endregion

        #region INotifyPropertyChanged members

        /// <summary>
        /// The attribute applies to the event's backing field, keeping the subscriber list out of
        /// binary serialization of the item.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, so a subclass can raise change for its own properties through the same event.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            => PropertyChanged?.Invoke(this, eventArgs);

        #endregion
    }
}
