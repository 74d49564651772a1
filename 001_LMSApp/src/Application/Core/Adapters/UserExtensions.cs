/*
 * Converts users between the User entity and UserDTO, renaming UserSystemLegacyId to LegacyId in
 * both directions; null maps to null, and the collection overload projects lazily.
 */
using System.Collections.Generic;
using System.Linq;
using LMS.App.Domain.Entities.Security;
using LMS.App.DTO.Security;

namespace LMS.App.Application.Core.Adapters
{
    public static class UserExtensions
    {
        public static IEnumerable<UserDTO> ToDTO(this IEnumerable<User> value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Select(x => x.ToDTO());
        }

        public static UserDTO ToDTO(this User value)
        {
            if (value == null)
            {
                return null;
            }

            return new UserDTO
            {
                UserId = value.UserId,
                LegacyId = value.UserSystemLegacyId,
                Name = value.Name,
                Avatar = value.Avatar
            };
        }

        /// <summary>
        /// Overwrites UserId as well as the legacy id, name and avatar, so the entity takes on the
        /// DTO's identity; a null on either side returns the entity untouched.
        /// </summary>
        public static User UpdatePropertiesFromDTO(this User value, UserDTO newValues)
        {
            if (value == null || newValues == null)
            {
                return value;
            }

            value.UserId = newValues.UserId;
            value.UserSystemLegacyId = newValues.LegacyId;
            value.Name = newValues.Name;
            value.Avatar = newValues.Avatar;

            return value;
        }
    }
}
