/*
 * Holds a user's identity and display data: a numeric UserId, a LegacyId kept beside it, a name
 * and an avatar string.
 */
using System.ComponentModel;

namespace LMS.App.DTO.Security
{
    public class UserDTO : INotifyPropertyChanged
    {
        public int UserId { get; set; }

        public int LegacyId { get; set; }
        
        public string Name { get; set; }

        public string Avatar { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
