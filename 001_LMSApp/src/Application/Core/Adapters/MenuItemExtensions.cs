using System.Collections.Generic;
using System.Linq;
using LMS.App.Domain.Entities.Core.Menu;
using LMS.App.Domain.Identifiers.Core;
using LMSDTO = LMS.App.DTO.Core;

namespace LMS.App.Application.Core.Adapters
{
    public static class MenuItemExtensions
    {
        /// <summary>
        /// The result is a deferred Select: items are converted again each time it is enumerated,
        /// so changes made to one enumeration's objects, such as Unselect, are not seen by the next
        /// unless the caller materializes the sequence.
        /// </summary>
        public static IEnumerable<MenuItem> ToDomain(this IEnumerable<LMSDTO.MenuItemDTO> value, int platformId, int userId)
        {
            if (value == null)
            {
                return null;
            }

            return value
                .Select(x => x.ToDomain(platformId, userId));
        }

        public static MenuItem ToDomain(this LMSDTO.MenuItemDTO value, int platformId, int userId)
        {
            if (value == null)
            {
                return null;
            }

            // PlatformId and UserId come from the caller's arguments.
            return new MenuItem
            {
                PlatformId = platformId,
                UserId = userId,
                Text = value.Text,
                Identifier = value.Identifier,
                Url = value.Url,
                Icon = ParseIcon(value.Identifier),
                IsSelected = value.Selected
            };
        }

        public static IEnumerable<LMSDTO.MenuItemDTO> ToDTO(this IEnumerable<MenuItem> value)
        {
            if (value == null)
            {
                return null;
            }

            return value
                .Select(x => x.ToDTO());
        }

        public static LMSDTO.MenuItemDTO ToDTO(this MenuItem value)
        {
            if (value == null)
            {
                return null;
            }

            return new LMSDTO.MenuItemDTO
            {
                Text = value.Text,
                Identifier = value.Identifier,
                Url = value.Url,
                Icon = value.Icon,
                Selected = value.IsSelected
            };
        }

        /// <summary>
        /// A null sequence is not checked here, so foreach on it throws; every enumerated item has
        /// its flag set to false.
        /// </summary>
        public static void Unselect(this IEnumerable<MenuItem> values)
        {
            foreach (var value in values)
            {
                value.IsSelected = false;
            }
        }

        public static void Unselect(this MenuItem value)
        {
            value.IsSelected = false;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so an identifier of "home" misses the "Home" case
        /// and gets IconIdentifier.Link, as does null or any unlisted value.
        /// </summary>
        private static string ParseIcon(string identifier)
        {
            switch (identifier)
            {
                case "CatalogoCursos":
                    return IconIdentifier.CourseCatalog;
                case "CentralAjuda":
                    return IconIdentifier.Faq;
                case "Forum":
                    return IconIdentifier.Forum;
                case "Gamification":
                    return IconIdentifier.Gamification;
                case "Comunidade":
                    return IconIdentifier.Community;
                case "Historico":
                    return IconIdentifier.History;
                case "Home":
                    return IconIdentifier.Home;
                case "CentralMensagens":
                    return IconIdentifier.Message;
                case "MidiaDigital":
                    return IconIdentifier.Media;
                case "MuralAvisos":
                    return IconIdentifier.NoticeBoard;
                case "Noticias":
                    return IconIdentifier.News;
                case "MeuPainel":
                    return IconIdentifier.MyPanel;
                case "Pesquisas":
                    return IconIdentifier.Survey;
                case "Treinamentos":
                    return IconIdentifier.Training;
                case "CalendarioCursos":
                    return IconIdentifier.Calendar;
                default:
                    return IconIdentifier.Link;
            }
        }
    }
}
