using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Core.Extensions;
using SqlGenerator;
using SqlGenerator.Exceptions;
using SqlGenerator.Extensions;

namespace PriviNia.Core.SqlGenerator;

/// <summary>
/// The main class for all SDB to Conformed object processors
/// </summary>
/// <typeparam name="TSource">The ServiceDatabase table model</typeparam>
/// <typeparam name="TTarget">The ConformedDb table model</typeparam>
public abstract class SdbToConformedRelationship<TSource, TTarget>
	: ConformedRelationship<TSource, TTarget>, ISqlGeneratorExecutor
	where TSource : class, IServiceDatabaseObject where TTarget : ConformedBase
{
	/// <summary>
	/// Initializes a new instance of the <see cref="SdbToConformedRelationship{TSource,TTarget}" /> class.
	/// </summary>
	/// <param name="serviceId">The service identifier.</param>
	/// <param name="organizationId">The organization identifier.</param>
	/// <param name="syncOptions">The sync options.</param>
	[Obsolete("Use ExecutionContext constructor instead")]
	protected SdbToConformedRelationship(int serviceId, int organizationId, SyncOptions syncOptions) : base(serviceId, organizationId, syncOptions, (SdbContextBase)DbContextExtensions.GetContextForType(typeof(TSource)), null)
	{
		this.Setup();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SdbToConformedRelationship{TSource,TTarget}" /> class.
	/// </summary>
	/// <param name="serviceId">The service identifier.</param>
	/// <param name="organizationId">The organization identifier.</param>
	/// <param name="syncOptions">The sync options.</param>
	/// <param name="serviceDatabaseContext">The service database context.</param>
	/// <param name="conformedContext">The conformed context. (optional)</param>
	[Obsolete("Use ExecutionContext constructor instead")]
	protected SdbToConformedRelationship(int serviceId, int organizationId, SyncOptions syncOptions, SdbContextBase serviceDatabaseContext, AccountDbContext conformedContext)
		: base(serviceId, organizationId, syncOptions, serviceDatabaseContext, conformedContext)
	{
		this.Setup();
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="SdbToConformedRelationship{TSource,TTarget}" /> class.
	/// </summary>
	/// <param name="serviceId">The service identifier.</param>
	/// <param name="organizationId">The organization identifier.</param>
	/// <param name="isSystemOfRecord">if set to <c>true</c> this is determined to be the system of record.</param>
	/// <param name="serviceDatabaseContext">The service database context.</param>
	/// <param name="conformedContext">The conformed context. (optional)</param>
	[Obsolete("Use the constructor that takes SyncOptions instead", true)]
	protected SdbToConformedRelationship(int serviceId, int organizationId, bool isSystemOfRecord, SdbContextBase serviceDatabaseContext, AccountDbContext conformedContext = null)
		: base(serviceId, organizationId, isSystemOfRecord, serviceDatabaseContext, conformedContext)
	{
		this.Setup();
	}		

	/// <summary>
	/// Initializes a new instance of the <see cref="SdbToConformedRelationship{TSource, TTarget}"/> class.
	/// </summary>
	/// <param name="executionContext">The execution context.</param>
	/// <param name="tableProvider">The table provider.</param>
	/// <param name="conformedContext">The conformed context.</param>
	/// <param name="serviceDatabaseContext">The service database context.</param>
	protected SdbToConformedRelationship(ISqlGeneratorExecutionContext executionContext, ITableProvider tableProvider, AccountDbContext conformedContext, SdbContextBase serviceDatabaseContext) : base(executionContext, tableProvider, conformedContext, serviceDatabaseContext)
	{
		this.Setup();
	}

	/// <summary>
	/// Setup
	/// </summary>
	private void Setup()
	{
		// Setup runs from every constructor, so these mappings and the organisation filter apply
		// to both inserts and updates. Organization_Id is marked as a business key so rows are
		// only ever matched within one organisation.
		this.DestinationField(b => b.ModifiedSourceServiceId).TransformsDirectlyToParameter("@ServiceId");
		this.DestinationField(b => b.Organization_Id).TransformsDirectlyToParameter("@OrganizationId").IsPartOfBusinessKey();
		this.DestinationField(b => b.ModifiedUtc).TransformsDirectlyToParameter("@UtcNow");
		// Limits the source rows to the organisation being synchronised.
		this.Where("[source].OrganizationId = @OrganizationId");
	}


	/// <summary>
	/// Gets the safe update SQL that selects values.
	/// The purpose of this is to check the number of objects that would be updated
	/// to see if there were any unexpected duplicates that will potentially cause
	/// lost updates in very large systems.
	/// </summary>
	/// <returns>System.String.</returns>
	/// <exception cref="NoChangeCompareMappingsDefinedException"></exception>
	private string GetSafeUpdateSqlThatSelectsValues()
	{
		// SetupModel is guarded by IsModelSetup, so calling it repeatedly does no extra work.
		this.SetupModel();

		// At least one change-compare mapping is required. Without one, this throws before any SQL
		// is built.
		if (this.GetAllMappers().All(m => !m.IsChangeCompareField))
		{
			throw new NoChangeCompareMappingsDefinedException();
		}

		var preTransformationSql = GetUpdateSqlGenerator(TableProvider).GetSecondHalfOfUpdateBody();
		// Putting SELECT [destination].[Id] in front of the update's own body returns one id per
		// destination row the update would write. An id that appears twice means one destination
		// row is matched by more than one source row.
		return "SELECT [destination].[Id]" + Environment.NewLine + preTransformationSql;
	}

	/// <summary>
	/// Sets the model up.
	/// </summary>
	/// <exception cref="NoBusinessKeysDefinedException"></exception>
	public override void SetupModel()
	{
		if (!this.IsModelSetup)
		{
			// For non-distinct records, the source primary key is compared with
			// ModifiedSourceObjectId. This ties each source row to the conformed row it last
			// modified.
			if(!this.AreDistinctRecords)
				this.SourceField(this.GetSdbPrimaryKeyExpression()).IsEqualTo(destination => destination.ModifiedSourceObjectId);

			base.SetupModel();

			// Setup always marks Organization_Id as a business key. A count of one therefore means
			// the subclass defined none of its own, and matching on business keys needs at least
			// one.
			if (this.Relationships.Count(r => r.IsBusinessKey) == 1) //OrganizationId
			{
				if (this.SyncOptions?.MatchOnBusinessKeys == true)
				{
					throw new NoBusinessKeysDefinedException("No business keys defined (except for OrganizationId)");
				}
			}
		}
	}

	/// <summary>
	/// Assign a default value for Modified Fields that are null when a target object is created
	/// Replacement values are always optional
	/// You cannot override a specified mapping when an object is created
	/// </summary>
	public virtual void DefineObjectRelationshipForInsertsOnly()
	{
	}

	/// <summary>
	/// Defines object relationships for updates ONLY
	/// If you specify a mapping here that has already been defined elsewhere, a MappingAlreadyDefinedException
	/// will be thrown when the update mapping is defined
	/// </summary>
	public virtual void DefineObjectRelationshipsForUpdatesOnly()
	{
	}

	/// <summary>
	/// Defines the relationship for inserts only.
	/// </summary>
	public sealed override void DefineRelationshipForInsertsOnly()
	{
		// On insert, the source primary key is stored as OriginalSourceObjectId, alongside the
		// modified id mapped in SetupModel.
		if (!AreDistinctRecords)
		{
			this.SourceField(this.GetSdbPrimaryKeyExpression())
				.IsEqualTo(destination => destination.OriginalSourceObjectId);
		}

		this.DestinationField(b => b.OriginalSourceServiceId)
			.TransformsDirectlyToParameter("@ServiceId");

		this.DestinationField(b => b.CreatedUtc)
			.TransformsDirectlyToParameter("@UtcNow");

		this.DefineObjectRelationshipForInsertsOnly();
	}

	/// <summary>
	/// Defines the relationship for updates only.
	/// </summary>
	public sealed override void DefineRelationshipForUpdatesOnly()
	{
		// When this service is not the system of record, it may only update rows it was the last
		// to modify.
		if (!this.IsSystemOfRecord)
		{
			this.Where("[destination].ModifiedSourceServiceId = @ServiceId");
		}

		this.DefineObjectRelationshipsForUpdatesOnly();
	}

	/// <summary>
	/// Executes the safe update asynchronous.
	/// </summary>
	/// <returns>Task{UpdateSynchronizerResult}.</returns>
	public async Task<UpdateSynchronizerResult> ExecuteSafeUpdateAsync()
	{
		return await InternalExecuteSafeUpdateAsync();
	}

	private async Task<UpdateSynchronizerResult> InternalExecuteSafeUpdateAsync()
	{
		var conn = ServiceDatabaseContext.Database.Connection;
		this.SetupModel();

		// This count is taken before the transaction begins, so it covers only rows that already
		// existed. Rows added by the business-key insert are added to it below.
		var maxUpdateCount = await GetMaxUpdateCount(ServiceDatabaseContext.Database.Connection, null);

		using (var t = ServiceDatabaseContext.Database.BeginTransaction())
		{
			foreach (var s in GetSetupScripts())
			{
				// Setup scripts run first, inside the transaction, so the key insert and the
				// update both see their effects and roll back with them.
				await ExecuteCommandAsync(t.UnderlyingTransaction.Connection, s, t.UnderlyingTransaction);
			}
			if (SyncOptions?.MatchOnBusinessKeys == true)
			{
				var insertGenerator = (ConformedInsertSqlGeneratorNew<TSource, TTarget>)GetInsertSqlGenerator(TableProvider);
				// Keys inserted here are matched by the update that follows, so their count raises
				// the ceiling on updated rows.
				maxUpdateCount += await AttemptInitialSystemKeyInsert(insertGenerator, t.UnderlyingTransaction);
			}

			// The duplicate check runs inside the transaction, after the setup scripts and the key
			// insert, so it also sees the rows they match.
			if (!await IsUpdateRequired(t.UnderlyingTransaction.Connection, t.UnderlyingTransaction))
			{
				return new UpdateSynchronizerResult(0);
			}

			var sql = GenerateUpdateSql();
			var updateRows = await ExecuteCommandAsync(t.UnderlyingTransaction.Connection, sql, t.UnderlyingTransaction);

			// Returning without Commit disposes the transaction, which also rolls back the setup
			// scripts and the key inserts.
			if (updateRows == 0)
			{
				return new UpdateSynchronizerResult(0);
			}
			// The update may touch no more rows than this organisation had in the conformed table,
			// plus any key rows added in this transaction. For example, 40 existing rows plus 5
			// key rows give a ceiling of 45, so 46 updated rows throws and the uncommitted
			// transaction is rolled back when disposed.
			if (updateRows > maxUpdateCount)
			{
				throw new UpdateRowsAffectedMismatchException(maxUpdateCount, updateRows);
			}

			t.Commit();
			
			return new UpdateSynchronizerResult(updateRows);
		}
	}

	/// <summary>
	/// Executes the safe update asynchronous.
	/// </summary>
	/// <param name="trans">The trans.</param>
	/// <returns>Task{UpdateSynchronizerResult}.</returns>
	public async Task<UpdateSynchronizerResult> ExecuteSafeUpdateAsync(IDbTransaction trans)
	{
		// All setup scripts and commands run on the caller's connection and transaction.
		// Committing or rolling back is left to the caller.
		var conn = trans.Connection;
		var sqlCommands = new List<string>();
		foreach (var s in GetSetupScripts())
		{
			await ExecuteCommandAsync(conn, s, trans);
		}

		var maxUpdateCount = 0;

		if (SyncOptions?.MatchOnBusinessKeys == true)
		{
			var insertGenerator = (ConformedInsertSqlGeneratorNew<TSource, TTarget>)GetInsertSqlGenerator(TableProvider);
			maxUpdateCount += await AttemptInitialSystemKeyInsert(insertGenerator, trans);
		}
		
		// Here the key insert runs before the duplicate check, so the check also sees the rows it
		// just matched.
		var isUpdateRequired = await IsUpdateRequired(conn, trans);

		if (!isUpdateRequired)
		{
			return new UpdateSynchronizerResult(0, sqlCommands.ToArray());
		}

		var sql = GenerateUpdateSql();
		var updateRows = await ExecuteCommandAsync(conn, sql, trans);

		if (updateRows == 0)
		{
			return new UpdateSynchronizerResult(0, sqlCommands.ToArray());
		}

		// With a caller's transaction, the count is taken after the update and inside that
		// transaction, so it includes rows the transaction itself added.
		maxUpdateCount += await GetMaxUpdateCount(conn, trans);

		if (updateRows > maxUpdateCount)
		{
			throw new UpdateRowsAffectedMismatchException(maxUpdateCount, updateRows);
		}

		return new UpdateSynchronizerResult(updateRows, sqlCommands.ToArray());

	}
	/// <summary>
	/// Is the update required
	/// </summary>
	/// <param name="conn">The connection.</param>
	/// <param name="trans">The trans.</param>
	/// <returns>Task{System.Boolean}.</returns>
	/// <exception cref="RowsAreBeingUpdatedMoreThanOnceException"></exception>
	/// <exception cref="Exception"></exception>
	private async Task<bool> IsUpdateRequired(IDbConnection conn, IDbTransaction trans)
	{
		var selectSql = this.GetSafeUpdateSqlThatSelectsValues();
		try
		{
			var values = await QueryAsync<int>(conn, selectSql, trans);

			// No matching rows means there is nothing to update, so the caller returns 0 without
			// running the update.
			if (!values.Any())
			{
				return false;
			}

			var duplicateIds = GetDuplicates(values);

			// When two source rows match one destination row, the second write would silently
			// replace the first, so the whole update is refused.
			if (duplicateIds.Any())
			{
				throw new RowsAreBeingUpdatedMoreThanOnceException(duplicateIds, ConformedTable);
			}

		}
		catch (RowsAreBeingUpdatedMoreThanOnceException)
		{
			throw;
		}
		catch (Exception ex)
		{
			throw new Exception($"Error getting count to be updated. SQL:{selectSql}", ex);
		}

		return true;
	}

	/// <summary>
	/// Gets the number of conformed records of the organization.
	/// </summary>
	/// <returns>Task{System.Int32}.</returns>
	private async Task<int> GetMaxUpdateCount(IDbConnection conn, IDbTransaction trans)
	{
		var sql = $"SELECT COUNT(*) FROM {this.ConformedTable.FullyQualifiedName()} WITH (NOLOCK) WHERE Organization_ID = @OrganizationId";
		return await conn.ExecuteScalarAsync<int>(sql, new { OrganizationId }, trans);
	}

	/// <summary>
	/// Executes an insert operation
	/// </summary>
	/// <returns>Task{SynchronizerResult}.</returns>
	public Task<InsertSynchronizerResult> ExecuteSafeInsertAsync()
	{
		return ExecuteSafeInsertAsync(attemptMatchOnBusinessKeys: SyncOptions.MatchOnBusinessKeys);
	}

	/// <summary>
	/// Executes an insert operation
	/// </summary>
	/// <param name="attemptMatchOnBusinessKeys">if set to <c>true</c> [attempt match on business keys].</param>
	/// <returns>Task{SynchronizerResult}.</returns>
	public async Task<InsertSynchronizerResult> ExecuteSafeInsertAsync(bool attemptMatchOnBusinessKeys)
	{
		return await InternalExecuteSafeInsertAsync(attemptMatchOnBusinessKeys);
	}

	/// <summary>
	/// Executes an insert operation
	/// </summary>
	/// <param name="trans">The trans.</param>
	/// <returns>Task{SynchronizerResult}.</returns>
	public Task<InsertSynchronizerResult> ExecuteSafeInsertAsync(IDbTransaction trans)
	{
		// A null SyncOptions is treated as not matching on business keys.
		return ExecuteSafeInsertAsync(SyncOptions?.MatchOnBusinessKeys ?? false, trans);
	}

	/// <summary>
	/// Executes an insert operation
	/// </summary>
	/// <param name="attemptMatchOnBusinessKeys">if set to <c>true</c> [attempt match on business keys].</param>
	/// <param name="trans">The trans.</param>
	/// <returns>Task{SynchronizerResult}.</returns>
	private async Task<InsertSynchronizerResult> ExecuteSafeInsertAsync(bool attemptMatchOnBusinessKeys, IDbTransaction trans)
	{
		this.SetupModel();
		var conn = trans.Connection;
		var conformedKeysInserted = 0;
		var generator = (ConformedInsertSqlGeneratorNew<TSource, TTarget>)this.GetInsertSqlGenerator(TableProvider);
		// Reads ServiceDatabaseContext without using the result.
		_ = this.ServiceDatabaseContext;
		

		foreach (var s in this.GetSetupScripts())
		{
			await this.ExecuteCommandAsync(conn, s, trans);
		}
		if (attemptMatchOnBusinessKeys)
		{
			conformedKeysInserted = await AttemptInitialSystemKeyInsert(generator, trans);
		}

		//Throws errors if duplicate inserts are detected.
		var duplicates = await CheckForDuplicateInsertsAsync(trans);
		// A result of zero ends the insert before any insert SQL runs.
		if (duplicates == 0)
		{
			return new InsertSynchronizerResult(0, 0);
		}
		//Get the one query that will insert all unmatched records.
		var insertSql = generator.GenerateNewObjectInsert();
		var insertedRows = await this.ExecuteCommandAsync(conn, insertSql, trans);
		// Nothing was inserted, so there are no system key rows to add.
		if (insertedRows == 0)
		{
			return new InsertSynchronizerResult(0, 0);
		}
		var insertMappingSql = generator.GetNewObjectInsertSystemKeySql(this.CreatedAndModifiedDateUtc);
		var mappingInserts = await this.ExecuteCommandAsync(conn, insertMappingSql, trans);
		// Every new conformed row needs exactly one system key row. For example, 10 inserted rows
		// and 9 key rows throws. Rolling back is then up to the owner of the transaction.
		if (mappingInserts != insertedRows)
		{
			throw new InsertRowsAffectedMismatchException($"The system successfully inserted {insertedRows} new records and attempted to insert system key records " +
					$"for those new records. However, {mappingInserts} system key records were inserted. The number of records " + 
					$"not matching is unexpected, so this insert has been terminated.");
		}
		return new InsertSynchronizerResult(insertedRows, conformedKeysInserted);
	}


	private async Task<InsertSynchronizerResult> InternalExecuteSafeInsertAsync(bool attemptMatchOnBusinessKeys)
	{
		this.SetupModel();
		var conformedKeysInserted = 0;
		var generator = (ConformedInsertSqlGeneratorNew<TSource, TTarget>)this.GetInsertSqlGenerator(TableProvider);
		// The duplicate check runs before the transaction is opened. A result of zero returns
		// without opening one.
		var duplicates = await this.CheckForDuplicateInsertsAsync(null);
		if (duplicates == 0)
		{
			return new InsertSynchronizerResult(0, 0);
		}

		using (var t = this.ServiceDatabaseContext.Database.BeginTransaction())
		{
			foreach (var s in this.GetSetupScripts())
			{
				await this.ExecuteCommandAsync(t.UnderlyingTransaction.Connection, s, t.UnderlyingTransaction);
			}
			if (attemptMatchOnBusinessKeys)
			{
				conformedKeysInserted = await AttemptInitialSystemKeyInsert(generator, t.UnderlyingTransaction);
			}

			//Get the one query that will insert all unmatched records.
			var insertSql = generator.GenerateNewObjectInsert();
			var insertedRows = await this.ExecuteCommandAsync(t.UnderlyingTransaction.Connection, insertSql, t.UnderlyingTransaction);
			if (insertedRows == 0)
			{
				return new InsertSynchronizerResult(0, 0);
			}
			var insertMappingSql = generator.GetNewObjectInsertSystemKeySql(this.CreatedAndModifiedDateUtc);
			var mappingInserts = await this.ExecuteCommandAsync(t.UnderlyingTransaction.Connection, insertMappingSql, t.UnderlyingTransaction);
			// Throwing here disposes the transaction without Commit, so the new rows are rolled
			// back together with their key rows.
			if (mappingInserts != insertedRows)
			{
				throw new InsertRowsAffectedMismatchException(
					$"The system successfully inserted {insertedRows} new records and attempted to insert system key records " +
					$"for those new records. However, {mappingInserts} system key records were inserted. The number of records " +
					$"not matching is unexpected, so this insert has been terminated."
				);
			}
			t.Commit();
			return new InsertSynchronizerResult(insertedRows, conformedKeysInserted);
		}
	}


	/// <summary>
	/// Gets the SDB primary key expression.
	/// </summary>
	/// <returns>Expression{Func{SourceType,System.Object}}.</returns>
	protected Expression<Func<TSource, object>> GetSdbPrimaryKeyExpression()
	{
		// Builds x => (object)x.<ServiceDatabasePrimaryKeyColumnName>. TypeAs boxes value-type
		// keys so they fit the object-returning lambda. Expression.Property throws if TSource has
		// no property with that name.
		var parameter = Expression.Parameter(typeof(TSource));
		return Expression.Lambda<Func<TSource, object>>(Expression.TypeAs(Expression.Property(parameter, this.ServiceDatabasePrimaryKeyColumnName), typeof(object)), parameter);
	}
}
