using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dapper;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using GnetLogger;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
    /// <summary>
    /// Drives one HQ batch through insert, validate and post via stored procedures. Every call runs
    /// on the given transaction's connection, so all work joins that transaction.
    /// </summary>
    public class BatchInserter<TBatch> where TBatch : ViewpointRecordBase
    {
        /// <summary>
        /// Gets the company config.
        /// </summary>
        /// <value>The company config.</value>
        public HQCoRecord CompanyConfig { get; }

        /// <summary>
        /// Gets the company.
        /// </summary>
        /// <value>The company.</value>
        protected int Company => CompanyConfig.HQCo;

        /// <summary>
        /// Gets the batch entry name, for example 'AP Invoice Entry'
        /// </summary>
        /// <value>The form name.</value>
        protected string FormName { get; }

        /// <summary>
        /// Gets the HQ Batch table name, for example 'APHB'
        /// </summary>
        /// <value>The table name.</value>
        protected string TableName { get; }

        /// <summary>
        /// Gets the log.
        /// </summary>
        /// <value>The log.</value>
        protected ILogger Log { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchInserter{TBatch}" /> class.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="companyConfig">The company.</param>
        /// <param name="batchEntryFormName">Name of the batch entry form.</param>
        /// <param name="batchTableName">Name of the batch history table.</param>
        public BatchInserter(ILogger logger, HQCoRecord companyConfig, string batchEntryFormName, string batchTableName)
        {
            Log = logger;
            CompanyConfig = companyConfig;

            FormName = batchEntryFormName;
            TableName = batchTableName;
        }

        /// <summary>
        /// Inserts the new batch.
        /// </summary>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="trans">The transaction.</param>
        /// <returns>System.Int32.</returns>
        /// <exception cref="BatchInsertException"></exception>
        public int InsertNewBatch(DateTime batchMonth, IDbTransaction trans)
        {
            var conn = trans.Connection;
            var parameters = new DynamicParameters(new
            {
                Co = Company,
                Month = batchMonth,
                Source = FormName,
                TableName,
                OverrideStatusValidation = "N",
                OverrideSourceValidation = "N"
            });

            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // bspHQBCInsert reports through its return value and an @errmsg output of up to 255
            // characters.
            conn.Execute("bspHQBCInsert", parameters, trans, commandType: CommandType.StoredProcedure);

            var rCode = parameters.Get<int>("@rcode");
            // A nonzero return value is handed back to the caller as the batch result. Only zero
            // falls through to the error path.
            if (rCode != 0) return rCode;

            var error = parameters.Get<string>("@errmsg");

            var message = $"Error Creating Batch: {error}";
            Log.Error(message);
            throw new BatchInsertException(message);
        }

        /// <summary>
        /// Resets the batch status to open.
        /// </summary>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchId">The batch identifier.</param>
        /// <param name="trans">The trans.</param>
        public void ResetBatchStatusToOpen(DateTime batchMonth, int batchId, IDbTransaction trans)
        {
            var conn = trans.Connection;
            const string sql = @"UPDATE bHQBC SET Status = 0 WHERE Co = @Company AND BatchId = @batchId AND Mth = @batchMonth";

            conn.Execute(sql, new { Company, batchId, batchMonth }, trans);
        }

        /// <summary>
        /// Clears the batch in use by status.
        /// </summary>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchId">The batch identifier.</param>
        /// <param name="trans">The trans.</param>
        public void ClearBatchInUseByStatus(DateTime batchMonth, int batchId, IDbTransaction trans)
        {
            var conn = trans.Connection;
            const string sql = @"UPDATE bHQBC SET InUseBy = NULL WHERE Co = @Company AND BatchId = @batchId AND Mth = @batchMonth";
            conn.Execute(sql, new { Company, batchId, batchMonth }, trans);
        }

        /// <summary>
        /// Validates the batch.
        /// </summary>
        /// <param name="validateProcedureName">Name of the validate procedure.</param>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchId">The batch identifier.</param>
        /// <param name="trans">The transaction.</param>
        /// <returns>Task.</returns>
        /// <exception cref="BatchInsertException"></exception>
        public async Task ValidateBatchAsync(string validateProcedureName, DateTime batchMonth, int batchId, IDbTransaction trans)
        {
            // The procedure only starts validation. The outcome is read from the bHQBC status that
            // follows, so a zero return code alone does not mean the batch is valid.
            ValidateBatch(validateProcedureName, batchMonth, batchId, trans);

            var status = GetBatchStatus(trans, batchMonth, batchId);

            // Either validated state ends the wait, so batches with warnings still go on to
            // posting.
            while (status != BatchStatus.Validated && status != BatchStatus.ValidatedWithWarnings)
            {
                if (status == BatchStatus.Canceled)
                {
                    var message = $@"Batch {batchId} was unexpectedly canceled by a Viewpoint User during validation.";
                    Log.Error(message);
                    throw new BatchInsertException(message);
                }

                if (status == BatchStatus.Errors)
                {
                    // Error rows are read before throwing so the log and the exception carry every
                    // validation message, one per line.
                    var errors = GetBatchErrors(trans, batchMonth, batchId);
                    var message = $@"Batch {batchId} was validated unsuccessfully and will be reversed. Errors:" + 
                                  $"{Environment.NewLine}{string.Join(Environment.NewLine, errors)}";
                    Log.Error(message);
                    throw new BatchInsertException(message);
                }

                // Polls every 10 seconds. There is no limit on the number of passes, so the loop
                // ends only on a validated, canceled or errored status.
                await Task.Delay(10000);
                status = GetBatchStatus(trans, batchMonth, batchId);
            }
        }
        
        /// <summary>
        /// Posts the batch.
        /// </summary>
        /// <param name="postProcedureName">Name of the post procedure.</param>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchId">The batch identifier.</param>
        /// <param name="trans">The trans.</param>
        /// <returns>Task.</returns>
        /// <exception cref="BatchInsertException"></exception>
        public async Task PostBatchAsync(string postProcedureName, DateTime batchMonth, int batchId, IDbTransaction trans)
        {
            // Posting also finishes asynchronously. Only Updated counts as done, while Canceled
            // and Errors throw.
            PostBatch(trans, postProcedureName, batchMonth, batchId);
            var status = GetBatchStatus(trans, batchMonth, batchId);

            while (status != BatchStatus.Updated)
            {
                if (status == BatchStatus.Canceled)
                {
                    var message = $@"Batch {batchId} was unexpectedly canceled by a Viewpoint User during posting.";
                    Log.Error(message);
                    throw new BatchInsertException(message);
                }

                if (status == BatchStatus.Errors)
                {
                    var message = $@"Batch {batchId} was posted unsuccessfully and will be reversed.";
                    Log.Error(message);
                    throw new BatchInsertException(message);
                }

                await Task.Delay(10000);
                status = GetBatchStatus(trans, batchMonth, batchId);
            }

            Log.Info($@"Batch {batchId} was Processed Successfully.");
        }

        /// <summary>
        /// Gets the batch sequence number.  This checks the batch entry line table to see what the max sequence
        /// number currently is.
        /// </summary>
        /// <param name="batchId">The batch identifier.</param>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="trans">The trans.</param>
        /// <returns>System.Int32.</returns>
        public int GetNextSequenceNumber(int batchId, DateTime batchMonth, IDbTransaction trans)
        {
            // ISNULL makes an empty batch yield 1. Otherwise the one after the current highest
            // BatchSeq is returned: with rows 1 to 3 the result is 4.
            var sql = $@"SELECT ISNULL(MAX(BatchSeq), 0) + 1 
                                                FROM b{TableName} 
                                                WHERE Co = @Company
                                                AND Mth = @monthField 
                                                AND BatchId = @batchId";

            var lineNum =
                trans.Connection.ExecuteScalar<int?>(sql, new { Company = CompanyConfig.HQCo, monthField = batchMonth, batchId }, trans);

            // The empty case is already covered by ISNULL in the SQL. This check also covers a
            // null scalar result.
            if (lineNum == null)
                return 1;

            return (int)(lineNum);
        }

        /// <summary>
        /// Gets the batch status.
        /// </summary>
        /// <param name="trans">The transaction.</param>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchNumber">The batch number.</param>
        /// <returns>BatchStatus.</returns>
        public BatchStatus GetBatchStatus(IDbTransaction trans, DateTime batchMonth, int batchNumber)
        {
            // NOLOCK lets the poll read the status without waiting on locks held by the session
            // processing the batch. The value may be uncommitted.
            const string sql = @"SELECT [Status] 
                FROM [bHQBC] WITH (NOLOCK) 
                WHERE Co = @Company 
                AND Mth = @batchMonth
                AND BatchId = @batchNumber";

            // The Status column maps straight onto BatchStatus. If no row matches, the scalar
            // comes back as the enum's default value.
            return trans.Connection.ExecuteScalar<BatchStatus>(sql, new { batchMonth, Company, batchNumber }, trans);
        }

        /// <summary>
        /// Gets the batch errors.
        /// </summary>
        /// <param name="trans">The transaction.</param>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchNumber">The batch number.</param>
        /// <returns>IEnumerable&lt;System.String&gt;.</returns>
        private string[] GetBatchErrors(IDbTransaction trans, DateTime batchMonth, int batchNumber)
        {
            // bHQBE holds one ErrorText row per validation problem for the batch.
            const string sql = @"SELECT ErrorText 
                FROM [bHQBE] WITH (NOLOCK) 
                WHERE Co = @Company 
                AND Mth = @batchMonth
                AND BatchId = @batchNumber";

            var errors = trans.Connection.Query<string>(sql, new { batchMonth, Company, batchNumber }, trans);
            return errors?.ToArray();
        }
        
        /// <summary>
        /// Validates the batch.
        /// </summary>
        /// <param name="validationProcedureName">Name of the validation procedure.</param>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchNumber">The batch number.</param>
        /// <param name="trans">The trans.</param>
        /// <exception cref="BatchInsertException"></exception>
        private void ValidateBatch(string validationProcedureName, DateTime batchMonth, int batchNumber, IDbTransaction trans)
        {
            var conn = trans.Connection;

            var parameters = new DynamicParameters(new
            {
                HQCo = Company,
                Mth = batchMonth,
                BatchId = batchNumber
            });

            // The source parameter is passed to every batch procedure except the AP one (APHB),
            // whose procedures take no @source.
            if (TableName != "APHB")
            {
                parameters.Add("@source", FormName);
            }

            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute(validationProcedureName, parameters, trans, commandType: CommandType.StoredProcedure);

            // A nonzero code means the procedure refused to run, which is distinct from a batch
            // left in an Errors status.
            var rcode = parameters.Get<int>("@rcode"); // 0 is success
            if (rcode == 0)
                return;

            var errMessage = parameters.Get<string>("@errmsg");

            var errText = "Error validating batch: " + errMessage;
            Log.Error(errText);
            throw new BatchInsertException(errText);
        }

        /// <summary>
        /// Posts the batch.
        /// </summary>
        /// <param name="trans">The transaction.</param>
        /// <param name="postProcedureName">Name of the post procedure.</param>
        /// <param name="batchMonth">The batch month.</param>
        /// <param name="batchNumber">The batch number.</param>
        /// <exception cref="BatchInsertException"></exception>
        private void PostBatch(IDbTransaction trans, string postProcedureName, DateTime batchMonth, int batchNumber)
        {
            var conn = trans.Connection;

            var parameters = new DynamicParameters(new
            {
                Co = Company,
                Mth = batchMonth,
                BatchId = batchNumber,
                DateToPost = DateTime.Today
            });

            if (TableName != "APHB")
            {
                parameters.Add("@source", FormName);
            }

            parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // Posting can be long, so the command timeout is raised to 300 seconds. Validation
            // uses the default timeout.
            conn.Execute(postProcedureName, parameters, trans, commandTimeout: 300, commandType: CommandType.StoredProcedure);

            var rCode = parameters.Get<int>("@rcode"); // 0 is success
            if (rCode == 0)
                return;

            var error = parameters.Get<string>("@errmsg");

            var errText = "Error posting Batch: " + error;
            Log.Error(errText);
            throw new BatchInsertException(errText);            
        }
    }
}
