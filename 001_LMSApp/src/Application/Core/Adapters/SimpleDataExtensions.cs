/*
 * Wraps each integer id in a SimpleDataDTO with empty text, keeping order; a null sequence gives
 * null, and the projection is deferred until enumerated.
 */
using LMS.App.DTO;
using System.Collections.Generic;
using System.Linq;

namespace LMS.App.Application.Core.Adapters
{
    public static class SimpleDataExtensions
    {
        public static IEnumerable<SimpleDataDTO> ToSimpleData(this IEnumerable<int> value)
        {
            if (value == null)
            {
                return null;
            }

            return value.Select(x => new SimpleDataDTO
            {
                Id = x,
                Text = string.Empty
            });
        }
    }
}
