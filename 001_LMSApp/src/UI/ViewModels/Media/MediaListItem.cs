/*
 * Holds one media entry's display state for a list: the media entity, its thumbnail URL and two
 * download flags. Each setter ignores a value equal to the current one. Otherwise it stores the
 * value and raises PropertyChanged with a shared, pre-built event-args instance, so bindings
 * refresh only on real changes. The derived IsDownloadingOrDownloaded has no setter of its own, so
 * both flag setters announce it as well.
 */
namespace LMS.App.UI.ViewModels.Media
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using LMS.App.Domain.Entities.Media;
    using CachedPropertyChangedEventArgs = LMS.App.PropertyChangedEventArgsExtender;

    public class MediaListItem : INotifyPropertyChanged
    {
        private Media _media;
        private string _thumbUrl;
        private bool _isDownloading;
        private bool _isDownloaded;

        public Media Media
        {
            get { return _media; }
            set
            {
                // Static object.Equals is null-safe and uses Media's Equals override if it has
                // one, otherwise reference equality.
                if (Equals(_media, value))
                {
                    return;
                }

                _media = value;
                OnPropertyChanged(CachedPropertyChangedEventArgs.Media);
            }
        }

        public string ThumbUrl
        {
            get { return _thumbUrl; }
            set
            {
                // string.Equals compares ordinally and handles null, so null to null raises
                // nothing while null to an empty string counts as a change.
                if (string.Equals(_thumbUrl, value))
                {
                    return;
                }

                _thumbUrl = value;
                OnPropertyChanged(CachedPropertyChangedEventArgs.ThumbUrl);
            }
        }

        /// <summary>
        /// Computed on each read; bindings see it change only because the IsDownloading and
        /// IsDownloaded setters raise its notification.
        /// </summary>
        public bool IsDownloadingOrDownloaded => IsDownloading || IsDownloaded;

        public bool IsDownloading
        {
            get { return _isDownloading; }
            set
            {
                if (_isDownloading == value)
                {
                    return;
                }

                _isDownloading = value;
                // The combined flag is announced before the flag itself, so a listener reacting to
                // IsDownloading already finds IsDownloadingOrDownloaded notified.
                OnPropertyChanged(CachedPropertyChangedEventArgs.IsDownloadingOrDownloaded);
                OnPropertyChanged(CachedPropertyChangedEventArgs.IsDownloading);
            }
        }

        public bool IsDownloaded
        {
            get { return _isDownloaded; }
            set
            {
                if (_isDownloaded == value)
                {
                    return;
                }

                _isDownloaded = value;
                OnPropertyChanged(CachedPropertyChangedEventArgs.IsDownloadingOrDownloaded);
                OnPropertyChanged(CachedPropertyChangedEventArgs.IsDownloaded);
            }
        }

        /// <summary>
        /// The field: target puts NonSerialized on the compiler-made event field, so subscribed
        /// handlers are left out when the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // With no subscribers the null-conditional call does nothing.
            this.PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
