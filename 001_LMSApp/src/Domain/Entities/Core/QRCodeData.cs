using LMS.App.Domain.Enum.Core;
using System;
using System.ComponentModel;

namespace LMS.App.Domain.Entities.Core
{
    /// <summary>
    /// Entidade de dados retirados da leitura do QR Code
    /// </summary>
    public class QRCodeData : INotifyPropertyChanged
    {
        #region Private variables

        /// <summary>
        /// Private attribute to store action
        /// </summary>
        private QRCodeDataAction _action;

        /// <summary>
        /// Private attribute to store class identifier
        /// </summary>
        private int _classId;

        /// <summary>
        /// Private attribute to store topic identifier
        /// </summary>
        private int _topicId;

        /// <summary>
        /// Private attribute to store class name
        /// </summary>
        private string _class;

        /// <summary>
        /// Private attribute to store course name
        /// </summary>
        private string _course;

        /// <summary>
        /// Private attribute to store topic name
        /// </summary>
        private string _topic;

        #endregion

        #region Public properties

        /// <summary>
        /// Tipo de ação da leitura do QR Code
        /// </summary>
        public QRCodeDataAction Action
        {
            get => _action;
            set
            {
                // This record has no table or key, so it only lives in memory while the QR code
                // result is handled. An unchanged action raises no event.
                if (_action == value) return;
                _action = value;
                OnPropertyChanged(nameof(Action));
            }
        }

        /// <summary>
        /// Turma da chamada de frequência, se houver
        /// </summary>
        public int ClassId
        {
            get => _classId;
            set
            {
                // Zero is the int default, so it is what remains when the code carries no class.
                // Setting 0 on a new instance raises no event.
                if (_classId == value) return;
                _classId = value;
                OnPropertyChanged(nameof(ClassId));
            }
        }

        /// <summary>
        /// Tema da chamada de frequência, se houver
        /// </summary>
        public int TopicId
        {
            get => _topicId;
            set
            {
                // As with ClassId, 0 is what remains when no topic is present, and setting it
                // again raises no event.
                if (_topicId == value) return;
                _topicId = value;
                OnPropertyChanged(nameof(TopicId));
            }
        }

        /// <summary>
        /// Nome da turma da chamada de frequência, se houver
        /// </summary>
        public string Class
        {
            get => _class;
            set
            {
                // Ordinal comparison, so a change only in letter case notifies. Null and empty
                // string count as different values.
                if (string.Equals(_class, value, StringComparison.Ordinal)) return;
                _class = value;
                OnPropertyChanged(nameof(Class));
            }
        }

        /// <summary>
        /// Nome do curso da chamada de frequência, se houver
        /// </summary>
        public string Course
        {
            get => _course;
            set
            {
                if (string.Equals(_course, value, StringComparison.Ordinal)) return;
                _course = value;
                OnPropertyChanged(nameof(Course));
            }
        }

        /// <summary>
        /// Nome do tema da chamada de frequência, se houver
        /// </summary>
        public string Topic
        {
            get => _topic;
            set
            {
                if (string.Equals(_topic, value, StringComparison.Ordinal)) return;
                _topic = value;
                OnPropertyChanged(nameof(Topic));
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Store delegate property changed event
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Create a event to identify property changed
        /// </summary>
        /// <param name="eventArgs">Source event arguments</param>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Raised with the null-conditional operator, so nothing happens when no screen has
            // subscribed.
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Create a event to identify property changed by name
        /// </summary>
        /// <param name="propertyName">Name of changed property</param>
        private void OnPropertyChanged(string propertyName)
        {
            // Takes a nameof name from each setter so bindings match the property exactly.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
