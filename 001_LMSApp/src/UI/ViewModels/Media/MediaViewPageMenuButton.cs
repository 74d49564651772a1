/*
 * Holds the label, selected state and accessibility of one menu button for the media view, raising
 * PropertyChanged only when a value actually changes, so bindings update without redundant events.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.UI.ViewModels.Media
{
    public class MediaViewPageMenuButton : INotifyPropertyChanged
    {
        private string _text;
        private bool _isSelected;
        private bool _isAccessible;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Text
        {
            get => _text;
            set
            {
                // The ordinal comparison counts strings that differ only in case as changed.
                if (string.Equals(_text, value, System.StringComparison.Ordinal))
                    return;

                _text = value;
                OnPropertyChanged();
            }
        }

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value;
                OnPropertyChanged();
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
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName supplies the property name, so each setter notifies for itself.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
