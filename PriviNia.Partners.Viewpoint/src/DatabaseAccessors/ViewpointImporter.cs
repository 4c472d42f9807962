/*
 * Runs a staged import through database stored procedures, with each stage returning a bool and
 * logging its failures. RunTempImportProcess creates a temp table, runs a template's INSERT
 * strings into it, and then calls ImportToIMWE on the same connection. FormatImportData,
 * ModifyImportValue and RunFinalImportProcs then act on IMWE rows by import id, template and
 * record type, all of which come from an IVPImportTemplate. RetreiveImportBatchNumber reads the
 * batch that an import produced. InsertAttachment writes an attachment header through one
 * connection string and the file bytes through a second one.
 */
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Partners.Viewpoint.DatabaseAccessors.VPTemplates;
using PriviNia.Partners.Viewpoint.Models;
using SqlGenerator;
using SqlHelper;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using Dapper;
using System.IO;
using System.Dynamic;

namespace PriviNia.Partners.Viewpoint.DatabaseAccessors
{
	public class ViewpointImporter
	{
		public Dictionary<string, string> errorList { get; set; }
		public string connectionString { get; set; }
		/// <summary>
		/// Supplies every connection this class opens, except the one to the attachment database.
		/// </summary>
		public ViewpointSqlHelper helper;
		public ILogger log;

		public ViewpointImporter(string connectionString, ILogger log, ViewpointSqlHelper helper)
		{
			this.log = log;
			this.connectionString = connectionString;
			this.helper = helper;

		}

		/// <summary>
		/// Stops at the first failing insert and returns false. The remaining statements are
		/// skipped and ImportToIMWE is not run. Exceptions from CreateTempTable are not caught
		/// here.
		/// </summary>
		public bool RunTempImportProcess(List<string> importStrings, string tempTableName, 
			string importId, IVPImportTemplate template, LogContext logContext)
		{
			log.Debug("inserting records in to temp table", logContext: logContext);

			var succeed = false;
			using (var conn = helper.CreateNewConnection())
			{
				// The table is created on conn, and the same conn is handed to ImportToIMWE, so
				// the import procedures run on the connection where the table was built.
				helper.CreateTempTable(tempTableName, conn, logContext);
				foreach (var stmt in importStrings)
				{
					try { helper.ExecuteInsertString(stmt, conn, logContext); }
					catch (Exception ex)
					{
						log.Error($"Error inserting data to temp table: {ex.Message}", ex, logContext);
						log.Error("Failed Insert String: " + stmt);
						return false;
					}
				}
				succeed = ImportToIMWE(template, tempTableName, importId, conn, logContext);
			}
			return succeed;
		}



