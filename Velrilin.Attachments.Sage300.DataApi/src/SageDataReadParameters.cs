/*
 * Describes a read: the table, an optional predicate choosing which columns to select, and a raw
 * WHERE clause and ORDER BY fields appended to the SQL as given.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.DataApi
{
    public class SageDataReadParameters
    {
        public string TableName { get; set; }
        public Expression<Func<SageColumn, bool>> ColumnFilterExpression { get; set; }
        public string WhereClause { get; set; }
        public IEnumerable<string> OrderByFields { get; set; }
    }
}
