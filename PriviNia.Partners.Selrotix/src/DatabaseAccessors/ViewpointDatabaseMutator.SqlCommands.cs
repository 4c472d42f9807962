/*
 * Builds and runs parameterized INSERT and UPDATE statements against Viewpoint tables, and also
 * runs a few standalone maintenance and lookup queries. Insert and Update switch on the runtime
 * type of the object to pick a table name and a dictionary that maps each column name to a getter.
 * ExecuteInsertAsync and ExecuteUpdateAsync turn those getters into values and pass the values to
 * an optional caller hook. GetInsertSqlCommand or GetUpdateSqlCommand then builds the SQL text
 * from the dictionary keys, and CreateCommand binds every value on the caller's transaction. The
 * table DDCIc is special-cased: inserts return Inserted.Seq instead of SCOPE_IDENTITY, and updates
 * match on Seq and ComboType instead of KeyID.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    /// <summary>
    /// This class contains CUD methods for Viewpoint.
    /// </summary>
    public partial class ViewpointDatabaseMutator
    {
        /// <summary>
        /// Creates a SQL Server database connection, opens it, and returns it.
        /// </summary>
        /// <returns>An opened SQL Server connection.</returns>
        public SqlConnection GetOpenConnection()
        {
            // The caller owns the returned open connection and must dispose it, as every caller in
            // this class does with a using block.
            var newConnection = new SqlConnection(ConnectionString);
            newConnection.Open();
            return newConnection;
        }
        
        public SqlCommand GetInsertSqlCommand<T>(string tableName, T obj, SqlTransaction trans, Dictionary<string, object> parameters)
        {
            var columns = parameters.Keys.ToList();

            var scopeIdentityStmtNoSelect = "SCOPE_IDENTITY()";
            // The trailing SELECT makes the new identity value the scalar result that
            // ExecuteInsertAsync reads.
            var scopeIdentityStmt = "SELECT " + scopeIdentityStmtNoSelect;

            var outputSeq = "";
            // For DDCIc the new Seq comes back through the OUTPUT clause, so the scope identity
            // select is cleared and only one result is returned.
            if (tableName == "DDCIc")
            {
                outputSeq = "OUTPUT Inserted.Seq";
                scopeIdentityStmt = "";
            }

            // BULD THE CORE: INSERT INTO TABLE (COL_A, COL_B, COL_C)
            var coreStmt = "INSERT " + tableName + " (" + string.Join(", ", columns.Select(c => "[" + c + "]")) + ") ";

            // T-SQL requires the OUTPUT clause between the column list and VALUES, which is why it
            // is appended before the values are built.
            if (!string.IsNullOrWhiteSpace(outputSeq))
            {
                coreStmt = coreStmt + outputSeq;
            }
            
            // BUILD THE VALUES: VALUES (@VAL_A, @VAL_B, @VAL_C)
            coreStmt = coreStmt + " VALUES (" + string.Join(", ", columns.Select(c => "@" + c)) + ") ";

            if (!string.IsNullOrWhiteSpace(scopeIdentityStmt))
            {
                // GET THE GENERATED INSERT ID
                coreStmt = coreStmt + scopeIdentityStmt;
            }

            return CreateCommand(trans, parameters, coreStmt);
        }

        public SqlCommand GetUpdateSqlCommand<T>(string tableName, T obj, SqlTransaction trans, Dictionary<string, object> parameters)
        {
            var identityColumn = "KeyID";
            var identityValue = "@KeyID";
            var addedParameter = "";

            // DDCIc rows are matched on Seq plus ComboType. A ComboType entry in the dictionary is
            // also written in the SET list.
            if (tableName == "DDCIc")
            {
                identityColumn = "Seq";
                identityValue = "@Seq";
                addedParameter = " AND ComboType = @ComboType";
            }

            // Only the active key column is excluded, so for DDCIc any KeyID entry would still be
            // updated as an ordinary column.
            var parameterNames = parameters.Keys.ToList().Where(p => p != identityColumn);
            
            var coreStmt = "UPDATE " + tableName + " SET " + string.Join(", ", parameterNames.Select(p => p + " = @" + p)) + " WHERE " + identityColumn + " = " + identityValue + addedParameter;

            return CreateCommand(trans, parameters, coreStmt);
        }

        private static SqlCommand CreateCommand(SqlTransaction trans, Dictionary<string, object> parameters, string sql)
        {
            // Taking the connection from the transaction enlists the command in it, so trans must
            // be non-null and still open.
            var command = new SqlCommand(sql, trans.Connection, trans);
            // CommandTimeout is in seconds, so a statement may run for up to five minutes before
            // it fails.
            command.CommandTimeout = 300;

            foreach (var parameter in parameters)
            {
                // A parameter whose Value is null counts as not supplied, and SQL Server would
                // report it missing. Null values are therefore sent as DBNull, which stores SQL
                // NULL.
                command.Parameters.AddWithValue("@" + parameter.Key, parameter.Value ?? DBNull.Value);
            }

            return command;
        }

        /// <summary>
        /// Sets Required to -1 on one bIMTD row, the one with template 'PT EM Use' and identifier
        /// 210, and commits it in its own transaction on a new connection.
        /// </summary>
        public void PrepEquipmentUsageImportTemplate()
        {
            using (var conn = this.GetOpenConnection())
            {
                using (var transaction = conn.BeginTransaction())
                {
                    var sql = @"UPDATE bIMTD SET Required = -1 where ImportTemplate = 'PT EM Use' AND Identifier = 210";
                    conn.Execute(sql, null, transaction);

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Runs the ImportTemplates.ApImportTemplate script in its own transaction. The transaction
        /// is committed only if Execute returns, and disposing an uncommitted transaction rolls it
        /// back.
        /// </summary>
        public void PrepApImportTemplate()
        {
            using (var conn = this.GetOpenConnection())
            {
                using (var transaction = conn.BeginTransaction())
                {
                    conn.Execute(ImportTemplates.ApImportTemplate, null, transaction);

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns the new row's identity, or the new Seq for DDCIc. Some parameter builders
        /// receive the transaction so their getters can format codes inside it. Because this method
        /// is not async, a null or unsupported object throws at the call instead of through the
        /// returned task.
        /// </summary>
        public Task<long> Insert(
            object obj,
            Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeQueryExecute,
            SqlTransaction transaction)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            
            switch (obj)
            {
                case Customer c:
                    return ExecuteInsertAsync("bARCM", c, GetCustomerParametersForInsert(transaction), beforeQueryExecute, transaction);
                case Vendor c:
                    return ExecuteInsertAsync("bAPVM", c, GetVendorParametersForInsert(transaction), beforeQueryExecute, transaction);
                case MaterialCategory c:
                    return ExecuteInsertAsync("bHQMC", c, GetCategoryParametersForHqMaterialCategoryInsert(transaction), beforeQueryExecute, transaction);
                case Material c:
                    return ExecuteInsertAsync("bHQMT", c, GetMaterialParametersForHqMaterialInsert(transaction), beforeQueryExecute, transaction);
                case Contact c:
                    return ExecuteInsertAsync("vHQContact", c, GetContactParametersForInsert(), beforeQueryExecute, transaction);
                case PendingChangeOrder c:
                    return ExecuteInsertAsync("bPMOP", c, GetPendingChangeOrderParametersForInsert(), beforeQueryExecute, transaction);
                case PmProjectIssue c:
                    return ExecuteInsertAsync("bPMIM", c, GetIssuesForInsert(), beforeQueryExecute, transaction);
                case PmDrawingLog c:
                    return ExecuteInsertAsync("bPMDG", c, GetDrawingLogsForInsert(), beforeQueryExecute, transaction);
                case PmDrawingLogRevision c:
                    return ExecuteInsertAsync("bPMDR", c, GetDrawingLogRevisionsForInsert(), beforeQueryExecute, transaction);
                case PmRequestForInfo c:
                    return ExecuteInsertAsync("bPMRI", c, GetRequestForInformationForInsert(), beforeQueryExecute, transaction);
                case PmRfiResponse c:
                    return ExecuteInsertAsync("vPMRFIResponse", c, GetRfiResponseForInsert(), beforeQueryExecute, transaction);
                case HQAttachment c:
                    return ExecuteInsertAsync("bHQAT", c, GetHqAttachmentForInsert(), beforeQueryExecute, transaction);
                case VendorInsuranceCoverage c:
                    return ExecuteInsertAsync("udInsuranceSet", c, GetVendorInsuranceCoverageParametersForInsert(), beforeQueryExecute, transaction);
                case VendorInsuranceCoverageSet c:
                    return ExecuteInsertAsync("DDCIc", c, GetVendorInsuranceCoverageSetParametersForInsert(), beforeQueryExecute, transaction);
                case Job c:
                    return ExecuteInsertAsync("bJCJM", c, GetJobParametersForInsert(transaction), beforeQueryExecute, transaction);
                case MasterContract c:
                    return ExecuteInsertAsync("bJCCM", c, GetMasterContractParametersForInsert(transaction), beforeQueryExecute, transaction);
                case JobPhase c:
                    return ExecuteInsertAsync("bJCJP", c, GetJobPhaseParametersForInsert(transaction), beforeQueryExecute, transaction);
                case JcOriginalEstimate c:
                    return ExecuteInsertAsync("bJCCH", c, GetJcOriginalEstimateParametersForInsert(transaction), beforeQueryExecute, transaction);
                case PrEmployee c:
                    return ExecuteInsertAsync("bPREH", c, GetPrEmployeeParametersForInsert(transaction), beforeQueryExecute, transaction);
                case PrEmployeeDirectDeposit c:
                    return ExecuteInsertAsync("bPRDD", c, GetPrEmployeeDirectDepositParametersForInsert(transaction), beforeQueryExecute, transaction);
                default:
                    // Types without an insert mapping land here, including Subcontract, which only
                    // Update accepts.
                    throw new InvalidOperationException("No insert method found for type " + obj.GetType().Name);
            }
        }

        /// <summary>
        /// Like Insert, this throws synchronously for null or unmapped objects. The returned task
        /// completes once the UPDATE has run.
        /// </summary>
        public Task Update(
            object obj,
            long keyId,
            Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeQueryExecute,
            SqlTransaction transaction
            )
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            switch (obj)
            {
                // keyId is used only for job phases, whose parameter set holds no key. Other rows
                // are matched on whatever key the parameter dictionary supplies.
                case Customer c:
                    return ExecuteUpdateAsync("bARCM", c, GetCustomerParametersForUpdate(), beforeQueryExecute, transaction);
                case Vendor c:
                    return ExecuteUpdateAsync("bAPVM", c, GetVendorParametersForUpdate(), beforeQueryExecute, transaction);
                case MaterialCategory c:
                    return ExecuteUpdateAsync("bHQMC", c, GetCategoryParametersForHqMaterialCategoryUpdate(), beforeQueryExecute, transaction);
                case Contact c:
                    return ExecuteUpdateAsync("vHQContact", c, GetContactParametersForUpdate(), beforeQueryExecute, transaction);
                case Material c:
                    return ExecuteUpdateAsync("bHQMT", c, GetMaterialParametersForHqMaterialUpdate(), beforeQueryExecute, transaction);
                case PmProjectIssue c:
                    return ExecuteUpdateAsync("bPMIM", c, GetIssuesForUpdate(), beforeQueryExecute, transaction);
                case PmDrawingLog c:
                    return ExecuteUpdateAsync("bPMDG", c, GetDrawingLogsForUpdate(), beforeQueryExecute, transaction);
                case PmDrawingLogRevision c:
                    return ExecuteUpdateAsync("bPMDR", c, GetDrawingLogRevisionsForUpdate(), beforeQueryExecute, transaction);
                case PmRequestForInfo c:
                    return ExecuteUpdateAsync("bPMRI", c, GetRequestForInformationForUpdate(), beforeQueryExecute, transaction);
                case PmRfiResponse c:
                    return ExecuteUpdateAsync("vPMRFIResponse", c, GetRfiResponseForUpdate(), beforeQueryExecute, transaction);
                case VendorInsuranceCoverage c:
                    return ExecuteUpdateAsync("udInsuranceSet", c, GetVendorInsuranceCoverageParametersForUpdate(), beforeQueryExecute, transaction);
                case VendorInsuranceCoverageSet c:
                    return ExecuteUpdateAsync("DDCIc", c, GetVendorInsuranceCoverageSetParametersForUpdate(), beforeQueryExecute, transaction);
                case Subcontract c:
                    return ExecuteUpdateAsync("bSLHD", c, GetSubcontractParametersForUpdate(), beforeQueryExecute, transaction);
                case Job c:
                    return ExecuteUpdateAsync("bJCJM", c, GetJobParametersForUpdate(), beforeQueryExecute, transaction);
                case JcOriginalEstimate c:
                    return ExecuteUpdateAsync("bJCCH", c, GetOriginalEstimatesParametersForUpdate(), beforeQueryExecute, transaction);
                case JobPhase c:
                    return ExecuteUpdateAsync("bJCJP", c, GetJobPhaseParametersForUpdate(), (m, p) =>
                    {
                        // KeyID is set after the getters run but before the caller's hook, so the
                        // hook can still read or replace it. Without it the WHERE clause would
                        // refer to @KeyID with no bound value.
                        p["KeyID"] = keyId;
                        beforeQueryExecute?.Invoke(m, p);
                    }, transaction);
                case MasterContract c:
                    return ExecuteUpdateAsync("bJCCM", c, GetMasterContractParametersForUpdate(), beforeQueryExecute, transaction);
                case PrEmployee c:
                    return ExecuteUpdateAsync("bPREH", c, GetPrEmployeeParametersForUpdate(transaction), beforeQueryExecute, transaction);
                case PrEmployeeDirectDeposit c:
                    return ExecuteUpdateAsync("bPRDD", c, GetPrEmployeeDirectDepositParametersForUpdate(transaction), beforeQueryExecute, transaction);
                default:
                    throw new InvalidOperationException("No update method found for " + obj.GetType().Name);
            }
        }

        private async Task ExecuteUpdateAsync<T>(
            string tableName,
            T obj,
            Dictionary<string, Func<T, object>> parameters,
            Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeUpdate,
            SqlTransaction transaction)
        {
            // This exists to produce a dictionary of parameters that will be used for the SQL update statement as well as a dictionary of prettified values to display in the form
            // when something goes wrong. 
            var beforeUpdateParameters = parameters.ToDictionary(p => p.Key,p => p.Value(obj));
            
            // The SQL is built from this dictionary after the hook runs, so entries the hook adds
            // or removes become or stop being columns in the statement.
            beforeUpdate?.Invoke(this, beforeUpdateParameters);
            
            var command = GetUpdateSqlCommand(tableName, obj, transaction, beforeUpdateParameters);
            
            // The affected-row count is discarded, so an update that matches no row completes
            // without error.
            await command.ExecuteNonQueryAsync();
        }

        private async Task<long> ExecuteInsertAsync<T>(
            string tableName,
            T obj,
            Dictionary<string, Func<T, object>> parameters,
            Action<ViewpointDatabaseMutator, Dictionary<string, object>> beforeInsert,
            SqlTransaction transaction)
        {
            // This exists to produce a dictionary of parameters that will be used for the SQL insert statement as well as a dictionary of prettified values to display in the form
            // when something goes wrong. 
            var beforeInsertParameters = parameters.ToDictionary(p => p.Key,p => p.Value(obj));
            
            // As with updates, the hook can reshape the column list before the INSERT text is
            // built.
            beforeInsert?.Invoke(this, beforeInsertParameters);
            
            var command = GetInsertSqlCommand(tableName, obj, transaction, beforeInsertParameters);
            
            // SCOPE_IDENTITY comes back as a decimal, which Convert.ToInt64 narrows. With the
            // DDCIc OUTPUT clause the scalar is the Seq value instead.
            return Convert.ToInt64(await command.ExecuteScalarAsync());
        }
        /// <summary>
        /// Retrieves the KeyIDs of imported records by their batch month, batch id, batch sequence and company.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public Dictionary<T, long> RetrieveKeyIdForImportedRecords<T>(VPBatchelor<T> batchelor, int companyId)
        {
            // A BatchNumber below 1 is taken to mean no batch was assigned, so there are no batch
            // rows to look up.
            if (batchelor.BatchNumber < 1)
            {
                throw new InvalidOperationException("Records have not successfully been imported.");
            }
            
            // Batch rows are found by month, batch id, batch sequence and company. One query is
            // run per record.
            var sql = "SELECT KeyID FROM " + batchelor.BatchTable + " WHERE Mth = @BatchMonth AND BatchId = @BatchId AND BatchSeq = @BatchSeq AND Co = @Company";

            var toReturn = new Dictionary<T, long>();
            
            using (var conn = this.GetOpenConnection())
            {
                foreach (var record in batchelor.Records)
                {
                    // BatchSeq is the record's 1-based position, so the third record looks up
                    // BatchSeq 3. IndexOf returns the first equal item, so two equal records share
                    // a sequence, and the second Add throws a duplicate-key ArgumentException.
                    var batchSeqNo = batchelor.Records.IndexOf(record) + 1;
                    
                    var keyId = conn.ExecuteScalar<long>(sql, new {
                        batchelor.BatchMonth, 
                        BatchId = batchelor.BatchNumber,
                        BatchSeq = batchSeqNo,
                        Company = companyId
                    });
                    
                    toReturn.Add(record, keyId);
                }
            }
            
            return toReturn;
        }

        /// <summary>
        /// Fills in the missing Vendor and Job objects on invoices and lines by looking up KeyIDs
        /// from vendor numbers and job codes. Matches are written directly onto the passed objects.
        /// </summary>
        public void SetApInvoiceVendorAndJobFromNaturalKeys(IEnumerable<ApInvoiceVp> invoiceGroup, HQCoRecord companyConfig)
        {
            using (var conn = GetOpenConnection())
            {
                foreach (var invoice in invoiceGroup)
                {
                    // A lookup runs only when no Vendor object is set and a vendor number exists.
                    // If no row matches, Vendor stays null.
                    if (invoice.Vendor == null && invoice.VendorNumber != null)
                    {
                        var vendorId = conn.ExecuteScalar<long?>("SELECT KeyID FROM bAPVM WHERE VendorGroup = @vendorGroup AND Vendor = @vendor", new { vendorGroup = companyConfig.VendorGroup, vendor = invoice.VendorNumber});

                        if (vendorId != null)
                        {
                            invoice.Vendor = new Vendor {KeyId = vendorId, Group = companyConfig.VendorGroup, Code = invoice.VendorNumber.Value};
                        }
                    }

                    // Only lines with no Job object but a non-blank JobCode are resolved. Lines
                    // that already hold a Job are not touched.
                    foreach (
                        var line in invoice.ApInvoiceLines
                            .Where(
                                a => (a.Job == null)
                                    && !string.IsNullOrWhiteSpace(a.JobCode)))
                    {
                        // A line-level JCCo takes priority, and the company's HQCo is the
                        // fallback.
                        var co = line.JCCo != null
                            ? line.JCCo.GetValueOrDefault()
                            : companyConfig.HQCo;

                        // The code is formatted with no transaction, and the formatted value is
                        // what gets matched against bJCJM.Job.
                        var job = JobFormatter.GetFormattedValue(line.JobCode, null, null);
                        var jobId = conn.ExecuteScalar<long?>("SELECT KeyID FROM bJCJM WHERE JCCo = @jcco AND Job = @job", new {jcco = co, job});
                        if (jobId != null)
                        {
                            line.Job = new Job { KeyId = jobId, Company = co, JobCode = job }; 
                            // JobCode is replaced with the formatted value only when a job is
                            // found. Unmatched lines keep their raw code.
                            line.JobCode = job;
                        }         
                    }
                }
            }
        }
        
        /// <summary>
        /// The getters run later, inside ExecuteInsertAsync, and use the captured transaction for
        /// formatting. Contract uses the first non-null value of ContractCode, the linked
        /// MasterContract's number, the Job's MasterContract number, and the Job's ContractCode,
        /// formatted with the job formatter. Every inserted phase gets ProjMinPct 0 and ActiveYN
        /// "Y".
        /// </summary>
        public Dictionary<string, Func<JobPhase, object>> GetJobPhaseParametersForInsert(SqlTransaction transaction)
        {
            return new Dictionary<string, Func<JobPhase, object>>
            {
                {"Phase", c => c.Phase?.PhaseCode ?? PhaseFormatter.GetFormattedValue(c.PhaseCode, null, transaction)}, 
                {"JCCo", c => c.JCCo},
                {"Job", c => JobFormatter.GetFormattedValue(c.JobCode ?? c.Job?.JobCode, null, transaction)},
                {"Contract", c => JobFormatter.GetFormattedValue(c.ContractCode ?? c.MasterContract?.ContractNumber ?? c.Job?.MasterContract?.ContractNumber ?? c.Job?.ContractCode, null, transaction)},
                {"Description", c => c.Description},
                {"ProjMinPct", c => 0},
                {"ActiveYN", c => "Y"}
            };
        }

        /// <summary>
        /// Only Description is written. The KeyID that the WHERE clause needs is added by the
        /// JobPhase branch of Update.
        /// </summary>
        public Dictionary<string, Func<JobPhase, object>> GetJobPhaseParametersForUpdate()
        {
            return new Dictionary<string, Func<JobPhase, object>>
            {
                {"Description", c => c.Description}
            };
        }
    }
}
