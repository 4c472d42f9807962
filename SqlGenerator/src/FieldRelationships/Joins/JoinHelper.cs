/*
 * Wraps a table being joined and lets the caller set its join condition once through an On method.
 * After that, the helper acts as an ITableJoin and passes GetJoinSql and JoinsTo through to the
 * TableJoinWithPredicate that On created. Calls must come in order: On first, or those two methods
 * throw InvalidOperationException. A second On call of any overload also throws, because every
 * overload calls EnsureJoinIsNotSet first. The generic subclass adds typed overloads for one to
 * four foreign tables.
 */
using System;
using System.Linq.Expressions;

namespace SqlGenerator.FieldRelationships.Joins
{
    public class JoinHelper : TableContainer, ITableJoin
    {
        public JoinType JoinType { get; }
        /// <summary>
        /// Null until an On overload runs, and set at most once after that; both forwarding methods
        /// depend on it.
        /// </summary>
        public ITableJoin Join { get; protected set; }

        public string GetJoinSql()
        {
            if (Join == null)
            {
                throw new InvalidOperationException("Join helper must have join defined - try calling the On method");
            }

            return Join.GetJoinSql();
        }

        public bool JoinsTo(ITable table)
        {
            if (Join == null)
            {
                throw new InvalidOperationException("Join helper must have join defined - try calling the On method");
            }

            return Join.JoinsTo(table);
        }

        public JoinHelper(ITable table, JoinType joinType) : base(table)
        {
            JoinType = joinType;
        }

        /// <summary>
        /// Untyped form: the predicate is later decomposed against Table followed by tables, in
        /// that order.
        /// </summary>
        public TableJoinWithPredicate On(LambdaExpression predicate, params ITable[] tables)
        {
            EnsureJoinIsNotSet();

            // Passes the wrapped Table as the join table, whereas the typed overloads pass the
            // helper itself.
            var result = new TableJoinWithPredicate(Table, JoinType, predicate, tables);
            Join = result;
            return result;
        }

        protected void EnsureJoinIsNotSet()
        {
            if (Join != null)
            {
                throw new InvalidOperationException("Join has already been defined for this helper");
            }
        }
    }

    public class JoinHelper<TJoinEntity> : JoinHelper
        where TJoinEntity : class
    {
        public JoinHelper(ITable joinTable, JoinType joinType) : base(joinTable, joinType)
        {
            Contracts.EnsureNotNull(joinTable);
        }

        /// <summary>
        /// Typed form for one foreign table: the lambda's first parameter is the joined entity and
        /// the second the foreign entity. This matches the order in which TableJoinWithPredicate
        /// lists the tables.
        /// </summary>
        public TableJoinWithPredicate<TJoinEntity, TForeignEntity> On<TForeignEntity>(ITable<TForeignEntity> foreignTable, Expression<Func<TJoinEntity, TForeignEntity, bool>> predicate)
            where TForeignEntity : class
        {
            EnsureJoinIsNotSet();

            // Passes this rather than Table; the helper's table members forward to the wrapped
            // table, so the generated SQL uses the same name and alias.
            var result = new TableJoinWithPredicate<TJoinEntity, TForeignEntity>(this, foreignTable, JoinType, predicate);
            Join = result;
            return result;
        }

        /// <summary>
        /// Same as the one-table form, with two foreign tables taking the lambda parameters after
        /// the joined entity, in argument order.
        /// </summary>
        public TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2> On<TForeignEntity, TForeignEntity2>(ITable<TForeignEntity> foreignTable, ITable<TForeignEntity2> foreignTable2,
            Expression<Func<TJoinEntity, TForeignEntity, TForeignEntity2, bool>> predicate)
                where TForeignEntity : class
                where TForeignEntity2 : class
        {
            EnsureJoinIsNotSet();

            var result = new TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2>(this, foreignTable, foreignTable2, JoinType, predicate);
            Join = result;
            return result;
        }

        /// <summary>
        /// Three-table variant; the lambda parameters follow the joined entity, then foreignTable
        /// to foreignTable3.
        /// </summary>
        public TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3> On<TForeignEntity, TForeignEntity2, TForeignEntity3>(ITable<TForeignEntity> foreignTable,
            ITable<TForeignEntity2> foreignTable2, ITable<TForeignEntity3> foreignTable3,
            Expression<Func<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3, bool>> predicate)
                where TForeignEntity : class
                where TForeignEntity2 : class
                where TForeignEntity3 : class
        {
            EnsureJoinIsNotSet();

            var result = new TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3>(this, foreignTable, foreignTable2, foreignTable3, JoinType, predicate);
            Join = result;
            return result;
        }

        /// <summary>
        /// Four-table variant; the lambda parameters follow the joined entity, then foreignTable to
        /// foreignTable4.
        /// </summary>
        public TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3, TForeignEntity4> On<TForeignEntity, TForeignEntity2, TForeignEntity3, TForeignEntity4>(
            ITable<TForeignEntity> foreignTable, ITable<TForeignEntity2> foreignTable2,
            ITable<TForeignEntity3> foreignTable3, ITable<TForeignEntity4> foreignTable4,
            Expression<Func<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3, TForeignEntity4, bool>> predicate)
                where TForeignEntity : class
                where TForeignEntity2 : class
                where TForeignEntity3 : class
                where TForeignEntity4 : class
        {
            EnsureJoinIsNotSet();

            var result = new TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3, TForeignEntity4>(this, foreignTable, foreignTable2, foreignTable3, foreignTable4, JoinType, predicate);
            Join = result;
            return result;
        }
    }
}
