/*
 * Runs an already inserted batch through Viewpoint's batch stored procedures on one SqlConnection,
 * in a fixed order: lock, validate, read the status from bHQBC and, if the template says so, post
 * and read the status again. RunBatchProcedure gives every procedure Company, BatchMonth and
 * BatchId plus its own extras. It turns a non-zero return code into a logged BatchInsertException.
 * A failed status check after a successful call also throws, and for validation the error texts
 * from bHQBE are attached.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
    /// <summary>
    /// Processes an imported batch the way the batch forms do: locks it for the template's module,
    /// runs the template's validation procedure and, when the template posts after insert, its
    /// posting procedure. Uses the same procedure arguments as BatchInserterBase.
    /// </summary>
    public class ViewpointBatchPoster
    {
        private readonly string connectionString;
        private readonly ILogger log;

        public ViewpointBatchPoster(string connectionString, ILogger log)
        {
            this.connectionString = connectionString;
            this.log = log;
        }

        /// <summary>
        /// Throws BatchInsertException when a procedure returns an error code or the batch ends
        /// with errors or canceled; the batch is then left open for a user to correct.
        /// </summary>
        public void ProcessBatch<T>(VPBatchelor<T> batch, IVPBatchTemplate template, LogContext logContext)
        {
            // Parsed with the current culture before the connection opens, so an unreadable month
            // throws FormatException without touching the database.
            var batchMonth = DateTime.Parse(batch.batchMonth);

            using (var conn = new SqlConnection(connectionString))
            {
                conn.Open();

                RunBatchProcedure(conn, "bspHQBatchProcessLock", batch, batchMonth,
                    new { ProcessedFormName = template.module }, null, logContext);

                RunBatchProcedure(conn, template.batchValidationProc, batch, batchMonth, null, template.formName, logContext);
                // A zero return code alone is not taken as success; the status column decides
                // whether validation passed.
                var status = GetBatchStatus(conn, batch, batchMonth);
                if (status != BatchStatus.Validated && status != BatchStatus.ValidatedWithWarnings)
                {
                    throw new BatchInsertException(
                        $"Batch {batch.BatchNumber} was not validated (status {status}). Errors:" + Environment.NewLine +
                        string.Join(Environment.NewLine, GetBatchErrors(conn, batch, batchMonth)));
                }

                // Set only once the status check passes, and kept even when no post follows.
                batch.isValidated = true;
                log.Debug($"Batch {batch.BatchNumber} validated.", logContext: logContext);

                if (!template.postBatchAfterInsert)
                {
                    return;
                }

                // DateClosed is the local machine's date at the time of posting.
                RunBatchProcedure(conn, template.batchPostProc, batch, batchMonth,
                    new { DateClosed = DateTime.Today }, template.formName, logContext);
                status = GetBatchStatus(conn, batch, batchMonth);
                // After posting, only Updated is accepted; a validated but unposted batch fails
                // here.
                if (status != BatchStatus.Updated)
                {
                    throw new BatchInsertException($"Batch {batch.BatchNumber} was not posted (status {status}).");
                }

                log.Info($"Batch {batch.BatchNumber} was posted.", logContext: logContext);
            }
        }

        private void RunBatchProcedure<T>(IDbConnection conn, string procedureName, VPBatchelor<T> batch, DateTime batchMonth,
            object extraParameters, string source, LogContext logContext)
        {
            // Property names become the @Company, @BatchMonth and @BatchId arguments that every
            // procedure receives; extras such as DateClosed are merged in after.
            var parameters = new DynamicParameters(new { Company = batch.Company, BatchMonth = batchMonth, BatchId = batch.BatchNumber });
            if (extraParameters != null)
            {
                parameters.AddDynamicParams(extraParameters);
            }
            if (source != null)
            {
                parameters.Add("@source", source);
            }
            parameters.Add("@errmsg", null, DbType.String, ParameterDirection.Output, 255);
            // The procedure's RETURN value lands here; @errmsg is read only when it is non-zero.
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);

            conn.Execute(procedureName, parameters, commandType: CommandType.StoredProcedure);

            if (parameters.Get<int>("@rcode") == 0)
            {
                return;
            }

            var errorText = $"Error running {procedureName} on batch {batch.BatchNumber}: " + parameters.Get<string>("@errmsg");
            log.Error(errorText, logContext: logContext);
            throw new BatchInsertException(errorText);
        }

        private static BatchStatus GetBatchStatus<T>(IDbConnection conn, VPBatchelor<T> batch, DateTime batchMonth)
        {
            // NOLOCK reads without waiting on locks held by others; if no bHQBC row matches,
            // Dapper returns default(BatchStatus).
            return conn.ExecuteScalar<BatchStatus>(
                "SELECT [Status] FROM [bHQBC] WITH (NOLOCK) WHERE Co = @Company AND Mth = @batchMonth AND BatchId = @batchNumber",
                new { Company = batch.Company, batchMonth, batchNumber = batch.BatchNumber });
        }

        private static string[] GetBatchErrors<T>(IDbConnection conn, VPBatchelor<T> batch, DateTime batchMonth)
        {
            // ToArray runs the query right away, before the connection is disposed; no rows gives
            // an empty array and a message with nothing after "Errors:".
            return conn.Query<string>(
                "SELECT ErrorText FROM [bHQBE] WITH (NOLOCK) WHERE Co = @Company AND Mth = @batchMonth AND BatchId = @batchNumber",
                new { Company = batch.Company, batchMonth, batchNumber = batch.BatchNumber }).ToArray();
        }
    }
}
