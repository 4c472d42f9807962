/*
 * Runs a staged import in the database. Insert strings fill a temporary table, then stored
 * procedures move those rows into IMWE, format them and apply defaults. Single IMWE values can be
 * overwritten, and a final set of procedures validates and uploads the rows. It also looks up the
 * batch an import produced and attaches a file to a record by its KeyID. The stages share no state
 * inside the class; only the import id, template and table names the caller passes in tie them
 * together, and database errors are logged and returned as false, 0 or a failed wrapper.
 */
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public class ViewpointImporter
    {
        /// <summary>
        /// Passed to every StoredProc built here. Connections for the temp table, the IMWE update
        /// and the batch lookup come from helper instead.
        /// </summary>
        public string connectionString { get; set; }
        /// <summary>
        /// Supplies new connections, temp table creation, insert execution and the
        /// connection-string user name.
        /// </summary>
        public ViewpointSqlHelper helper;
        public ILogger log;
        public Dictionary<string, string> errorList { get; set; }

        public ViewpointImporter(string connectionString, ILogger log, ViewpointSqlHelper helper)
        {
            this.log = log;
            this.connectionString = connectionString;
            this.helper = helper;
        }

        /// <summary>
        /// Creates the temp table and runs every insert on one connection, then hands that same
        /// connection to ImportToIMWE. This keeps the table's creation, filling and reading in one
        /// session, and the connection is disposed when the method returns. An empty list inserts
        /// nothing but still runs the IMWE step, and the method returns that step's result.
        /// </summary>
        public bool RunTempImportProcess(List<string> importStrings, string tempTableName, string importId, IVPImportTemplate template)
        {
            log.Debug("inserting records in to temp table");
            bool header = false;
            using (SqlConnection conn = this.helper.CreateNewConnection())
            {
                this.helper.CreateTempTable(tempTableName, conn);

                // Inserts run one by one in list order with no transaction in this method. The
                // first insert that throws ends the method with false, leaves earlier rows in the
                // table and skips the IMWE step.
                foreach (string insertString in importStrings)
                {
                    try
                    {
                        helper.ExecuteInsertString(insertString, conn);
                    }
                    catch (Exception ex)
                    {
                        // Both the exception and the failing statement text are logged, so the log
                        // shows which row could not be inserted.
                        log.Error("Error inserting data to temp table: " + ex.Message, ex);
                        log.Error("Failed Insert String: " + insertString);
                        return false;
                    }
                }

                header = ImportToIMWE(template, tempTableName, importId, conn);
            }

            return header;
        }

        /// <summary>
        /// Runs vspIMImportAlter, then bspIMImportIMWE, both on the caller's connection so they can
        /// reach the temp table the caller filled. Only SqlException is caught and turned into
        /// false; any other exception reaches the caller.
        /// </summary>
        public bool ImportToIMWE(IVPImportTemplate importTemplate, string tempTableName, string importId, SqlConnection conn)
        {
            log.Debug("Running upload -> IMWE import procedures for recordType " + importTemplate.recordType.ToString());

            try
            {

                StoredProc altertable = new StoredProc("vspIMImportAlter", connectionString, log, conn, null);
                altertable.AddInputParameterTypeAndValue("@importtable", SqlDbType.VarChar, tempTableName);
                altertable.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run stored procedure to check if Alter Process exist
                altertable.ExecuteProcedure();

                StoredProc importIMWE = new StoredProc("bspIMImportIMWE", connectionString, log, conn, null);
                importIMWE.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                importIMWE.AddInputParameterTypeAndValue("@importtemplate", SqlDbType.VarChar, importTemplate.templateName);
                importIMWE.AddInputParameterTypeAndValue("@importtbl", SqlDbType.VarChar, tempTableName);
                importIMWE.AddInputParameterTypeAndValue("@rectype", SqlDbType.VarChar, importTemplate.recordType.ToString());
                importIMWE.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run stored procedure to import data to temp table
                importIMWE.ExecuteProcedure();

                string error = importIMWE.GetParameterValue("@msg").ToString();
            }
            catch (SqlException ex)
            {
                log.Error(String.Format("Error importing data to IMWE for {0} records: {1}", importTemplate.recordType.ToString(), ex.Message.ToString()), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs seven procedures against the import id in a fixed order: scrub, user-specified
        /// format, IMWE data-type format, date format, cross-reference, default IMWE values, and
        /// finally the template's own defaults procedure. These StoredProc objects get no
        /// connection from this class, unlike those in ImportToIMWE. A SqlException in any step
        /// skips the steps after it and returns false; steps already run are not undone here.
        /// </summary>
        public bool FormatImportData(IVPImportTemplate importTemplate, string importId, int company)
        {
            log.Debug("formatting import data");

            try
            {
                StoredProc scrubData = new StoredProc("vspIMScrubData", connectionString, log);
                scrubData.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                scrubData.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //runc stored procedure to Scrub Data
                scrubData.ExecuteProcedure();

                StoredProc apply = new StoredProc("bspIMApplyUserSpecFormat", connectionString, log);
                apply.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                apply.AddInputParameterTypeAndValue("@template", SqlDbType.VarChar, importTemplate.templateName);
                apply.AddInputParameterTypeAndValue("@rectype", SqlDbType.VarChar, importTemplate.recordType.ToString());
                apply.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run stored procedure for formatting user specified format
                apply.ExecuteProcedure();

                StoredProc imwe = new StoredProc("bspIMIMWEDataTypeFormat", connectionString, log);
                imwe.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                imwe.AddInputParameterTypeAndValue("@importtemplate", SqlDbType.VarChar, importTemplate.templateName);
                imwe.AddInputParameterTypeAndValue("@rectype", SqlDbType.VarChar, importTemplate.recordType.ToString());
                imwe.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run stored procedure for formatting imwe file
                imwe.ExecuteProcedure();

                StoredProc BSPIType = new StoredProc("bspIMDateFormat", connectionString, log);
                BSPIType.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                BSPIType.AddInputParameterTypeAndValue("@template", SqlDbType.VarChar, importTemplate.templateName);
                BSPIType.AddInputParameterTypeAndValue("@rectype", SqlDbType.VarChar, importTemplate.recordType.ToString());
                BSPIType.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run stored procedure for date formatting
                BSPIType.ExecuteProcedure();

                StoredProc crossRef = new StoredProc("bspIMCrossRef", connectionString, log);
                crossRef.AddInputParameterTypeAndValue("@importtemplate", SqlDbType.VarChar, importTemplate.templateName);
                crossRef.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                crossRef.AddInputParameterTypeAndValue("@rectype", SqlDbType.VarChar, importTemplate.recordType.ToString());
                crossRef.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run procedure for cross-referencing
                crossRef.ExecuteProcedure();

                StoredProc applyIMWE = new StoredProc("bspIMApplyDefaultIMWE", connectionString, log);
                applyIMWE.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                applyIMWE.AddInputParameterTypeAndValue("@importtemplate", SqlDbType.VarChar, importTemplate.templateName);
                applyIMWE.AddInputParameterTypeAndValue("@rectype", SqlDbType.VarChar, importTemplate.recordType.ToString());
                applyIMWE.AddOutputParameterType("@msg",SqlDbType.VarChar);

                //format for applying default values
                applyIMWE.ExecuteProcedure();

                // Unlike the fixed names above, this procedure name comes from the template, for
                // example vspIMViewpointDfltsAPUnappInv for APUITemplate, and it also receives
                // company and the template's form name.
                StoredProc applyDefaults = new StoredProc(importTemplate.importDefaultsProc, connectionString, log);
                // company is sent as TinyInt, so it has to fit that type's range of 0 to 255.
                applyDefaults.AddInputParameterTypeAndValue("@Company", SqlDbType.TinyInt, company);
                applyDefaults.AddInputParameterTypeAndValue("@ImportId", SqlDbType.VarChar, importId);
                applyDefaults.AddInputParameterTypeAndValue("@ImportTemplate", SqlDbType.VarChar, importTemplate.templateName);
                applyDefaults.AddInputParameterTypeAndValue("@Form", SqlDbType.VarChar, importTemplate.formName);
                applyDefaults.AddInputParameterTypeAndValue("@rectype", SqlDbType.VarChar, importTemplate.recordType.ToString());
                applyDefaults.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run procedure for applying defaults
                applyDefaults.ExecuteProcedure(2);
            }
            catch (SqlException ex)
            {
                log.Error(String.Format("Error formatting import data for recordType {0}. ImportId {1}. : {2}", importTemplate.recordType, importId, ex.Message), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Overwrites both ImportedVal and UploadVal in IMWE for rows matching the modifier's
        /// import id and identifier plus this template and form, all through SQL parameters. With
        /// findUniqueRecord set, the RecordSeq filter is added and exactly one row must change; a
        /// count of 0 or 2 logs the command with every parameter and returns false. Without it, any
        /// row count, including 0, counts as success.
        /// </summary>
        public bool ModifyImportValue(IVPImportTemplate importTemplate, VPImportModifier importModifier)
        {
            StringBuilder queryString = new StringBuilder();
            queryString.Append("UPDATE IMWE ");
            queryString.Append("SET ImportedVal = @value, UploadVal = @value ");
            queryString.Append("WHERE ImportId = @iid AND ImportTemplate = @template AND Form = @form AND Identifier = @id ");
            if (importModifier.findUniqueRecord)
            {
                queryString.Append("AND RecordSeq = @recseq");
            }

            try
            {
                using (var conn = helper.CreateNewConnection())
                using (var command = new SqlCommand(queryString.ToString(), conn))
                {
                    command.Parameters.Add("@value", System.Data.SqlDbType.VarChar, 60).Value = importModifier.newValue;
                    command.Parameters.Add("@iid", System.Data.SqlDbType.VarChar, 20).Value = importModifier.importId;
                    command.Parameters.Add("@template", System.Data.SqlDbType.VarChar, 10).Value = importTemplate.templateName;
                    command.Parameters.Add("@form", System.Data.SqlDbType.VarChar, 30).Value = importTemplate.formName;
                    command.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = importModifier.identifier;
                    // @recseq is added only when the query text names it, which keeps the
                    // parameter list and the SQL in step.
                    if (importModifier.findUniqueRecord) command.Parameters.Add("@recseq", System.Data.SqlDbType.Int).Value = importModifier.recordSequenceNumber;
                    var rows = command.ExecuteNonQuery();
                    if (rows != 1 && importModifier.findUniqueRecord)
                    {
                        // Each parameter is rendered as "name: value" and joined with commas, so
                        // the log shows exactly which values were matched.
                        var pString = string.Join(", ", command.Parameters.Cast<SqlParameter>().Select(p => p.ParameterName + ": " + Convert.ToString(p.Value)));
                        log.ErrorFormat("Error applying ImportModifier: {0} rows actually modified, expected 1. command: {1}, params: {2}", rows, command.CommandText, pString);
                        return false;
                    }
                }
            }
            catch (SqlException ex)
            {
                log.Error(String.Format("Error applying ImportModifier. cmd: {0} error: {1}", queryString.ToString(), ex.Message), ex);
                return false;
            }
            return true;
        }

        public bool RunFinalImportProcs(string importId, IVPImportTemplate importTemplate)
        {
            log.Debug("Running IMWE -> final table import procedures for uploadType " + importTemplate.recordType.ToString());

            try
            {
                //create procedure for viewing errors during import
                StoredProc importIDValWithInfo = new StoredProc("bspIMImportIDValWithInfo", connectionString, log);
                importIDValWithInfo.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                importIDValWithInfo.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run procedure for checking for import errors
                importIDValWithInfo.ExecuteProcedure();

                //create procedure for cleaning up IMWM
                StoredProc clearIMWM = new StoredProc("bspIMClearIMWM", connectionString, log);
                clearIMWM.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                clearIMWM.AddOutputParameterType("@msg", SqlDbType.VarChar);

                //run procedure for cleaning up IMWM
                clearIMWM.ExecuteProcedure();

                //create import to final table procedure
                StoredProc importToFinal = new StoredProc(importTemplate.importUploadProc, connectionString, log);
                importToFinal.AddInputParameterTypeAndValue("@importid", SqlDbType.VarChar, importId);
                importToFinal.AddInputParameterTypeAndValue("@template", SqlDbType.VarChar, importTemplate.templateName);
                importToFinal.AddOutputParameterType("@errmsg", SqlDbType.VarChar);

                //run import to final table procedure to move data to PR tables
                importToFinal.ExecuteProcedure();

                string errorMessage = importToFinal.GetParameterValue("@errmsg").ToString();

                if (!String.IsNullOrWhiteSpace(errorMessage))
                {
                    var message = "Error message when executing 'importUploadProc': " + errorMessage;
                    log.Error(message);
                }

                Int32 returnValue = importToFinal.ReturnValue;

                if (returnValue != 0)
                {
                    log.Error("Upload procedure returned non-zero value. Error message: " + importToFinal.GetParameterValue("@errmsg").ToString());
                    return false;
                }
            }
            catch (SqlException ex)
            {
                log.Error(String.Format("Error executing Final Import Procedure for {0} records: {1}", importTemplate.recordType.ToString(), ex.Message), ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the result set of vspIMListImportBatchInfo into a table on a helper connection. It
        /// returns column 2 of the first row, the value logged as BatchId. The result is 0 for no
        /// rows and for any exception, including a cast failure if that column is not an int, so 0
        /// means no batch could be read.
        /// </summary>
        public int RetreiveImportBatchNumber(string importId)
        {
            StoredProc listBatches = new StoredProc("vspIMListImportBatchInfo", connectionString, log);
            listBatches.AddInputParameterTypeAndValue("@ImportId", SqlDbType.VarChar, importId);
            listBatches.AddOutputParameterType("@msg", SqlDbType.VarChar);

            using (SqlConnection conn = helper.CreateNewConnection())
            {
                try
                {
                    SqlDataAdapter da = new SqlDataAdapter();
                    // The command comes from the StoredProc with its parameters already set, and
                    // is pointed at this method's connection before the adapter fills the table.
                    da.SelectCommand = listBatches.GetCommand();
                    da.SelectCommand.Connection = conn;
                    DataTable dtBatch = new DataTable();
                    da.Fill(dtBatch);

                    // An empty result set is logged and returns 0 before Rows[0] is touched.
                    if (dtBatch.Rows.Count < 1)
                    {
                        log.Error("Error while searching for batch number: No record of batch found.");
                        return 0;
                    }
                    log.DebugFormat("BatchId is {0}, RecordCount is {1}", dtBatch.Rows[0][2].ToString(), dtBatch.Rows[0][3].ToString());
                    return (int)dtBatch.Rows[0][2];
                }
                catch (Exception ex)
                {
                    log.Error("Error retreiving batch number for import: " + ex.Message.ToString(), ex);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Attaches filePath to the record whose KeyID is keyId, using this template's form and
        /// table names. Checks run before any database call in this order: keyId, filePath, company
        /// of at least 1, then a user name read from the connection string. The first check that
        /// fails logs a message and returns Status false, and a null description is sent as an
        /// empty string.
        /// </summary>
        public KeyIdWrapper InsertAttachment(IVPImportTemplate headerTemplate, string id, int company, string filePath, string description, string keyId)
        {
            if (String.IsNullOrWhiteSpace(keyId))
            {
                log.Error("Error inserting attachment:  Missing KeyId");
                return new KeyIdWrapper { Status = false };
            }

            if (String.IsNullOrWhiteSpace(filePath))
            {
                log.Error("Error inserting attachment:  Missing FilePath");
                return new KeyIdWrapper { Status = false };
            }

            if (company < 1)
            {
                log.Error("Error inserting attachment:  Company number must be greater than 0");
                return new KeyIdWrapper { Status = false };
            }

            // The added-by user comes from the connection string, so a connection string without a
            // user name stops every attachment here.
            string addedBy = helper.GetConnectionStringUser();
            if (String.IsNullOrWhiteSpace(addedBy))
            {
                log.Error("Error inserting attachment:  Attachment must be attached by a user, and no userName was found in connection string.");
                return new KeyIdWrapper { Status = false };
            }

            if (description == null)
            {
                description = "";
            }

            log.Debug(String.Format("Inserting Attachment for object {0}", id));

            try
            {
                StoredProc attachmentInsert = new StoredProc("vspHQATInsert", connectionString, log);
                attachmentInsert.AddInputParameterTypeAndValue("@hqco", SqlDbType.TinyInt, company);
                attachmentInsert.AddInputParameterTypeAndValue("@formname", SqlDbType.VarChar, headerTemplate.formName);
                // The key field is sent as text; for example, keyId "1234" becomes "KeyID=1234".
                attachmentInsert.AddInputParameterTypeAndValue("@keyfield", SqlDbType.VarChar, "KeyID=" + keyId);
                attachmentInsert.AddInputParameterTypeAndValue("@description", SqlDbType.VarChar, description);
                attachmentInsert.AddInputParameterTypeAndValue("@addedby", SqlDbType.VarChar, addedBy);
                // Today's date is passed as a string built with the current culture's short date
                // pattern.
                attachmentInsert.AddInputParameterTypeAndValue("@adddate", SqlDbType.SmallDateTime, DateTime.Today.ToShortDateString());
                attachmentInsert.AddInputParameterTypeAndValue("@docname", SqlDbType.VarChar, filePath);
                attachmentInsert.AddInputParameterTypeAndValue("@tablename", SqlDbType.VarChar, headerTemplate.tableName);
                // Only the name part of the path is sent as the original file name; for example,
                // C:\docs\inv.pdf gives inv.pdf.
                attachmentInsert.AddInputParameterTypeAndValue("@origfilename", SqlDbType.VarChar, System.IO.Path.GetFileName(filePath));
                attachmentInsert.AddOutputParameterType("@attid", SqlDbType.Int);
                attachmentInsert.AddOutputParameterType("@msg", SqlDbType.VarChar);

                attachmentInsert.ExecuteProcedure();

                object attachmentKeyId = attachmentInsert.GetParameterValue("@attid");
                object errorMessage = attachmentInsert.GetParameterValue("@msg");

                // GetParameterValue yields 0 when @attid comes back null, so success needs @attid
                // to parse to a number other than 0.
                Int64 result;
                if (attachmentKeyId != null && Int64.TryParse(attachmentKeyId.ToString(), out result) && result != 0)
                {
                    // For example, an @attid of 57 returns Status true with KeyId 57.
                    return new KeyIdWrapper { Status = true, KeyId = result };
                }
                else
                {
                    log.Error(String.Format("{0} Id: {1} Stored Procedure Error: {2}", "Error inserting attachment: ", id, errorMessage));
                    return new KeyIdWrapper { Status = false };
                }
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught here; other exceptions reach the caller.
                log.Error("Error inserting attachment:  Id: " + id + " error: " + ex.Message, ex);
                return new KeyIdWrapper { Status = false };
            }
        }

        /// <summary>
        /// Runs the same checks and procedure call as the template overload, but takes the form and
        /// table names directly from the caller.
        /// </summary>
        public KeyIdWrapper InsertAttachment(string formName, string tableName, string id, int company, string filePath, string description, string keyId, bool usedInPMModule)
        {
            if (String.IsNullOrWhiteSpace(keyId))
            {
                log.Error("Error inserting attachment:  Missing KeyId");
                return new KeyIdWrapper { Status = false };
            }

            if (String.IsNullOrWhiteSpace(filePath))
            {
                log.Error("Error inserting attachment:  Missing FilePath");
                return new KeyIdWrapper { Status = false };
            }

            if (company < 1)
            {
                log.Error("Error inserting attachment:  Company number must be greater than 0");
                return new KeyIdWrapper { Status = false };
            }

            string addedBy = helper.GetConnectionStringUser();
            if (String.IsNullOrWhiteSpace(addedBy))
            {
                log.Error("Error inserting attachment:  Attachment must be attached by a user, and no userName was found in connection string.");
                return new KeyIdWrapper { Status = false };
            }

            if (description == null)
            {
                description = "";
            }

            log.Debug(String.Format("Inserting Attachment for object {0}", id));

            try
            {
                StoredProc attachmentInsert = new StoredProc("vspHQATInsert", connectionString, log);
                attachmentInsert.AddInputParameterTypeAndValue("@hqco", SqlDbType.TinyInt, company.ToString());
                attachmentInsert.AddInputParameterTypeAndValue("@formname", SqlDbType.VarChar, formName);
                attachmentInsert.AddInputParameterTypeAndValue("@keyfield", SqlDbType.VarChar, "KeyID=" + keyId);
                attachmentInsert.AddInputParameterTypeAndValue("@description", SqlDbType.VarChar, description);
                attachmentInsert.AddInputParameterTypeAndValue("@addedby", SqlDbType.VarChar, addedBy);
                attachmentInsert.AddInputParameterTypeAndValue("@adddate", SqlDbType.SmallDateTime, DateTime.Today.ToShortDateString());
                attachmentInsert.AddInputParameterTypeAndValue("@docname", SqlDbType.VarChar, filePath);
                attachmentInsert.AddInputParameterTypeAndValue("@tablename", SqlDbType.VarChar, tableName);
                attachmentInsert.AddInputParameterTypeAndValue("@origfilename", SqlDbType.VarChar, System.IO.Path.GetFileName(filePath));
                attachmentInsert.AddOutputParameterType("@attid", SqlDbType.Int);
                // This is the one parameter this overload adds: "Y" when usedInPMModule is true,
                // "N" otherwise.
                attachmentInsert.AddInputParameterTypeAndValue("@docattchyn", SqlDbType.Char, usedInPMModule ? "Y" : "N");

                attachmentInsert.AddOutputParameterType("@msg", SqlDbType.VarChar);

                attachmentInsert.ExecuteProcedure();

                object attachmentKeyId = attachmentInsert.GetParameterValue("@attid");
                object errorMessage = attachmentInsert.GetParameterValue("@msg");

                Int64 result;
                // Same success rule as the other overload: @attid must parse to a non-zero number,
                // otherwise @msg is logged with id and Status is false.
                if (attachmentKeyId != null && Int64.TryParse(attachmentKeyId.ToString(), out result) && result != 0)
                {
                    return new KeyIdWrapper { Status = true, KeyId = result };
                }
                else
                {
                    log.Error(String.Format("{0} Id: {1} Stored Procedure Error: {2}", "Error inserting attachment: ", id, errorMessage));
                    return new KeyIdWrapper { Status = false };
                }
            }
            catch (SqlException ex)
            {
                log.Error("Error inserting attachment: Id: " + id + " error: " + ex.Message, ex);
                return new KeyIdWrapper { Status = false };
            }
        }
    }

    /// <summary>
    /// Outcome of an attachment insert. Status true carries the new attachment id in KeyId; every
    /// failure path leaves KeyId at 0.
    /// </summary>
    public class KeyIdWrapper
    {
        public bool Status { get; set; }
        public Int64 KeyId { get; set; }
    }

}
