/*
 * Creates a batch in Viewpoint's batch header table, adds invoice rows to it, runs the table's
 * validation procedure, optionally posts the batch, and returns key IDs that subclasses look up
 * afterwards. InsertBatchAsync drives the whole flow on one connection and one SqlTransaction.
 * Every helper that takes a transaction runs its SQL on that transaction's connection, so all the
 * writes commit or roll back together. The stored procedures share one convention: a return value
 * of zero means success, and a 255-character output parameter carries the error text. Subclasses
 * supply how a single record is inserted and how key IDs are found once the work is committed.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;
using System.Data;
using SqlHelper;
using SqlGenerator;
using System.Threading.Tasks;
using PriviNia.Partners.Viewpoint.Models;
using Dapper;
using GnetLogger;
using System.Linq;
using AutoMapper;
using System.ComponentModel.DataAnnotations;


namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{


    public abstract class BatchInserterBase
    {
        protected string ConnectionString { get; }
        protected int Company { get; }
        protected string FormName { get; }
        protected string TableName { get; }
        public DateTime BatchMonth { get; }
        protected string ModuleAbbreviation { get; }
        protected ILogger Log { get; }


        protected BatchInserterBase(ILogger logger, string connectionString, int company, string batchEntryFormName, string moduleAbbreviation, string batchTableName, DateTime batchMonth)
        {
            Log = logger;
            ConnectionString = connectionString;
            Company = company;
            FormName = batchEntryFormName;
            TableName = batchTableName;
            // Drops the day and time, so any day in a month (for example the 17th at 15:30)
            // becomes the 1st of that month at midnight. All batch queries and procedures receive
            // this value as Mth.
            BatchMonth = new DateTime(batchMonth.Year, batchMonth.Month, 1);
            ModuleAbbreviation = moduleAbbreviation;
        }
        

        /// <summary>
        /// Returns whatever FindKeyIdsAsync produces for the records. If any record fails with a
        /// BatchInsertException, no later step runs. The transaction is disposed without Commit, so
        /// SqlTransaction rolls back everything, including the batch header.
        /// </summary>
        public async Task<Dictionary<int,int>> InsertBatchAsync(IEnumerable<ViewpointApInvoice> batchRecords, bool autoPost = true)
        {
            var batchInsertExceptions = new Dictionary<ViewpointApInvoice, BatchInsertException>();
            using (var conn = CreateOpenConnection())
            using (var trans = conn.BeginTransaction())
            {
                //first, create an HQBC record 
                var batchNumber = InsertNewBatch(BatchMonth, trans);
                Log.Info($"Batch {batchNumber} was created successfully.");
                // Read once, before any record is inserted, and then incremented locally for each
                // record that succeeds.
                var sequenceId = GetNextBatchedItemSequenceNumber(trans, BatchMonth, batchNumber);

                // Materialises the input once, so the loop and FindKeyIdsAsync enumerate the same
                // array rather than re-running a lazy sequence.
                var changeOrders = batchRecords as ViewpointApInvoice[] ?? batchRecords.ToArray();

                //insert the records to their table
                foreach(var changeOrder in changeOrders)
                {
                    // Only BatchInsertException is caught, so every record is attempted and its
                    // failure recorded. Any other exception type leaves the method immediately and
                    // rolls the work back.
                    try
                    {
                        await InsertBatchRecordAsync(changeOrder, sequenceId, batchNumber, trans);
                        // Advanced only after a successful insert, so a failed record does not
                        // leave a gap. For example, if the start is 3 and the second record fails,
                        // the successful ones get 3 and 4.
                        sequenceId++;
                    }
                    catch (BatchInsertException e)
                    {
                        Log.Error($"Failed to insert object of type ViewpointApInvoice with SDB ID {changeOrder.Id}.",e);
                        batchInsertExceptions.Add(changeOrder, e);
                    }
                }

                // Failures are reported together, after all records have been attempted, and
                // before any validation or posting is attempted.
                if(batchInsertExceptions.Any())
                {
                    throw new MultipleBatchInsertException("One or more batch records failed to insert.", batchInsertExceptions);
                }
                // Validate and (depending on value of autoPost) Post the Batch
                await PostBatchAsync($"bsp{TableName}Val", $"bsp{TableName}Post", BatchMonth, batchNumber, trans, autoPost);

                // If we're not posting the batch, unlock it.
                if (autoPost == false)
                {
                    // Clears InUseBy and sets Status to 0 inside the same transaction, so the
                    // header change commits with the inserted rows.
                    conn.Execute("UPDATE bHQBC SET InUseBy = null, Status = 0 " +
                        "WHERE Co = @Company AND BatchId = @batchNumber AND Mth = @BatchMonth", new { Company, batchNumber, BatchMonth = BatchMonth }, transaction: trans);
                }

                trans.Commit();
                // Runs after Commit on the still-open connection, without the transaction, so key
                // lookups see the committed rows.
                return await FindKeyIdsAsync(changeOrders, batchNumber, conn);
            }

        }

        

        protected int GetVendorNumberByKeyId(IDbTransaction trans, long keyId)
        {
            return trans.Connection.ExecuteScalar<int>("SELECT Vendor FROM bAPVM WHERE KeyID = @keyId", new { keyId }, trans);
        }

        protected int InsertNewBatch(DateTime batchMonth, IDbTransaction trans)
        {
            IDbConnection conn = trans.Connection;
            var parameters = new DynamicParameters(new { Company, BatchMonth = batchMonth, FormName, TableName, ArBatchProcessed = "N", GlBatchProcessed = "N" });
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspHQBCInsert", parameters, transaction: trans, commandType: CommandType.StoredProcedure);
            var rCode = parameters.Get<int>("@rcode");
            if (rCode != 0) { return rCode; }

            var errorMessage = parameters.Get<string>("@errmsg");
            var errorText = "Error Creating Batch: " + errorMessage;
            Log.Error(errorText);
            throw new BatchInsertException(errorText);
        }

        protected int GetNextBatchedItemSequenceNumber(IDbTransaction trans, DateTime batchMonth, int batchNumber)
        {
            var query = $@"SELECT Seq = isnull(max(BatchSeq),0)+1 
                                        FROM {TableName} 
                                        WHERE Co = @Company
                                        AND Mth = @batchMonth 
                                        AND BatchId = @batchNumber";
            // The SQL adds one to the highest existing BatchSeq, so for an empty batch the first
            // number is 1, and with items up to 5 the next is 6.
            int? sequenceNumber = trans.Connection.ExecuteScalar<int?>(query, new { Company, batchMonth, batchNumber }, trans);
            // Covers a null scalar, giving 1 as the first sequence number.
            return sequenceNumber ?? 1;
        }

        /// <summary>
        /// Unlike the other procedure wrappers, a nonzero return code here is only logged. No
        /// exception is thrown, and the caller cannot tell that locking failed.
        /// </summary>
        protected void LockBatch(IDbTransaction trans, DateTime batchMonth, int batchNumber)
        {
            IDbConnection conn = trans.Connection;
            var parameters = new DynamicParameters(new { Company, BatchMonth = batchMonth, BatchId = batchNumber, ProcessedFormName = ModuleAbbreviation });
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspHQBatchProcessLock", parameters, commandType: CommandType.StoredProcedure, transaction: trans);
            var rCode = parameters.Get<int>("@rcode");
            if (rCode == 0) { return; }
            var errorMessage = parameters.Get<string>("@errmsg");
            Log.Error("Error Locking Batch: " + errorMessage);
            return;
        }

        

        /// <summary>
        /// Runs in two phases, validate and then optionally post. Each phase polls the batch status
        /// every ten seconds until it reaches its target state. A Canceled or Errors status throws
        /// BatchInsertException, which makes InsertBatchAsync roll back. There is no attempt limit,
        /// so any other status keeps the loop waiting.
        /// </summary>
        protected async Task PostBatchAsync(string validationProcedureName, string postProcedureName, DateTime batchMonth, int batchId, SqlTransaction transaction, bool autoPost)
        {
            ValidateBatch(transaction, validationProcedureName, batchMonth, batchId);

            //wait and check over and over until batch status is updated.
            var batchStatus = GetBatchStatus(transaction, batchMonth, batchId);
            // Both Validated and ValidatedWithWarnings count as success, so warnings do not stop
            // the batch from being posted.
            while (batchStatus != BatchStatus.Validated && batchStatus != BatchStatus.ValidatedWithWarnings)
            {
                if (batchStatus == BatchStatus.Canceled)
                {
                    var errorMessage = $"Batch {batchId} was unexpectedly canceled by a Viewpoint User during validation.";
                    Log.Error(errorMessage);
                    throw new BatchInsertException(errorMessage);
                }
                else if (batchStatus == BatchStatus.Errors)
                {
                    // The Errors case reads the error rows from bHQBE first, so the thrown message
                    // lists each validation error on its own line.
                    var errors = GetBatchErrors(transaction, batchMonth, batchId);
                    var errorMessage = $"Batch {batchId} was validated unsucessfully and will be reversed. Errors:" + Environment.NewLine + string.Join(Environment.NewLine, errors); ;
                    Log.Error(errorMessage);
                    throw new BatchInsertException(errorMessage);
                }

                // Task.Delay frees the thread between polls, but the connection and the open
                // transaction stay held for the whole wait.
                await Task.Delay(TimeSpan.FromSeconds(10));
                batchStatus = GetBatchStatus(transaction, batchMonth, batchId);


            }

            if (autoPost) //call the posting procedure
            {
                PostBatch(transaction, postProcedureName, batchMonth, batchId);

                //wait and check over and over until batch status changes
                var postingBatchStatus = GetBatchStatus(transaction, batchMonth, batchId);
                // Posting is complete only when the status is Updated. Validated statuses seen
                // here keep the loop polling.
                while (postingBatchStatus != BatchStatus.Updated)
                {
                    if (postingBatchStatus == BatchStatus.Canceled)
                    {
                        var errorMessage = $"Batch {batchId} was unexpectedly canceled by a Viewpoint User during posting.";
                        Log.Error(errorMessage);
                        throw new BatchInsertException(errorMessage);
                    }
                    else if (postingBatchStatus == BatchStatus.Errors)
                    {
                        var errorMessage = $"Batch {batchId} was posted unsucessfully and will be reversed.";
                        Log.Error(errorMessage);
                        throw new BatchInsertException(errorMessage);
                    }

                    await Task.Delay(TimeSpan.FromSeconds(10));
                    postingBatchStatus = GetBatchStatus(transaction, batchMonth, batchId);
                }
                Log.Info($"Batch {batchId} was Processed Successfully.");
            }
        }

        protected void ValidateBatch(IDbTransaction trans, string validationProcedureName, DateTime batchMonth, int batchNumber)
        {
            IDbConnection conn = trans.Connection;
            var parameters = new DynamicParameters(new { Company, BatchMonth = batchMonth, BatchId = batchNumber });
            if (TableName != "APHB")
            {
                parameters.Add("@source", FormName);
            }
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute(validationProcedureName, parameters, commandType: CommandType.StoredProcedure, transaction: trans);
            var rCode = parameters.Get<int>("@rcode");
            if (rCode == 0) return;
            var errorMessage = parameters.Get<string>("@errmsg");
            var errorText = "Error validating batch: " + errorMessage;
            Log.Error(errorText);
            throw new BatchInsertException(errorText);
        }

        protected string[] GetBatchErrors(IDbTransaction trans, DateTime batchMonth, int batchNumber)
        {
            var query = "SELECT ErrorText " +
            "FROM [bHQBE] WITH (NOLOCK) " +
            "WHERE Co = @Company " +
            "AND Mth = @batchMonth " +
            "AND BatchId = @batchNumber";
            // Read with NOLOCK through the transaction's connection. buffered:true loads every row
            // before ToArray, and no matching rows yields an empty array.
            return trans.Connection.Query<string>(query, new { batchMonth, Company, batchNumber}, transaction: trans, buffered:true).ToArray();
            
        }

        protected void PostBatch(IDbTransaction trans, string postProcedureName, DateTime batchMonth, int batchNumber)
        {
            IDbConnection conn = trans.Connection;
            // DateClosed is set to the local date at midnight when the call is made.
            var parameters = new DynamicParameters(new { Company, BatchMonth = batchMonth, BatchId = batchNumber, DateClosed = DateTime.Today });
            if(TableName != "APHB")
            {
                parameters.Add("@source", FormName);
            }
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute(postProcedureName, parameters, commandType: CommandType.StoredProcedure, transaction: trans);
            var rCode = parameters.Get<int>("@rcode");
            if (rCode == 0) return;
            var errorMessage = parameters.Get<string>("@errmsg");
            var errorText = "Error posting Batch: " + errorMessage;
            Log.Error(errorText);
            throw new BatchInsertException(errorText);
        }

        /// <summary>
        /// A phaseGroup of 0 means "use the company default", read from bHQCO. A null costType
        /// becomes an empty string through Nullable.ToString. Even when the return code is zero, an
        /// empty GL account is treated as an error.
        /// </summary>
        protected string GetDefaultGlAccountForJobAndPhase(string jobNumber, string phaseNumber, int phaseGroup, int? costType, IDbTransaction trans)
        {
            var conn = trans.Connection;
            int phaseGroupToUse = phaseGroup != 0 ? phaseGroup : conn.ExecuteScalar<int>("SELECT PhaseGroup FROM bHQCO " +
                "WHERE HQCo = @Company", new { Company }, trans);
            var getGlAcctParms = new DynamicParameters(new { HqCo = Company, Job = jobNumber, PhaseGroup = phaseGroupToUse, Phase = phaseNumber, CostType = costType.ToString(), PhaseGroupDefaultsSwitch = "N" });
            getGlAcctParms.Add("@glacct", null, DbType.String, ParameterDirection.Output, 255);
            getGlAcctParms.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);
            getGlAcctParms.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            conn.Execute("bspJCCAGlacctDflt", getGlAcctParms, commandType: CommandType.StoredProcedure, transaction: trans);
            var rCode = getGlAcctParms.Get<int>("@rcode");
            if (rCode == 0)
            {
                var glacct = getGlAcctParms.Get<string>("@glacct");
                if (string.IsNullOrEmpty(glacct))
                    throw new BatchInsertException($"Unable to find a GL Account for Job {jobNumber}, Phase {phaseNumber}, cost type {costType}.");
                return glacct;
            }

            var errorMessage = getGlAcctParms.Get<string>("@msg");
            var errorText = $"Error Getting Default GL Account For Job: {jobNumber} Phase:{phaseNumber} Cost Type: {costType}: {errorMessage}";
            Log.Error(errorText);
            throw new BatchInsertException(errorText);

        }

        /// <summary>
        /// Convert.ToInt32 throws FormatException for a work order that is not numeric, and turns a
        /// null work order into 0. As with the job and phase lookup, success also requires a GL
        /// account that is not empty.
        /// </summary>
        protected string GetDefaultGlAccountForSmWorkOrder(string smWorkOrder, int smCo, int smScope, int? smCostType, IDbTransaction trans, int smGlCo)
        {
            var conn = trans.Connection;
            var getGlAcctParms = new DynamicParameters(new {
                ARTransType = 8, //Manually Assign
                SMWorkOrder = Convert.ToInt32(smWorkOrder),
                SMCo = smCo,
                SMScope = smScope,
                SMCostType = smCostType.ToString(),
                SMGLCo = smGlCo,
                InvKeyID = ""
            });
            getGlAcctParms.Add("@glacct", null, DbType.String, ParameterDirection.Output, 255);
            getGlAcctParms.Add("@msg", null, DbType.String, ParameterDirection.Output, 255);
            getGlAcctParms.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute("vspAPGLAcctDefaultGet", getGlAcctParms, commandType: CommandType.StoredProcedure, transaction: trans);
            var rCode = getGlAcctParms.Get<int>("@rcode");
            if (rCode == 0)
            {
                var glacct = getGlAcctParms.Get<string>("@glacct");
                if (string.IsNullOrEmpty(glacct))
                    throw new BatchInsertException($"Unable to find a GL Account for SMWO {smWorkOrder}, SMCompany {smCo}, SMScope{smScope}, SM cost type {smCostType}.");
                return glacct;
            }

            var errorMessage = getGlAcctParms.Get<string>("@msg");
            var errorText = $"Error Getting Default GL Account For SMWO {smWorkOrder}, SMCompany {smCo}, SMScope{smScope}, SM cost type {smCostType}: {errorMessage}";
            Log.Error(errorText);
            throw new BatchInsertException(errorText);

        }

        /// <summary>
        /// Reads the Status column of the batch header with NOLOCK and maps the integer straight
        /// onto the BatchStatus enum. Both polling loops call it repeatedly.
        /// </summary>
        protected BatchStatus GetBatchStatus(IDbTransaction trans, DateTime batchMonth, int batchNumber)
        {
            var query = "SELECT [Status] " +
            "FROM [bHQBC] WITH (NOLOCK) " +
            "WHERE Co = @Company " +
            "AND Mth = @batchMonth " +
            "AND BatchId = @batchNumber";
            return trans.Connection.ExecuteScalar<BatchStatus>(query, new { batchMonth, Company, batchNumber}, transaction: trans);
            
        }



        /// <summary>
        /// Insert a record for the batched item to the batch's table
        /// </summary>
        /// <param name="batchRecord"></param>
        /// <param name="sequenceNumber"></param>
        /// <param name="batchId"></param>
        /// <param name="trans"></param>
        protected abstract Task InsertBatchRecordAsync(ViewpointApInvoice batchRecord, int sequenceNumber, int batchId, IDbTransaction trans);
        /// <summary>
        /// Receives the same materialised records and the connection after Commit. It must map them
        /// to the key IDs that InsertBatchAsync returns.
        /// </summary>
        protected abstract Task<Dictionary<int,int>> FindKeyIdsAsync(IEnumerable<ViewpointApInvoice> batchRecords, int batchId, IDbConnection conn);

        /// <summary>
        /// Returns an already-opened connection that the caller owns and must dispose.
        /// InsertBatchAsync does this with a using block.
        /// </summary>
        protected SqlConnection CreateOpenConnection()
        {
            var conn = new SqlConnection(ConnectionString);
            conn.Open();
            return conn;
        }
    }



    /// <summary>
    /// Thrown once per batch when one or more records fail to insert. Callers can inspect each
    /// failed invoice and its own exception through BatchInsertExceptions.
    /// </summary>
    public class MultipleBatchInsertException : Exception
    {
        public MultipleBatchInsertException(string message, Dictionary<ViewpointApInvoice, BatchInsertException> batchInsertExceptions) : base(message)
        {
            BatchInsertExceptions = batchInsertExceptions;
        }

        public Dictionary<ViewpointApInvoice, BatchInsertException> BatchInsertExceptions { get; }
    }
}
