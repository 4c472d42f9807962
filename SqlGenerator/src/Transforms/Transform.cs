/*
 * Maps one destination column to a value written as a LINQ expression. The value is turned into
 * SQL through ExpressionToSql each time SqlValue is read. The three constructors differ only in
 * how column and value are given: a property name with a constant, a property name with a lambda
 * over source tables, or a selector lambda with a lambda.
 */
using System;
using System.Linq.Expressions;
using SqlGenerator.Expressions;
using SqlGenerator.Extensions;

namespace SqlGenerator.Transforms
{
    public class Transform : ITransform
    {
        public Transform(ITable destinationTable, string destinationTypePropertyName, object destinationValue)
        {
            DestinationTable = destinationTable;
            ColumnName = DestinationTable.GetColumnName(destinationTypePropertyName);
            // The constant is wrapped in a parameterless lambda so every form goes through the
            // same translation; SourceTables stays null in this form.
            SourceExpression = Expression.Lambda(Expression.Constant(destinationValue));
        }

        public Transform(ITable destinationTable, string destinationTypePropertyName, LambdaExpression sourceExpression, params ITable[] sourceTables)
        {
            DestinationTable = destinationTable;
            SourceExpression = sourceExpression;
            this.SourceTables = sourceTables;
            ColumnName = DestinationTable.GetColumnName(destinationTypePropertyName);
        }

        public Transform(ITable destinationTable, LambdaExpression destinationTableColumnSelector, LambdaExpression sourceExpression, params ITable[] sourceTables)
        {
            Contracts.EnsureIsValidDirectExpression(destinationTableColumnSelector);
            SourceExpression = sourceExpression;
            SourceTables = sourceTables;
            DestinationTable = destinationTable;
            ColumnName = DestinationTable.GetColumnName(destinationTableColumnSelector.GetPropertyAccessor());
        }

        public LambdaExpression SourceExpression { get; }
        public ITable[] SourceTables { get; }
        public ITable DestinationTable { get; }

        public string ColumnName { get; }

        public virtual string SqlValue => ExpressionToSql.DecomposeExpression(SourceExpression, SourceTables);

        public override string ToString()
        {
            var value = SqlValue;
            if (value == null)
            {
                return "NULL";
            }
            // Removes every "[source].[" and every "]", so "[source].[Name]" becomes "Name"; a
            // value without "[source]." is returned unchanged.
            return (value.Contains("[source].")) ? SqlValue.Replace("[source].[", string.Empty).Replace("]", string.Empty) : value;
        }
    }
}
