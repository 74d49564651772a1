/*
 * Extension methods that cut a query or a sequence down to one zero-based page and cap each page
 * at MAXPAGESIZE items; the IQueryable and IEnumerable overloads follow identical rules.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace LMS.App.Infrastructure.Helper.Linq
{
    public static class Paging
    {
        public const int MAXPAGESIZE = 100;
        public static IQueryable<T> Paginate<T>(this IQueryable<T> query, int page = 0, int? pageSize = null)
        {
            // A page size of zero yields an empty result; with no page size, the first 100 items
            // are returned and page is ignored.
            if (pageSize == 0) return Enumerable.Empty<T>().AsQueryable();

            if (!pageSize.HasValue) return query.Take(MAXPAGESIZE);

            pageSize = pageSize > MAXPAGESIZE ? MAXPAGESIZE : pageSize;

            // Example: page 2 with size 20 skips 40 items and takes 20; a size of 500 is capped to
            // 100, so page 2 then skips 200.
            if (page > 0)
                query = query.Skip(page * pageSize.Value);

            return query.Take(pageSize.Value);
        }

        public static IEnumerable<T> Paginate<T>(this IEnumerable<T> query, int page = 0, int? pageSize = null)
        {
            if (pageSize == 0) return Enumerable.Empty<T>();

            if (!pageSize.HasValue) return query.Take(MAXPAGESIZE);

            pageSize = pageSize > MAXPAGESIZE ? MAXPAGESIZE : pageSize;

            if (page > 0)
                query = query.Skip(page * pageSize.Value);

            return query.Take(pageSize.Value);
        }
    }
}
