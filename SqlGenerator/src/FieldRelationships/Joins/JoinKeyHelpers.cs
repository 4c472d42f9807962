/*
 * Builds the single conditions that follow ON in a join clause. StaticTableJoinStatement compares
 * one table column with a fixed value. TableJoinStatement<TSource, TForeign> compares a column of
 * the joined table with a column of a foreign table, can trim either side, and can treat two NULLs
 * as equal. Each key lambda becomes a property name through GetPropertyAccessor, then a column
 * name through its table's GetColumnName, and each alias and column passes through InBrackets. The
 * two-table statement is built in two steps: the constructor takes the foreign side, then Equals
 * supplies the source key and settings.
 */
using System;
using System.Linq.Expressions;
using SqlGenerator.Extensions;

namespace SqlGenerator.FieldRelationships.Joins
{
    public class StaticTableJoinStatement<TSource> : TableJoinStatement
        where TSource : class
    {
        public ITable SourceTable { get; private set; }
        public Expression<Func<TSource, object>> SourceTableKey { get; private set; }
        public object Value { get; private set; }

        public StaticTableJoinStatement(ITable sourceTable, Expression<Func<TSource, object>> sourceTableKey, object value)
        {
            SourceTable = sourceTable;
            SourceTableKey = sourceTableKey;
            Value = value;
        }

        /// <summary>
        /// With value 3 the result is the alias and column, then = 3; with null it ends in IS NULL,
        /// because = NULL never matches in SQL.
        /// </summary>
        public override string GetJoinStatement()
        {
            var sourceTableAliasTableName = SourceTable.TableAlias.InBrackets();
            var sourceTableColumnName = SourceTable.GetColumnName(SourceTableKey.GetPropertyAccessor()).InBrackets();

            var valueIsNull = Value == null;
            // Non-null values go in through ToString as they are, with no quoting or parameter
            // added.
            var joinValueLadder = valueIsNull ? "NULL" : Value.ToString();

            var joinStatement = $"{sourceTableAliasTableName}.{sourceTableColumnName}" + (valueIsNull ? " IS " : " = ") + joinValueLadder;
            return joinStatement;
        }
    }

    public class TableJoinStatement<TSource, TForeign> : TableJoinStatement
        where TSource : class
        where TForeign : class
    {
        public TableJoin<TSource> SourceTableJoin { get; private set; }
        public Expression<Func<TForeign, object>> ForeignTableKey { get; private set; }
        /// <summary>
        /// Null until Equals runs; GetJoinStatement refuses to build without it.
        /// </summary>
        public Expression<Func<TSource, object>> SourceTableKey { get; set; }
        public JoinSetting JoinSetting { get; private set; }
        public EqualitySetting EqualitySetting { get; private set; }

        public TableJoinStatement(TableJoin<TSource> sourceTableJoin, ITable<TForeign> foreignTable, Expression<Func<TForeign, object>> foreignTableKey)
        {
            SourceTableJoin = sourceTableJoin;
            ForeignTable = foreignTable;
            ForeignTableKey = foreignTableKey;
        }

        /// <summary>
        /// Despite the name this compares nothing; it is an overload beside object.Equals. It
        /// completes the statement and returns the owning TableJoin so calls can chain.
        /// </summary>
        public TableJoin<TSource> Equals(Expression<Func<TSource, object>> sourceTableKey, JoinSetting joinSetting = JoinSetting.Normal, EqualitySetting joinEqualitySetting = EqualitySetting.Normal)
        {
            SourceTableKey = sourceTableKey;
            JoinSetting = joinSetting;
            EqualitySetting = joinEqualitySetting;

            return SourceTableJoin;
        }

        public override string GetJoinStatement()
        {
            if (ForeignTableKey == null)
            {
                throw new InvalidOperationException("Foreign object key is null");
            }

            if (SourceTableKey == null)
            {
                throw new InvalidOperationException("Source object key is null");
            }

            var sourceTable = SourceTableJoin.Table;
            var foreignTable = ForeignTable;

            var sourceProperty = SourceTableKey.GetPropertyAccessor();
            var foreignProperty = ForeignTableKey.GetPropertyAccessor();

            // foreignColumn holds the source table's column and primaryColumn holds the foreign
            // table's column.
            var foreignColumn = sourceTable.GetColumnName(sourceProperty);
            var primaryColumn = foreignTable.GetColumnName(foreignProperty);

            var sourceKey = $"{sourceTable.TableAlias.InBrackets()}.{foreignColumn.InBrackets()}";
            var foreignKey = $"{foreignTable.TableAlias.InBrackets()}.{primaryColumn.InBrackets()}";

            var sourceKeyWithTrims = SourceKeyWrapper(sourceKey);
            var destinationKeyWithTrims = DestinationKeyWrapper(foreignKey);

            // With TrimBothKeys and NullValuesAreConsideredEqual the result is (LTRIM(RTRIM(s)) =
            // LTRIM(RTRIM(f)) OR (s IS NULL AND f IS NULL)); the NULL test always uses the
            // untrimmed keys.
            switch (EqualitySetting)
            {
                case EqualitySetting.Normal:
                    return $"{sourceKeyWithTrims} = {destinationKeyWithTrims}";
                case EqualitySetting.NullValuesAreConsideredEqual:
                    return $"({sourceKeyWithTrims} = {destinationKeyWithTrims} OR ({sourceKey} IS NULL AND {foreignKey} IS NULL))";
                default:
                    throw new NotImplementedException("Unhandled join equality setting: " + EqualitySetting);
            }
        }

        /// <summary>
        /// Trims the source side only for TrimSourceKey and TrimBothKeys. DestinationKeyWrapper
        /// mirrors this for TrimForeignKey and TrimBothKeys, so each setting trims exactly the
        /// sides its name lists.
        /// </summary>
        private string SourceKeyWrapper(string fieldName)
        {
            switch (JoinSetting)
            {
                case JoinSetting.Normal:
                case JoinSetting.TrimForeignKey:
                    return fieldName;
                case JoinSetting.TrimSourceKey:
                case JoinSetting.TrimBothKeys:
                    return $"LTRIM(RTRIM({fieldName}))";
                default:
                    throw new NotImplementedException("Unhandled join setting: " + JoinSetting);
            }
        }

        private string DestinationKeyWrapper(string fieldName)
        {
            switch (JoinSetting)
            {
                case JoinSetting.Normal:
                case JoinSetting.TrimSourceKey:
                    return fieldName;
                case JoinSetting.TrimForeignKey:
                case JoinSetting.TrimBothKeys:
                    return $"LTRIM(RTRIM({fieldName}))";
                default:
                    throw new NotImplementedException("Unhandled join setting: " + JoinSetting);
            }
        }
    }
}
