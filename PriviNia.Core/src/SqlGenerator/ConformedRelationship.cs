/*
 * Maps rows between a conformed entity type and a service-database entity type, where exactly one
 * of TSource and TTarget must derive from ConformedBase. It holds both DbContexts and an execution
 * context that supplies the service ID, organization ID and sync options. Those values feed a
 * lazily built Dapper parameter set, which every query and command in this class sends along with
 * its SQL. Overrides registered through AddOverride replace same-named column mappings when
 * GetMappers walks the base relationship lists, and ModifyRelationships marks business-key columns
 * from the sync options. SetupModel resolves the service's system ID before the base model is
 * built, and the insert helpers refuse source rows that would be inserted twice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceDatabase;
using SqlGenerator;
using SqlGenerator.Extensions;
using SqlGenerator.FieldRelationships;
using SqlGenerator.FieldRelationships.Joins;

namespace PriviNia.Core.SqlGenerator
{
  public abstract class ConformedRelationship<TSource, TTarget> : TableRelationshipDefinition<TSource, TTarget>
    where TSource : class
    where TTarget : class
  {
    /// <summary>
    /// Cache for DefaultParameters; it stays null until the property is first read and is then
    /// reused for the life of the instance.
    /// </summary>
    private DynamicParameters _defaultParameters;

    public DbContext ServiceDatabaseContext { get; }

    public AccountDbContext ConformedContext { get; }

    /// <summary>
    /// The side whose type is the conformed type gets ConformedContext, and the other side gets
    /// ServiceDatabaseContext. Reading this evaluates ConformedType, which throws unless exactly
    /// one type is conformed.
    /// </summary>
    public DbContext SourceContext => ConformedType == typeof (TSource) ? ConformedContext : ServiceDatabaseContext;

    public DbContext TargetContext => ConformedType == typeof (TTarget) ? ConformedContext : ServiceDatabaseContext;

    public ISqlGeneratorExecutionContext ExecutionContext { get; }

    /// <summary>
    /// When no sync options are present, the relationship is treated as not being the system of
    /// record.
    /// </summary>
    protected bool IsSystemOfRecord => this.ExecutionContext.SyncOptions?.IsSystemOfRecord ?? false;

    protected int ServiceId => this.ExecutionContext.ServiceId;

    public int OrganizationId => this.ExecutionContext.OrganizationId;

    protected DynamicParameters DefaultParameters
    {
      get
      {
        if (_defaultParameters != null)
          return _defaultParameters;
        _defaultParameters = new DynamicParameters();
        _defaultParameters.Add("@OrganizationId", OrganizationId, DbType.Int32);
        _defaultParameters.Add("@UtcNow", CreatedAndModifiedDateUtc, DbType.DateTime);
        _defaultParameters.Add("@ServiceId", ServiceId, DbType.Int32);
        return _defaultParameters;
      }
    }

    /// <summary>
    /// Timeout for ExecuteCommandAsync and QueryAsync: 900 seconds is 15 minutes.
    /// CheckForDuplicateRecordInsertAsync passes its own value instead.
    /// </summary>
    public int SqlTimeoutInSeconds { get; set; } = 900;

    public SyncOptions SyncOptions => this.ExecutionContext.SyncOptions;

    public ChangeCompareStrategy ChangeCompareStrategy { get; set; } = ChangeCompareStrategy.ChangeCompareFields;

    /// <summary>
    /// Recomputed on every read, and it throws when both types, or neither, derive from
    /// ConformedBase.
    /// </summary>
    public Type ConformedType => this.IdentifyConformedType();

    public Type ServiceDatabaseType => this.IdentifyServiceDatabaseType();

    /// <summary>
    /// If the source table's entity type is not the conformed type, the destination table is taken.
    /// For example, with a service type as TSource and a conformed type as TTarget, this returns
    /// DestinationTable.
    /// </summary>
    public ITable ConformedTable => this.ConformedType != this.SourceTable.EntityType ? this.DestinationTable : this.SourceTable;

    /// <summary>
    /// Mirror of ConformedTable, but decided by comparing against the destination table's entity
    /// type.
    /// </summary>
    public ITable ServiceDatabaseTable => this.ConformedType != this.DestinationTable.EntityType ? this.DestinationTable : this.SourceTable;

    /// <summary>
    /// Requires exactly one primary key column. Both composite keys and keyless tables throw.
    /// </summary>
    public string ServiceDatabasePrimaryKeyColumnName
    {
      get
      {
        string[] primaryKeyColumns = this.ServiceDatabaseTable.PrimaryKeyColumns;
        if (primaryKeyColumns.Length > 1)
          throw new InvalidOperationException("Conformed SQL Generator doesn't support service DB tables with multiple primary keys");
        if (primaryKeyColumns.Length == 0)
          throw new InvalidOperationException("Conformed SQL Generator doesn't support service DB tables with no primary keys");
        return primaryKeyColumns[0];
      }
    }

    public string ConformedPrimaryKeyColumnName
    {
      get
      {
        string[] primaryKeyColumns = this.ConformedTable.PrimaryKeyColumns;
        if (primaryKeyColumns.Length > 1)
          throw new InvalidOperationException("Conformed SQL Generator doesn't support conformed tables with multiple primary keys");
        if (primaryKeyColumns.Length == 0)
          throw new InvalidOperationException("Conformed SQL Generator doesn't support conformed tables with no primary keys");
        return primaryKeyColumns[0];
      }
    }

    public DateTime CreatedAndModifiedDateUtc { get; } = DateTime.UtcNow;

    /// <summary>
    /// Filled by the AddOverride overloads and consulted by GetMappers.
    /// </summary>
    protected ICollection<RelationshipOverride> Overrides { get; } = new List<RelationshipOverride>();

    /// <summary>
    /// Filled by SetChangeCompareFields. The set drops repeated column names.
    /// </summary>
    protected internal HashSet<string> ChangeCompareFields { get; } = new HashSet<string>();

    /// <summary>
    /// The base constructor still runs and builds a table provider, creating an AccountDbContext
    /// when none is passed. The body then throws NotSupportedException on every call.
    /// </summary>
    [Obsolete("Completely retired the constructor w/o Sync Options")]
    internal ConformedRelationship(int serviceId, int organizationId, bool isSystemOfRecord, PriviNia.Core.ServiceDatabase.SdbContextBase serviceDatabaseContext, AccountDbContext conformedContext = null)
      : base(new EntityTableProvider(new DbContext[] { conformedContext ?? new AccountDbContext(), serviceDatabaseContext }))
    {
      throw new NotSupportedException();
    }

    [Obsolete("Use ExecutionContext constructor instead")]
    internal ConformedRelationship(
      int serviceId,
      int organizationId,
      SyncOptions syncOptions,
      PriviNia.Core.ServiceDatabase.SdbContextBase serviceDatabaseContext,
      AccountDbContext conformedContext = null)
      : base(new EntityTableProvider(new DbContext[] { conformedContext ?? new AccountDbContext(), serviceDatabaseContext }))
    {
      // Contexts[0] holds either the passed conformed context or the one created in the base call,
      // so this reads back whichever was actually used.
      this.ConformedContext = (AccountDbContext) ((EntityTableProvider) this.TableProvider).Contexts[0];
      this.ServiceDatabaseContext = serviceDatabaseContext;
      this.ExecutionContext = new SqlGeneratorExecutionContext(serviceId, organizationId, syncOptions);
    }

    /// <summary>
    /// The base constructor receives tableProvider before these null checks run.
    /// </summary>
    internal ConformedRelationship(
      ISqlGeneratorExecutionContext executionContext,
      ITableProvider tableProvider,
      AccountDbContext conformedContext,
      PriviNia.Core.ServiceDatabase.SdbContextBase serviceDatabaseContext)
      : base(tableProvider)
    {
      if (executionContext == null)
        throw new ArgumentNullException(nameof (executionContext));
      if (tableProvider == null)
        throw new ArgumentNullException(nameof (tableProvider));
      if (conformedContext == null)
        throw new ArgumentNullException(nameof (conformedContext));
      if (serviceDatabaseContext == null)
        throw new ArgumentNullException(nameof (serviceDatabaseContext));
      this.ExecutionContext = executionContext;
      this.ConformedContext = conformedContext;
      this.ServiceDatabaseContext = serviceDatabaseContext;
    }

    private Type IdentifyServiceDatabaseType()
    {
      // Only the case where both types are conformed is rejected here. Otherwise the target is
      // returned unless it is the conformed one.
      Type sourceType = typeof (TSource);
      Type targetType = typeof (TTarget);
      bool sourceIsConformed = sourceType.Is<ConformedBase>();
      bool targetIsConformed = targetType.Is<ConformedBase>();
      if (sourceIsConformed && targetIsConformed)
        throw new InvalidOperationException("Both the source and the target types cannot be Conformed types");
      return !targetIsConformed ? targetType : sourceType;
    }

    /// <summary>
    /// Returns whichever type derives from ConformedBase, and throws unless exactly one of them
    /// does.
    /// </summary>
    private Type IdentifyConformedType()
    {
      Type sourceType = typeof (TSource);
      Type targetType = typeof (TTarget);
      bool sourceIsConformed = sourceType.Is<ConformedBase>();
      bool targetIsConformed = targetType.Is<ConformedBase>();
      if (sourceIsConformed && targetIsConformed)
        throw new InvalidOperationException("Both the source and the target types cannot be Conformed types");
      if (sourceIsConformed)
        return sourceType;
      return targetIsConformed ? targetType : throw new InvalidOperationException("Neither the source or target types are not Conformed types");
    }

    /// <summary>
    /// The generator is built from this relationship, not from tableInfoProvider.
    /// </summary>
    protected override InsertSqlGenerator GetInsertSqlGenerator(ITableProvider tableInfoProvider) => new ConformedInsertSqlGeneratorNew<TSource, TTarget>(this);

    protected override UpdateSqlGenerator GetUpdateSqlGenerator(ITableProvider tableInfoProvider) => new ConformedUpdateSqlGeneratorNew<TSource, TTarget>(this);

    public override void SetupModel()
    {
      // Repeated calls return early once the base model is set up, so the lookup and SaveTypes run
      // only until that happens.
      if (this.IsModelSetup)
        return;
      // SingleOrDefault throws if more than one service row has this ID, and yields null when
      // there is none.
      int? systemId = ConformedContext.Services
          .Select(x => new { x.Id, x.SystemId })
          .SingleOrDefault((x => x.Id == this.ServiceId))
          ?.SystemId;

      if (!systemId.HasValue)
        throw new InvalidOperationException(string.Format("Service ID {0} does not exist in conformed.", ServiceId));
      
      // Conformed types are saved under system 0, and service-database types under the service's
      // own system ID.
      SystemObjectInfo.SaveTypes(ConformedContext, 0);
      SystemObjectInfo.SaveTypes(ServiceDatabaseContext, systemId.Value);
      base.SetupModel();
    }

    /// <summary>
    /// Yields each relationship from the shared list, plus the insert and update lists when
    /// requested. An override replaces a relationship when its stage matches that list and its
    /// transform column name is equal. For example, an Insert-stage override on Name swaps only the
    /// InsertRelationships entry; the shared entry for Name still needs a Both-stage override. Two
    /// overrides with the same stage and column make SingleOrDefault throw. Overrides with no
    /// matching relationship are never yielded.
    /// </summary>
    protected override IEnumerable<ColumnRelationship> GetMappers(
      bool includeInsert,
      bool includeUpdate)
    {
      foreach (ColumnRelationship m in Relationships)
      {
        RelationshipOverride columnOverride = Overrides.SingleOrDefault(
          o =>
            o.Stage == RelationshipContainerStage.Both && o.ColumnRelationship?.Transform?.ColumnName == m.Transform?.ColumnName);
        if (columnOverride != null)
          yield return columnOverride.ColumnRelationship;
        else
          yield return m;
      }
      if (includeInsert)
      {
        foreach (ColumnRelationship m in InsertRelationships)
        {
          RelationshipOverride columnOverride = Overrides.SingleOrDefault(
            o =>
              o.Stage == RelationshipContainerStage.Insert && o.ColumnRelationship?.Transform?.ColumnName == m.Transform?.ColumnName);
          if (columnOverride != null)
            yield return columnOverride.ColumnRelationship;
          else
            yield return m;
        }
      }
      if (includeUpdate)
      {
        foreach (ColumnRelationship m in UpdateRelationships)
        {
          RelationshipOverride columnOverride = Overrides.SingleOrDefault(
            o =>
              o.Stage == RelationshipContainerStage.Update && o.ColumnRelationship?.Transform?.ColumnName == m.Transform?.ColumnName);
          if (columnOverride != null)
            yield return columnOverride.ColumnRelationship;
          else
            yield return m;
        }
      }
    }

    public override void ModifyRelationships(
      IEnumerable<ColumnRelationship> relationships,
      IEnumerable<ColumnRelationship> insertRelationships,
      IEnumerable<ColumnRelationship> updateRelationships)
    {
      // Options whose TargetColumnName is blank are dropped. If nothing is left, the method
      // returns and leaves every flag unchanged.
      BusinessKeyOptions[] keyOptions = (this.SyncOptions?.BusinessKeyOptions)?.Where<BusinessKeyOptions>(b => !string.IsNullOrWhiteSpace(b?.TargetColumnName)).ToArray<BusinessKeyOptions>();
      if (keyOptions == null || !keyOptions.Any<BusinessKeyOptions>())
        return;
      // Only the shared relationships are processed; the insert and update lists passed in are not
      // read. Materializing the sequence enumerates it just once.
      ColumnRelationship[] columnRelationships = relationships as ColumnRelationship[] ?? relationships.ToArray<ColumnRelationship>();
      // ToDictionary throws if two options name the same target column. Keys use the default
      // comparer, so lookups are case-sensitive.
      Dictionary<string, BusinessKeyOptions> keyOptionsByColumnName = keyOptions.ToDictionary<BusinessKeyOptions, string, BusinessKeyOptions>(b => b.TargetColumnName, b => b);
      foreach (ColumnRelationship columnRelationship in columnRelationships)
      {
        switch (columnRelationship.Transform.ColumnName)
        {
          // Organization ID columns keep whatever business-key flag they already had.
          case "Organization_Id":
          case "OrganizationId":
            continue;
          default:
            if (!keyOptionsByColumnName.ContainsKey(columnRelationship.Transform.ColumnName))
            {
              // Columns not named in the options lose any earlier business-key flag.
              columnRelationship.IsBusinessKey = false;
              continue;
            }
            BusinessKeyOptions businessKeyOptions = keyOptionsByColumnName[columnRelationship.Transform.ColumnName];
            columnRelationship.IsBusinessKey = true;
            columnRelationship.BusinessKeyCaseSensitivitySetting = businessKeyOptions.CaseSensitivitySetting;
            columnRelationship.BusinessKeyEqualitySetting = businessKeyOptions.BusinessKeyEqualitySetting;
            continue;
        }
      }
    }

    /// <summary>
    /// Registers a mapping for the destination column with no source attached. It is returned so
    /// the caller can configure it before GetMappers reads it.
    /// </summary>
    public ChildColumnRelationship<TTarget> AddOverride(
      Expression<Func<TTarget, object>> columnSelector,
      RelationshipContainerStage stage)
    {
      RelationshipOverride relationshipOverride = new RelationshipOverride(stage);
      ChildColumnRelationship<TTarget> childColumnRelationship = new ChildColumnRelationship<TTarget>(columnSelector, this.DestinationTable);
      relationshipOverride.ColumnRelationship = childColumnRelationship;
      this.Overrides.Add(relationshipOverride);
      return childColumnRelationship;
    }

    /// <summary>
    /// Only adds names and never clears earlier ones.
    /// </summary>
    public void SetChangeCompareFields(params string[] destinationColumnNames)
    {
      foreach (string destinationColumnName in destinationColumnNames)
        this.ChangeCompareFields.Add(destinationColumnName);
    }

    /// <summary>
    /// Same as the basic overload, except the mapping draws its value from one source table through
    /// sourceExpression.
    /// </summary>
    public ColumnRelationship AddOverride<T>(
      Expression<Func<TTarget, object>> columnSelector,
      RelationshipContainerStage stage,
      ITable<T> sourceTable,
      Expression<Func<T, object>> sourceExpression)
      where T : class
    {
      RelationshipOverride relationshipOverride = new RelationshipOverride(stage);
      ChildColumnRelationship<TTarget> childColumnRelationship = new ChildColumnRelationship<TTarget>(columnSelector, this.DestinationTable);
      childColumnRelationship.From<T>(sourceTable, sourceExpression);
      relationshipOverride.ColumnRelationship = childColumnRelationship;
      this.Overrides.Add(relationshipOverride);
      return childColumnRelationship;
    }

    public ColumnRelationship AddOverride<T, U>(
      Expression<Func<TTarget, object>> columnSelector,
      RelationshipContainerStage stage,
      ITable<T> sourceTable,
      ITable<U> sourceTable2,
      Expression<Func<T, U, object>> sourceExpression)
      where T : class
      where U : class
    {
      RelationshipOverride relationshipOverride = new RelationshipOverride(stage);
      ChildColumnRelationship<TTarget> childColumnRelationship = new ChildColumnRelationship<TTarget>(columnSelector, this.DestinationTable);
      // Both source tables are handed to the mapping together, for an expression that reads from
      // the two at once.
      childColumnRelationship.From<T, U>(sourceTable, sourceTable2, sourceExpression);
      relationshipOverride.ColumnRelationship = childColumnRelationship;
      this.Overrides.Add(relationshipOverride);
      return childColumnRelationship;
    }

    public ColumnRelationship AddOverride<T, U, V>(
      Expression<Func<TTarget, object>> columnSelector,
      RelationshipContainerStage stage,
      ITable<T> sourceTable,
      ITable<U> sourceTable2,
      ITable<V> sourceTable3,
      Expression<Func<T, U, V, object>> sourceExpression)
      where T : class
      where U : class
      where V : class
    {
      RelationshipOverride relationshipOverride = new RelationshipOverride(stage);
      ChildColumnRelationship<TTarget> childColumnRelationship = new ChildColumnRelationship<TTarget>(columnSelector, this.DestinationTable);
      // Three-table variant of the overrides above.
      childColumnRelationship.From<T, U, V>(sourceTable, sourceTable2, sourceTable3, sourceExpression);
      relationshipOverride.ColumnRelationship = childColumnRelationship;
      this.Overrides.Add(relationshipOverride);
      return childColumnRelationship;
    }

    /// <summary>
    /// Passes the default JoinType value.
    /// </summary>
    public ITable<TConformedType> ConformedTableFor<TConformedType>(ITable table) where TConformedType : ConformedBase => this.ConformedTableFor<TConformedType>(table, default (JoinType));

    public ITable<TConformedType> ConformedTableFor<TConformedType>(
      ITable table,
      JoinType joinType)
      where TConformedType : ConformedBase
    {
      // Each call takes a fresh alias and appends another join to TableJoins, so two calls for the
      // same type add two joins. The returned table is the one the helper exposes for the given
      // table.
      ConformedSystemKeyJoinHelper<TConformedType> conformedSystemKeyJoinHelper = new ConformedSystemKeyJoinHelper<TConformedType>(this.TableProvider, this.GetNewTableAlias<TConformedType>(), joinType);
      this.TableJoins.Add(conformedSystemKeyJoinHelper);
      return conformedSystemKeyJoinHelper.For(table);
    }

    public ITable<TSdbType> SdbTableFor<TSdbType>(ITable table) where TSdbType : class, IServiceDatabaseObject => this.SdbTableFor<TSdbType>(table, default (JoinType));

    public ITable<TSdbType> SdbTableFor<TSdbType>(
      ITable table,
      JoinType joinType)
      where TSdbType : class, IServiceDatabaseObject
    {
      SdbSystemKeyJoinHelper<TSdbType> sdbSystemKeyJoinHelper = new SdbSystemKeyJoinHelper<TSdbType>(this.TableProvider, this.GetNewTableAlias<TSdbType>(), joinType);
      this.TableJoins.Add(sdbSystemKeyJoinHelper);
      return sdbSystemKeyJoinHelper.For(table);
    }

    /// <summary>
    /// Runs Dapper's ExecuteAsync with the shared parameters and the configured timeout, and
    /// returns Dapper's count of affected rows. A null command type leaves the choice to Dapper's
    /// default.
    /// </summary>
    protected Task<int> ExecuteCommandAsync(
      IDbConnection conn,
      string sqlCommand,
      IDbTransaction transaction)
    {
      DynamicParameters defaultParameters = this.DefaultParameters;
      CommandType? commandType = new CommandType?();
      return SqlMapper.ExecuteAsync(conn, sqlCommand, defaultParameters, transaction, new int?(this.SqlTimeoutInSeconds), commandType);
    }

    protected Task<IEnumerable<T>> QueryAsync<T>(
      IDbConnection conn,
      string sqlCommand,
      IDbTransaction transaction)
    {
      DynamicParameters defaultParameters = this.DefaultParameters;
      CommandType? commandType = new CommandType?();
      return SqlMapper.QueryAsync<T>(conn, sqlCommand, defaultParameters, transaction, new int?(this.SqlTimeoutInSeconds), commandType);
    }

    /// <summary>
    /// Does nothing by default and completes at once.
    /// </summary>
    public virtual Task AfterUpsertAsync(IQueryable<TTarget> upsertedRecords) => Task.FromResult<int>(0);

    /// <summary>
    /// Runs the insert's source query without inserting anything and reads the source key of each
    /// row it would produce. Ids [4, 7, 4] throw with 4 reported as a duplicate, while [4, 7]
    /// returns 2. Without a transaction, the service database connection is used.
    /// </summary>
    protected async Task<int> CheckForDuplicateInsertsAsync(IDbTransaction trans = null)
    {
      string sql = this.GetSafeInsertSqlThatSelectsValues();
      IEnumerable<int> idsToInsert = await this.QueryAsync<int>(trans?.Connection ?? this.ServiceDatabaseContext.Database.Connection, sql, trans);
      List<int> duplicateIds = idsToInsert.GroupBy<int, int>(i => i).Where<IGrouping<int, int>>(g => g.Count<int>() > 1).Select<IGrouping<int, int>, int>(g => g.Key).ToList<int>();
      if (duplicateIds.Any<int>())
        throw new RowsAreBeingInsertedMoreThanOnceException(duplicateIds, this.SourceTable, sql);
      return idsToInsert.Count<int>();
    }

    private string GetSafeInsertSqlThatSelectsValues()
    {
      // SetupModel runs first so the generator sees a built model.
      this.SetupModel();
      string secondHalfOfInsertStatement = this.GetInsertSqlGenerator(this.TableProvider).GetSecondHalfOfInsertStatement();
      // Prefixes the insert's FROM/WHERE half with a select of the source key. Single throws
      // unless the source table has exactly one key column.
      return "SELECT [source]." + this.SourceTable.PrimaryKeyColumns.Single<string>().InBrackets() + Environment.NewLine + secondHalfOfInsertStatement;
    }

    protected async Task<int> AttemptInitialSystemKeyInsert(
      ConformedInsertSqlGeneratorNew<TSource, TTarget> generator,
      IDbTransaction trans)
    {
      // The transaction is dereferenced here, so this method needs a non-null transaction.
      IDbConnection conn = trans.Connection;
      await this.CheckForDuplicateRecordInsertAsync(generator, trans);
      string initialSystemKeyMatchSql = generator.GenerateInitialSystemKeyMatchSql();
      int systemKeyInsertCount = await this.ExecuteCommandAsync(conn, initialSystemKeyMatchSql, trans);
      // The same match statement runs a second time in the same transaction. A first run of 12
      // rows followed by 0 returns 12, while a second run of 3 throws.
      int secondInsertCount = await this.ExecuteCommandAsync(conn, initialSystemKeyMatchSql, trans);
      if (secondInsertCount > 0)
        throw new NotExpectingRowsToInsertException("During the matching process, records were matched and then matched again. The system initially inserted " + string.Format("{0} and should have inserted 0 more on the second match - however, {1} more were inserted ", systemKeyInsertCount, secondInsertCount) + "unexpectedly. This insert has been terminated.", initialSystemKeyMatchSql);
      return systemKeyInsertCount;
    }

    private async Task CheckForDuplicateRecordInsertAsync(
      ConformedInsertSqlGeneratorNew<TSource, TTarget> generator,
      IDbTransaction trans)
    {
      IDbConnection conn = trans.Connection;
      string initialSystemKeySelect = generator.GenerateInitialSystemKeyMatchSelectSql();
      // This select uses a fixed 5000-second timeout rather than SqlTimeoutInSeconds.
      int[] duplicateIds = ConformedRelationship<TSource, TTarget>.GetDuplicates<int>(await SqlMapper.QueryAsync<int>(conn, initialSystemKeySelect, this.DefaultParameters, trans, new int?(5000), new CommandType?()));
      if (duplicateIds.Any())
        throw new RowsAreBeingInsertedMoreThanOnceException(duplicateIds, this.SourceTable, initialSystemKeySelect);
    }

    /// <summary>
    /// Returns each value that occurs more than once, listed once and in order of first appearance.
    /// For example, [3, 5, 3, 3, 9, 5] gives [3, 5].
    /// </summary>
    protected static T[] GetDuplicates<T>(IEnumerable<T> objs) => objs.GroupBy<T, T>(i => i).Where<IGrouping<T, T>>(g => g.Count<T>() > 1).Select<IGrouping<T, T>, T>(g => g.Key).ToArray<T>();
  }
}
