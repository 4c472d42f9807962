/*
 * Builds a join clause whose condition comes from a lambda predicate rather than from key pairs.
 * The base class keeps the joined table, the join type, the predicate and the foreign tables.
 * GetJoinSql hands the predicate to PredicateExpressionToSql.DecomposePredicate with the joined
 * table first and the foreign tables after it, in the order given. The generic subclasses only fix
 * the predicate's shape, with one lambda parameter per table in that same order, for one to four
 * foreign tables, and also mark the object as ITable of the joined entity. JoinHelper's On
 * overloads create these objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SqlGenerator.Expressions;
using SqlGenerator.Extensions;

namespace SqlGenerator.FieldRelationships.Joins
{
    public class TableJoinWithPredicate : TableContainer, ITableJoin
    {
        /// <summary>
        /// Same reference that the base TableContainer holds as Table.
        /// </summary>
        public ITable JoinTable { get; }
        public JoinType JoinType { get; }
        public LambdaExpression JoinPredicate { get; }
        /// <summary>
        /// Order matters: it sets the position of each table in the list given to the predicate
        /// decomposer.
        /// </summary>
        public ITable[] ForeignTables { get; }

        public TableJoinWithPredicate(ITable joinTable, JoinType joinType, LambdaExpression joinPredicate, params ITable[] foreignTables) : base(joinTable)
        {
            Contracts.EnsureNotNull(joinTable);
            Contracts.EnsureNotNullOrEmptySet(foreignTables);
            Contracts.EnsureNotNull(joinPredicate);

            JoinTable = joinTable;
            JoinType = joinType;
            JoinPredicate = joinPredicate;
            ForeignTables = foreignTables;
        }

        /// <summary>
        /// The explicit interface member returns JoinTable, which is also what TableContainer.Table
        /// holds.
        /// </summary>
        ITable ITableJoin.Table => JoinTable;

        public string GetJoinSql()
        {
            // The joined table goes first, matching the generic constructors, whose predicates
            // take the joined entity as the first parameter.
            var allTables = new List<ITable> { JoinTable };
            allTables.AddRange(ForeignTables);

            var sql = $"{JoinType.ToString().ToUpper()} JOIN {JoinTable.FullyQualifiedName()} {JoinTable.TableAlias.InBrackets()} ON ";
            var joins = PredicateExpressionToSql.DecomposePredicate(JoinPredicate, allTables.ToArray());

            return sql + joins;
        }

        public bool JoinsTo(ITable table)
        {
            // Array Contains uses the default equality of the table objects, so this is reference
            // equality unless the table type overrides Equals.
            return ForeignTables.Contains(table);
        }
    }

    public class TableJoinWithPredicate<TJoinEntity, TForeignEntity> : TableJoinWithPredicate, ITable<TJoinEntity>
        where TJoinEntity : class
        where TForeignEntity : class
    {
        /// <summary>
        /// foreignTable becomes the single element of the base's params array; the base constructor
        /// and its checks run before this body.
        /// </summary>
        public TableJoinWithPredicate(ITable joinTable, ITable<TForeignEntity> foreignTable, JoinType joinType, Expression<Func<TJoinEntity, TForeignEntity, bool>> predicate) 
            : base(joinTable, joinType, predicate, foreignTable)
        {
            Contracts.EnsureNotNull(joinTable);
            Contracts.EnsureNotNull(foreignTable);
            Contracts.EnsureNotNull(predicate);
        }
    }

    public class TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2> : TableJoinWithPredicate, ITable<TJoinEntity>
        where TJoinEntity : class
        where TForeignEntity : class
        where TForeignEntity2 : class
    {
        /// <summary>
        /// foreignTable and foreignTable2 fill the base's foreign list in that order, matching the
        /// lambda's second and third parameters.
        /// </summary>
        public TableJoinWithPredicate(ITable joinTable, ITable<TForeignEntity> foreignTable, ITable<TForeignEntity2> foreignTable2, JoinType joinType, Expression<Func<TJoinEntity, TForeignEntity, TForeignEntity2, bool>> predicate) 
            : base(joinTable, joinType, predicate, foreignTable, foreignTable2)
        {
            Contracts.EnsureNotNull(joinTable);
            Contracts.EnsureNotNull(foreignTable);
            Contracts.EnsureNotNull(foreignTable2);
            Contracts.EnsureNotNull(predicate);
        }
    }

    public class TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3> : TableJoinWithPredicate, ITable<TJoinEntity>
        where TJoinEntity : class
        where TForeignEntity : class
        where TForeignEntity2 : class
        where TForeignEntity3 : class
    {
        /// <summary>
        /// The three foreign tables fill the base list in argument order, matching the lambda
        /// parameters after the joined entity.
        /// </summary>
        public TableJoinWithPredicate(ITable joinTable, ITable<TForeignEntity> foreignTable, ITable<TForeignEntity2> foreignTable2, ITable<TForeignEntity3> foreignTable3, JoinType joinType, Expression<Func<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3, bool>> predicate) 
            : base(joinTable, joinType, predicate, foreignTable, foreignTable2, foreignTable3)
        {
            Contracts.EnsureNotNull(joinTable);
            Contracts.EnsureNotNull(foreignTable);
            Contracts.EnsureNotNull(foreignTable2);
            Contracts.EnsureNotNull(foreignTable3);
            Contracts.EnsureNotNull(predicate);
        }
    }

    public class TableJoinWithPredicate<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3, TForeignEntity4> : TableJoinWithPredicate, ITable<TJoinEntity>
        where TJoinEntity : class
        where TForeignEntity : class
        where TForeignEntity2 : class
        where TForeignEntity3 : class
        where TForeignEntity4 : class
    {
        /// <summary>
        /// The four foreign tables fill the base list in argument order, matching the lambda
        /// parameters after the joined entity.
        /// </summary>
        public TableJoinWithPredicate(ITable joinTable, ITable<TForeignEntity> foreignTable, ITable<TForeignEntity2> foreignTable2, ITable<TForeignEntity3> foreignTable3, ITable<TForeignEntity4> foreignTable4, JoinType joinType, Expression<Func<TJoinEntity, TForeignEntity, TForeignEntity2, TForeignEntity3, TForeignEntity4, bool>> predicate) 
            : base(joinTable, joinType, predicate, foreignTable, foreignTable2, foreignTable3, foreignTable4)
        {
            Contracts.EnsureNotNull(joinTable);
            Contracts.EnsureNotNull(foreignTable);
            Contracts.EnsureNotNull(foreignTable2);
            Contracts.EnsureNotNull(foreignTable3);
            Contracts.EnsureNotNull(predicate);
        }
    }
}
