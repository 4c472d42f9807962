/*
 * Holds the state shared by relationship definitions: the table provider, the source and
 * destination tables, the join list and the setup scripts. It also turns where conditions into SQL
 * strings. A string condition can be parsed at run time, with each entity type exposed as a named
 * parameter bound to its table. That condition is rebuilt as a typed lambda and decomposed into
 * SQL. Derived classes choose which clause collection receives each condition through
 * GetCurrentWhereClauseContainer, and they supply the generation and query members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using DynamicExpresso;
using SqlGenerator.Expressions;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.TempTables;

namespace SqlGenerator.FieldRelationships
{
    public abstract class RelationshipContainer : ISqlGenerator
    {
        public ITableProvider TableProvider { get; }
        public bool AreDistinctRecords { get; set; }
        public ITable SourceTable { get; }
        public ITable DestinationTable { get; }

        public JoinCollection TableJoins { get; } = new JoinCollection();

        protected List<string> SetupScripts { get; } = new List<string>();

        protected RelationshipContainer(ITableProvider tableProvider, ITable sourceTable, ITable destinationTable)
        {
            TableProvider = tableProvider;
            SourceTable = sourceTable;
            DestinationTable = destinationTable;
        }

        /// <summary>
        /// Looks up both tables by entity type, using the fixed aliases source and destination.
        /// </summary>
        protected RelationshipContainer(ITableProvider tableProvider, Type sourceEntityType, Type destinationEntityType)
            : this(tableProvider, tableProvider.GetTableInfo(sourceEntityType, "source"), tableProvider.GetTableInfo(destinationEntityType, "destination"))
        {
        }

        private ITable[] GetAssociatedTables()
        {
            // Joined tables come first, then source, then destination; ParseWhere uses this list
            // both to default its types and to find each type's table.
            var associatedTables = new List<ITable>();

            associatedTables.AddRange(TableJoins.Select(j => j.Table));
            associatedTables.Add(SourceTable);
            associatedTables.Add(DestinationTable);

            return associatedTables.ToArray();
        }

        public void ParseWhere(string expression, params Type[] tableTypes)
        {
            Contracts.EnsureNotNull(expression);

            // With no types given, the entity type of every associated table becomes a parameter,
            // so the expression may refer to any of them.
            if (tableTypes == null || !tableTypes.Any())
                tableTypes = GetAssociatedTables().Select(t => t.EntityType).ToArray();

            var parser = new Interpreter();
            // Each parameter is named after the type's full name with dots replaced by
            // underscores, e.g. MyApp.Models.Order becomes MyApp_Models_Order. It also carries its
            // table as its value, so the tables can be read back in parameter order further down.
            var scopeParameters = tableTypes.Select(t => new Parameter(t.FullName.Replace('.', '_'), t, GetTableFromEntityType(t))).ToArray();
            var lambda = parser.Parse(expression, scopeParameters);

            // The parsed body is wrapped in a Func whose type arguments are the table types
            // followed by bool, in the same order as the parameters.
            var exp = Expression.Lambda(
                GetFuncType(typeof(bool), tableTypes),
                lambda.Expression,
                lambda.DeclaredParameters.Select(p => p.Expression));

            Where(exp, scopeParameters.Select(p => (ITable)p.Value).ToArray());
        }

        private ITable GetTableFromEntityType(Type type)
        {
            // Matching is by exact entity type, so if source and destination share a type, or one
            // entity is joined twice, that type is ambiguous and the last exception is thrown.
            var tables = GetAssociatedTables().Where(t => t.EntityType == type).ToArray();

            if (tables.Length == 1)
                return tables[0];

            if (tables.Length == 0)
                throw new InvalidOperationException($"Could not find table with type {type}");

            throw new InvalidOperationException($"Multiple tables found with type {type}");
        }

        public void Where(string @where)
        {
            var clauses = GetCurrentWhereClauseContainer();
            clauses.Add(@where);
        }

        public void Where(LambdaExpression predicate, ITable[] tables)
        {
            var clauses = GetCurrentWhereClauseContainer();
            // The predicate is turned into a SQL fragment against the given tables before it is
            // stored, so the collection holds strings.
            clauses.Add(predicate.DecomposePredicate(tables));
        }

        public abstract string GenerateInsertSql();

        public abstract string GenerateUpdateSql();

        protected abstract ICollection<string> GetCurrentWhereClauseContainer();

        private Type GetFuncType(Type returnType, params Type[] typeArguments)
        {
            Contracts.EnsureNotNull(typeArguments);

            // The return type goes last, as Func expects; for two table types plus bool the length
            // is 3 and Func<,,> is built.
            var argTypes = new List<Type>(typeArguments) { returnType }.ToArray();

            switch (argTypes.Length)
            {
                case 1:
                    return typeof(Func<>).MakeGenericType(argTypes);
                case 2:
                    return typeof(Func<,>).MakeGenericType(argTypes);
                case 3:
                    return typeof(Func<,,>).MakeGenericType(argTypes);
                case 4:
                    return typeof(Func<,,,>).MakeGenericType(argTypes);
                case 5:
                    return typeof(Func<,,,,>).MakeGenericType(argTypes);
                case 6:
                    return typeof(Func<,,,,,>).MakeGenericType(argTypes);
                case 7:
                    return typeof(Func<,,,,,,>).MakeGenericType(argTypes);
                case 8:
                    return typeof(Func<,,,,,,,>).MakeGenericType(argTypes);
                case 9:
                    return typeof(Func<,,,,,,,,>).MakeGenericType(argTypes);
                case 10:
                    return typeof(Func<,,,,,,,,,>).MakeGenericType(argTypes);
                case 11:
                    return typeof(Func<,,,,,,,,,,>).MakeGenericType(argTypes);
                case 12:
                    return typeof(Func<,,,,,,,,,,,>).MakeGenericType(argTypes);
                // Twelve is the longest array handled, meaning eleven parameters plus the return
                // type; more table types end here.
                default:
                    throw new ArgumentOutOfRangeException("typeArguments", "Too many elements to parse into a Func`");
            }
        }
        public abstract IEnumerable<ColumnRelationship> GetInsertMappers();
        public abstract IEnumerable<ColumnRelationship> GetUpdateMappers();
        public abstract IEnumerable<ColumnRelationship> GetAllMappers();
        public abstract IEnumerable<string> GetInsertWhereClauses();
        public abstract IEnumerable<string> GetUpdateWhereClauses();
        public abstract IEnumerable<string> GetAllWhereClauses();
        public abstract IEnumerable<string> GetSetupScripts();
    }
}
