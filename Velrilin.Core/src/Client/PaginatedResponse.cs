/*
 * A generic page of results that carries its index, size and the overall totals.
 */
using System.Collections.Generic;

namespace Velrilin.Core.Client
{
    public class PaginatedResponse<T>
    {
        public int PageIndex { get; set; }
        public int PageTotal { get; set; }
        public int Total { get; set; }
        public int PageSize { get; set; }
        public IEnumerable<T> Data { get; set; }
    }
}
