/*
 * Describes how one destination column gets its value. The column is picked by a lambda over the
 * destination entity. At most one source is then attached by setting Transform: a constant, a
 * named parameter, a CASE builder, or an expression over one to four other tables. Every source
 * setter calls EnsureNotMapped first, so attaching a second source to the same column throws
 * AlreadyMappedException. The business key and change compare flags are separate from the
 * transform and return this, so they chain in any order.
 */
using System;
using System.Linq.Expressions;
using SqlGenerator.Expressions;
using SqlGenerator.Extensions;
using SqlGenerator.Transforms;
using SqlGenerator.Transforms.CaseStatements;

namespace SqlGenerator.FieldRelationships
{
    public class ChildColumnRelationship<TDestination> : ColumnRelationship
    {
        public Expression<Func<TDestination, object>> ChildExpression { get; private set; }
        public ITable DestinationTable { get; private set; }
        /// <summary>
        /// Worked out from ChildExpression itself through an extension method, so finding the type
        /// needs no table lookup.
        /// </summary>
        public override Type DestinationColumnType { get { return ChildExpression.GetLambdaExpressionObjectReturnType(); } }

        public ChildColumnRelationship(Expression<Func<TDestination, object>> childExpression, ITable destinationTable)
        {
            // The lambda is checked before it is stored, because GetColumnName later casts it and
            // reads its property accessor.
            Contracts.EnsureDirectExpressionIsValid(childExpression);

            ChildExpression = childExpression;
            DestinationTable = destinationTable;
        }

        public ChildColumnRelationship<TDestination> TransformsDirectlyTo(object value)
        {
            EnsureNotMapped();
            // A StaticTransform is always a non-null object, even when value is null, so the
            // column counts as mapped from here on.
            Transform = new StaticTransform<TDestination>(ChildExpression, value, DestinationTable);
            return this;
        }

        public ChildColumnRelationship<TDestination> TransformsDirectlyToParameter(string value)
        {
            EnsureNotMapped();
            // The string is kept as a parameter name rather than a constant value, which is the
            // only difference from TransformsDirectlyTo.
            Transform = new StaticParameterTransform<TDestination>(ChildExpression, value, DestinationTable);
            return this;
        }

        public string GetColumnName()
        {
            // Maps the property chosen by ChildExpression to its column name through
            // DestinationTable; DestinationField uses this to find earlier relationships on the
            // same column.
            return DestinationTable.GetColumnName(((LambdaExpression)ChildExpression).GetPropertyAccessor());
        }

        public CaseTransform<TDestination> Case()
        {
            EnsureNotMapped();
            // Transform is set before the builder is returned, so the column counts as mapped even
            // if the caller never adds a branch.
            var transform = new CaseTransform<TDestination>(this, DestinationTable);
            Transform = transform;

            return transform;
        }

        /// <summary>
        /// The case written inside one call: the builder gets the new case transform and returns
        /// what its Else gives back, so chaining continues on this relationship.
        /// </summary>
        public ChildColumnRelationship<TDestination> Case(Func<CaseTransform<TDestination>, ChildColumnRelationship<TDestination>> buildCase)
        {
            return buildCase(Case());
        }

        public ChildColumnRelationship<TDestination> From<TForeignSource>(ITable<TForeignSource> table, Expression<Func<TForeignSource, object>> objectExpression)
            where TForeignSource : class
        {
            EnsureNotMapped();
            // The foreign lambda and its table are handed to Transform together with the
            // destination column; the overloads below differ only in how many tables the lambda
            // reads, up to four.
            Transform = new Transform(DestinationTable, ChildExpression, objectExpression, table);
            return this;
        }

        public ChildColumnRelationship<TDestination> From<TForeignSource, TForeignSource2>(ITable<TForeignSource> table, ITable<TForeignSource2> table2, Expression<Func<TForeignSource, TForeignSource2, object>> objectExpression)
            where TForeignSource : class
            where TForeignSource2 : class
        {
            EnsureNotMapped();
            Transform = new Transform(DestinationTable, ChildExpression, objectExpression, table, table2);
            return this;
        }

        public ChildColumnRelationship<TDestination> From<TForeignSource, TForeignSource2, TForeignSource3>(ITable<TForeignSource> table, ITable<TForeignSource2> table2, ITable<TForeignSource3> table3, Expression<Func<TForeignSource, TForeignSource2, TForeignSource3, object>> objectExpression)
            where TForeignSource : class
            where TForeignSource2 : class
            where TForeignSource3 : class
        {
            EnsureNotMapped();
            Transform = new Transform(DestinationTable, ChildExpression, objectExpression, table, table2, table3);
            return this;
        }

        public ChildColumnRelationship<TDestination> From<TForeignSource, TForeignSource2, TForeignSource3, TForeignSource4>(ITable<TForeignSource> table, ITable<TForeignSource2> table2, ITable<TForeignSource3> table3, ITable<TForeignSource4> table4, Expression<Func<TForeignSource, TForeignSource2, TForeignSource3, TForeignSource4, object>> objectExpression)
            where TForeignSource : class
            where TForeignSource2 : class
            where TForeignSource3 : class
            where TForeignSource4 : class
        {
            EnsureNotMapped();
            Transform = new Transform(DestinationTable, ChildExpression, objectExpression, table, table2, table3, table4);
            return this;
        }

        public ChildColumnRelationship<TDestination> IsPartOfBusinessKey(EqualitySetting equalitySetting = EqualitySetting.Normal, CaseSensitivitySetting caseSensitivitySetting = CaseSensitivitySetting.Normal)
        {
            // All three business key settings are written together, and a later call overwrites
            // them. Because Transform is not touched, this may come before or after the source is
            // set.
            IsBusinessKey = true;
            BusinessKeyEqualitySetting = equalitySetting;
            BusinessKeyCaseSensitivitySetting = caseSensitivitySetting;

            return this;
        }

        public ChildColumnRelationship<TDestination> IsUsedInChangeCompare()
        {
            // GenerateUpdateSql throws unless at least one mapper has this flag set.
            IsChangeCompareField = true;

            return this;
        }
    }
}
