/*
 * Describes how one column of the destination table is filled from its parent context, and whether
 * that column takes part in the business key or in change comparison. The generic form takes the
 * parent side as a lambda over one or more source tables and the child side as a property lambda.
 * Each mapping method builds a different transform from the two sides, after calling
 * EnsureNotMapped. The non-generic form maps by plain column names through a DirectSqlTransform.
 * In both forms a mapping method must run before DestinationColumnType is read; the business-key
 * and change-compare flags are independent of it.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using SqlGenerator.Expressions;
using SqlGenerator.Transforms;

namespace SqlGenerator.FieldRelationships
{
    /// <summary>
    /// A column relationship that effectively controls mapping from a table/columns in a parent object (context) to
    /// a table/column in a destination (the object in the collection).  Several shortcuts are available here in the form
    /// of convenience methods (IsEqualTo, TrimsTo, etc), which specify the translation behavior between the parent and 
    /// destination context.
    /// </summary>
    public class ParentColumnRelationship<TDestination> : ColumnRelationship
    {
        public LambdaExpression ParentExpression { get; private set; }
        /// <summary>
        /// The parent lambda is read against these tables; the single-table constructor wraps its
        /// one table in an array.
        /// </summary>
        public ITable[] SourceTables { get; set; }
        public ITable DestinationTable { get; set; }
        public Expression<Func<TDestination, object>> ChildExpression { get; private set; }

        /// <summary>
        /// The transform is only checked here; the type comes from ChildExpression with any Convert
        /// removed, so x =&gt; x.Id reports the property's own type instead of object.
        /// </summary>
        public override Type DestinationColumnType
        {
            get
            {
                if (Transform == null)
                {
                    throw new InvalidOperationException("Can't get the destination column type since no transform has been defined yet");
                }

                return ExpressionHelpers.GetLambdaExpressionObjectReturnType(ChildExpression);
            }
        }

        public ParentColumnRelationship(LambdaExpression parentExpression, ITable[] sourceTables, ITable destinationTable)
        {
            ParentExpression = parentExpression;
            SourceTables = sourceTables;
            DestinationTable = destinationTable;
        }

        public ParentColumnRelationship(LambdaExpression parentExpression, ITable sourceTable, ITable destinationTable)
        {
            ParentExpression = parentExpression;
            SourceTables = new[] { sourceTable };
            DestinationTable = destinationTable;
        }
        
        public ParentColumnRelationship<TDestination> IsEqualTo(Expression<Func<TDestination, object>> childExpression)
        {
            EnsureNotMapped();
            Contracts.EnsureDirectExpressionIsValid(childExpression);
            // Transform takes the destination table and child lambda first, while the other
            // transform constructors take the parent lambda first.
            Transform = new Transform(DestinationTable, childExpression, ParentExpression, SourceTables);
            // Set only after the transform is built, so a throwing transform constructor leaves
            // ChildExpression unchanged.
            ChildExpression = childExpression;
            return this;
        }

        public ParentColumnRelationship<TDestination> TrimsTo(Expression<Func<TDestination, object>> childExpression)
        {
            EnsureNotMapped();
            Contracts.EnsureDirectExpressionIsValid(childExpression);
            Transform = new TrimTransform(ParentExpression, childExpression, SourceTables, DestinationTable);
            ChildExpression = childExpression;
            return this;
        }

        /// <summary>
        /// numberOfCharacters goes to TruncateTransform as given.
        /// </summary>
        public ParentColumnRelationship<TDestination> TruncatesTo(Expression<Func<TDestination, object>> childExpression, int numberOfCharacters)
        {
            EnsureNotMapped();
            Contracts.EnsureDirectExpressionIsValid(childExpression);
            Transform = new TruncateTransform(ParentExpression, childExpression, numberOfCharacters, SourceTables, DestinationTable);
            ChildExpression = childExpression;
            return this;
        }

        /// <summary>
        /// numberOfCharacters goes to TrimAndTruncateTransform as given.
        /// </summary>
        public ParentColumnRelationship<TDestination> TrimsAndTruncatesTo(Expression<Func<TDestination, object>> childExpression, int numberOfCharacters)
        {
            EnsureNotMapped();
            Contracts.EnsureDirectExpressionIsValid(childExpression);
            Transform = new TrimAndTruncateTransform(ParentExpression, childExpression, numberOfCharacters, SourceTables, DestinationTable);
            ChildExpression = childExpression;
            return this;
        }

        public ParentColumnRelationship<TDestination> IfEmptyStringThenNullElseValue(Expression<Func<TDestination, object>> childExpression)
        {
            EnsureNotMapped();
            Contracts.EnsureDirectExpressionIsValid(childExpression);
            Transform = new NullIfEmptyStringElseValueTransform(ParentExpression, childExpression, SourceTables, DestinationTable);
            ChildExpression = childExpression;
            return this;
        }

        /// <summary>
        /// Can be called before or after a mapping method; it sets flags only and builds no
        /// transform.
        /// </summary>
        public ParentColumnRelationship<TDestination> IsPartOfBusinessKey(EqualitySetting equalitySetting = EqualitySetting.Normal, CaseSensitivitySetting caseSensitivitySetting = CaseSensitivitySetting.Normal)
        {
            IsBusinessKey = true;
            BusinessKeyEqualitySetting = equalitySetting;
            BusinessKeyCaseSensitivitySetting = caseSensitivitySetting;
            return this;
        }
        
        public ParentColumnRelationship<TDestination> IsUsedInChangeCompare()
        {
            IsChangeCompareField = true;
            return this;
        }
    }

    public class ParentColumnRelationship : ColumnRelationship
    {
        public string ParentColumnName { get; }
        public ITable DestinationTable { get; set; }

        public override Type DestinationColumnType
        {
            get
            {
                if (Transform == null)
                {
                    throw new InvalidOperationException("Can't get the destination column type since no transform has been defined yet");
                }

                // Finds the target column by the transform's ColumnName; Single throws unless
                // exactly one destination column has that name.
                return DestinationTable.Columns.Single(c => c.ColumnName == Transform.ColumnName).ColumnType;
            }
        }

        public ParentColumnRelationship(string parentColumnName, ITable destinationTable)
        {
            ParentColumnName = parentColumnName;
            DestinationTable = destinationTable;
        }

        public ParentColumnRelationship ToTargetColumn(string targetColumn)
        {
            EnsureNotMapped();
            // DirectSqlTransform receives the target column first and the parent column name
            // second.
            Transform = new DirectSqlTransform(targetColumn, ParentColumnName);
            return this;
        }

        public ParentColumnRelationship IsPartOfBusinessKey(EqualitySetting equalitySetting = EqualitySetting.Normal, CaseSensitivitySetting caseSensitivitySetting = CaseSensitivitySetting.Normal)
        {
            IsBusinessKey = true;
            BusinessKeyEqualitySetting = equalitySetting;
            BusinessKeyCaseSensitivitySetting = caseSensitivitySetting;
            return this;
        }

        public ParentColumnRelationship IsUsedInChangeCompare()
        {
            IsChangeCompareField = true;
            return this;
        }
    }
}
