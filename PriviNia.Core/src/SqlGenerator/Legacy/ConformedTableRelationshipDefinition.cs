/*
 * Maps rows of a service database entity set onto a conformed table, wiring the shared
 * organization, audit and source-tracking columns and supplying conformed-specific insert and
 * update SQL generators. The constructor registers the common column mappings and the source
 * organization filter. SetupModel and the sealed insert-only and update-only hooks add the
 * matching between the source primary key and the destination object-id columns, then hand over to
 * subclasses through the virtual object-level hooks. The safe insert and update run setup scripts
 * and generated SQL on the service database inside one transaction, compare affected-row counts
 * with counts taken beforehand, and throw before Commit when a check fails, so nothing from that
 * run is committed.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using PriviNia.Core.ConformedDbModels;
using SqlGenerator;
using SqlGenerator.Exceptions;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Core.SqlGenerator.Legacy
{
    public abstract class ConformedTableRelationshipDefinition<TSource, TDestination> : TableRelationshipDefinition<TSource, TDestination>
        where TDestination : ConformedBase
        where TSource : class
    {
        /// <summary>
        /// Assigned to the service database's command timeout before the safe insert and the safe
        /// update run.
        /// </summary>
        private const int MinutesToTimeout = 900;

        private DbContext ServiceDatabaseContext { get; }

        public AccountDbContext ConformedContext { get; }

        /// <summary>
        /// Captured once when the instance is built, so every ModifiedUtc and CreatedUtc this
        /// instance writes carries the same timestamp, whenever the SQL actually runs.
        /// </summary>
        public DateTime CreatedAndModifiedDateUtc { get; } = DateTime.UtcNow;

        protected bool IsSystemOfRecord { get; }

        public int OrganizationId { get; }

        protected int ServiceId { get; }

        protected int TargetOrganizationId { get; }

        /// <summary>
        /// Needs exactly one primary key column on the source table, because the object-id matching
        /// and GetPrimaryKeyExpression both take a single property name; a composite or keyless
        /// table throws here.
        /// </summary>
        public string ServiceDatabasePrimaryKeyColumnName
        {
            get
            {
                var primaryKeyColumns = SourceTable.PrimaryKeyColumns;

                if (primaryKeyColumns.Length > 1)
                {
                    throw new InvalidOperationException(
                        "Conformed SQL Generator doesn't support service DB tables with multiple primary keys");
                }

                if (primaryKeyColumns.Length == 0)
                {
                    throw new InvalidOperationException(
                        "Conformed SQL Generator doesn't support service DB tables with no primary keys");
                }

                return primaryKeyColumns[0];
            }
        }

        /// <summary>
        /// Applies the same single-key rule to the conformed destination table.
        /// </summary>
        public string ConformedPrimaryKeyColumnName
        {
            get
            {
                var primaryKeyColumns = DestinationTable.PrimaryKeyColumns;

                if (primaryKeyColumns.Length > 1)
                {
                    throw new InvalidOperationException(
                        "Conformed SQL Generator doesn't support conformed tables with multiple primary keys");
                }

                if (primaryKeyColumns.Length == 0)
                {
                    throw new InvalidOperationException(
                        "Conformed SQL Generator doesn't support conformed tables with no primary keys");
                }

                return primaryKeyColumns[0];
            }
        }

        /// <summary>
        /// Same-organization overload: the source and target organization ids are both set to
        /// organizationId.
        /// </summary>
        protected ConformedTableRelationshipDefinition(int serviceId, int organizationId, bool isSystemOfRecord,
            DbContext serviceDatabaseContext, AccountDbContext conformedContext = null)
            : this(serviceId, organizationId, organizationId, isSystemOfRecord, serviceDatabaseContext, conformedContext)
        {
        }

        /// <summary>
        /// When conformedContext is null a new AccountDbContext is created; the provider receives
        /// it before the service context.
        /// </summary>
        protected ConformedTableRelationshipDefinition(int serviceId, int sourceOrganizationId,
            int targetOrganizationId, bool isSystemOfRecord,
            DbContext serviceDatabaseContext, AccountDbContext conformedContext = null)
            : base(new EntityTableProvider(conformedContext ?? new AccountDbContext(), serviceDatabaseContext))
        {
            // Reads the conformed context back from the provider's first slot, so it also holds
            // the context created when none was passed in.
            ConformedContext = (AccountDbContext)((EntityTableProvider)TableProvider).Contexts[0];

            ServiceDatabaseContext = serviceDatabaseContext;
            IsSystemOfRecord = isSystemOfRecord;
            OrganizationId = sourceOrganizationId;
            ServiceId = serviceId;
            TargetOrganizationId = targetOrganizationId;

            // Every written row records this service as its last modifier and is filed under the
            // target organization. Organization_Id is always a business-key part, which the
            // business-key count in SetupModel relies on.
            DestinationField(b => b.ModifiedSourceServiceId).TransformsDirectlyTo(ServiceId);
            DestinationField(b => b.Organization_Id).TransformsDirectlyTo(TargetOrganizationId).IsPartOfBusinessKey();
            DestinationField(b => b.ModifiedUtc).TransformsDirectlyTo(CreatedAndModifiedDateUtc);

            // Restricts source rows to the source organization; the id is formatted straight into
            // the SQL text as an integer.
            Where($"[source].[OrganizationId] = {sourceOrganizationId}");
        }

        /// <summary>
        /// Returns a new generator on each call and ignores the provider argument; the generator
        /// reads everything it needs from this definition.
        /// </summary>
        protected override InsertSqlGenerator GetInsertSqlGenerator(ITableProvider tableInfoProvider)
        {
            return new ConformedInsertSqlGenerator<TSource, TDestination>(this);
        }

        protected override UpdateSqlGenerator GetUpdateSqlGenerator(ITableProvider tableInfoProvider)
        {
            return new ConformedUpdateSqlGenerator<TSource, TDestination>(this);
        }

        public virtual void DefineObjectRelationshipForInsertsOnly()
        {
        }

        public virtual void DefineObjectRelationshipForUpdatesOnly()
        {
        }

        /// <summary>
        /// When records are not distinct, the source key is matched to OriginalSourceObjectId. The
        /// creation columns are then filled before the subclass hook runs, so a subclass can add
        /// mappings but cannot drop these.
        /// </summary>
        public sealed override void DefineRelationshipForInsertsOnly()
        {
            if (!AreDistinctRecords)
            {
                SourceField(GetPrimaryKeyExpression())
                    .IsEqualTo(destination => destination.OriginalSourceObjectId);
            }

            DestinationField(b => b.OriginalSourceServiceId).TransformsDirectlyTo(ServiceId);
            DestinationField(b => b.CreatedUtc).TransformsDirectlyTo(CreatedAndModifiedDateUtc);

            DefineObjectRelationshipForInsertsOnly();
        }

        public sealed override void DefineRelationshipForUpdatesOnly()
        {
            // A system-of-record service may update any row, because the condition is then always
            // true. Otherwise only rows it last modified qualify: with ServiceId 3, a row whose
            // ModifiedSourceServiceId is 5 is left alone.
            DestinationWhere(
                destination => IsSystemOfRecord || destination.ModifiedSourceServiceId == ServiceId);

            DefineObjectRelationshipForUpdatesOnly();
        }

        /// <summary>
        /// Returns early once IsModelSetup is true, so the repeated calls from the generation
        /// helpers do not register the key match again.
        /// </summary>
        public override void SetupModel()
        {
            if (IsModelSetup)
            {
                return;
            }

            if (!AreDistinctRecords)
            {
                SourceField(GetPrimaryKeyExpression())
                    .IsEqualTo(destination => destination.ModifiedSourceObjectId);
            }

            base.SetupModel();

            // The constructor always registers Organization_Id as a business key, so a count of
            // exactly one means the subclass defined none of its own.
            if (Relationships.Count(r => r.IsBusinessKey) == 1)
            {
                throw new NoBusinessKeysDefinedException(
                    "No business keys defined (except for OrganizationId)");
            }
        }

        /// <summary>
        /// Each call registers a new join under a fresh alias and returns the helper, so the caller
        /// can configure that join.
        /// </summary>
        public ConformedJoinHelper<TConformedType> ConformedType<TConformedType>()
            where TConformedType : ConformedBase
        {
            var joinHelper = new ConformedJoinHelper<TConformedType>(TableProvider, GetNewTableAlias<TConformedType>());
            TableJoins.Add(joinHelper);

            return joinHelper;
        }

        /// <summary>
        /// Like ConformedType, but returns the joined table bound to the given table through For.
        /// </summary>
        public ITable<TConformedType> ConformedTableFor<TConformedType>(ITable table)
            where TConformedType : ConformedBase
        {
            var joinHelper = new ConformedJoinHelper<TConformedType>(TableProvider, GetNewTableAlias<TConformedType>());
            TableJoins.Add(joinHelper);

            return joinHelper.For(table);
        }

        /// <summary>
        /// Builds source =&gt; (object)source.Key at runtime, using the single primary key name.
        /// TypeAs boxes value-type keys so the lambda fits Func&lt;TSource, object&gt;; with a key
        /// "Id" the result is x =&gt; x.Id as object.
        /// </summary>
        private Expression<Func<TSource, object>> GetPrimaryKeyExpression()
        {
            var entityParam = Expression.Parameter(typeof(TSource));

            var nameProp = Expression.Property(entityParam, ServiceDatabasePrimaryKeyColumnName);
            var nameAsObject = Expression.TypeAs(nameProp, typeof(object));
            var blockToPass = Expression.Lambda<Func<TSource, object>>(nameAsObject, entityParam);

            return blockToPass;
        }

        public string GenerateObjectKeyInsertSql()
        {
            // Ensures the mappings exist before the generator reads them; this is a no-op if the
            // model is already set up.
            SetupModel();

            return ((ConformedInsertSqlGenerator<TSource, TDestination>)GetInsertSqlGenerator(TableProvider))
                .GenerateObjectKeyInsertSql();
        }

        /// <summary>
        /// Delegates to the legacy insert path.
        /// </summary>
        public Task<int> ExecuteSafeInsertAsync(bool attemptMatchOnBusinessKeys = false)
        {
            return ExecuteLegacySafeInsertAsync();
        }

        public Task<int> ExecuteSafeUpdateAsync()
        {
            return ExecuteLegacySafeUpdateAsync();
        }

        /// <summary>
        /// Runs on the service database context, not the conformed one, so its transaction covers
        /// the setup scripts, both insert runs and the object-key insert together.
        /// </summary>
        private async Task<int> ExecuteLegacySafeInsertAsync()
        {
            var contextGoingTo = ServiceDatabaseContext;

            contextGoingTo.Database.CommandTimeout = MinutesToTimeout;

            // Baseline is the number of source rows in the source organization. TSource must
            // expose an int OrganizationId property, or building the lambda throws.
            var toInsertCount = contextGoingTo.Set<TSource>().Count(GetOrganizationIdLambdaExpression());

            var database = contextGoingTo.Database;

            // An exception before Commit leaves the transaction uncommitted, so partial inserts
            // from this run do not persist.
            using (var transaction = database.BeginTransaction())
            {
                foreach (var setupScript in GetSetupScripts())
                {
                    await database.ExecuteSqlCommandAsync(setupScript);
                }

                var insertSql = GenerateInsertSql();

                var rowsAffected = await database.ExecuteSqlCommandAsync(insertSql);

                // Inserting more rows than the organization has source rows means the generated
                // SQL multiplied rows; fewer is accepted.
                if (rowsAffected > toInsertCount)
                {
                    throw new InsertRowsAffectedMismatchException(toInsertCount, rowsAffected);
                }

                // Runs the same insert a second time: if that run adds any row, the insert SQL
                // does not exclude rows it already wrote, and the method throws before committing.
                var runTwiceRowsAffected = await database.ExecuteSqlCommandAsync(insertSql);

                if (runTwiceRowsAffected > 0)
                {
                    throw new NotExpectingRowsToInsertException(runTwiceRowsAffected, null);
                }

                if (!AreDistinctRecords)
                {
                    var destinationQualifiedName =
                        TableProvider.GetTableInfo(typeof(TDestination)).FullyQualifiedName();

                    database
                        .SqlQuery<int>("SELECT COUNT(*) FROM " + destinationQualifiedName + " WHERE Organization_Id = " + OrganizationId).First();

                    // Without distinct records the object-key rows are written after the conformed
                    // rows, inside the same transaction, so the update join can later find them.
                    var objectKeyInsertSql = GenerateObjectKeyInsertSql();
                    await database.ExecuteSqlCommandAsync(objectKeyInsertSql);
                }

                transaction.Commit();

                return rowsAffected;
            }
        }

        /// <summary>
        /// Follows the same pattern as the insert, but checks for duplicate targets before
        /// updating.
        /// </summary>
        private async Task<int> ExecuteLegacySafeUpdateAsync()
        {
            var source = ConformedContext.Set<TDestination>();
            var contextGoingTo = ServiceDatabaseContext;
            contextGoingTo.Database.CommandTimeout = MinutesToTimeout;
            DbSet<TDestination> set = source;
            // The baseline is counted through the conformed context: the number of conformed rows
            // in the target organization.
            var count = set.Count(destination => destination.Organization_Id == TargetOrganizationId);
            var database = contextGoingTo.Database;

            using (var transaction = database.BeginTransaction())
            {
                foreach (var setupScript in GetSetupScripts())
                {
                    await database.ExecuteSqlCommandAsync(setupScript);
                }

                var safeUpdateSqlThatSelectsValues = GetSafeUpdateSqlThatSelectsValues();

                // Runs the update's FROM and WHERE part as a SELECT of destination Ids. An Id that
                // appears twice would be updated by two source rows: Ids 4, 7, 4 yield [4] and the
                // method throws.
                var duplicateDestinationIds = database.SqlQuery<int>(safeUpdateSqlThatSelectsValues)
                    .GroupBy(i => i)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key)
                    .ToList();

                if (duplicateDestinationIds.Count > 0)
                {
                    throw new RowsAreBeingUpdatedMoreThanOnceException(duplicateDestinationIds, DestinationTable);
                }

                var updateSql = GenerateUpdateSql();

                var rowsAffected = await database.ExecuteSqlCommandAsync(updateSql);

                // An update can touch at most the conformed rows of the target organization; more
                // signals a bad join.
                if (rowsAffected > count)
                {
                    throw new UpdateRowsAffectedMismatchException(count, rowsAffected);
                }

                transaction.Commit();

                return rowsAffected;
            }
        }

        /// <summary>
        /// Needs at least one change-compare mapping. Prefixing the update body's second half with
        /// SELECT [destination].[Id] yields the duplicate-detection query.
        /// </summary>
        private string GetSafeUpdateSqlThatSelectsValues()
        {
            SetupModel();

            if (GetAllMappers().All(m => !m.IsChangeCompareField))
            {
                throw new NoChangeCompareMappingsDefinedException();
            }

            var secondHalf = GetUpdateSqlGenerator(TableProvider).GetSecondHalfOfUpdateBody();

            return "SELECT [destination].[Id]" + Environment.NewLine + secondHalf;
        }

        /// <summary>
        /// Builds source =&gt; source.OrganizationId == OrganizationId; Expression.Equal needs the
        /// property type to match the int constant.
        /// </summary>
        private Expression<Func<TSource, bool>> GetOrganizationIdLambdaExpression()
        {
            var entityParam = Expression.Parameter(typeof(TSource));

            var idProperty = Expression.Property(entityParam, "OrganizationId");
            var propEqualsValue = Expression.Equal(idProperty, Expression.Constant(OrganizationId));

            return Expression.Lambda<Func<TSource, bool>>(propEqualsValue, entityParam);
        }
    }
}
