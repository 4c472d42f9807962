/*
 * Lets a subclass describe how one entity type maps onto another, then produces insert and update
 * SQL from that description. SetupModel calls DefineObjectRelationship and then the insert-only
 * and update-only hooks. Two private flags decide which relationship set and which where clause
 * list receive the SourceField, DestinationField and Where calls made during each hook. After
 * ModifyRelationships the model must contain a business key. Joins are registered with unique
 * aliases, and temp table joins also queue setup scripts. Each generate method runs SetupModel
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SqlGenerator.Exceptions;
using SqlGenerator.Expressions;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships.Joins;
using SqlGenerator.TempTables;

#pragma warning disable 612,618
namespace SqlGenerator.FieldRelationships
{
    public abstract class TableRelationshipDefinition<TSource, TDestination> : RelationshipContainer
        where TSource : class
        where TDestination : class
    {
        /// <summary>
        /// True only while DefineRelationshipForInsertsOnly runs; both GetCurrent container methods
        /// read it to route new relationships and where clauses.
        /// </summary>
        private bool _doingInsertRelationships;
        private bool _doingUpdateRelationships;

        public abstract void DefineObjectRelationship();

        [Obsolete("Join<TForeignObject> is obsolete - use InnerJoin or LeftJoin instead")]
        public TableJoin<TForeignObject> Join<TForeignObject>(JoinType joinType = JoinType.Inner)
            where TForeignObject : class
        {
            // Each join gets a fresh alias from GetNewTableAlias, so the same entity can be joined
            // more than once.
            var join = new TableJoin<TForeignObject>(TableProvider.GetTableInfo(typeof(TForeignObject), this.GetNewTableAlias<TForeignObject>()), joinType);
            TableJoins.Add(join);
            return join;
        }

        [Obsolete("Use SourceWhere(Expression<Func<TSource, bool>>) instead")]
        public void SourceWhere(Expression<Func<TSource, object>> objectExpression, string op, object value)
        {
            Where(SourceTable, objectExpression, op, value);
        }

        [Obsolete("Use DestinationWhere(Expression<Func<TDestination, bool>>) instead")]
        public void DestinationWhere(Expression<Func<TDestination, object>> objectExpression, string op, object value)
        {
            Where(DestinationTable, objectExpression, op, value);
        }

        [Obsolete("Use Where(Expression<Func<T, bool>>) instead")]
        public void Where<T>(ITable<T> table, Expression<Func<T, object>> objectExpression, string @operator, object value) where T : class
        {
            Contracts.EnsureNotNull(table);
            Contracts.EnsureDirectExpressionIsValid(objectExpression);

            // Built directly as text. A null value becomes the literal NULL, and any other value
            // is written from its ToString() in single quotes. The operator string is placed
            // between column and value exactly as given.
            var newClause = table.TableAlias.InBrackets() + "." + table.GetColumnName(((LambdaExpression)objectExpression).GetPropertyAccessor()).InBrackets() +  " " + @operator + " " + (value == null? "NULL" : value.ToString().InSingleQuotes());

            var containingClauses = GetCurrentWhereClauseContainer();
            containingClauses.Add(newClause);
        }

        public virtual void SetupModel()
        {
            // Setup runs once; later calls, including those from each generate method, return
            // here.
            if (IsModelSetup)
                return;

            DefineObjectRelationship();

            // The flags are set only around each hook, so calls made inside it land in
            // InsertRelationships or UpdateRelationships instead of Relationships.
            _doingInsertRelationships = true;
            DefineRelationshipForInsertsOnly();
            _doingInsertRelationships = false;

            _doingUpdateRelationships = true;
            DefineRelationshipForUpdatesOnly();
            _doingUpdateRelationships = false;

            // An override receives the three live collections after all hooks have run; the
            // business key check comes after it.
            ModifyRelationships(Relationships, InsertRelationships, UpdateRelationships);

            EnsureModelCompareIsComplete();

            // Set last, so if the business key check throws, the model is not marked as set up and
            // BusinessKeys keeps throwing.
            IsModelSetup = true;
        }

        /// <summary>
        /// Typed counterparts of the base tables, set in the constructor; assigning them later
        /// leaves the base class's SourceTable and DestinationTable, which ParseWhere uses,
        /// unchanged.
        /// </summary>
        public ITable<TSource> SourceTable { get; set; }
        public ITable<TDestination> DestinationTable { get; set; }

        protected TableRelationshipDefinition(ITableProvider tableProvider)
            : this(tableProvider, tableProvider.GetTableInfo<TSource>("source"), tableProvider.GetTableInfo<TDestination>("destination"))
        {
        }

        /// <summary>
        /// HashSets, so adding the same relationship object twice has no effect.
        /// </summary>
        protected ICollection<ColumnRelationship> Relationships { get; } = new HashSet<ColumnRelationship>();
        protected ICollection<ColumnRelationship> InsertRelationships { get; } = new HashSet<ColumnRelationship>();
        protected ICollection<ColumnRelationship> UpdateRelationships { get; } = new HashSet<ColumnRelationship>();

        /// <summary>
        /// Where clauses are split the same way as relationships: shared, insert-only and
        /// update-only.
        /// </summary>
        private readonly List<string> _whereClauses = new List<string>();
        private readonly List<string> _insertWhereClauses = new List<string>();
        private readonly List<string> _updateWhereClauses = new List<string>();

        /// <summary>
        /// Every alias handed out by GetNewTableAlias so far, across all join methods.
        /// </summary>
        private HashSet<string> _takenAliases = new HashSet<string>();
        protected bool IsModelSetup { get; private set; }

        protected TableRelationshipDefinition(ITableProvider tableProvider, ITable<TSource> sourceTable, ITable<TDestination> destinationTable) : base(tableProvider, sourceTable, destinationTable)
        {
            SourceTable = sourceTable;
            DestinationTable = destinationTable;
        }

        public void Where<TEntity>(ITable<TEntity> table, Expression<Func<TEntity, bool>> predicate) where TEntity : class
        {
            var clauses = GetCurrentWhereClauseContainer();
            clauses.Add(predicate.DecomposePredicate(table));
        }

        public void Where<TEntity, TEntity2>(ITable<TEntity> table, ITable<TEntity2> table2, Expression<Func<TEntity, TEntity2, bool>> predicate) where TEntity : class where TEntity2 : class
        {
            var clauses = GetCurrentWhereClauseContainer();
            clauses.Add(PredicateExpressionToSql.DecomposePredicate(table, table2, predicate));
        }

        public ParentColumnRelationship<TDestination> SourceField<TForeignSource>(ITable<TForeignSource> table, Expression<Func<TForeignSource, object>> objectExpression)
            where TForeignSource : class
        {
            // The relationship goes into whichever collection the current SetupModel phase
            // selects.
            var relationship = new ParentColumnRelationship<TDestination>(objectExpression, table, DestinationTable);
          
            var relationshipPool = GetCurrentRelationshipContainer();
            relationshipPool.Add(relationship);

            return relationship;
        }

        public ParentColumnRelationship SourceSql(string columnName)
        {
            var relationship = new ParentColumnRelationship(columnName, DestinationTable);

            var relationshipPool = GetCurrentRelationshipContainer();
            relationshipPool.Add(relationship);

            return relationship;
        }

        public ParentColumnRelationship<TDestination> SourceField<TForeignSource, TForeignSource2>(ITable<TForeignSource> table, ITable<TForeignSource2> table2, Expression<Func<TForeignSource, TForeignSource2, object>> objectExpression)
            where TForeignSource : class
            where TForeignSource2 : class
        {
            // The lambda reads two tables, passed as an array in the same order as its parameters.
            var relationship = new ParentColumnRelationship<TDestination>(objectExpression, new ITable[] { table, table2 }, DestinationTable);

            var relationshipPool = GetCurrentRelationshipContainer();
            relationshipPool.Add(relationship);

            return relationship;
        }

        public ParentColumnRelationship<TDestination> SourceField(Expression<Func<TSource, object>> objectExpression)
        {
            var relationship = new ParentColumnRelationship<TDestination>(objectExpression, SourceTable, DestinationTable);

            var relationshipPool = GetCurrentRelationshipContainer();
            relationshipPool.Add(relationship);

            return relationship;
        }

        public ChildColumnRelationship<TDestination> DestinationField(Expression<Func<TDestination, object>> objectExpression, bool allowDestinationOverride = false)
        {
            var relationship = new ChildColumnRelationship<TDestination>(objectExpression, DestinationTable);
            var context = GetCurrentRelationshipContainer();
            // With override allowed, a relationship already in the current collection is removed
            // first if its transform targets the same column name. A relationship with no
            // transform yet compares as null.
            if (allowDestinationOverride)
            {
                var colName = relationship.GetColumnName();
                // Walks backwards by index so that removals do not shift positions still to be
                // visited.
                for (var i = context.Count - 1; i >= 0; i--)
                {
                    var r = context.ElementAt(i);
                    if (r.Transform?.ColumnName == colName)
                    {
                        context.Remove(r);
                    }
                }
            }
            // Without override, a second relationship for the same column is simply added beside
            // the first.
            context.Add(relationship);

            return relationship;
        }

        public JoinHelper<TJoinEntity> InnerJoin<TJoinEntity>() where TJoinEntity : class
        {
            // The alias comes from GetNewTableAlias, e.g. the first Order join is Order_1 and the
            // second is Order_2.
            var join = new JoinHelper<TJoinEntity>(TableProvider.GetTableInfo(typeof(TJoinEntity), this.GetNewTableAlias<TJoinEntity>()), JoinType.Inner);
            TableJoins.Add(join);
            return join;
        }

        public JoinHelper<TJoinEntity> LeftJoin<TJoinEntity>() where TJoinEntity : class
        {
            var join = new JoinHelper<TJoinEntity>(TableProvider.GetTableInfo(typeof(TJoinEntity), this.GetNewTableAlias<TJoinEntity>()), JoinType.Left);
            TableJoins.Add(join);
            return join;
        }

        public JoinHelper<TJoinEntity> LeftJoinTempTable<TTempTable, TJoinEntity>()
            where TTempTable : class, ITempTable<TJoinEntity> where TJoinEntity : class
        {
            // The temp table type needs a constructor taking this definition, or Activator throws.
            // Its table becomes the join target, and its scripts are queued for GetSetupScripts.
            var temp = (TTempTable)Activator.CreateInstance(typeof(TTempTable), this);

            var join = new JoinHelper<TJoinEntity>(temp.Table, JoinType.Left);

            TableJoins.Add(join);

            SetupScripts.AddRange(temp.GetSetupScripts());

            return join;
        }

        public JoinHelper<TJoinEntity> InnerJoinTempTable<TTempTable, TJoinEntity>()
            where TTempTable : class, ITempTable<TJoinEntity> where TJoinEntity : class
        {
            var temp = (TTempTable)Activator.CreateInstance(typeof(TTempTable), this);

            var join = new JoinHelper<TJoinEntity>(temp.Table, JoinType.Inner);

            TableJoins.Add(join);

            SetupScripts.AddRange(temp.GetSetupScripts());

            return join;
        }

        public JoinHelper<TJoinEntity> RightJoin<TJoinEntity>() where TJoinEntity : class
        {
            throw new NotImplementedException("no one should ever do a right join, ever. what are you thinking???????");
        }

        protected string GetNewTableAlias<T>()
        {
            // Tries TypeName_1, TypeName_2 and so on until one is unused, then reserves it. Only
            // the short type name is used, so same-named types from different namespaces share one
            // sequence.
            var typeName = typeof(T).Name;
            var i = 1;
            var alias = typeName + "_" + i;
            while (_takenAliases.Contains(alias))
                alias = typeName + "_" + ++i;

            _takenAliases.Add(alias);
            return alias;
        }

        public void SourceWhere(Expression<Func<TSource, bool>> predicate)
        {
            Where(SourceTable, predicate);
        }

        public void DestinationWhere(Expression<Func<TDestination, bool>> predicate)
        {
            Where(DestinationTable, predicate);
        }

        public virtual void DefineRelationshipForInsertsOnly()
        {
        }

        public virtual void DefineRelationshipForUpdatesOnly()
        {
        }

        public virtual void ModifyRelationships(IEnumerable<ColumnRelationship> relationships, IEnumerable<ColumnRelationship> insertRelationships, IEnumerable<ColumnRelationship> updateRelationships)
        {
        }

        protected ICollection<ColumnRelationship> GetCurrentRelationshipContainer()
        {
            // The insert phase is checked first; SetupModel never sets both flags at once.
            if (_doingInsertRelationships)
                return InsertRelationships;

            if (_doingUpdateRelationships)
                return UpdateRelationships;

            return Relationships;
        }


        protected override ICollection<string> GetCurrentWhereClauseContainer()
        {
            if (_doingInsertRelationships)
                return _insertWhereClauses;

            if (_doingUpdateRelationships)
                return _updateWhereClauses;

            return _whereClauses;
        }

        public override IEnumerable<ColumnRelationship> GetInsertMappers()
        {
            return GetMappers(true, false);
        }

        public override IEnumerable<ColumnRelationship> GetUpdateMappers()
        {
            return GetMappers(false, true);
        }

        public override IEnumerable<ColumnRelationship> GetAllMappers()
        {
            return GetMappers(true, true);
        }

        /// <summary>
        /// Shared relationships come first, then insert-only, then update-only. Results are yielded
        /// lazily, so changes made to the sets before enumeration are seen.
        /// </summary>
        protected virtual IEnumerable<ColumnRelationship> GetMappers(bool includeInsert, bool includeUpdate)
        {
            foreach (var relationship in Relationships)
                yield return relationship;

            if (includeInsert)
                foreach (var relationship in InsertRelationships)
                    yield return relationship;

            if (includeUpdate)
                foreach (var relationship in UpdateRelationships)
                    yield return relationship;
        }

        public override IEnumerable<string> GetInsertWhereClauses()
        {
            return GetWhereClauses(true, false);
        }

        public override IEnumerable<string> GetUpdateWhereClauses()
        {
            return GetWhereClauses(false, true);
        }

        public override IEnumerable<string> GetAllWhereClauses()
        {
            return GetWhereClauses(true, true);
        }

        /// <summary>
        /// Same ordering as GetMappers: shared clauses first, then the selected phase-specific
        /// ones.
        /// </summary>
        private IEnumerable<string> GetWhereClauses(bool includeInsert, bool includeUpdate)
        {
            foreach (var clause in _whereClauses)
                yield return clause;

            if(includeInsert)
                foreach (var clause in _insertWhereClauses)
                    yield return clause;

            if(includeUpdate)
                foreach (var clause in _updateWhereClauses)
                    yield return clause;
        }

        public IEnumerable<ColumnRelationship> BusinessKeys
        {
            get
            {
                // Guards the property so that no result comes back until SetupModel has finished;
                // the search then covers insert-only and update-only mappers as well.
                if (IsModelSetup == false)
                {
                    throw new InvalidOperationException("Sql generator has not yet been setup");
                }
                return GetAllMappers().Where(c => c.IsBusinessKey);
            }
        }

        internal void EnsureModelCompareIsComplete()
        {
            // Only the shared Relationships are checked, so a business key declared only in an
            // insert-only or update-only hook does not count. An empty set also throws.
            var hasNoKeys = Relationships.All(m => m.IsBusinessKey == false);
            if (hasNoKeys)
                throw new NoBusinessKeysDefinedException();
        }

        /// <summary>
        /// Overridable so a subclass can supply its own generator; the generator receives this
        /// definition and reads its mappers and clauses.
        /// </summary>
        protected virtual InsertSqlGenerator GetInsertSqlGenerator(ITableProvider tableProvider)
        {
            return new InsertSqlGenerator(this, tableProvider);
        }

        protected virtual UpdateSqlGenerator GetUpdateSqlGenerator(ITableProvider tableProvider)
        {
            return new UpdateSqlGenerator(this, tableProvider);
        }

        public override string GenerateUpdateSql()
        {
            SetupModel();

            // At least one change compare field must exist among all mappers before any SQL is
            // built.
            var hasNoChangeMappings = GetAllMappers().All(m => m.IsChangeCompareField == false);
            if (hasNoChangeMappings)
                throw new NoChangeCompareMappingsDefinedException();

            var generator = GetUpdateSqlGenerator(TableProvider);
            return generator.GenerateObjectUpdate();
        }

        public override string GenerateInsertSql()
        {
            SetupModel();

            var sqlGenerator = GetInsertSqlGenerator(TableProvider);

            return sqlGenerator.GenerateNewObjectInsert();
        }

        public override IEnumerable<string> GetSetupScripts()
        {
            SetupModel();

            // SetupModel runs first, so the returned list includes scripts queued by temp table
            // joins made during the hooks.
            return SetupScripts;
        }

        protected Expression<Func<TSource, object>> SourceProperty(string name)
        {
            return PropertyExpression<TSource>(name);
        }

        protected Expression<Func<TDestination, object>> DestinationProperty(string name)
        {
            return PropertyExpression<TDestination>(name);
        }

        private Expression<Func<T, object>> PropertyExpression<T>(string name)
        {
            var param = Expression.Parameter(typeof(T));
            // Builds x => (object)x.Name for the given property name. Expression.Property throws
            // if T has no such property, and value-type properties are boxed by the conversion.
            return Expression.Lambda<Func<T, object>>(Expression.Convert(Expression.Property(param, name), typeof(object)), param);
        }
    }
}
#pragma warning restore 612,618