		/// <summary>
		/// Begin Import to IMWE stored procedures
		/// </summary>
		/// <returns> Success</returns>
		public bool ImportToIMWE(IVPImportTemplate importTemplate,
			string tempTableName, string importId, SqlConnection conn, LogContext logContext)
		{
			log.Debug("Running upload -> IMWE import procedures for recordType " + importTemplate.recordType.ToString(), logContext: logContext);

			try
			{
				// Both procedures receive conn and run in this order, with the alter procedure on
				// the temp table first. Only SqlException is caught, and any other exception
				// reaches the caller.
				var vspIMImportAlter = new StoredProc("vspIMImportAlter", connectionString, log, conn);
				var alterParameters = new Dictionary<string, object>
				{
					{ "@importtable", tempTableName },
					{ "@msg", "" }
				};
				vspIMImportAlter.AddParameterValue(alterParameters);
				vspIMImportAlter.ExecuteProcedure(logContext, 0);

				var bspIMImportIMWEProc = new StoredProc("bspIMImportIMWE", connectionString, log, conn);
				var importParameters = new Dictionary<string, object>
				{
					{ "@importid", importId },
					{ "@importtemplate", importTemplate.templateName },
					{ "@importtbl", tempTableName },
					{ "@rectype", importTemplate.recordType.ToString() },
					{ "@msg", "" }
				};
				bspIMImportIMWEProc.AddParameterValue(importParameters);
				bspIMImportIMWEProc.ExecuteProcedure(logContext, 0);

			}
			catch (SqlException ex)
			{
				log.Error($"Error importing data to IMWE for {importTemplate.recordType.ToString()} records: {ex.Message.ToString()}", ex, logContext);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Begin Format data stored procedures
		///		Apply User import formats and validations to each template in temp table
		///		Apply template specific formats and validations
		/// </summary>
		/// <returns>Success</returns>
		public bool FormatImportData(IVPImportTemplate importTemplate, string importId, int company, LogContext logContext)
		{
			log.Debug("formatting import data", logContext: logContext);

			try
			{
				using (var conn = helper.CreateNewConnection())
				{
					// The procedures run one after another in this fixed sequence. A SqlException
					// from any of them skips all later ones and makes the method return false.
					var scrubDataStoredProc = new StoredProc("vspIMScrubData", connectionString, log, null);
					scrubDataStoredProc.AddParameterValue("@importid", importId);
					scrubDataStoredProc.AddParameterValue("@msg", "");
					scrubDataStoredProc.ExecuteProcedure(logContext, 0);

					var bspIMApplyUserSpecFormats = new StoredProc("bspIMApplyUserSpecFormat", connectionString, log, null);
					bspIMApplyUserSpecFormats.AddParameterValue("@importid", importId);
					bspIMApplyUserSpecFormats.AddParameterValue("@template", importTemplate.templateName);
					bspIMApplyUserSpecFormats.AddParameterValue("@rectype", importTemplate.recordType.ToString());
					bspIMApplyUserSpecFormats.AddParameterValue("@msg", "");
					bspIMApplyUserSpecFormats.ExecuteProcedure(logContext, 0);

					var bspIMIMWEDataTypeFormat = new StoredProc("bspIMIMWEDataTypeFormat", connectionString, log, null);
					bspIMIMWEDataTypeFormat.AddParameterValue("@importid", importId);
					bspIMIMWEDataTypeFormat.AddParameterValue("@importtemplate", importTemplate.templateName);
					bspIMIMWEDataTypeFormat.AddParameterValue("@msg", "");
                    bspIMIMWEDataTypeFormat.AddParameterValue("@rectype", importTemplate.recordType.ToString());
                    bspIMIMWEDataTypeFormat.ExecuteProcedure(logContext, 0);

                    var bspIMDateFormat = new StoredProc("bspIMDateFormat", connectionString, log, null);
					bspIMDateFormat.AddParameterValue("@importid", importId);
					bspIMDateFormat.AddParameterValue("@template", importTemplate.templateName);
					bspIMDateFormat.AddParameterValue("@rectype", importTemplate.recordType.ToString());
					bspIMDateFormat.AddParameterValue("@msg", "");
					bspIMDateFormat.ExecuteProcedure(logContext, 0);

					var bspIMCrossRef = new StoredProc("bspIMCrossRef", connectionString, log, null);
					bspIMCrossRef.AddParameterValue("@importtemplate", importTemplate.templateName);
					bspIMCrossRef.AddParameterValue("@importid", importId);
					bspIMCrossRef.AddParameterValue("@rectype", importTemplate.recordType.ToString());
					bspIMCrossRef.AddParameterValue("@msg", "");
					bspIMCrossRef.ExecuteProcedure(logContext, 0);

					var bspIMApplyDefaultIMWE = new StoredProc("bspIMApplyDefaultIMWE", connectionString, log);
					bspIMApplyDefaultIMWE.AddParameterValue("@importid", importId);
					bspIMApplyDefaultIMWE.AddParameterValue("@importtemplate", importTemplate.templateName);
					bspIMApplyDefaultIMWE.AddParameterValue("@rectype", importTemplate.recordType.ToString());
					bspIMApplyDefaultIMWE.ExecuteProcedure(logContext, 0);

					// The procedure name comes from the template. This is the only call here that
					// receives the company and the form name.
					var vspIMViewpointDflts = new StoredProc(importTemplate.importDefaultsProc, connectionString, log);
					vspIMViewpointDflts.AddParameterValue("@Company", company);
					vspIMViewpointDflts.AddParameterValue("@ImportId", importId);
					vspIMViewpointDflts.AddParameterValue("@ImportTemplate", importTemplate.templateName);
					vspIMViewpointDflts.AddParameterValue("@Form", importTemplate.formName);
					vspIMViewpointDflts.AddParameterValue("@rectype", importTemplate.recordType.ToString());
					vspIMViewpointDflts.AddParameterValue("@msg", "");
					vspIMViewpointDflts.ExecuteProcedure(logContext, 2);
				}

			}
			catch (SqlException ex)
			{
				log.Error($"Error formatting import data for recordType {importTemplate.recordType.ToString()}. ImportId {importId}. : {ex.Message.ToString()}", ex, logContext);
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Builds a parameterized UPDATE that writes newValue into both ImportedVal and UploadVal.
		/// The RecordSeq filter and the row-count check apply only when findUniqueRecord is true.
		/// Without it, any number of matched rows, including zero, counts as success. With it, two
		/// matching rows return false, but both rows have already been updated.
		/// </summary>
		public bool ModifyImportValue(IVPImportTemplate importTemplate, VPImportModifier importModifier, LogContext logContext)
		{
			var cmd = new StringBuilder();
			cmd.Append("UPDATE IMWE " +
				"SET ImportedVal = @value, UploadVal = @value " +
				"WHERE ImportId = @iid AND ImportTemplate = @template AND Form = @form AND Identifier = @id ");

			if (importModifier.findUniqueRecord)
			{
				// The preceding text ends in a space, so this clause joins it correctly.
				cmd.Append("AND RecordSeq = @recseq");
			}

			try
			{
				using (var conn = helper.CreateNewConnection())
				using (var cmdUpdate = new SqlCommand(cmd.ToString(), conn))
				{
					// A declared VarChar size caps what is sent: a newValue longer than 60
					// characters reaches the server cut to 60.
					cmdUpdate.Parameters.Add("@value", SqlDbType.VarChar, 60).Value = importModifier.newValue;
					cmdUpdate.Parameters.Add("@iid", SqlDbType.VarChar, 20).Value = importModifier.importId;
					cmdUpdate.Parameters.Add("@template", SqlDbType.VarChar, 10).Value = importTemplate.templateName;
					cmdUpdate.Parameters.Add("@form", SqlDbType.VarChar, 30).Value = importTemplate.formName;
					cmdUpdate.Parameters.Add("@id", SqlDbType.Int).Value = importModifier.identifier;
					if (importModifier.findUniqueRecord)
					{
						cmdUpdate.Parameters.Add("@recseq", SqlDbType.Int).Value = importModifier.recordSequenceNumber;
					}

					var rowsNum = cmdUpdate.ExecuteNonQuery();
					if (rowsNum != 1 && importModifier.findUniqueRecord)
					{
						log.ErrorFormat(logContext, "Error applying ImportModifier: {0} rows actually modified, expected 1. command: {1}", rowsNum, cmdUpdate.CommandText);
						return false;
					}
				}
			}
			catch(SqlException ex)
			{
				log.Error($"Error applying ImportModifier. cmd: {cmd.ToString()}" +
					$"error: {ex.Message.ToString()}", ex, logContext);
				return false;
			}

			return true;
		}



		/// <summary>
		/// Begin Run Final Import Procedures
		/// </summary>
		/// <returns>Success</returns>
		public bool RunFinalImportProcs(string importId, IVPImportTemplate importTemplate, LogContext logContext)
		{
			log.Debug("Running IMWE -> final table import procedures for uploadType " + importTemplate.recordType.ToString(), logContext: logContext);

			try
			{
				using (var conn = helper.CreateNewConnection())
				{
					// Runs validation by import id, then bspIMClearIMWM, then the template's
					// upload procedure.
					var bspIMImportIDValWithInfo = new StoredProc("bspIMImportIDValWithInfo", connectionString, log, null);
					bspIMImportIDValWithInfo.AddParameterValue("@importid", importId);
					bspIMImportIDValWithInfo.AddParameterValue("@msg", "");
					bspIMImportIDValWithInfo.ExecuteProcedure(logContext, 0);

					var bspIMClearIMWM = new StoredProc("bspIMClearIMWM", connectionString, log, null);
					bspIMClearIMWM.AddParameterValue("@importid", importId);
					bspIMClearIMWM.AddParameterValue("@msg", "");
					bspIMClearIMWM.ExecuteProcedure(logContext, 0);

					var sp = new StoredProc(importTemplate.importUploadProc, connectionString, log, null);
					sp.AddParameterValue("@importid", importId);
					sp.AddParameterValue("@template", importTemplate.templateName);
					sp.AddParameterValue("@errmsg", "");
					sp.ExecuteProcedure(logContext, 0);
					
					// The upload procedure reports failure through its return value rather than by
					// throwing, so the @errmsg output is read and logged here.
					if (sp.returnValue != 0)
					{
						log.Error("Upload procedure returned non-zero value. Error message: " + sp.GetParameterValue("@errmsg"), logContext: logContext);
						return false;
					}
				}
			}
			catch (SqlException ex)
			{
				log.Error($"Error executing Final Import Procedure for {importTemplate.recordType.ToString()} records: {ex.Message}", ex, logContext);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns 0 when no row comes back or any exception occurs, so 0 stands for failure to
		/// callers.
		/// </summary>
		public int RetreiveImportBatchNumber(string importId, LogContext logContext)
		{
			var sp = new StoredProc("vspIMListImportBatchInfo", connectionString, log);
			sp.AddParameterValue(new Dictionary<string, object> {
				{ "@ImportId", importId},
				{ "@msg", "" }
			});

			using (var conn = helper.CreateNewConnection())
			{
				try
				{
					var data = new SqlDataAdapter();
					data.SelectCommand = sp.GetCommand();
					// The command built by StoredProc is moved onto this connection.
					// SqlDataAdapter.Fill opens a closed connection itself and closes it again
					// afterwards.
					data.SelectCommand.Connection = conn;

					var result = new DataTable();
					data.Fill(result);

					if (result.Rows.Count < 1)
					{
						log.Error("Error while searching for batch number: No record of batch found.", logContext: logContext);
						return 0;
					}

					// Columns are read by position: index 2 is the batch id and index 3 is the
					// record count. If column 2 is not an int, the cast throws, and the catch
					// below returns 0.
					log.DebugFormat(logContext, "BatchId is {0}, RecordCount is {1}", result.Rows[0][2].ToString(), result.Rows[0][3].ToString());
					return (int)result.Rows[0][2];
				}
				catch (Exception ex)
				{
					log.Error("Error retreiving batch number for import: " + ex.Message.ToString(), ex, logContext);
					return 0;
				}
			}
		}

		/// <summary>
		/// Inserts an attachment record and stores the file in the attachment database.
		/// </summary>
		/// <returns>Success</returns>
		public bool InsertAttachment(IVPImportTemplate headerTemplate, string id, int company, string filePath, string description,  string keyId, byte[] fileBytes, string attachmentConnectionString, LogContext logContext)
		{
			// ***** need to manually enter into attachment table and attachment file storage database
			if (string.IsNullOrWhiteSpace(keyId))
			{
				log.Error("Error inserting attachment: Missing KeyId", logContext: logContext);
				return false;
			}

			if (string.IsNullOrWhiteSpace(filePath))
			{
				log.Error("Error inserting attachment: Missing FilePath", logContext: logContext);
				return false;
			}

			if (company < 1)
			{
				log.Error("Error inserting attachment: Company number must be greater than 0", logContext: logContext);
				return false;
			}

			// The adding user is taken from the connection string, and the attachment is refused
			// without one.
			var userName = helper.GetConnectionStringUser(logContext);
			if (string.IsNullOrWhiteSpace(userName))
			{
				log.Error("Error inserting attachment: Attachment must be attached by a user, and no userName was found in connection string.", logContext: logContext);
				return false;
			}

			// A null description is stored as an empty string rather than rejected.
			if (description == null)
			{
				description = "";
			}

			log.Debug("Inserting Attachment for object " + id, logContext: logContext);

			try
			{
				using (var conn = helper.CreateNewConnection())
				{
					// @attid is sent as 0 and read back after execution as the new attachment id.
					// The key field is sent as text such as "KeyID=123".
					var vspHQAFInsert = new StoredProc("vspHQATInsert", connectionString, log);
					vspHQAFInsert.AddParameterValue("@hqco", company.ToString());
					vspHQAFInsert.AddParameterValue("@formname", headerTemplate.formName);
					vspHQAFInsert.AddParameterValue("@keyfield", $"KeyID={keyId}");
					vspHQAFInsert.AddParameterValue("@description", description);
					vspHQAFInsert.AddParameterValue("@addedby", userName);
					// Today's date is formatted with the current culture's short date pattern.
					vspHQAFInsert.AddParameterValue("@adddate", DateTime.Today.ToShortDateString());
					vspHQAFInsert.AddParameterValue("@docname", "Database");
					vspHQAFInsert.AddParameterValue("@tablename", headerTemplate.tableName);
					vspHQAFInsert.AddParameterValue("@origfilename", Path.GetFileName(filePath));
					vspHQAFInsert.AddParameterValue("@attid", 0);
					vspHQAFInsert.AddParameterValue("@msg", "");
					vspHQAFInsert.ExecuteProcedure(logContext, 0);
					// If @attid comes back null, not numeric or 0, or the file store fails, the
					// method returns false.
					if (!long.TryParse(vspHQAFInsert.paras.Single(x => x.ParameterName == "@attid")?.Value?.ToString(), out var attachmentId) || attachmentId == 0)
					{
						log.Error($"Error inserting attachment: Id: {id} no attachment id returned. {vspHQAFInsert.GetParameterValue("@msg")}", logContext: logContext);
						return false;
					}


					// The bytes go to the database named by attachmentConnectionString in their
					// own transaction, separate from the header call above.
					if (!AttachmentDbBytesInsert(attachmentId, Path.GetExtension(filePath), fileBytes, attachmentConnectionString))
						return false;
					
				}
			}
			catch (SqlException ex)
			{
				log.Error($"Error inserting attachment: Id: {id} error: {ex.Message.ToString()}", ex, logContext);
				return false;
			}

			return true;
		}



		/// <summary>
		/// Writes the file bytes under the given attachment id and returns true only after a
		/// commit. A non-zero procedure return code rolls back and returns false.
		/// </summary>
		private bool AttachmentDbBytesInsert(long attachmentid, string filetype, byte[] fileBytes, string attachmentConnectionString)
		{
			// Adds a leading dot when it is missing: "pdf" becomes ".pdf", while ".pdf" stays as
			// it is.
			filetype = filetype.StartsWith(".") ? filetype : "." + filetype;
			var returnVal = true;
			using (var conn = new SqlConnection(attachmentConnectionString))
			{
				conn.Open();
				using (var transaction = conn.BeginTransaction())
				{
					// Dapper turns the anonymous object's property names into the parameters
					// @attachmentid, @filetype, @header, @update and @image.
					var parameters = new DynamicParameters(new
					{
						attachmentid = attachmentid,
						filetype = filetype,
						header = "N",
						update = "N",
						image = fileBytes
					});
					parameters.Add("@msg", dbType: DbType.String, direction:ParameterDirection.Output, size: 255);
					// The ReturnValue direction captures the procedure's RETURN code, which is
					// read only after Execute completes.
					parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
					conn.Execute("vspHQAFInsert", parameters, commandType: CommandType.StoredProcedure, transaction: transaction);

                    // Zero commits the transaction. Any other code logs the @msg output and rolls
                    // back.
                    if (parameters.Get<int>("@rcode") == 0)
						transaction.Commit();
                    else
                    {
                        var err = parameters.Get<string>("@msg");
                        log.Error($"Error inserting Attachment File into Attachment Database. Error: {err}");
						transaction.Rollback();
                        return false;
                    }
                }
			}

			return returnVal;
		}
	}
}
