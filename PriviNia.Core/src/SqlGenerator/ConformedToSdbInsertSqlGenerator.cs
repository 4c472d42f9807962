/*
 * Builds SQL fragments that link service database rows back to the conformed objects they came
 * from, through SystemKey rows. The NOT EXISTS filter can join the key table on either side of
 * that link. GetWhereNotExists joins on the service database table, and GetWhereNotExistsStatement
 * joins on the conformed table; both override the base generator. GetNewObjectInsertSystemKeySql
 * writes key rows only for service database rows stamped with the current batch time, so the batch
 * must set ModifiedUtc to @UtcNow before this SQL runs.
 */
using System;
using PriviNia.Core.ApiSystemModels;
using SqlGenerator;
using SqlGenerator.Extensions;

namespace PriviNia.Core.SqlGenerator
{
    public class ConformedToSdbInsertSqlGenerator<TSource, TTarget> : ConformedInsertSqlGeneratorNew<TSource, TTarget>
        where TSource : ConformedDbModels.ConformedBase
        where TTarget : class, ServiceDatabase.IServiceDatabaseObject
    {
        public ConformedToSdbInsertSqlGenerator(ConformedRelationship<TSource, TTarget> relationship) : base(relationship)
        {
        }
        /// <summary>
        /// Overrides the base to filter against the service database table, so an existing key is
        /// matched by SourceSystemObjectPrimaryKey.
        /// </summary>
        protected override string GetWhereNotExists(bool includeDestinationCheck)
        {
            return GetWhereNotExists(includeDestinationCheck, true);
        }
        protected string GetWhereNotExists(bool includeDestinationCheck, bool useSdbTable)
        {
            return GetWhereNotExistsStatement(includeDestinationCheck, useSdbTable);
        }
        /// <summary>
        /// Overrides the base to filter against the conformed table, so an existing key is matched
        /// by TargetSystemObjectPrimaryKey instead.
        /// </summary>
        protected override string GetWhereNotExistsStatement(bool includeDestinationCheck)
        {
            return GetWhereNotExistsStatement(includeDestinationCheck, false);
        }
        protected string GetWhereNotExistsStatement(bool includeDestinationCheck, bool useSdbTable)
        {
            var keyTable = TableProvider.GetTableInfo<SystemKey>();
            var keyTableAlias = keyTable.TableAlias.InBrackets();
            var primaryKeyColumnName = this.ConformedRelationship.ConformedPrimaryKeyColumnName;
            var relatedTable = this.ConformedRelationship.ConformedTable;
            var whereClausePrimaryKey = primaryKeyColumnName;
            var foreignKeyColumnName = "TargetSystemObjectPrimaryKey";
            // The defaults describe the conformed side, and this branch swaps all three values.
            // Key rows store the service database key as source and the conformed key as target,
            // which is how GetNewObjectInsertSystemKeySql writes them.
            if (useSdbTable)
            {
                relatedTable = this.ConformedRelationship.ServiceDatabaseTable;
                whereClausePrimaryKey = this.ConformedRelationship.ServiceDatabasePrimaryKeyColumnName;
                foreignKeyColumnName = "SourceSystemObjectPrimaryKey";
            }
            var relatedTableAlias = relatedTable.TableAlias.InBrackets();
            var whereClauseStatement = $"WHERE {relatedTableAlias}.{whereClausePrimaryKey.InBrackets()} = {keyTableAlias}.{foreignKeyColumnName} AND ";

            // Correlates with the outer query through the related table's alias, so the caller's
            // statement must use that same alias. Both info ids are inlined as literals, while
            // @OrganizationId must be bound as a parameter.
            return $"NOT EXISTS (SELECT NULL FROM {keyTable.FullyQualifiedName()} {keyTableAlias} {whereClauseStatement}" +
                $"{keyTableAlias}.[SourceSystemObjectInfo_Id] = {SourceObjectInfoId} AND " +
                $"{keyTableAlias}.[TargetSystemObjectInfo_Id] = {TargetObjectInfoId} AND \r\n" +
                $"{keyTableAlias}.OrganizationId = @OrganizationId)";
        }
        internal override string GetNewObjectInsertSystemKeySql(DateTime createdUtc)
        {
            // Source system object info id is always for the SDB Table Object.
            // Similarly, the target system object info id is always the Conformed Object Info Id.
            var keyTable = TableProvider.GetTableInfo<SystemKey>();
            var sdbPrimaryKeyColumnName = this.ConformedRelationship.ServiceDatabasePrimaryKeyColumnName.InBrackets();
            var relatedTable = this.ConformedRelationship.ServiceDatabaseTable;
            var relatedTableAlias = relatedTable.TableAlias.InBrackets();
            // Both info ids are declared once as SQL variables and reused in the SELECT list. The
            // same @UtcNow value both selects the rows and fills ConformedModifiedUtc.
            return $"DECLARE @TargetObjectInfoId int = {TargetObjectInfoId},@SourceObjectInfoId int = {SourceObjectInfoId};\r\n" +
                   $"INSERT {keyTable.FullyQualifiedName()} (SourceSystemObjectInfo_Id, SourceSystemObjectPrimaryKey, " +
                   $"TargetSystemObjectInfo_Id, TargetSystemObjectPrimaryKey, OrganizationId, ConformedModifiedUtc)\r\n" +
                   $"SELECT @SourceObjectInfoId, \r\n" +
                   $"{relatedTableAlias}.{sdbPrimaryKeyColumnName}, \r\n" +
                   $"@TargetObjectInfoId, \r\n" +
                   $"{relatedTableAlias}.{"OriginalConformedObjectId".InBrackets()},\r\n" +
                   $"@OrganizationId,\r\n" +
                   $"@UtcNow\r\n" +
                   $"FROM {relatedTable.FullyQualifiedName()} {relatedTableAlias}\r\n" +
                   $"WHERE {relatedTableAlias}.{"ModifiedUtc".InBrackets()} = @UtcNow AND \r\n" +
                   $"{relatedTableAlias}.{"OrganizationId".InBrackets()} = @OrganizationId";
        }
    }
}
