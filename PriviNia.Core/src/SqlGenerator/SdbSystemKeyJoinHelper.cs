/*
 * Builds a two-step SQL join from any single-key entity table to the service-database table of
 * TSdbType, passing through an aliased SystemKey link table. For() looks up the system object info
 * ids of both CLR types and builds two expression predicates. The first matches the entity's
 * primary key and organization id to a key row. The second matches that key row's source primary
 * key and organization id to the sdb row. Both joins are stored and rendered together, so For must
 * run exactly once before GetJoinSql or JoinsTo.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ServiceDatabase;
using SqlGenerator;
using SqlGenerator.FieldRelationships.Joins;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Linq.Expressions;

namespace PriviNia.Core.SqlGenerator {
    public class SdbSystemKeyJoinHelper<TSdbType>: ITableJoin where TSdbType : class, IServiceDatabaseObject {
        public ITable<TSdbType> SdbTable {
            get;
        }

        public ITableProvider TableInfoProvider {
            get;
        }

        public JoinType JoinType {
            get;
        }

        /// <summary>
        /// Join from the entity table to the SystemKey table; it stays null until For runs, and
        /// that null is what EnsureForNotSet, GetJoinSql and JoinsTo check.
        /// </summary>
        public ITableJoin ObjectKeyTableJoin {
            get;
            private set;
        }

        /// <summary>
        /// Join from the SystemKey table to SdbTable, set in the same For call as
        /// ObjectKeyTableJoin.
        /// </summary>
        public ITableJoin SdbTableJoin {
            get;
            private set;
        }
        /// <summary>
        /// Through the interface the helper reports the sdb table as the table it joins in.
        /// </summary>
        ITable ITableJoin.Table => SdbTable;

        public SdbSystemKeyJoinHelper(ITableProvider tableInfoProvider, string sdbAlias, JoinType joinType) {
            TableInfoProvider = tableInfoProvider;
            JoinType = joinType;
            SdbTable = TableInfoProvider.GetTableInfo<TSdbType>(sdbAlias);
        }
        private void EnsureForNotSet() {
            if (ObjectKeyTableJoin != null) {
                throw new InvalidOperationException("Join has already been defined for this helper");
            }
        }
        public ITable<TSdbType> For(ITable table) {
            EnsureForNotSet();
            return SystemKeyFor(table);
        }
        private ITable<TSdbType> SystemKeyFor(ITable table) {
            var sourceType = table.EntityType.FullName;
            var targetType = typeof(TSdbType).FullName;
            // Each Single throws if no SystemObjectInfo, or more than one, has the CLR type's full
            // name.
            var dbContext = new AccountDbContext();
            var sourceInfo = dbContext
               .SystemObjectInfos.Single(i => i.ClrTypeName == sourceType);
            var targetInfo = dbContext
               .SystemObjectInfos.Single(i => i.ClrTypeName == targetType);

            // The alias is built from the entity alias and both info ids, so separate joins get
            // separate link aliases; alias "o" with ids 3 and 7 gives "o_systemKey_3_7".
            var systemKeyTable = TableInfoProvider.GetTableInfo<SystemKey>($"{table.TableAlias}_systemKey_{sourceInfo.Id}_{targetInfo.Id}");
            // Single throws for a composite key or a table with no key column.
            var pk = table.PrimaryKeyColumns.Single(); // Must be a single PK column
            var entity = Expression.Parameter(table.EntityType, "entity");
            var key = Expression.Parameter(typeof(SystemKey), "key");
            var entityObjectId = Expression.Property(entity, pk);
            var keyObjectId = Expression.Property(key, nameof(SystemKey.TargetSystemObjectPrimaryKey));
            var keySourceId = Expression.Property(key, nameof(SystemKey.SourceSystemObjectInfo_Id));
            var keyTargetId = Expression.Property(key, nameof(SystemKey.TargetSystemObjectInfo_Id));
            var parentKeyTableJoinPredicate = Expression.Equal(entityObjectId, keyObjectId);
            // Read together with the sdb predicate below, a matching key row has the sdb type as
            // its source and the entity as its target, so the ids here are crossed on purpose.
            var parentTableJoinPredicate = Expression.Equal(keySourceId, Expression.Constant(targetInfo.Id));
            var sdbTableJoinPredicate = Expression.Equal(keyTargetId, Expression.Constant(sourceInfo.Id));
            var compositeJoin = Expression.AndAlso(parentKeyTableJoinPredicate, Expression.AndAlso(parentTableJoinPredicate, sdbTableJoinPredicate));
            try {
                // If the key column is named "Id", the entity's Organization_Id is compared with
                // the key's OrganizationId cast to int?; otherwise the entity's OrganizationId is
                // compared with the key's value cast to int. A missing property or mismatched
                // types throws here and is wrapped below.
                var orgIdJoin = Expression.Equal(pk == "Id" ? Expression.Property(entity, $"Organization_Id") : Expression.Property(entity, $"OrganizationId"), pk == "Id" ? Expression.Convert(Expression.Property(key, $"OrganizationId"), typeof(int?)) : Expression.Convert(Expression.Property(key, $"OrganizationId"), typeof(int)));
                compositeJoin = Expression.AndAlso(compositeJoin, orgIdJoin);
            }
            catch (Exception ex) {
                throw new SystemKeyOrganizationIdJoinException("There was an error constructing the SystemKeys join predicate for OrganizationId. See inner Exception for details.", ex);
            }

            // Parameters go in key, entity order for the link-table join.
            var entityJoin = Expression.Lambda(compositeJoin, key, entity);
            ObjectKeyTableJoin = new TableJoinWithPredicate(systemKeyTable, JoinType, entityJoin, table);
            // The second lambda gets fresh parameters of its own rather than reusing those of the
            // first.
            var sdbKey = Expression.Parameter(typeof(SystemKey), "key");
            var sdb = Expression.Parameter(typeof(TSdbType), "sdb");
            var keySourceObjectId = Expression.Property(sdbKey, nameof(SystemKey.SourceSystemObjectPrimaryKey));
            var sdbId = Expression.Property(sdb, nameof(IServiceDatabaseObject.ServiceDbId));
            var sdbPredicate = Expression.Equal(keySourceObjectId, sdbId);
            try {
                // Building this comparison needs an OrganizationId property on TSdbType; if it
                // fails, the error is wrapped in the same way as above.
                var orgEntityJoin = Expression.Equal(Expression.Property(sdb, $"OrganizationId"), Expression.Property(sdbKey, $"OrganizationId"));
                sdbPredicate = Expression.AndAlso(sdbPredicate, orgEntityJoin);
            }
            catch (Exception ex) {
                throw new SystemKeyOrganizationIdJoinException("There was an error constructing the SystemKeys join predicate for OrganizationId. See inner Exception for details.", ex);
            }
            var sdbKeyJoin = Expression.Lambda<Func<TSdbType, SystemKey, bool>>(sdbPredicate, sdb, sdbKey);
            SdbTableJoin = new TableJoinWithPredicate<TSdbType, SystemKey>(SdbTable, systemKeyTable, JoinType, sdbKeyJoin);
            return SdbTable;
        }
        public string GetJoinSql() {
            if(ObjectKeyTableJoin == null) {
                throw new InvalidOperationException("Join helper must have join defined - try calling the For method");
            }
            // The link-table join is emitted first so the sdb join can refer to its alias.
            return $"{ObjectKeyTableJoin.GetJoinSql()}{Environment.NewLine}{SdbTableJoin.GetJoinSql()}";
        }

        public bool JoinsTo(ITable table) {
            if (ObjectKeyTableJoin == null) {
                throw new InvalidOperationException("Join helper must have join defined - try calling the For method");
            }
            // Only the entity-side join is checked, so the helper reports joining to the original
            // entity table.
            return ObjectKeyTableJoin.JoinsTo(table);
        }
    }
}
