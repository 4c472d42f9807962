/*
 * Builds one INSERT ... SELECT statement that copies source rows into the destination table for a
 * relationship, adding only rows the destination lacks. The column list and the SELECT values both
 * come from the relationship's insert mappers. The tail adds FROM, the relationship joins and a
 * LEFT join to the destination. The WHERE clause keeps only rows with no matching destination key,
 * plus the relationship's insert where clauses.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.Transforms;

namespace SqlGenerator
{
    public class InsertSqlGenerator : SqlGenerator
    {
        public InsertSqlGenerator(RelationshipContainer relationship, ITableProvider tableProvider) : base(
            relationship, tableProvider)
        {
        }

        /// <summary>
        /// GetMoneyTransforms is enumerated once for the column list and once for the SELECT
        /// values, in the same mapper order, so the nth column receives the nth value; reordering
        /// either side would put values in the wrong columns.
        /// </summary>
        public virtual string GenerateNewObjectInsert()
        {
            var statementToInsertMoneyRecords = new StringBuilder();
            statementToInsertMoneyRecords.AppendLine(GetInsertStatement());
            statementToInsertMoneyRecords.AppendLine(GetSelectStatement());
            statementToInsertMoneyRecords.Append(GetSecondHalfOfInsertStatement());

            return statementToInsertMoneyRecords.ToString();
        }

        public virtual string GetSecondHalfOfInsertStatement()
        {
            var secondHalfOfInsertStatement = new StringBuilder();
            secondHalfOfInsertStatement.AppendLine(GetFromStatement());
            secondHalfOfInsertStatement.AppendLine(GetJoinStatements());
            secondHalfOfInsertStatement.Append(GetWhereStatement());
            return secondHalfOfInsertStatement.ToString();
        }

        /// <summary>
        /// Joins for which JoinsTo reports the destination table are held back and added after the
        /// destination join, so they follow the join that brings that table in; all other joins
        /// keep their original order ahead of it.
        /// </summary>
        protected virtual string GetJoinStatements()
        {
            var joinStatements = new List<string>();
            var joinsAgainstDestinationTable = new List<string>();

            foreach (var tableJoin in Relationship.TableJoins)
            {
                (tableJoin.JoinsTo(Relationship.DestinationTable) ? joinsAgainstDestinationTable : joinStatements).Add(
                    tableJoin.GetJoinSql());
            }

            joinStatements.Add(GetJoinToDestinationTable());
            joinStatements.AddRange(joinsAgainstDestinationTable);

            return string.Join(global::System.Environment.NewLine, joinStatements);
        }

        protected virtual string GetInsertStatement()
        {
            var fieldsToInsertInto = GetMoneyTransforms().Select(m => m.ColumnName.InBrackets());
            return "INSERT " + DestinationTable.FullyQualifiedName() + " (" + string.Join(", ", fieldsToInsertInto) +
                   ")";
        }

        private IEnumerable<ITransform> GetMoneyTransforms()
        {
            return Relationship.GetInsertMappers().Select(m => m.Transform);
        }

        protected virtual string GetSelectStatement()
        {
            // Values are separated by a newline and a leading comma, so two transforms give
            // "SELECT a", then ",b" on the next line; DISTINCT is added only when the relationship
            // asks for distinct records.
            var moneyFields = GetMoneyTransforms().Select(t => t.SqlValue).ToList();
            return "SELECT " + (Relationship.AreDistinctRecords ? "DISTINCT " : string.Empty) +
                   string.Join(global::System.Environment.NewLine + ",", moneyFields);
        }

        protected virtual string GetFromStatement()
        {
            return "FROM " + SourceTable.FullyQualifiedName() + " " + SourceTable.TableAlias.InBrackets();
        }

        protected virtual string GetWhereStatement()
        {
            var areDestinationReferenceFieldsNull = new List<string>();

            // Because the destination is LEFT joined, a null primary key means no destination row
            // matched, so only new rows are inserted; a two-column key yields two IS NULL checks
            // joined by AND.
            var nullCheckStatements = DestinationTable.PrimaryKeyColumns.Select(p => DestinationTable.TableAlias.InBrackets() + "." + p.InBrackets() + " IS NULL");

            areDestinationReferenceFieldsNull.AddRange(nullCheckStatements);
            areDestinationReferenceFieldsNull.AddRange(Relationship.GetInsertWhereClauses());

            return "WHERE " + string.Join(" AND" + global::System.Environment.NewLine, areDestinationReferenceFieldsNull);
        }

        protected override string GetJoinToDestinationTable()
        {
            return GetJoinToDestinationTableStatement(JoinType.Left);
        }
    }
}
