/*
 * Holds the bindable state of one media menu entry: its icon and label, whether it is selected or
 * accessible, and its filter settings. The filter settings are whether filtering is on, the filter
 * text and the media types to filter by. Every setter compares the new value with the stored one.
 * Only if they differ does it store the value and raise PropertyChanged with a shared event-args
 * instance from PropertyChangedEventArgsExtender. No property depends on another, so each real
 * change raises exactly one notification.
 */
namespace LMS.App.UI.ViewModels.Media
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using LMS.App.DTO.Media;
    using CachedPropertyChangedEventArgs = LMS.App.PropertyChangedEventArgsExtender;

    public class MediaMenuItem : INotifyPropertyChanged
    {
        private string _icon;
        private string _text;
        private bool _isSelected;
        private bool _isAccessible;
        private bool _isFiltering;
        private string _filterText;
        private IEnumerable<MediaTypeBasicDTO> _filterType;

        public string Icon
        {
            get { return _icon; }
            set
            {
                // string.Equals is ordinal and null-safe: null to null raises nothing, while null
                // to an empty string counts as a change.
                if (string.Equals(_icon, value))
                {
                    return;
                }

                _icon = value;
                this.OnPropertyChanged(CachedPropertyChangedEventArgs.Icon);
            }
        }

        public string Text
        {
            get { return _text; }
            set
            {
                if (string.Equals(_text, value))
                {
                    return;
                }

                _text = value;
                this.OnPropertyChanged(CachedPropertyChangedEventArgs.Text);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Same equality guard written the other way round: the store and notification run
                // only when the flag actually flips.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    this.OnPropertyChanged(CachedPropertyChangedEventArgs.IsSelected);
                };
            }
        }

        public bool IsAccessible
        {
            get
            {
                return _isAccessible;
            }
            set
            {
                if (_isAccessible != value)
                {
                    _isAccessible = value;
                    OnPropertyChanged(CachedPropertyChangedEventArgs.IsAccessible);
                }
            }
        }

        public bool IsFiltering
        {
            get { return _isFiltering; }
            set
            {
                if (_isFiltering == value)
                {
                    return;
                }

                _isFiltering = value;
                this.OnPropertyChanged(CachedPropertyChangedEventArgs.IsFiltering);
            }
        }

        public string FilterText
        {
            get
            {
                return _filterText;
            }
            set
            {
                if (string.Equals(_filterText, value))
                {
                    return;
                }

                _filterText = value;
                OnPropertyChanged(CachedPropertyChangedEventArgs.FilterText);
            }
        }

        public IEnumerable<MediaTypeBasicDTO> FilterType
        {
            get { return _filterType; }
            set
            {
                // Unless the assigned sequence type overrides Equals, this is reference equality.
                // A new list with the same media types still notifies, while adding to or removing
                // from the list already assigned raises nothing, so a fresh sequence must be
                // assigned for bindings to see changed types.
                if (Equals(_filterType, value))
                {
                    return;
                }

                _filterType = value;
                OnPropertyChanged(CachedPropertyChangedEventArgs.FilterType);
            }
        }

        /// <summary>
        /// Field-targeted NonSerialized keeps subscribed handlers out of serialized state.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Handlers run synchronously on the thread that called the setter; with no subscribers
            // this does nothing.
            this.PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
