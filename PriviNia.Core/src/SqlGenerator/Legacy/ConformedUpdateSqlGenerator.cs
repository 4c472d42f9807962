/*
 * Produces update SQL for conformed tables. When source records are not distinct, it reaches the
 * destination through the ObjectKey table instead of the base join. It joins ObjectKey on the
 * source database name, table name, source primary key value and destination type name, then joins
 * the conformed table where its Id equals ObjectKey.ConformedId. Both joins use the requested join
 * type.
 */
using System;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using SqlGenerator;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Core.SqlGenerator.Legacy
{
    public class ConformedUpdateSqlGenerator<TSource, TDestination> : UpdateSqlGenerator
        where TDestination : ConformedBase
        where TSource : class
    {
        /// <summary>
        /// Typed reference kept so the generator can read ServiceDatabasePrimaryKeyColumnName.
        /// </summary>
        private ConformedTableRelationshipDefinition<TSource, TDestination> _relationship;

        public ConformedUpdateSqlGenerator(ConformedTableRelationshipDefinition<TSource, TDestination> relationship)
            : base(relationship, relationship.TableProvider)
        {
            _relationship = relationship;
        }

        protected override string GetJoinToDestinationTableStatement(JoinType joinType)
        {
            if (Relationship.AreDistinctRecords)
            {
                return base.GetJoinToDestinationTableStatement(joinType);
            }

            var objectKeyTable =
                TableProvider.GetTableInfo(typeof(ObjectKey));

            var alias = objectKeyTable.TableAlias.InBrackets();

            // With JoinType Inner this starts "INNER JOIN". The match uses the single source key
            // column, so a source table with zero or several keys throws here.
            var objectKeyJoinTable = joinType.ToString().ToUpper() + " JOIN " + objectKeyTable.FullyQualifiedName() + " " + alias + " ON " +
                                     alias + ".[SourceServiceDatabaseName] = " +
                                     SourceTable.DatabaseName.InSingleQuotes() +
                                     " AND " + alias + ".[SourceTableName] = " +
                                     SourceTable.TableName.InSingleQuotes() +
                                     " AND " + alias + ".[SourceId] = " +
                                     SourceTable.TableAlias.InBrackets() +
                                     ".[" + _relationship.ServiceDatabasePrimaryKeyColumnName + "]" +
                                     " AND " + alias + ".[ConformedTypeName] = " +
                                     typeof(TDestination).Name.InSingleQuotes();

            return string.Join(Environment.NewLine,
                new[] {objectKeyJoinTable, GetJoinToDestinationTableStatementWithObjectKey(joinType)});
        }

        /// <summary>
        /// Virtual so a subclass can change how the conformed table is reached from the ObjectKey
        /// alias.
        /// </summary>
        protected virtual string GetJoinToDestinationTableStatementWithObjectKey(JoinType joinType)
        {
            var destinationTable =
                DestinationTable;
            var conformedAlias = destinationTable.TableAlias.InBrackets();

            var objectKeyAlias = TableProvider.GetTableInfo(typeof(ObjectKey)).TableAlias.InBrackets();

            return joinType.ToString().ToUpper() + " JOIN " + destinationTable.FullyQualifiedName() + " " + conformedAlias + " ON " +
                   conformedAlias + ".[Id] = " + objectKeyAlias + ".[ConformedId]";
        }
    }
}
