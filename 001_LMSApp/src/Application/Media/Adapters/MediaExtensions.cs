/*
 * Maps media between the two transfer shapes and the domain entity. A basic or full DTO becomes a
 * new entity stamped with the caller's platform and user ids, an entity becomes a full DTO, and an
 * existing entity can be overwritten in place from either DTO. Collection overloads map lazily
 * with Select, so each element is converted only when enumerated, and a null collection or item
 * yields null. Full-DTO mapping flattens the nested type object into four type fields and joins
 * category texts into one sorted, comma-separated string. The reverse mapping builds the type
 * through MediaTypeExtensions and does not fill categories.
 */
using LMS.App.Domain;
using LMS.App.Domain.Entities.Media;
using LMS.App.DTO.Media;
using MediaEntities = LMS.App.Domain.Entities.Media;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LMS.App.Application.Media.Adapters
{
    public static class MediaExtensions
    {
        #region MediaBasicDTO

        #region Domain <= MediaBasicDTO

        /// <summary>
        /// Lazy projection: nothing is converted until the result is enumerated, and the same
        /// platform and user ids are stamped on every element.
        /// </summary>
        public static IEnumerable<MediaEntities.Media> ToDomain(this IEnumerable<MediaBasicDTO> value, int platformId, int userId)
        {
            if (value == null)
                return null;

            return value.Select(x => x.ToDomain(platformId, userId));
        }

        /// <summary>
        /// The basic DTO carries no type id or categories, so those stay at their defaults;
        /// TypeIdentifier fills TypeName.
        /// </summary>
        public static MediaEntities.Media ToDomain(this MediaBasicDTO value, int platformId, int userId)
        {
            if (value == null)
                return null;

            return new Domain.Entities.Media.Media
            {
                #region From Core
                PlatformId = platformId,
                UserId = userId,
                #endregion

                MediaId = value.MediaId,
                Name = value.Name,
                MediaPath = value.MediaPath,
                ImagePath = value.ImagePath,
                DownloadUrl = value.DownloadUrl,
                PlayerUrl = value.PlayerUrl,
                ViewUrl = value.ViewUrl,
                ThumbUrl = value.ThumbUrl,
                TypeName = value.TypeIdentifier,
            };
        }

        #endregion

        #endregion

        #region MediaDTO

        #region Domain <= MediaDTO

        /// <summary>
        /// Same lazy, null-preserving projection as the basic overload, but each item goes through
        /// the full-DTO mapping below.
        /// </summary>
        public static IEnumerable<MediaEntities.Media> ToDomain(this IEnumerable<MediaDTO> value, int platformId, int userId)
        {
            if (value == null)
                return null;

            return value.Select(x => x.ToDomain(platformId, userId));
        }

        /// <summary>
        /// Requires value.Type and value.Categories to be non-null, since both are dereferenced.
        /// Categories are sorted by Text and joined with ", ": texts "Video" and "Art" give "Art,
        /// Video", and an empty list gives an empty string.
        /// </summary>
        public static MediaEntities.Media ToDomain(this MediaDTO value, int platformId, int userId)
        {
            if (value == null)
                return null;

            return new Domain.Entities.Media.Media
            {
                #region From Core
                PlatformId = platformId,
                UserId = userId,
                #endregion

                MediaId = value.MediaId,
                Name = value.Name,
                ImagePath = value.ImagePath,
                Description = value.Description,
                TypeId = value.Type.MediaTypeId,
                TypeName = value.Type.Name,
                TypeIcon = value.Type.Icon,
                TypeText = value.Type.Text,
                MediaPath = value.MediaPath,
                CreatedOn = value.CreatedOn,
                AllowDownload = value.AllowDownload,
                ViewCount = value.ViewCount,
                CommentsCount = value.CommentsCount,
                Rating = value.Rating,
                VisibleOnMedias = value.VisibleOnMedias,
                InitialDate = value.InitialDate,
                FinalDate = value.FinalDate,
                DownloadUrl = value.DownloadUrl,
                PlayerUrl = value.PlayerUrl,
                ViewUrl = value.ViewUrl,
                ThumbUrl = value.ThumbUrl,
                Categories = string.Join(", ", value.Categories
                    .OrderBy(x => x.Text)
                    .Select(x => x.Text))
            };
        }

        #endregion

        #region MediaDTO <= Domain

        public static IEnumerable<MediaDTO> ToDTO(this IEnumerable<MediaEntities.Media> value)
        {
            if (value == null)
                return null;

            return value.Select(x => x.ToDTO());
        }

        public static MediaDTO ToDTO(this MediaEntities.Media value)
        {
            if (value == null)
                return null;

            return new MediaDTO
            {
                MediaId = value.MediaId,
                Name = value.Name,
                ImagePath = value.ImagePath,
                Description = value.Description,
                Type = MediaTypeExtensions.ToTypeDTO(value),
                MediaPath = value.MediaPath,
                CreatedOn = value.CreatedOn,
                AllowDownload = value.AllowDownload,
                ViewCount = value.ViewCount,
                CommentsCount = value.CommentsCount,
                Rating = value.Rating,
                VisibleOnMedias = value.VisibleOnMedias,
                InitialDate = value.InitialDate,
                FinalDate = value.FinalDate,
                DownloadUrl = value.DownloadUrl,
                PlayerUrl = value.PlayerUrl,
                ViewUrl = value.ViewUrl,
                ThumbUrl = value.ThumbUrl,
            };
        }

        #endregion

        #region UpdatePropertiesFrom

        public static MediaEntities.Media UpdatePropertiesFromDTO(this MediaEntities.Media value, MediaBasicDTO newValues)
        {
            if (value == null || newValues == null)
                return value;

            value.MediaId = newValues.MediaId;
            value.Name = newValues.Name;
            value.MediaPath = newValues.MediaPath;
            value.ImagePath = newValues.ImagePath;
            value.DownloadUrl = newValues.DownloadUrl;
            value.PlayerUrl = newValues.PlayerUrl;
            value.ViewUrl = newValues.ViewUrl;
            value.ThumbUrl = newValues.ThumbUrl;

            return value;
        }

        public static MediaEntities.Media UpdatePropertiesFromDTO(this MediaEntities.Media value, MediaDTO newValues)
        {
            if (value == null || newValues == null)
                return value;

            value.MediaId = newValues.MediaId;
            value.Name = newValues.Name;
            value.ImagePath = newValues.ImagePath;
            value.Description = newValues.Description;
            value.TypeId = newValues.Type.MediaTypeId;
            value.TypeName = newValues.Type.Name;
            value.TypeIcon = newValues.Type.Icon;
            value.TypeText = newValues.Type.Text;
            value.ImagePath = newValues.ImagePath;
            value.MediaPath = newValues.MediaPath;
            value.CreatedOn = newValues.CreatedOn;
            value.AllowDownload = newValues.AllowDownload;
            value.ViewCount = newValues.ViewCount;
            value.CommentsCount = newValues.CommentsCount;
            value.Rating = newValues.Rating;
            value.VisibleOnMedias = newValues.VisibleOnMedias;
            value.InitialDate = newValues.InitialDate;
            value.FinalDate = newValues.FinalDate;
            value.DownloadUrl = newValues.DownloadUrl;
            value.PlayerUrl = newValues.PlayerUrl;
            value.ViewUrl = newValues.ViewUrl;
            value.ThumbUrl = newValues.ThumbUrl;
            value.Categories = string.Join(", ", newValues.Categories
                .OrderBy(x => x.Text)
                .Select(x => x.Text));

            return value;
        }

        #endregion

        #endregion
    }
}
