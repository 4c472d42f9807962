/*
 * Base for SQL generators that relate a source table to a destination table through a
 * RelationshipContainer. Its shared helper builds the JOIN clause to the destination table. The
 * clause matches rows on each insert mapper flagged as a business key and combines those
 * conditions with AND. Subclasses supply GetJoinToDestinationTable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.Extensions;
using SqlGenerator.Transforms;

namespace SqlGenerator
{
    public abstract class SqlGenerator
    {
        protected abstract string GetJoinToDestinationTable();

        public RelationshipContainer Relationship { get; private set; }
        public ITableProvider TableProvider { get; private set; }

        protected SqlGenerator(RelationshipContainer relationship, ITableProvider tableProvider)
        {
            Relationship = relationship;
            this.TableProvider = tableProvider;
        }

        public ITable SourceTable { get { return Relationship.SourceTable; } }
        public ITable DestinationTable { get { return Relationship.DestinationTable; } }

        protected virtual string GetJoinToDestinationTableStatement(JoinType joinType)
        {
            var fullyQualifiedDestinationTableName = DestinationTable.FullyQualifiedName();

            // The join keyword is the enum member name upper-cased, so a member named Inner gives
            // "INNER JOIN". The destination's fully qualified name and its alias follow it.
            var joinStatement = joinType.ToString().ToUpper() + " JOIN " + fullyQualifiedDestinationTableName +
                                " " + DestinationTable.TableAlias.InBrackets() + " ON ";

            var businessKeyComparisons = Relationship.GetInsertMappers().Where(m => m.IsBusinessKey);
            
            var businessKeyConditions = new List<string>();

            // The collation is appended to the destination column operand, so it binds to
            // the destination column.
            const string StringComparisonSuffix = " COLLATE SQL_Latin1_General_CP1_CS_AS";
            foreach (var mapper in businessKeyComparisons)
            {
                var equalitySetting = mapper.BusinessKeyEqualitySetting;
                var businessKeyTransform = mapper.Transform;
                var caseSensitivitySetting = mapper.BusinessKeyCaseSensitivitySetting;

                string forumla;
                
                // The left operand is the transform's source SQL; the right operand is the
                // destination column qualified by the destination alias.
                string leftClause = businessKeyTransform.SqlValue;
                string rightClause = DestinationTable.TableAlias.InBrackets() + "." + businessKeyTransform.ColumnName.InBrackets();

                if (caseSensitivitySetting == CaseSensitivitySetting.IsCaseSensitive)
                {
                    // Only mappers marked case-sensitive get this collation; the others compare
                    // under the column's own collation.
                    rightClause += StringComparisonSuffix;
                }
                
                switch (equalitySetting)
                {
                    case EqualitySetting.Normal:
                        forumla = string.Format("{0} = {1}", leftClause, rightClause);
                        break;
                    case EqualitySetting.NullValuesAreConsideredEqual:
                        // ISNULL(a, b) is NULL only when both sides are NULL, so the row matches
                        // when the values are equal or both are NULL; with a = NULL and b = 5 it
                        // does not match.
                        forumla = string.Format("({0} = {1} OR (ISNULL({0}, {1}) IS NULL))", leftClause, rightClause);
                        break;
                    default:
                        // Any setting other than the two handled above stops generation instead of
                        // emitting a condition.
                        throw new Exception("Equality setting not handled");
                }

                businessKeyConditions.Add(forumla);
            }

            return joinStatement + string.Join(" AND ", businessKeyConditions);
        }
    }
}
