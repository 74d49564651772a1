/*
 * Holds one notification for display: an id, a title, the text in three forms (plain, HTML and
 * reduced), a target, the creation time and a URL. It is a plain property bag with no logic.
 */
using LMS.App.Domain.Enum.Notification;
using System;
using System.ComponentModel;

namespace LMS.App.DTO.Notification
{
    /// <summary>
    /// All members are virtual, so a subclass or proxy can override any of them.
    /// </summary>
    public class NotificationBasicDTO : INotifyPropertyChanged
    {
        public virtual long NotificationId { get; set; }

        public virtual string Title { get; set; }

        public virtual string Text { get; set; }

        public virtual string HtmlText { get; set; }

        public virtual string ReducedText { get; set; }

        public virtual NotificationTarget Target { get; set; }

        public virtual DateTime CreatedOn { get; set; }

        public virtual string Url { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
