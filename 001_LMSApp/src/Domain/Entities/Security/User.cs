/*
 * Maps one row of the SQLite table "User". Every property carries a Column attribute and is stored
 * and loaded by SQLite-net. Each setter raises PropertyChanged only when the value actually
 * changes, using ordinal comparison for strings, value equality for ints and bools, and tick
 * equality for LastLogin.
 */
using System;
using System.ComponentModel;
using LMS.App.Domain.Contracts.Domain;
using SQLite;

namespace LMS.App.Domain.Entities.Security
{
    /// <summary>
    /// The table name is taken from the class name through nameof, so renaming the class changes
    /// which table is read.
    /// </summary>
    [Table(nameof(User))]
    public class User : IEntity, INotifyPropertyChanged
    {
        private int id;
        private int platformId;
        private int userId;
        private int userSystemLegacyId;
        private string name;
        private string avatar;
        private string login;
        private string password;
        private bool isLogged;
        private DateTime lastLogin;

        /// <summary>
        /// Id is 0 until insert, when SQLite-net assigns the auto-increment key through this
        /// setter.
        /// </summary>
        [Column(nameof(Id))]
        [PrimaryKey]
        [AutoIncrement]
        public int Id {
            get => id;
            set
            {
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

        [Column(nameof(UserSystemLegacyId))]
        public int UserSystemLegacyId {
            get => userSystemLegacyId;
            set
            {
                if (userSystemLegacyId == value) return;

                userSystemLegacyId = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UserSystemLegacyId)));
            }
        }

        [Column(nameof(Name))]
        public string Name {
            get => name;
            set
            {
                // Ordinal comparison means that a name differing only in letter case counts as a
                // change and raises the event.
                if (string.Equals(name, value, StringComparison.Ordinal)) return;

                name = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
            }
        }

        [Column(nameof(Avatar))]
        public string Avatar {
            get => avatar;
            set
            {
                if (string.Equals(avatar, value, StringComparison.Ordinal)) return;

                avatar = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Avatar)));
            }
        }

        [Column(nameof(Login))]
        public string Login {
            get => login;
            set
            {
                if (string.Equals(login, value, StringComparison.Ordinal)) return;

                login = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Login)));
            }
        }

        [Column(nameof(Password))]
        public string Password {
            get => password;
            set
            {
                if (string.Equals(password, value, StringComparison.Ordinal)) return;

                password = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Password)));
            }
        }

        /// <summary>
        /// IsLogged and LastLogin are set independently. Nothing in this class updates one when the
        /// other changes.
        /// </summary>
        [Column(nameof(IsLogged))]
        public bool IsLogged {
            get => isLogged;
            set
            {
                if (isLogged == value) return;

                isLogged = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsLogged)));
            }
        }

        [Column(nameof(LastLogin))]
        public DateTime LastLogin {
            get => lastLogin;
            set
            {
                // The comparison is by ticks, ignoring Kind. LastLogin reads DateTime.MinValue
                // until assigned.
                if (DateTime.Equals(lastLogin, value)) return;

                lastLogin = value;

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LastLogin)));
            }
        }


        /// <summary>
        /// Keeps the event's delegate field out of binary serialization, so subscribers are not
        /// serialized with the user.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
