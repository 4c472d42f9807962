using System.Data;
using System.Threading.Tasks;

namespace PriviNia.Core.RecordProcessor
{
    /// <summary>
    /// Temp-table methods take the entity Type, so one processor serves many tables.
    /// </summary>
    public interface IRecordProcessor
    {
        IOrganizationContext OrganizationContext { get; }

        ITableMetadataProvider TableMetadataProvider { get; }

        IRecordProcessorOptions Options { get; }

        /// <summary>
        /// Settable flag consulted when updating.
        /// </summary>
        bool UseNaturalKeyUpdate { get; set; }

        /// <summary>
        /// Override to insert specific
        /// </summary>
        bool RepositoryProcessorOverrideInsertAndUpdateSetToDownload { get; set; }

        string GetTempTableCreateStatement(System.Type type);
        string GetTempTableName(System.Type type);

        /// <summary>
        /// Default timeout is 30; the return value is an int.
        /// </summary>
        Task<int> RunTempTableToTargetUpdateSqlAsync(IDbConnection connection, System.Type type, int timeout = 30);

        string GetTempTableToTargetInsertSql(System.Type type, IDbConnection conn);

        string GetTempTableToTargetUpdateSql(System.Type type, IDbConnection conn);

        /// <summary>
        /// Maintains the previous Insert Sql behavior but it runs the query immediately, hence the connection is required.
        /// </summary>
        Task<int> RunTempTableToTargetInsertSqlAsync(IDbConnection connection, System.Type type, int timeout = 30);
		
		/// <summary>
		/// Much like RunTempTableToTargetInsertSqlAsync, but executes it without calling the [server].[data].[sp_record_event] procedure.
		/// 
		/// This will leave platform events unrecorded and will not result in WebSockets sents and
		/// ModifiedUtc stamping.
		/// 
		/// This will be a lot faster.
		/// </summary>
		/// <param name="connection"></param>
		/// <param name="type"></param>
		/// <param name="timeout"></param>
		/// <returns></returns>
		Task<int> RunTempTableToTargetMassInsertWithoutPlatformEventsSqlAsync(IDbConnection connection, System.Type type, int timeout = 30);

		/// <summary>
		/// Returns mass insert SQL text without running it.
		/// </summary>
		string GetTempTableToTargetMassInsertSql(System.Type type, IDbConnection conn);
	}
}
