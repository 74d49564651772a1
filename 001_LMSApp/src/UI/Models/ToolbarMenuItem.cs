using System;
using System.ComponentModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace LMS.App.UI.Models
{
    /// <summary>
    /// One toolbar action. Primary items get their own button; secondary items are listed in the
    /// secondary menu. Only Badge raises change, because the button redraws its badge on it.
    /// </summary>
    public class ToolbarMenuItem : INotifyPropertyChanged
    {
        #region Private Members

        private int _badge;

        #endregion

        #region Public Properties

        /// <summary>
        /// Svg file name, e.g. "icon_settings.svg".
        /// </summary>
        public string Icon { get; set; }

        public string Text { get; set; }

        public ToolbarItemOrder Order { get; set; }

        public ICommand Command { get; set; }

        public object CommandParameter { get; set; }

        public int Badge
        {
            get => _badge;
            set
            {
                if (_badge == value)
                    return;

                _badge = value;
                OnPropertyChanged(PropertyChangedEventArgsExtender.Badge);
            }
        }

        #endregion

        #region INotifyPropertyChanged members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
            => PropertyChanged?.Invoke(this, eventArgs);

        #endregion
    }
}
