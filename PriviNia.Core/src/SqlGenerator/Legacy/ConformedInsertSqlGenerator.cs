/*
 * Builds a T-SQL INSERT ... SELECT DISTINCT that writes ObjectKey rows linking each source row's
 * primary key to the ID of its matching conformed destination row. Rows that already have such a
 * link are skipped. The statement reuses the base generator's joins and insert where-clauses,
 * swaps the destination join for a left join, and adds a left join against ObjectKey whose missing
 * matches mark the rows to insert.
 */
using System;
using System.Linq;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using SqlGenerator;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Core.SqlGenerator.Legacy
{
    public class ConformedInsertSqlGenerator<TSource, TDestination> : InsertSqlGenerator
        where TSource : class
        where TDestination : ConformedBase
    {
        private readonly ConformedTableRelationshipDefinition<TSource, TDestination> _relationship;

        public ConformedInsertSqlGenerator(
            ConformedTableRelationshipDefinition<TSource, TDestination> relationship)
            : base(relationship, relationship.TableProvider)
        {
            _relationship = relationship;
        }

        public virtual string GenerateObjectKeyInsertSql()
        {
            var objectKeyTable = TableProvider.GetTableInfo(typeof(ObjectKey));
            var objectKeyTableAlias = objectKeyTable.TableAlias;
            var objectKeyAlias = objectKeyTableAlias.InBrackets();
            var destinationTableAlias = DestinationTable.TableAlias.InBrackets();
            var sourceTableAlias = SourceTable.TableAlias.InBrackets();
            var insertToObjectKeySql =
                $"INSERT {objectKeyTable.FullyQualifiedName()} " +
                $"([SourceServiceDatabaseName], [SourceTableName], [SourceId], [ConformedTypeName], [ConformedId]) {Environment.NewLine}" +
                $"SELECT DISTINCT " +
                $"{SourceTable.DatabaseName.InSingleQuotes()}, " +
                $"{SourceTable.TableName.InSingleQuotes()}, " +
                $"{sourceTableAlias}.[{_relationship.ServiceDatabasePrimaryKeyColumnName}], " +
                $"{typeof(TDestination).Name.InSingleQuotes()}, " +
                $"{destinationTableAlias}.[ID]{Environment.NewLine}" +
                $" FROM {SourceTable.FullyQualifiedName()} {sourceTableAlias}";

            // Strips the plain destination join out of the base join text so it can be added back
            // as a left join below. If that text does not appear verbatim, nothing is removed.
            var reqJoins = GetJoinStatements().Replace(
                GetJoinToDestinationTable(), string.Empty);

            var destinationTableJoinToObjKey = GetJoinToDestinationTableStatement(JoinType.Left);

            // Matches an existing ObjectKey row on source database, table name, source id,
            // conformed id and conformed type name. Pairs with no recorded link get NULL in every
            // ObjectKey column.
            var conformedObjectKeyJoin =
             $"LEFT JOIN {objectKeyTable.FullyQualifiedName()} {objectKeyAlias}" +
             $" ON {objectKeyAlias}.[SourceServiceDatabaseName] = {SourceTable.DatabaseName.InSingleQuotes()}" +
             $" AND {objectKeyAlias}.[SourceTableName] = {SourceTable.TableName.InSingleQuotes()}" +
             $" AND {objectKeyAlias}.[SourceId] = {sourceTableAlias}.[{_relationship.ServiceDatabasePrimaryKeyColumnName}]" +
             $" AND {destinationTableAlias}.[Id] = {objectKeyTableAlias}.[ConformedId]" +
             $" AND {objectKeyTableAlias}.[ConformedTypeName] = {typeof(TDestination).Name.InSingleQuotes()}";
            var whereClauses = Relationship.GetInsertWhereClauses().ToList();
            // Keeps only pairs with no ObjectKey row yet, so running the statement again does not
            // insert duplicate links.
            whereClauses.Add($@"{objectKeyAlias}.[Id] IS NULL");
            // Restricts the insert to the relationship's organization, which is interpolated into
            // the SQL as a literal number.
            whereClauses.Add($"[source].[OrganizationId] = {_relationship.OrganizationId}");

            // Assembles the SELECT/FROM, the remaining joins, the destination join, the ObjectKey
            // join and then the WHERE clause, one part per line. For example, clauses [a, b]
            // become "WHERE a AND" followed by "b" on the next line.
            return string.Join(
                Environment.NewLine,
                insertToObjectKeySql,
                reqJoins,
                destinationTableJoinToObjKey,
                conformedObjectKeyJoin,
                @"WHERE " + string.Join(@" AND" + Environment.NewLine, whereClauses));
        }
    }
}
