/*
 * Synchronizes conformed rows into a service-database table: an abstract generic relationship that
 * fixes the organization, timestamp and source-id mappings, then runs generated insert and update
 * SQL with row-count checks. Each public Execute method calls SetupModel, runs the setup scripts,
 * optionally inserts system keys matched on business keys, checks whether there is work and
 * whether it is duplicated, then runs the main statement. Overloads taking an IDbTransaction run
 * on the caller's transaction and never commit it. The parameterless ones open a transaction on
 * the service database context and commit only after every check passes.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.ServiceDatabase;
using SqlGenerator;
using SqlGenerator.Exceptions;
using SqlGenerator.Extensions;

namespace PriviNia.Core.SqlGenerator
{
   public abstract class ConformedToSdbRelationship<TSource, TDestination> : ConformedRelationship<TSource, TDestination>, ISqlGeneratorExecutor
      where TSource : ConformedBase
      where TDestination : class, IServiceDatabaseObject
   {
      /// <summary>
      /// Chains to the constructor that takes explicit contexts, resolving the service context from
      /// the destination type, so SetupInitial still runs.
      /// </summary>
      [Obsolete("Use ExecutionContext constructor instead")]
      protected ConformedToSdbRelationship(int serviceId, int organizationId, SyncOptions syncOptions)
         : this(serviceId, organizationId, syncOptions, (SdbContextBase)typeof(TDestination).GetContextForType(), new AccountDbContext())
      {
      }

      /// <summary>
      /// Marked obsolete as an error, so any call to it fails to compile, and the body throws if it
      /// is reached anyway.
      /// </summary>
      [Obsolete("Completely retired the constructor w/o Sync Options", true)]
      protected ConformedToSdbRelationship(int serviceId, int organizationId, bool isSystemOfRecord, SdbContextBase serviceDatabaseContext,
         AccountDbContext conformedContext = null)
         : base(serviceId, organizationId, isSystemOfRecord, serviceDatabaseContext, conformedContext)
      {
         throw new NotSupportedException();
      }

      [Obsolete("Use ExecutionContext constructor instead")]
      protected ConformedToSdbRelationship(int serviceId, int organizationId, SyncOptions syncOptions, SdbContextBase serviceDatabaseContext, AccountDbContext conformedContext)
         : base(serviceId, organizationId, syncOptions, serviceDatabaseContext, conformedContext)
      {
         SetupInitial();
      }

      protected ConformedToSdbRelationship(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, SdbContextBase serviceDatabaseContext) 
         : base(executionContext, tableProvider, conformedContext, serviceDatabaseContext)
      {
         SetupInitial();
      }

      /// <summary>
      /// Adds the mappings every instance shares: organization and modification time come from SQL
      /// parameters rather than source columns, and the organization also joins the business key.
      /// Both usable constructors call this, so subclasses start with these mappings already in
      /// place.
      /// </summary>
      private void SetupInitial()
      {
         DestinationField(b => b.OrganizationId, false).TransformsDirectlyToParameter("@OrganizationId").IsPartOfBusinessKey();
         DestinationField(b => b.ModifiedUtc, false).TransformsDirectlyToParameter("@UtcNow");
         // Limits source rows to the organization in @OrganizationId, the same parameter that
         // fills the destination OrganizationId.
         Where("[source].Organization_Id = @OrganizationId");
      }

      /// <summary>
      /// Hook for subclass insert-only mappings, called after the fixed insert mappings have been
      /// added.
      /// </summary>
      public virtual void DefineObjectRelationshipForInsertsOnly()
      {
      }

      public virtual void DefineObjectRelationshipForUpdatesOnly()
      {
      }

      /// <summary>
      /// Sealed so the CreatedUtc stamp and the source Id to OriginalConformedObjectId link are
      /// always present on inserts; subclasses extend through
      /// DefineObjectRelationshipForInsertsOnly instead.
      /// </summary>
      public sealed override void DefineRelationshipForInsertsOnly()
      {
         DestinationField(b => b.CreatedUtc, false).TransformsDirectlyToParameter("@UtcNow");
         SourceField(s => s.Id).IsEqualTo(d => d.OriginalConformedObjectId);

         DefineObjectRelationshipForInsertsOnly();
      }

      public sealed override void DefineRelationshipForUpdatesOnly()
      {
         DefineObjectRelationshipForUpdatesOnly();
      }

      public override void SetupModel()
      {
         // Rejects distinct-record relationships before the base model is built.
         if (AreDistinctRecords)
         {
            throw new InvalidOperationException("Conformed to SDB relationship does not yet support distinct records");
         }
         
         base.SetupModel();
      }

      /// <summary>
      /// Every Execute method casts the result to ConformedToSdbInsertSqlGenerator, so an override
      /// returning another generator type would fail at those casts.
      /// </summary>
      protected override InsertSqlGenerator GetInsertSqlGenerator(ITableProvider tableInfoProvider)
      {
         return new ConformedToSdbInsertSqlGenerator<TSource, TDestination>(this);
      }

      public async Task<UpdateSynchronizerResult> ExecuteSafeUpdateAsync()
      {
         return await InternalExecuteSafeUpdateAsync();
      }

      /// <summary>
      /// Runs on the caller's transaction and leaves commit or rollback to the caller.
      /// </summary>
      public async Task<UpdateSynchronizerResult> ExecuteSafeUpdateAsync(IDbTransaction trans)
      {
         SetupModel();

         var conn = trans.Connection;
         var updateCount = 0;
         foreach (var script in this.GetSetupScripts())
         {
            await ExecuteCommandAsync(conn, script, trans);
         }

         // A null SyncOptions counts as false, so the business-key insert is skipped.
         if (SyncOptions?.MatchOnBusinessKeys ?? false)
         {
            var insertGenerator = (ConformedToSdbInsertSqlGenerator<TSource, TDestination>) GetInsertSqlGenerator(TableProvider);
            var initialInsertAttemptCount = updateCount;
            // updateCount starts at zero here, so after this line it holds only the number of rows
            // the business-key insert touched.
            updateCount = initialInsertAttemptCount + await AttemptInitialSystemKeyInsert(insertGenerator, trans);
         }
         // Returns false when the selected key list is empty and throws when any key repeats, so
         // the update statement runs only for unique targets.
         var isUpdateNeeded = await IsUpdateRequired(conn, trans);
         if (!isUpdateNeeded)
         {
            return new UpdateSynchronizerResult(0);
         }

         var updateSql = GenerateUpdateSql();
         var updateTotal = await ExecuteCommandAsync(conn, updateSql, trans);
            
         if (updateTotal == 0)
         {
            return new UpdateSynchronizerResult(0);
         }

         //We have to look this up due to some records potentially being changed in AttemptInitialSystemKeyInsert()
         //but yet only 1 record hitting the update statement when multiple Id's were added by EF to a single record.
         var maxUpdateCount = await GetMaxUpdateCount(conn, trans);

         // The ceiling is the key-insert count plus the organization's conformed row count. For
         // example, 2 key rows and 10 conformed rows give 12, so an update touching 13 rows throws
         // while 12 passes.
         updateCount = updateCount + maxUpdateCount;

         //If we annotate every single 'ID' field, we should still only get a 1:1 match for all of our mappers.
         if (updateTotal > updateCount)
         {
            throw new UpdateRowsAffectedMismatchException(updateCount, updateTotal);
         }

         return new UpdateSynchronizerResult(updateTotal);
      }
        
      /// <summary>
      /// Counts the conformed rows for the organization, read with NOLOCK, as the largest number of
      /// rows an update can legitimately touch.
      /// </summary>
      private async Task<int> GetMaxUpdateCount(IDbConnection conn, IDbTransaction trans)
      {
         var sql = $"SELECT COUNT(*) FROM {ConformedTable.FullyQualifiedName()} WITH(NOLOCK) WHERE Organization_ID = @OrganizationId";
         return conn.ExecuteScalar<int>(sql, new {OrganizationId}, trans);
      }

      private async Task<bool> IsUpdateRequired(IDbConnection conn, IDbTransaction trans)
      {
         // The select reuses the update's own second half, so it yields one destination key for
         // each row the update would write.
         var sql = GetSafeUpdateSqlThatSelectsValues();
         var rows = await this.QueryAsync<int>(conn, sql, trans);

         if (!rows.Any())
         {
            return false;
         }

         // For example, keys [5, 7, 5] group to a list holding 5, which makes the method throw
         // instead of letting row 5 be written twice.
         var duplicates = rows.GroupBy(i => i).Where(g => g.Count() > 1).Select(g => g.Key).ToList();

         if (duplicates.Any())
         {
            throw new RowsAreBeingUpdatedMoreThanOnceException(duplicates, DestinationTable);
         }

         return true;
      }
        
      private string GetSafeUpdateSqlThatSelectsValues()
      {
         SetupModel();

         // All is true on an empty mapper list too, so a relationship with no mappers also throws
         // here.
         var nonCompareFields = GetAllMappers()
            .All(m => !m.IsChangeCompareField);

         if (nonCompareFields)
         {
            throw new NoChangeCompareMappingsDefinedException();
         }

         var updateBody = GetUpdateSqlGenerator(TableProvider).GetSecondHalfOfUpdateBody();
            
         // Single throws unless the destination has exactly one primary key column.
         return $"SELECT [destination].{DestinationTable.PrimaryKeyColumns.Single().InBrackets()}{Environment.NewLine}{updateBody}";
      }

      public async Task<InsertSynchronizerResult> ExecuteSafeInsertAsync()
      {
         return await InternalExecuteSafeInsertAsync();
      }

      /// <summary>
      /// Uses the caller's transaction without committing. Unlike the parameterless overload, the
      /// duplicate check runs after the setup scripts and the key insert, so it sees their effects.
      /// </summary>
      public async Task<InsertSynchronizerResult> ExecuteSafeInsertAsync(IDbTransaction trans)
      {
         SetupModel();

         var conn = trans.Connection;

         var insertState = (ConformedToSdbInsertSqlGenerator<TSource, TDestination>) GetInsertSqlGenerator(TableProvider);

         foreach (var script in this.GetSetupScripts())
         {
            await ExecuteCommandAsync(conn, script, trans);
         }

         var initialInsertAttemptCount = 0;
         if (SyncOptions?.MatchOnBusinessKeys ?? false)
         {
            initialInsertAttemptCount = await AttemptInitialSystemKeyInsert(insertState, trans);
         }
         // A zero result means there is nothing to insert, so the method returns before generating
         // any insert SQL.
         var insertTotal = await CheckForDuplicateInsertsAsync(trans);
         if (insertTotal == 0)
         {
            return new InsertSynchronizerResult(insertTotal, initialInsertAttemptCount);
         }

         var insertSql = insertState.GenerateNewObjectInsert();
         // The number of new object rows inserted becomes the count the system-key insert must
         // match.
         var systemKeyRecords = await ExecuteCommandAsync(conn, insertSql, trans);

         if (systemKeyRecords == 0)
         {
            return new InsertSynchronizerResult(systemKeyRecords, initialInsertAttemptCount);
         }
         var insertSystemKeysSql = insertState.GetNewObjectInsertSystemKeySql(
            CreatedAndModifiedDateUtc);
         var insertSystemKeyTotal = await ExecuteCommandAsync(conn, insertSystemKeysSql, trans);
         // For example, 4 new rows with only 3 system-key rows throws, and the caller's
         // transaction decides what is rolled back.
         if (insertSystemKeyTotal != systemKeyRecords)
         {
            throw new InsertRowsAffectedMismatchException(
               $"The system successfully inserted {systemKeyRecords} new records and attempted to insert system key records " +
               $"for those new records. However, {insertSystemKeyTotal} system key records were inserted. The number of records " +
               @"not matching is unexpected, so this insert has been terminated.",
               insertSystemKeysSql);
         }
            

         return new InsertSynchronizerResult(systemKeyRecords, initialInsertAttemptCount);
      }

      private async Task<InsertSynchronizerResult> InternalExecuteSafeInsertAsync()
      {
         SetupModel();

         var insertState = (ConformedToSdbInsertSqlGenerator<TSource, TDestination>) GetInsertSqlGenerator(TableProvider);

         // Runs before a transaction exists, so when it returns zero no setup script or key insert
         // runs at all.
         var insertTotal = await CheckForDuplicateInsertsAsync();
         if (insertTotal == 0)
         {
            return new InsertSynchronizerResult(0, 0);
         }

         // Early returns inside this block dispose the transaction without Commit, so the setup
         // scripts and key insert done inside it are not kept.
         using (var trans = ServiceDatabaseContext.Database.BeginTransaction())
         {
            foreach (var script in this.GetSetupScripts())
            {
               await ExecuteCommandAsync(trans.UnderlyingTransaction.Connection, script, trans.UnderlyingTransaction);
            }

            var initialInsertAttemptCount = 0;
            if (SyncOptions?.MatchOnBusinessKeys ?? false)
            {
               initialInsertAttemptCount =
                  await AttemptInitialSystemKeyInsert(insertState, trans.UnderlyingTransaction);
            }
            var insertSql = insertState.GenerateNewObjectInsert();
            var systemKeyRecords = await ExecuteCommandAsync(trans.UnderlyingTransaction.Connection, insertSql, trans.UnderlyingTransaction);

            if (systemKeyRecords == 0)
            {
               return new InsertSynchronizerResult(systemKeyRecords, initialInsertAttemptCount);
            }
            var insertSystemKeysSql = insertState.GetNewObjectInsertSystemKeySql(
               CreatedAndModifiedDateUtc);
            var insertSystemKeyTotal =
               await ExecuteCommandAsync(trans.UnderlyingTransaction.Connection, insertSystemKeysSql, trans.UnderlyingTransaction);
            if (insertSystemKeyTotal != systemKeyRecords)
            {
               throw new InsertRowsAffectedMismatchException(
                  $"The system successfully inserted {systemKeyRecords} new records and attempted to insert system key records " +
                  $"for those new records. However, {insertSystemKeyTotal} system key records were inserted. The number of records " +
                  @"not matching is unexpected, so this insert has been terminated.",
                  insertSystemKeysSql);
            }
            trans.Commit();
            // Reports insertSystemKeyTotal, which the check above has just made equal to
            // systemKeyRecords.
            return new InsertSynchronizerResult(insertSystemKeyTotal, initialInsertAttemptCount);
         }
      }
        
      private async Task<UpdateSynchronizerResult> InternalExecuteSafeUpdateAsync()
      {
         SetupModel();

         // The ceiling is counted outside the transaction, so rows may change before the update
         // runs.
         var maxUpdateCount = await GetMaxUpdateCount(ServiceDatabaseContext.Database.Connection, null);

         using (var trans = ServiceDatabaseContext.Database.BeginTransaction())
         {

            foreach (var script in this.GetSetupScripts())
            {
               await ExecuteCommandAsync(trans.UnderlyingTransaction.Connection, script, trans.UnderlyingTransaction);
            }

            // Unlike the transaction overload, the ceiling starts at the organization's conformed
            // row count, and the key-insert count is then added to it.
            var updateCount = maxUpdateCount;
            if (SyncOptions?.MatchOnBusinessKeys ?? false)
            {
               var insertGenerator = (ConformedToSdbInsertSqlGenerator<TSource, TDestination>) GetInsertSqlGenerator(TableProvider);
               var initialInsertAttemptCount = updateCount;
               updateCount = initialInsertAttemptCount + await AttemptInitialSystemKeyInsert(insertGenerator, trans.UnderlyingTransaction);
            }

            // The duplicate check runs inside the transaction, after the setup scripts and the key
            // insert, so it also sees the rows they match.
            if (!await IsUpdateRequired(trans.UnderlyingTransaction.Connection, trans.UnderlyingTransaction))
            {
               return new UpdateSynchronizerResult(0);
            }

            var updateSql = GenerateUpdateSql();
            var updateTotal = await ExecuteCommandAsync(trans.UnderlyingTransaction.Connection, updateSql, trans.UnderlyingTransaction);

            // When the update touches no rows, the method returns without Commit, so the key
            // insert above is discarded along with the transaction.
            if (updateTotal == 0)
            {
               return new UpdateSynchronizerResult(0);
            }

            //If we annotate every single 'ID' field, we should still only get a 1:1 match for all of our mappers.
            if (updateTotal > updateCount)
            {
               throw new UpdateRowsAffectedMismatchException(updateCount, updateTotal);
            }

            // Commits only after the row count has stayed within the ceiling. An exception leaves
            // the using block without Commit.
            trans.Commit();
            return new UpdateSynchronizerResult(updateTotal);
         }
      }
   }
}
