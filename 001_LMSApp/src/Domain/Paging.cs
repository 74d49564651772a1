using System.Collections.Generic;

namespace LMS.App.Domain
{
    /// <summary>
    /// Page of domain values. Count is the total before paging; Data holds only the page.
    /// </summary>
    public class Paging<T>
    {
        public int Count { get; set; }

        public IEnumerable<T> Data { get; set; }
    }
}
