/*
 * Declares SQL access to the Viewpoint database: connections, scalar and table queries, temp and
 * import table housekeeping, batch lookup and locking, data type masks, and query string building.
 * Several methods take an optional SqlConnection that defaults to null, so a caller may pass its
 * own open connection or omit it.
 */
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using GnetLogger;
using GnetLogger.Models;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;

namespace PriviNia.Partners.Selrotix.SqlHelper
{
    public interface IViewpointSqlHelper
    {
        string ConnectionString { get; }
        ILogger Log { get; }

        SqlConnection CreateNewConnection();
        HQCoRecord GetCompanyGroupConfiguration(int companyId);
        string GetConnectionStringUser();
        /// <summary>
        /// This and the next two methods accept a null connection by default.
        /// </summary>
        object ExecuteScalar(string commandText, SqlConnection conn = null);
        bool TriggerExists(string triggerName, SqlConnection conn = null);
        bool TableExists(string tableName, SqlConnection conn = null);
        void DropTempTable(string tableName, SqlConnection conn);
        void ExecuteInsertString(string insertString, SqlConnection conn);
        bool CreateTempTable(string tableName, SqlConnection conn);
        string VerifyRecordInserted(string searchString);
        void CleanIMTables(string importId);
        string FindEquipmentRevCode(string equipmentNumber, int company);
        /// <summary>
        /// This method and RetrieveBatchErrors identify a batch by month, batch id and company.
        /// </summary>
        int RetreiveBatchInfo(System.DateTime batchMonth, int batchId, int company);
        void RetrieveBatchErrors(System.DateTime batchMonth, int batchId, int company);
        /// <summary>
        /// userName defaults to null. UnlockBatch takes the same company, month and batch number,
        /// so a batch marked in use is released with the same three values.
        /// </summary>
        void SetBatchInUseBy(int batchCompany, System.DateTime batchMonth, int batchNumber, string userName = null);
        void UnlockBatch(int batchCompany, System.DateTime batchMonth, int batchNumber);
        VPDataType LookupDataTypeDetails(string viewpointDataType);
        string ApplyInputMask(VPDataType inputType, string stringToMask, SqlConnection conn, SqlTransaction transaction);
        /// <summary>
        /// One overload takes a list of where clauses, the other a single clause.
        /// </summary>
        string BuildQueryString(string selectStatement, List<string> whereStatements);
        string BuildQueryString(string selectStatement, string whereStatement);
        DataTable QueryViewpointStaticData(ICollection<int> companiesToInclude, string queryString, LogContext logContext);
        DataTable QueryForDataTable(string query, LogContext context, SqlConnection connection = null);
        /// <summary>
        /// surroundWithQuotes chooses whether each list value is quoted in the generated IN clause.
        /// </summary>
        string ConvertListToINStatement<T>(List<T> list, string fieldName, bool surroundWithQuotes);
        string AddToSelectList(List<AdditionalQueryColumn> additionalQueryColumns);
        /// <summary>
        /// Has the same parameters as IUnapprovedApInvoiceHelper.GetNextUiSequence, running in the
        /// caller's transaction.
        /// </summary>
        int GetNextAPUiSequence(int apco, System.DateTime uiMth, IDbTransaction trans, IDbConnection conn);
    }
}
