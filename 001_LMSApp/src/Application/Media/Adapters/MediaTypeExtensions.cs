/*
 * Maps media entities and the view-model MediaType enum to MediaTypeBasicDTO.
 */
using LMS.App.Domain.Entities.Media;
using LMS.App.DTO.Media;
using System.Collections.Generic;
using System.Linq;
using LMS.App.UI.ViewModels.Enums;

namespace LMS.App.Application.Media.Adapters
{
    public static class MediaTypeExtensions
    {
        /// <summary>
        /// A null collection and null items both map to null, and the projection is lazy.
        /// </summary>
        public static IEnumerable<MediaTypeBasicDTO> ToTypeDTO(this IEnumerable<Domain.Entities.Media.Media> value)
        {
            if (value == null)
                return null;
            return value.Select(x => x.ToTypeDTO());
        }

        public static MediaTypeBasicDTO ToTypeDTO(this Domain.Entities.Media.Media value)
        {
            if (value == null)
                return null;

            return new MediaTypeBasicDTO
            {
                MediaTypeId = value.TypeId,
                Name = value.TypeName,
                Icon = value.TypeIcon,
                Text= value.TypeText
            };
        }

        /// <summary>
        /// Only Name is set here: Video becomes Vídeo and every other MediaType becomes Imagem,
        /// while the id, icon and text keep their default values.
        /// </summary>
        public static MediaTypeBasicDTO ToTypeDTO(this MediaType mediaType)
        {
            MediaTypeBasicDTO dto = new MediaTypeBasicDTO();
            if (mediaType == MediaType.Video)
            {
                dto.Name = "Vídeo";
            }
            else {
                dto.Name = "Imagem";
            }
            return dto;
        }
    }
}
