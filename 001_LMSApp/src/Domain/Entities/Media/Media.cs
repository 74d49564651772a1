/*
 * Maps one row of the SQLite table "Media" through SQLite-net attributes and notifies listeners of
 * property changes. Properties marked Column are stored and loaded. Properties marked Ignore live
 * only in memory and are never written or read by the table mapping. Every setter follows the same
 * pattern: it compares with the backing field, returns early when equal, and otherwise stores the
 * value and raises PropertyChanged with the property's name.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Contracts.Domain;
using SQLite;

namespace LMS.App.Domain.Entities.Media
{
    /// <summary>
    /// The table name comes from nameof, so renaming the class renames the table. Rows already
    /// saved under "Media" would then no longer be read.
    /// </summary>
    [Table(nameof(Media))]
    public class Media : IEntity, INotifyPropertyChanged
    {
        /// <summary>
        /// The backing fields start at their CLR defaults: null for strings and nullable dates, 0,
        /// false, 0.0, and DateTime.MinValue for createdOn.
        /// </summary>
        private int id;
        private int platformId;
        private int userId;
        private int mediaId;
        private int typeId;
        private string typeName;
        private string typeIcon;
        private string typeText;
        private string name;
        private string description;
        private string imagePath;
        private string mediaPath;
        private DateTime createdOn;
        private bool visibleOnMedias;
        private DateTime? initialDate;
        private DateTime? finalDate;
        private string downloadUrl;
        private string playerUrl;
        private string viewUrl;
        private string thumbUrl;
        private string categories;
        private bool allowDownload;
        private int viewCount;
        private int commentsCount;
        private double rating;

        /// <summary>
        /// Id is 0 until the row is inserted. SQLite-net then writes the generated key back through
        /// this setter, so a listener sees an Id change after insert.
        /// </summary>
        [Column(nameof(Id))]
        [PrimaryKey]
        [AutoIncrement]
        public int Id {
            get => id;
            set
            {
                // An integer equality guard: assigning the current value raises no event.
                if (id == value) return;

                id = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Id)));
            }
        }

        [Column(nameof(PlatformId))]
        public int PlatformId {
            get => platformId;
            set
            {
                if (platformId == value) return;

                platformId = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PlatformId)));
            }
        }

        [Column(nameof(UserId))]
        public int UserId {
            get => userId;
            set
            {
                if (userId == value) return;

                userId = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UserId)));
            }
        }

        /// <summary>
        /// MediaId is an ordinary column, separate from the auto-increment Id, and no uniqueness is
        /// declared on it here.
        /// </summary>
        [Column(nameof(MediaId))]
        public int MediaId {
            get => mediaId;
            set
            {
                if (mediaId == value) return;

                mediaId = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MediaId)));
            }
        }

        [Column(nameof(TypeId))]
        public int TypeId {
            get => typeId;
            set
            {
                if (typeId == value) return;

                typeId = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TypeId)));
            }
        }

        [Column(nameof(TypeName))]
        public string TypeName {
            get => typeName;
            set
            {
                // This is the same ordinal guard the other string setters use. Null against null
                // is equal, but null against "" is a change and fires the event.
                if (string.Equals(typeName, value, StringComparison.Ordinal)) return;

                typeName = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TypeName)));
            }
        }

        [Column(nameof(TypeIcon))]
        public string TypeIcon {
            get => typeIcon;
            set
            {
                if (string.Equals(typeIcon, value, StringComparison.Ordinal)) return;

                typeIcon = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TypeIcon)));
            }
        }

        [Column(nameof(TypeText))]
        public string TypeText {
            get => typeText;
            set
            {
                if (string.Equals(typeText, value, StringComparison.Ordinal)) return;

                typeText = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TypeText)));
            }
        }

        [Column(nameof(Name))]
        public string Name {
            get => name;
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal)) return;

                name = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        [Column(nameof(Description))]
        public string Description {
            get => description;
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal)) return;

                description = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Description)));
            }
        }

        [Column(nameof(ImagePath))]
        public string ImagePath {
            get => imagePath;
            set
            {
                if (string.Equals(imagePath, value, StringComparison.Ordinal)) return;

                imagePath = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImagePath)));
            }
        }

        [Column(nameof(MediaPath))]
        public string MediaPath {
            get => mediaPath;
            set
            {
                if (string.Equals(mediaPath, value, StringComparison.Ordinal)) return;

                mediaPath = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MediaPath)));
            }
        }

        [Column(nameof(CreatedOn))]
        public DateTime CreatedOn {
            get => createdOn;
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind. A Utc value and a Local
                // value with the same ticks count as equal, so no event fires and Kind stays as it
                // was.
                if (DateTime.Equals(createdOn, value)) return;

                createdOn = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CreatedOn)));
            }
        }

        [Column(nameof(VisibleOnMedias))]
        public bool VisibleOnMedias {
            get => visibleOnMedias;
            set
            {
                if (visibleOnMedias == value) return;

                visibleOnMedias = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(VisibleOnMedias)));
            }
        }

        /// <summary>
        /// InitialDate and FinalDate are nullable columns and can hold NULL. They are set
        /// independently, and no ordering between them is checked here.
        /// </summary>
        [Column(nameof(InitialDate))]
        public DateTime? InitialDate {
            get => initialDate;
            set
            {
                // Nullable.Equals treats two nulls as equal and null against any date as
                // different. Two dates compare by ticks, as in CreatedOn.
                if (Nullable.Equals(initialDate, value)) return;

                initialDate = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(InitialDate)));
            }
        }

        [Column(nameof(FinalDate))]
        public DateTime? FinalDate {
            get => finalDate;
            set
            {
                if (Nullable.Equals(finalDate, value)) return;

                finalDate = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(FinalDate)));
            }
        }

        /// <summary>
        /// From here to the end of the class, properties are Ignore. A Media loaded from the table
        /// comes back with these at null, false or 0 until code fills them, and saving it does not
        /// store them.
        /// </summary>
        [Ignore]
        public string DownloadUrl {
            get => downloadUrl;
            set
            {
                if (string.Equals(downloadUrl, value, StringComparison.Ordinal)) return;

                downloadUrl = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(DownloadUrl)));
            }
        }

        [Ignore]
        public string PlayerUrl {
            get => playerUrl;
            set
            {
                if (string.Equals(playerUrl, value, StringComparison.Ordinal)) return;

                playerUrl = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PlayerUrl)));
            }
        }

        [Ignore]
        public string ViewUrl {
            get => viewUrl;
            set
            {
                if (string.Equals(viewUrl, value, StringComparison.Ordinal)) return;

                viewUrl = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ViewUrl)));
            }
        }

        [Ignore]
        public string ThumbUrl {
            get => thumbUrl;
            set
            {
                if (string.Equals(thumbUrl, value, StringComparison.Ordinal)) return;

                thumbUrl = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ThumbUrl)));
            }
        }

        [Ignore]
        public string Categories {
            get => categories;
            set
            {
                if (string.Equals(categories, value, StringComparison.Ordinal)) return;

                categories = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Categories)));
            }
        }

        /// <summary>
        /// AllowDownload is not stored, so every loaded row reads false until it is set.
        /// </summary>
        [Ignore]
        public bool AllowDownload {
            get => allowDownload;
            set
            {
                if (allowDownload == value) return;

                allowDownload = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(AllowDownload)));
            }
        }

        /// <summary>
        /// ViewCount and CommentsCount are in-memory only. A save followed by a load resets them to
        /// 0.
        /// </summary>
        [Ignore]
        public int ViewCount {
            get => viewCount;
            set
            {
                if (viewCount == value) return;

                viewCount = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ViewCount)));
            }
        }

        [Ignore]
        public int CommentsCount {
            get => commentsCount;
            set
            {
                if (commentsCount == value) return;

                commentsCount = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(CommentsCount)));
            }
        }

        [Ignore]
        public double Rating {
            get => rating;
            set
            {
                // Double equality treats NaN as unequal to itself. Assigning NaN over a stored NaN
                // therefore raises PropertyChanged on every assignment.
                if (rating == value) return;

                rating = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Rating)));
            }
        }


        /// <summary>
        /// Keeps the event's delegate field out of binary serialization, so subscribers are not
        /// carried along with the entity.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional Invoke reads the delegate once, so a handler removed mid-call
        /// cannot cause a null dereference. The method is protected so subclasses can raise the
        /// event for their own properties.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
