/*
 * Builds a join clause against one table from condition statements added by OnKeys and OnStatic,
 * each of which returns this so calls chain. GetJoinSql writes the upper-cased join type, the
 * table's qualified name and alias, then ON and the statements joined with AND in the order they
 * were added. For example, an Inner join with two conditions gives INNER JOIN name alias ON c1 AND
 * c2. It throws if no condition was added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SqlGenerator.Extensions;

namespace SqlGenerator.FieldRelationships.Joins
{
    public class TableJoin<T> : TableContainer<T>, ITableJoin
        where T : class
    {
        public TableJoin(ITable table, JoinType joinType) : base(table)
        {
            JoinType = joinType;
            Joins = new List<TableJoinStatement>();
        }

        public JoinType JoinType { get; private set; }
        internal List<TableJoinStatement> Joins { get; private set; }

        public TableJoin<T> OnKeys<TForeign>(ITable<TForeign> table, Expression<Func<TForeign, object>> foreignObjectKey, Expression<Func<T, object>> sourceObjectKey, 
            JoinSetting joinSetting = JoinSetting.Normal, EqualitySetting joinEqualitySetting = EqualitySetting.Normal) 
                where TForeign : class
        {
            Contracts.EnsureDirectExpressionIsValid(foreignObjectKey);
            Contracts.EnsureDirectExpressionIsValid(sourceObjectKey);

            Contracts.EnsureNotNull(table);

            var joinStatement = new TableJoinStatement<T, TForeign>(this, table, foreignObjectKey);
            // Equals stores the source key and settings on the statement; the TableJoin it returns
            // is this join, so the result is not needed.
            joinStatement.Equals(sourceObjectKey, joinSetting, joinEqualitySetting);

            Joins.Add(joinStatement);
            return this;
        }

        /// <summary>
        /// Compares a column of another table, not this one, with a fixed value. That statement
        /// leaves ForeignTable unset, so JoinsTo does not see the table.
        /// </summary>
        public TableJoin<T> OnStatic<TForeign>(ITable<TForeign> table, Expression<Func<TForeign, object>> objectExpression, object value)
            where TForeign : class
        {
            Contracts.EnsureDirectExpressionIsValid(objectExpression);

            var joinStatement = new StaticTableJoinStatement<TForeign>(table, objectExpression, value);
            Joins.Add(joinStatement);
            return this;
        }

        /// <summary>
        /// Same as the other OnStatic overload, but the column belongs to this join's own table.
        /// </summary>
        public TableJoin<T> OnStatic(Expression<Func<T, object>> objectExpression, object value)
        {
            Contracts.EnsureDirectExpressionIsValid(objectExpression);

            var joinStatement = new StaticTableJoinStatement<T>(Table, objectExpression, value);
            Joins.Add(joinStatement);
            return this;
        }

        public string GetJoinSql()
        {
            if (!Joins.Any())
            {
                throw new InvalidOperationException("Can't get join SQL - no joins defined for this object");
            }

            var sql = $"{JoinType.ToString().ToUpper()} JOIN {Table.FullyQualifiedName()} {Table.TableAlias.InBrackets()} ON ";
            var joins = string.Join(" AND ", Joins.Select(j => j.GetJoinStatement()));
            
            return sql + joins;
        }

        public bool JoinsTo(ITable table)
        {
            // Matches by reference, so only the same table instance that was passed to OnKeys
            // counts.
            return Joins.Any(join => ReferenceEquals(join.ForeignTable, table));
        }
    }
}
