/*
 * Specializes UpdateSqlGenerator for a ConformedRelationship. When records are not distinct, the
 * source-to-destination join runs through a SystemKey table aliased "SystemKey_Update". That
 * SystemKey join filters on the source and target SystemObjectInfo ids, on the @OrganizationId
 * parameter and on a primary key. The destination join then matches organization and the key on
 * the other side of the SystemKey row. ChangeCompareStrategy flags decide whether the WHERE clause
 * compares field values, ModifiedUtc, or both, ahead of the relationship's own update clauses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PriviNia.Core.ApiSystemModels;
using SqlGenerator;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.Transforms;

namespace PriviNia.Core.SqlGenerator
{
    public class ConformedUpdateSqlGeneratorNew<TSource, TDestination> : UpdateSqlGenerator
        where TSource : class
        where TDestination : class
    {
        protected ConformedRelationship<TSource, TDestination> ConformedRelationship { get; }
        private int? _sourceObjectInfo;
        /// <summary>
        /// The id is loaded lazily: the first read queries SystemObjectInfos and caches the result,
        /// and later reads return the cached id.
        /// </summary>
        public int SourceObjectInfoId
        {
            get { return _sourceObjectInfo ?? (_sourceObjectInfo = GetSourceObjectInfoId()).Value; }
        }

        private int? _targetObjectInfo;
        public int TargetObjectInfoId
        {
            get { return _targetObjectInfo ?? (_targetObjectInfo = GetTargetObjectInfoId()).Value; }
        }

        /// <summary>
        /// The target id belongs to ConformedType, while GetSourceObjectInfoId uses
        /// ServiceDatabaseType; Single throws on zero or several matches.
        /// </summary>
        public int GetTargetObjectInfoId()
        {
            var systemObjectInfos = ConformedRelationship.ConformedContext.SystemObjectInfos;
            var clrTypeName = ConformedRelationship.ConformedType.FullName;
            int systemObjectInfoId = systemObjectInfos.Single(s => s.ClrTypeName == clrTypeName).Id;

            return systemObjectInfoId;
        }

        public int GetSourceObjectInfoId()
        {
            var systemObjectInfos = ConformedRelationship.ConformedContext.SystemObjectInfos;
            var clrTypeName = ConformedRelationship.ServiceDatabaseType.FullName;
            int systemObjectInfoId = systemObjectInfos.Single(s => s.ClrTypeName == clrTypeName).Id;

            return systemObjectInfoId;
        }

        public ConformedUpdateSqlGeneratorNew(ConformedRelationship<TSource, TDestination> relationship)
            :base(relationship, relationship.TableProvider)
        {
            ConformedRelationship = relationship;
        }

        protected override string GetJoinToDestinationTableStatement(JoinType joinType)
        {
            // Distinct records are joined the base way, with no SystemKey table.
            if (Relationship.AreDistinctRecords)
                return base.GetJoinToDestinationTableStatement(joinType);

            // GetJoinToDestinationTableStatementWithObjectKey requests the same alias, so both SQL
            // fragments refer to one SystemKey join; renaming one means renaming both.
            ITable<SystemKey> systemKeyTable = TableProvider.GetTableInfo<SystemKey>("SystemKey_Update");
            var systemKeyAlias = systemKeyTable.TableAlias.InBrackets();

            string primaryKeyName = ConformedRelationship.ConformedTable == DestinationTable // If the conformed table is the same as the table we're updating, (i.e GenderIdentity)
                ? nameof(SystemKey.SourceSystemObjectPrimaryKey) // the source rows are matched on the source system keys
                : nameof(SystemKey.TargetSystemObjectPrimaryKey); // Else, the source rows are matched on the target system keys (i.e the conformed values)

            // With the ModifiedUtc flag set and a source that isn't the conformed table, only
            // SystemKey rows whose ConformedModifiedUtc is older than the source's ModifiedUtc are
            // joined. The fragment keeps its leading space because it is appended after the key
            // comparison.
            string sourceCompareSql =
                 ConformedRelationship.ChangeCompareStrategy.HasFlag(ChangeCompareStrategy.ModifiedUtc) && SourceTable != ConformedRelationship.ConformedTable ?
                        $" AND {systemKeyAlias}.ConformedModifiedUtc < {SourceTable.TableAlias.InBrackets()}.ModifiedUtc"
                        : "";


            // The join keyword is the JoinType member name upper-cased. With source id 3 and
            // target id 7, the ON clause compares SourceSystemObjectInfo_Id to 3 and
            // TargetSystemObjectInfo_Id to 7 as literals. @OrganizationId must be supplied as a
            // parameter when the SQL runs.
            string systemKeyJoin = $"{joinType.ToString().ToUpper()} JOIN {systemKeyTable.FullyQualifiedName()} {systemKeyAlias} ON "
                        + $"{systemKeyAlias}.{"SourceSystemObjectInfo_Id".InBrackets()} = {SourceObjectInfoId} AND "
                        + $"{systemKeyAlias}.{"TargetSystemObjectInfo_Id".InBrackets()} = {TargetObjectInfoId} AND "
                        + $"{systemKeyAlias}.{"OrganizationId".InBrackets()} = @OrganizationId AND "
                        + $"{systemKeyAlias}.{primaryKeyName.InBrackets()} = {SourceTable.TableAlias.InBrackets()}.{ConformedRelationship.SourceTable.PrimaryKeyColumns.Single().InBrackets()} {sourceCompareSql}";

            string destinationJoin = GetJoinToDestinationTableStatementWithObjectKey(joinType);

            // The SystemKey join must come first because the destination join refers to its alias.
            return string.Join(Environment.NewLine, systemKeyJoin, destinationJoin);
        }

        protected override string GetWhereStatement()
        {
            var whereClauses = new List<string>();

            // Aggregate has no seed, so this flag needs at least one value-compare statement; an
            // empty sequence throws.
            if (ConformedRelationship.ChangeCompareStrategy.HasFlag(ChangeCompareStrategy.ChangeCompareFields))
            {
                string changeCompareSql = GetValueCompareStatements()
                    .Select(v => v.ValueCompareSql)
                    .Aggregate((current, next) => current + " OR" + Environment.NewLine + next);

                whereClauses.Add("(" + changeCompareSql + ")");
            }

            if (ConformedRelationship.ChangeCompareStrategy.HasFlag(ChangeCompareStrategy.ModifiedUtc))
            {
                // The source row must be newer than the destination row.
                whereClauses.Add(Relationship.SourceTable.TableAlias.InBrackets() + "." + "ModifiedUtc".InBrackets() + " > " + Relationship.DestinationTable.TableAlias.InBrackets() + "." + "ModifiedUtc".InBrackets());
            }

            whereClauses.AddRange(Relationship.GetUpdateWhereClauses());

            // The clauses are joined by AND, one per line.
            return "WHERE " + string.Join(" AND" + Environment.NewLine, whereClauses);
        }

        protected virtual string GetJoinToDestinationTableStatementWithObjectKey(JoinType joinType)
        {
            var destinationTable = ConformedRelationship.DestinationTable;

            var destinationAlias = destinationTable.TableAlias.InBrackets();

            var systemKeyAlias = TableProvider.GetTableInfo<SystemKey>("SystemKey_Update").TableAlias.InBrackets();

            string targetSystemObjectPrimaryKeyName = ConformedRelationship.ConformedTable == DestinationTable // If the conformed table is the same as the table we're updating, (i.e GenderIdentity)
                ? nameof(SystemKey.TargetSystemObjectPrimaryKey) // we want to do the join to the System Keys for the TargetSystemObjectPrimaryKey (i.e the conformed values)
                : nameof(SystemKey.SourceSystemObjectPrimaryKey); // Else, we want to do the join to the source system keys (i.e such as the update to Person.GenderIdentity)

            string organizationIdKeyName = ConformedRelationship.ConformedTable == DestinationTable // Conformed tables name their organization column differently from the service tables
                ? "Organization_Id"
                : "OrganizationId";

            // The destination joins on organization and on its single primary key against the
            // SystemKey column chosen above.
            return
                $"{joinType.ToString().ToUpper()} " +
                $"JOIN {destinationTable.FullyQualifiedName()} {destinationAlias} ON " +
                $"{destinationAlias}.{organizationIdKeyName} = {systemKeyAlias}.[OrganizationId] AND " +
                $"{destinationAlias}.{destinationTable.PrimaryKeyColumns.Single().InBrackets()} = {systemKeyAlias}.{targetSystemObjectPrimaryKeyName.InBrackets()}";
        }

        /// <summary>
        /// When ChangeCompareFields lists columns, only update mappers whose transform column is
        /// listed take part. A null relationship or an empty list falls back to the base
        /// transforms.
        /// </summary>
        public override IEnumerable<ITransform> GetChangeCompareTransforms()
        {
            if (ConformedRelationship?.ChangeCompareFields.Any() == true)
            {
                return Relationship.GetUpdateMappers().Where(m => ConformedRelationship.ChangeCompareFields.Contains(m.Transform.ColumnName))
                    .Select(m => m.Transform);
            }

            return base.GetChangeCompareTransforms();
        }
    }
}
