/*
 * Describes an update: the target table, the object whose property values are written, and an
 * optional predicate limiting which non-key columns are set.
 */
using System;
using System.Linq.Expressions;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public class SageDataUpdateParameters<T>
    {
        public string TableName { get; set; }
        public T Input { get; set; }
        public Expression<Func<SageColumn, bool>> ColumnFilterExpression { get; set; }
    }
}
