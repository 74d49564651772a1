using System.Collections.Generic;
using System.Linq;
using LMS.App.Domain.Entities.Core;
using LMS.App.DTO.Core;
using LMSDTO = LMS.App.DTO.Core;

namespace LMS.App.Application.Core.Adapters
{
    public static class PlatformExtensions
    {
        /// <summary>
        /// Null maps to null; otherwise this is a deferred projection that runs again on each
        /// enumeration.
        /// </summary>
        public static IEnumerable<Platform> ToDomain(this IEnumerable<PlatformDTO> value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Select(x => x.ToDomain());
        }

        public static Platform ToDomain(this PlatformDTO value)
        {
            if (value == null)
            {
                return null;
            }

            return new Platform
            {
                Name = value.Name,
                Alias = value.Alias,
                Passport = value.Passport,
                Url = value.Url,
                UrlLmsNet = value.UrlLmsNet,
                UrlApiLmsNet = value.UrlApiLmsNet,
                LogoUrl = value.LogoUrl,
                MainColor = value.MainColor,
                SecondaryColor = value.SecondaryColor,
            };
        }

        public static IEnumerable<PlatformDTO> ToDTO(this IEnumerable<Platform> value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Select(x => x.ToDTO());
        }

        public static PlatformDTO ToDTO(this Platform value)
        {
            if (value == null)
            {
                return null;
            }

            return new PlatformDTO
            {
                Name = value.Name,
                Alias = value.Alias,
                Passport = value.Passport,
                Url = value.Url,
                UrlLmsNet = value.UrlLmsNet,
                UrlApiLmsNet = value.UrlApiLmsNet,
                LogoUrl = value.LogoUrl,
                MainColor = value.MainColor,
                SecondaryColor = value.SecondaryColor,
            };
        }

        /// <summary>
        /// Legacy names are translated: LmsNetInstance becomes Alias, LmsUrl becomes Url, LmsNetUrl
        /// and LmsNetApiUrl fill UrlLmsNet and UrlApiLmsNet, and PrimaryColor becomes MainColor.
        /// </summary>
        public static PlatformDTO ToPlatformDTO(this LMSDTO.LegacyParametersDTO value)
        {
            if (value == null)
            {
                return null;
            }

            return new PlatformDTO
            {
                Name = value.Name,
                Alias = value.LmsNetInstance,
                Passport = value.Passport,
                Url = value.LmsUrl,
                UrlLmsNet = value.LmsNetUrl,
                UrlApiLmsNet = value.LmsNetApiUrl,
                LogoUrl = value.LogoUrl,
                MainColor = value.PrimaryColor,
                SecondaryColor = value.SecondaryColor,
            };
        }

        /// <summary>
        /// Overwrites all nine fields, even with null or empty values from the DTO; if either
        /// argument is null the entity comes back unchanged.
        /// </summary>
        public static Platform UpdatePropertiesFromDTO(this Platform value, PlatformDTO newValues)
        {
            if (value == null || newValues == null)
            {
                return value;
            }
            
            value.Name = newValues.Name;
            value.Alias = newValues.Alias;
            value.Passport = newValues.Passport;
            value.Url = newValues.Url;
            value.UrlLmsNet = newValues.UrlLmsNet;
            value.UrlApiLmsNet = newValues.UrlApiLmsNet;
            value.LogoUrl = newValues.LogoUrl;
            value.MainColor = newValues.MainColor;
            value.SecondaryColor = newValues.SecondaryColor;

            return value;
        }

        /// <summary>
        /// Only the name, logo URL and both colors change; Passport, Url, Alias and the other URLs
        /// keep their stored values.
        /// </summary>
        public static Platform UpdatePropertiesFromContextDTO(this Platform value, ContextDTO newValues)
        {
            if (value == null || newValues == null)
            {
                return value;
            }

            value.Name = newValues.PlatformName;
            value.LogoUrl = newValues.Logo;
            value.MainColor = newValues.MainColor;
            value.SecondaryColor = newValues.SecondaryColor;

            return value;
        }
    }
}
