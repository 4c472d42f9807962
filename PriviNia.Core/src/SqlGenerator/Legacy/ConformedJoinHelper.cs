/*
 * Joins a source table to a conformed table in two steps through ObjectKey. First the source row
 * is matched to its ObjectKey entry by primary key, table name, database name and conformed type
 * name. Then that entry is matched to the conformed row by ConformedId. For must be called once
 * before GetJoinSql or JoinsTo; it stores both joins on the helper and returns the conformed table
 * for use in queries. The emitted SQL also appends an EXISTS check on the conformed table to the
 * ObjectKey join condition.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using SqlGenerator;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Core.SqlGenerator.Legacy
{
    public class ConformedJoinHelper<TConformedType> : ITableJoin
        where TConformedType : ConformedBase
    {
        public ITable<TConformedType> ConformedTable { get; private set; }
        public ITableProvider TableInfoProvider { get; private set; }
        ITable ITableJoin.Table => ConformedTable;
        public ITableJoin ObjectKeyTableJoin { get; private set; }
        public ITableJoin ConformedTableJoin { get; private set; }

        public ConformedJoinHelper(ITableProvider tableInfoProvider, string conformedAlias)
        {
            TableInfoProvider = tableInfoProvider;
            ConformedTable = TableInfoProvider.GetTableInfo<TConformedType>(conformedAlias);
        }

        /// <summary>
        /// ObjectKeyTableJoin becomes non-null once LegacyFor has run, so a second call to For
        /// throws here.
        /// </summary>
        private void EnsureForNotSet()
        {
            if (ObjectKeyTableJoin != null)
            {
                throw new InvalidOperationException($@"Join has already been defined for this helper");
            }
        }
        public ITable<TConformedType> For(ITable table)
        {
            EnsureForNotSet();
            return LegacyFor(table);
        }

        private ITable<TConformedType> LegacyFor(ITable table)
        {
            // A fresh GUID alias keeps this ObjectKey reference separate from any other ObjectKey
            // reference in the same query.
            var objectKeyTable = TableInfoProvider.GetTableInfo<ObjectKey>(Guid.NewGuid().ToString());

            // Single throws unless the table has exactly one primary key column, so composite keys
            // cannot be joined this way.
            var primaryKey = table.PrimaryKeyColumns.Single();
            var entity = Expression.Parameter(table.EntityType, "entity");
            var key = Expression.Parameter(typeof(ObjectKey), "key");
            var tablePkProp = Expression.Property(entity, primaryKey);
            var keyPkProp = Expression.Property(key, "SourceId");

            var keyTableNameProp = Expression.Property(key, "SourceTableName");
            var keyDatabaseNameProp = Expression.Property(key, "SourceServiceDatabaseName");
            var keyConformedTypeNameProp = Expression.Property(key, "ConformedTypeName");
            var equality = Expression.Equal(tablePkProp, keyPkProp);
            var tableName = Expression.Equal(keyTableNameProp, Expression.Constant(table.TableName));
            var databaseName = Expression.Equal(keyDatabaseNameProp, Expression.Constant(table.DatabaseName));
            var conformedType = Expression.Equal(
                keyConformedTypeNameProp, Expression.Constant(typeof(TConformedType).Name));
            // Produces (key, entity) => entity.PK == key.SourceId && key.SourceTableName == table
            // name && key.SourceServiceDatabaseName == database name && key.ConformedTypeName ==
            // TConformedType's name. The names are captured as constants when For runs.
            var lambda = Expression.Lambda(Expression.AndAlso(equality, Expression.AndAlso(tableName, Expression.AndAlso(databaseName, conformedType))),
                key, entity);
            // An inner join, so source rows without an ObjectKey entry drop out of the result.
            ObjectKeyTableJoin = new TableJoinWithPredicate(objectKeyTable, JoinType.Inner, lambda, table);

            var keyTableParam = Expression.Parameter(typeof(ObjectKey), "key");
            var thisTableParam = Expression.Parameter(typeof(TConformedType), "conformed");
            var conformedIdProp = Expression.Property(keyTableParam, "ConformedId");
            var thisIdProp = Expression.Property(thisTableParam, "Id");
            var conformedIdEquality = Expression.Equal(conformedIdProp, thisIdProp);
            // Parameters are ordered conformed then key, matching the generic arguments of
            // TableJoinWithPredicate<TConformedType, ObjectKey>.
            var conformedIdPredicate = Expression.Lambda<Func<TConformedType, ObjectKey, bool>>(conformedIdEquality,
                thisTableParam, keyTableParam);

            ConformedTableJoin = new TableJoinWithPredicate<TConformedType, ObjectKey>(
                ConformedTable, objectKeyTable, JoinType.Inner, predicate: conformedIdPredicate);
            return ConformedTable;
        }

        public string GetJoinSql()
        {
            if (ObjectKeyTableJoin == null)
            {
                throw new InvalidOperationException($@"Join helper must have join defined - try calling the {nameof(For)} method");
            }

            // Emits the ObjectKey join, a space, then the EXISTS condition appended to that join's
            // ON clause. The conformed-table join follows on a new line.
            return ObjectKeyTableJoin.GetJoinSql() + ' ' + GetAndExistsStatement() + Environment.NewLine +
                   ConformedTableJoin.GetJoinSql();
        }

        public bool JoinsTo(ITable table)
        {
            if (ObjectKeyTableJoin == null)
            {
                throw new InvalidOperationException($@"Join helper must have join defined - try calling the {nameof(For)} method");
            }

            // Delegates to the ObjectKey join, which was built against the table passed to For.
            return ObjectKeyTableJoin.JoinsTo(table);
        }

        private string GetAndExistsStatement()
        {
            return GetLegacyAndExistsStatement();
        }

        private string GetLegacyAndExistsStatement()
        {
            // This is a separate lookup made without the conformedAlias given to the constructor.
            // The alias used inside EXISTS therefore comes from the provider's default for the
            // type.
            var conformedTable = TableInfoProvider.GetTableInfo(typeof(TConformedType));
            var conformedTableAlias = conformedTable.TableAlias;

            // Requires the ObjectKey entry's ConformedId to point to an existing conformed row.
            return $"AND EXISTS (SELECT NULL FROM {conformedTable.FullyQualifiedName()} {conformedTableAlias} " +
                   $"WHERE {conformedTableAlias}.[Id] = {ObjectKeyTableJoin.Table.TableAlias.InBrackets()}.[ConformedId])";
        }
    }
}
