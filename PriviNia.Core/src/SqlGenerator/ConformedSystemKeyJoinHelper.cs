/*
 * Builds a two-step join, from a source table to a SystemKey table and from there to the conformed
 * table for TConformedType, and exposes both as one ITableJoin. For must be called once before
 * GetJoinSql or JoinsTo. It looks up the SystemObjectInfo ids of the source and conformed CLR
 * types in an AccountDbContext, gets a SystemKey table aliased from the source alias and both ids,
 * and builds an expression predicate for each join. GetJoinSql emits the SystemKey join, then the
 * conformed join on the next line.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using PriviNia.Core.ApiSystemModels;
using SqlGenerator;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Core.SqlGenerator
{
    /// <summary>
    /// This class helps make the join from a service database to the conformed database AND the SystemKey table (as well as
    /// the system keys to the conformedDb).
    /// </summary>
    public class ConformedSystemKeyJoinHelper<TConformedType> : ITableJoin where TConformedType : ConformedDbModels.ConformedBase
    {
        /// <summary>
        /// Fetched with the alias passed to the constructor; For returns it, and it is also the
        /// Table this join exposes through ITableJoin.
        /// </summary>
        public ITable<TConformedType> ConformedTable { get; }
        public ITableProvider TableInfoProvider { get; }
        public JoinType JoinType { get; }
        /// <summary>
        /// Stays null until For runs, so the guards in EnsureForNotSet, GetJoinSql and JoinsTo all
        /// test this property.
        /// </summary>
        public ITableJoin ObjectKeyTableJoin { get; private set; }
        public ITableJoin ConformedTableJoin { get; private set; }

        ITable ITableJoin.Table => ConformedTable;

        public ConformedSystemKeyJoinHelper(ITableProvider tableInfoProvider,
            string conformedAlias,
            JoinType joinType)
        {
            TableInfoProvider = tableInfoProvider;
            JoinType = joinType;
            ConformedTable = TableInfoProvider.GetTableInfo<TConformedType>(conformedAlias);
        }

        /// <summary>
        /// Makes For one-shot: a second call throws once the SystemKey join has been assigned.
        /// </summary>
        private void EnsureForNotSet()
        {
            if (ObjectKeyTableJoin != null)
                throw new InvalidOperationException("Join has already been defined for this helper");
        }

        /// <summary>
        /// Joins to both the SystemKeys and the source table.
        /// </summary>
        public ITable<TConformedType> For(ITable table)
        {
            EnsureForNotSet();

            return SystemKeyFor(table);
        }

        private ITable<TConformedType> SystemKeyFor(ITable table)
        {
            // Full CLR type names are matched against SystemObjectInfo.ClrTypeName rows.
            string sourceType = table.EntityType.FullName;
            string targetType = typeof(TConformedType).FullName;

            var conformedDb = new AccountDbContext();

            // Single throws when no row or more than one row matches, so both the source type and
            // the conformed type must be registered exactly once.
            var sourceSystemObjInfo = conformedDb.SystemObjectInfos.Single(i => i.ClrTypeName == sourceType);
            var targetSystemObjInfo = conformedDb.SystemObjectInfos.Single(i => i.ClrTypeName == targetType);

            // With source alias "p" and ids 3 and 7 the alias is "p_systemKey_3_7", so each
            // source/target pair gets its own SystemKey alias.
            ITable<SystemKey> systemKeyTable = TableInfoProvider.GetTableInfo<SystemKey>($"{table.TableAlias}_systemKey_{sourceSystemObjInfo.Id}_{targetSystemObjInfo.Id}");

            // Single requires exactly one primary key column; a composite key throws here.
            string primaryKeyName = table.PrimaryKeyColumns.Single();

            var entityParameter = Expression.Parameter(table.EntityType, "entity");
            var systemKeyParameter = Expression.Parameter(typeof(SystemKey), "key");

            // Expression.Property resolves these names on the actual types and throws if a
            // property is missing.
            MemberExpression systemKeyObjPrimaryKeyExpression = Expression.Property(entityParameter, primaryKeyName);
            MemberExpression sourceSystemKeyPointerExpression = Expression.Property(systemKeyParameter, "SourceSystemObjectPrimaryKey");
            MemberExpression sourceSystemObjectExpression = Expression.Property(systemKeyParameter, "SourceSystemObjectInfo_Id");
            MemberExpression targetSystemKeyExpression = Expression.Property(systemKeyParameter, "TargetSystemObjectInfo_Id");

            BinaryExpression primaryKeyEqualitySource = Expression.Equal(systemKeyObjPrimaryKeyExpression, sourceSystemKeyPointerExpression);
            BinaryExpression systemObjectInfoSourceEquality = Expression.Equal(sourceSystemObjectExpression, Expression.Constant(sourceSystemObjInfo.Id));
            BinaryExpression systemObjectInfoTargetEquality = Expression.Equal(targetSystemKeyExpression, Expression.Constant(targetSystemObjInfo.Id));

            // The predicate reads entity.PK == key.SourceSystemObjectPrimaryKey &&
            // key.SourceSystemObjectInfo_Id == sourceId && key.TargetSystemObjectInfo_Id ==
            // targetId.
            BinaryExpression exp = Expression.AndAlso(primaryKeyEqualitySource, Expression.AndAlso(systemObjectInfoSourceEquality, systemObjectInfoTargetEquality));

            try
            {
                // When the key column is named "Id", the entity's Organization_Id is compared with
                // key.OrganizationId converted to int?. Otherwise its OrganizationId is compared
                // with the value converted to int. A missing property or mismatched types throw,
                // and the catch wraps either error in SystemKeyOrganizationIdJoinException.
                BinaryExpression organizationExp = Expression.Equal(
                    primaryKeyName == "Id" ? Expression.Property(entityParameter, "Organization_Id") : Expression.Property(entityParameter, "OrganizationId"),
                    primaryKeyName == "Id" ? Expression.Convert(Expression.Property(systemKeyParameter, "OrganizationId"), typeof(int?)) : Expression.Convert(Expression.Property(systemKeyParameter, "OrganizationId"), typeof(int))
                );

                exp = Expression.AndAlso(exp, organizationExp);
            }
            catch (Exception e)
            {
                throw new SystemKeyOrganizationIdJoinException(
                    "There was an error constructing the SystemKeys join predicate for OrganizationId. See inner Exception for details.",
                    e);
            }


            // The untyped lambda takes the SystemKey parameter first and the source entity second.
            LambdaExpression predicate = Expression.Lambda(exp, systemKeyParameter, entityParameter);

            ObjectKeyTableJoin = new TableJoinWithPredicate(systemKeyTable, JoinType, predicate, table);

            // New parameters are made for the second predicate, which relates the conformed row to
            // the SystemKey row.
            var systemKeyParam = Expression.Parameter(typeof(SystemKey), "key");
            var conformedTableParam = Expression.Parameter(typeof(TConformedType), "conformed");

            var systemKeyTargetExp =
                Expression.Property(systemKeyParam, "TargetSystemObjectPrimaryKey");

            var conformedPrimaryKeyExp = Expression.Property(conformedTableParam, "Id");

            // A conformed row matches when its Id equals key.TargetSystemObjectPrimaryKey.
            var conformedPrimaryKeyEquality =
                Expression.Equal(systemKeyTargetExp,
                    conformedPrimaryKeyExp);

            try
            {
                // Conformed rows always carry Organization_Id, so the key's OrganizationId is
                // converted to int? for the comparison.
                BinaryExpression organizationExp = Expression.Equal(
                    Expression.Property(conformedTableParam, "Organization_Id"),
                    Expression.Convert(Expression.Property(systemKeyParam, "OrganizationId"), typeof(int?))
                );

                conformedPrimaryKeyEquality = Expression.AndAlso(conformedPrimaryKeyEquality, organizationExp);
            }
            catch (Exception e)
            {
                throw new SystemKeyOrganizationIdJoinException(
                    "There was an error constructing the SystemKeys join predicate for OrganizationId. See inner Exception for details.",
                    e);
            }

            var absoluteJoinExpression =
                Expression.Lambda<Func<TConformedType, SystemKey, bool>>(conformedPrimaryKeyEquality,
                    conformedTableParam, systemKeyParam);

            ConformedTableJoin = new TableJoinWithPredicate<TConformedType, SystemKey>(ConformedTable, systemKeyTable,
                JoinType, absoluteJoinExpression);

            // The conformed table is returned so callers can reference its columns in later joins
            // or selects.
            return ConformedTable;
        }

        /// <summary>
        /// The SystemKey join is emitted first because the conformed join's predicate refers to
        /// SystemKey columns.
        /// </summary>
        public string GetJoinSql()
        {
            if (ObjectKeyTableJoin == null) throw new InvalidOperationException("Join helper must have join defined - try calling the For method");

            return ObjectKeyTableJoin.GetJoinSql() + Environment.NewLine + ConformedTableJoin.GetJoinSql();
        }

        /// <summary>
        /// Only the SystemKey join is asked, so the answer depends on the table given to For, not
        /// on the conformed table.
        /// </summary>
        public bool JoinsTo(ITable table)
        {
            if (ObjectKeyTableJoin == null) throw new InvalidOperationException("Join helper must have join defined - try calling the For method");

            return ObjectKeyTableJoin.JoinsTo(table);
        }
    }
}
