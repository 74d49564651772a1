/*
 * Holds the image, title and text of one carousel slide and raises PropertyChanged when one of
 * them takes a new value, so bound views refresh. Each setter compares ordinally and returns early
 * on an unchanged value, so assigning the same string again raises no event.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LMS.App.UI.ViewModels.Home
{
    public class CarouselItem : INotifyPropertyChanged
    {
        private string _image;
        private string _title;
        private string _text;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Image
        {
            get => _image;
            set
            {
                if (string.Equals(_image, value, System.StringComparison.Ordinal))
                    return;

                _image = value;
                OnPropertyChanged();
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, System.StringComparison.Ordinal))
                    return;

                _title = value;
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get => _text;
            set
            {
                if (string.Equals(_text, value, System.StringComparison.Ordinal))
                    return;

                _text = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name, so setters call this with no
        /// argument; the null-conditional invoke skips raising when nothing is subscribed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
