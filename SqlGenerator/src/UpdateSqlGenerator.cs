/*
 * Builds an UPDATE ... SET ... FROM ... WHERE statement that writes mapped source values onto
 * matching destination rows. Rows are matched through the relationship joins and an INNER join to
 * the destination. The WHERE clause ORs together comparisons for the change-compare fields, then
 * ANDs on the relationship's update where clauses. Relationships with distinct records are
 * refused, and at least one change-compare field is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SqlGenerator.Exceptions;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.Transforms;

namespace SqlGenerator
{
    public class UpdateSqlGenerator : SqlGenerator
    {
        public UpdateSqlGenerator(RelationshipContainer relationship, ITableProvider tableProvider) : base(relationship, tableProvider)
        {
        }

        public virtual string GenerateObjectUpdate()
        {
            if (Relationship.AreDistinctRecords)
            {
                throw new InvalidOperationException(
                    "Updates aren't yet supported for table relationships with distinct records");
            }

            var setStatements = GetUpdateSqlStatements();
            var restOfUpdateStatement = GetSecondHalfOfUpdateBody();
            return setStatements + global::System.Environment.NewLine + restOfUpdateStatement;
        }

        public virtual string GetUpdateSqlStatements()
        {
            var moneyFields = GetMoneyTransforms().ToList();
            // UPDATE names the destination alias, not the table, and the FROM and JOIN clauses
            // from GetSecondHalfOfUpdateBody bind that alias. Each update mapper becomes a "column
            // = value" line, and the lines are separated by a comma and a newline.
            return "UPDATE " + DestinationTable.TableAlias.InBrackets() + global::System.Environment.NewLine + "SET " + string.Join("," + global::System.Environment.NewLine, moneyFields.Select(e => e.ColumnName.InBrackets() + " = " + e.SqlValue));
        }

        public virtual string GetSecondHalfOfUpdateBody()
        {
            var whereStatements = new List<string>
            {
                GetFromStatement(),
                GetJoinStatements(),
                GetWhereStatement()
            };
            return string.Join(global::System.Environment.NewLine, whereStatements);
        }

        private IEnumerable<ITransform> GetMoneyTransforms()
        {
            return Relationship.GetUpdateMappers().Select(m => m.Transform);
        }

        public virtual IEnumerable<ITransform> GetChangeCompareTransforms()
        {
            // Only mappers flagged IsChangeCompareField take part in the change test; the other
            // updated columns are written but never compared.
            return Relationship.GetUpdateMappers().Where(m => m.IsChangeCompareField).Select(m => m.Transform);
        }

        protected virtual string GetFromStatement()
        {
            return "FROM " + SourceTable.FullyQualifiedName() + " " + SourceTable.TableAlias.InBrackets();
        }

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

        protected virtual string GetWhereStatement()
        {
            var whereStatements = new List<string>();
            var valuesCompare = string.Join(" OR" + global::System.Environment.NewLine, GetValueCompareStatements().Select(v => v.ValueCompareSql));
            // The parentheses keep the OR-joined comparisons together before the update clauses
            // are ANDed on. Two compare fields give "WHERE (first OR", then "second)" on the next
            // line, followed by " AND " and each clause.
            whereStatements.Add("WHERE (" + valuesCompare +")");
            whereStatements.AddRange(Relationship.GetUpdateWhereClauses());
            return string.Join(" AND ", whereStatements);
        }

        public virtual ValueCompareStatement[] GetValueCompareStatements()
        {
            var primaryKeyValueCompares = GetChangeCompareTransforms().ToArray();
            // Without compare fields the WHERE would hold empty parentheses, so a
            // NoChangeCompareFieldsException is thrown instead.
            if (!primaryKeyValueCompares.Any())
            {
                throw new NoChangeCompareFieldsException();
            }

            // Each compare transform's SqlValue is paired with the destination alias and that same
            // transform's ColumnName, so a field is compared against the destination column it
            // sets.
            return primaryKeyValueCompares.Select(transform => new { transform, value = transform.SqlValue })
                .Select(c => new { c, destinationKey = DestinationTable.TableAlias.InBrackets() + "." + c.transform.ColumnName.InBrackets() })
                .Select(c => new ValueCompareStatement(c.@c.value, c.destinationKey)).ToArray();
        }

        protected override string GetJoinToDestinationTable()
        {
            // An INNER join restricts the update to source rows that already have a destination
            // match.
            return GetJoinToDestinationTableStatement(JoinType.Inner);
        }
    }
}
