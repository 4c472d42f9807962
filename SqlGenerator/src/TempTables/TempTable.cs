/*
 * Defines a temp table filled from a mapped source entity, where each registered relationship
 * becomes both a column definition and a select expression. GetSetupScripts yields two statements
 * in order: a CREATE TABLE for the # table, then an INSERT ... SELECT from the source table with
 * any joins and where clauses appended. The source table info is requested with a fresh GUID
 * string, and the destination is a TempTableInfo with a random name, so each instance targets its
 * own table. The single-type form uses one entity type for both source and destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;

namespace SqlGenerator.TempTables
{
    public abstract class TempTable<TSourceAndDestination> : TempTable<TSourceAndDestination, TSourceAndDestination> where TSourceAndDestination : class
    {
        protected TempTable(RelationshipContainer relationshipContainer) : base(relationshipContainer)
        {
        }
    }

    public abstract class TempTable<TSource, TDestination> : TableRelationshipDefinition<TSource, TDestination>, ITempTable<TDestination>
        where TSource : class
        where TDestination : class
    {
        /// <summary>
        /// Where clauses registered through GetCurrentWhereClauseContainer are stored here and
        /// later joined with AND in GetWhereStatement.
        /// </summary>
        private readonly List<string> _whereClauses = new List<string>();

        /// <summary>
        /// The GUID string passed to GetTableInfo differs on each construction.
        /// </summary>
        protected TempTable(RelationshipContainer relationshipContainer) : base(relationshipContainer.TableProvider,
                                     relationshipContainer.TableProvider.GetTableInfo<TSource>(Guid.NewGuid()
                                                                                                   .ToString()),
                                     new TempTableInfo<TDestination>())
        {
            RelationshipContainer = relationshipContainer;
        }

        public RelationshipContainer RelationshipContainer { get; private set; }

        /// <summary>
        /// A temp table declares its fields and filters in its constructor, and GetSetupScripts
        /// reads them from there, so there is nothing left to define here.
        /// </summary>
        public override void DefineObjectRelationship()
        {
        }

        protected override ICollection<string> GetCurrentWhereClauseContainer()
        {
            return _whereClauses;
        }

        /// <summary>
        /// Get a property from this class's parent class (via relationship container)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public T PropertyFromParent<T>(string propertyName)
        {
            // Builds a lambda that reads the named property or field of the container's runtime
            // type, compiles it on every call and invokes it; an unknown name throws from
            // Expression.PropertyOrField, and the result is cast to T.
            var parameter = Expression.Parameter(RelationshipContainer.GetType());
            return (T)Expression.Lambda(Expression.PropertyOrField(parameter,
                                                                   propertyName),
                                        parameter)
                                .Compile()
                                .DynamicInvoke(RelationshipContainer);
        }

        public Type EntityType => typeof(TDestination);
        ITable<TDestination> ITempTable<TDestination>.Table => DestinationTable;

        public override IEnumerable<string> GetSetupScripts()
        {
            var tableName = DestinationTable.FullyQualifiedName();
            var sep = Environment.NewLine;
            var joinStatements = GetJoinStatements();
            var whereStatement = GetWhereStatement();
            // Each relationship becomes 'ColumnName sqltype', e.g. a string column Name gives
            // 'Name nvarchar(max)'; because this is an iterator, an unsupported type only throws
            // from ToSqlDbType once the scripts are enumerated.
            yield return $"CREATE TABLE {tableName} ( {sep}{string.Join($",{sep}", Relationships.Select(r => $"{r.Transform.ColumnName} {ToSqlDbType(r.DestinationColumnType)}"))}{sep})";
            // The join and where parts are added with a leading newline only when they are
            // non-empty, so a table without joins or filters gets only INSERT, the SELECT list and
            // FROM.
            yield return $"INSERT {tableName}{sep}{GetSelectStatement()}{(string.IsNullOrEmpty(joinStatements) ? string.Empty : $"{sep}{joinStatements}")}{(string.IsNullOrEmpty(whereStatement) ? string.Empty : $"{sep}{whereStatement}")}";
        }

        protected virtual string GetJoinStatements()
        {
            return string.Join(Environment.NewLine,
                TableJoins.Select(j => j.GetJoinSql()));
        }

        protected virtual string GetWhereStatement()
        {
            var whereClauses = GetCurrentWhereClauseContainer();
            if (!whereClauses.Any())
            {
                return string.Empty;
            }

            // Two clauses a and b give 'WHERE a AND', a newline, then 'b'.
            return $"WHERE {string.Join(" AND" + Environment.NewLine, whereClauses)}";
        }

        protected virtual string GetSelectStatement()
        {
            // The select list follows Relationships in the same order as the CREATE TABLE column
            // list, so the INSERT, which has no column list, lines values up by position.
            var selectors = Relationships.Select(c => c.Transform.SqlValue)
                                         .ToList();

            // DISTINCT is added only when AreDistinctRecords is set; the source name is followed
            // by its bracketed TableAlias.
            return $"SELECT {(AreDistinctRecords ? "DISTINCT " : string.Empty)}{string.Join($"{Environment.NewLine}," , selectors)}{Environment.NewLine}FROM {SourceTable.FullyQualifiedName()} {SourceTable.TableAlias.InBrackets()}";
        }

        /// <summary>
        /// Return the corresponding sql type for a given c# type.
        /// <para>Supports strings, integers, floating point numbers, dates, decimals, booleans and byte arrays. Errs by throwing an argument exception if an unsupported type is provided.</para>
        /// <para>*Will not work with user-defined (complex) types.</para>
        /// </summary>
        /// <param name="clrType">The c# type you're trying to determine the matching database type for.</param>
        /// <returns>The corresponding database type.</returns>
        private static string ToSqlDbType(Type clrType)
        {
            // Nullable and enum types are reduced first, so int? and an int-backed enum both map
            // to int, while a byte-backed enum matches nothing and reaches the throw.
            clrType = clrType.GetCoreType();

            if (clrType.Is<string>())
            {
                return "nvarchar(max)";
            }
            else if (clrType.Is<int>())
            {
                return "int";
            }
            else if (clrType.Is<Int64>())
            {
                return "bigint";
            }
            else if (clrType.Is<Int16>())
            {
                return "smallint";
            }
            else if (clrType.Is<double>())
            {
                return "float";
            }
            else if (clrType.Is<DateTime>())
            {
                return "datetime";
            }
            else if (clrType.Is<decimal>())
            {
                return "decimal(18,4)";
            }
            else if (clrType.Is<bool>())
            {
                return "bit";
            }
            else if (clrType.Is<byte[]>())
            {
                return "varbinary(max)";
            }
            else if (clrType.Is<float>())
            {
                return "real";
            }

            throw new ArgumentException($"Can't map type {clrType} to a SQL type");
        }
    }
}
