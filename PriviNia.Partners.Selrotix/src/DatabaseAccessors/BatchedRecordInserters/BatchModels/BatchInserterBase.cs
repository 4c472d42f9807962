using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels
{
	/// <summary>
	/// This is the base for batch inserters. Subclasses insert one record type into one batch table
	/// through InsertBatchRecordAsync, and map rows back to key ids through FindKeyIdsAsync. The
	/// table name also selects the bsp{Table}Val and bsp{Table}Post procedures.
	/// </summary>
	public abstract class BatchInserterBase<TBatch> where TBatch : ViewpointRecordBase
	{
		protected class VendorTaxDetails
		{
			public string TaxCode { get; set; }
			public int TaxGroup { get; set; }
		}

		#region field and Property infos
		public HQCoRecord CompanyConfig { get; }
		protected string ConnectionString { get; }
		protected ILogger Log { get; }

		protected int Company => CompanyConfig.HQCo;
		protected string FormName { get; }
		protected string TableName { get; }
		public DateTime BatchMonth { get; }
		protected string ModuleAbbreviation { get; }
		#endregion

		protected BatchInserterBase(ILogger logger,
			string connectionString,
			HQCoRecord companyConfig,
			string batchEntryFormName,
			string moduleAbbreviation,
			string batchTableName,
			DateTime batchMonth)
		{
			// The company config is required, because Company and the phase group are read from
			// it.
			if (companyConfig == null)
			{
				throw new ArgumentNullException(nameof(companyConfig));
			}
			Log = logger;


			ConnectionString = connectionString;
			CompanyConfig = companyConfig;
			FormName = batchEntryFormName;
			TableName = batchTableName;
			// The month is cut to its first day, so every batch query and stored procedure sees
			// the same Mth value. For example, 17 March becomes 1 March.
			BatchMonth = new DateTime(batchMonth.Year, batchMonth.Month, 1);
			ModuleAbbreviation = moduleAbbreviation;
		}

		/// <summary>
		/// Assumes that batch record sorting and subordinate record sorting were handled prior to passing batchRecords to this method. 
		/// This ensures that invoice line items are correctly listed in their input order. However records that "fail" validation known to Viewpoint (for instance, vendor not found) will still be sorted in the order
		/// they are presented to this method. For example, if invoice 2 lines 3,5,8 and invoice 6 lines 1,2,5 are passed to this method, but invoice 2 lines 5 and 8 and invoice 6 line 1 are not found by Viewpoint,
		/// this method will return 2(3),6(1),6(2),2(5),2(8).
		/// </summary>
		/// <param name="batchRecords"></param>
		/// <param name="autoPost"></param>
		/// <returns></returns>
		public async Task<IEnumerable<KeyIdContainer>> InsertBatchAsync(IEnumerable<TBatch> batchRecords, bool autoPost = true)
		{
			//Store insert exceptions for re-throw. We will blow up the whole batch here and retry in a future call.
			Dictionary<ViewpointRecordBase, BatchInsertException> batchInsertExceptions = new Dictionary<ViewpointRecordBase, BatchInsertException>();

			using (SqlConnection conn = CreateOpenConnection())
			{
				using (SqlTransaction trans = conn.BeginTransaction())
				{
					//Insert New Batch
					int batchId = InsertNewBatch(BatchMonth, trans);
					Log.Info($"Batch {batchId} was created successfully.");

					//Insert Each Invoice Line into Batch
					int sequenceId = GetNextBatchedItemSequenceNumber(trans, BatchMonth, batchId);

					// The input is materialized once, because it is walked here and again when key
					// ids are mapped back after commit.
					TBatch[] records = batchRecords as TBatch[] ?? batchRecords.ToArray();
					foreach (TBatch record in records)
					{
						try
						{
							//This interface has a generic insert, this is our injection point for things that need to be handled differently at the subordinate level.
							await InsertBatchRecordAsync(record, sequenceId, batchId, trans);
							// The sequence number advances only after a successful insert, so a
							// failed record does not use up a number.
							sequenceId++;
						}
						catch (BatchInsertException batchInsertException)
						{
							Log.Error($"Failed to insert object of type {typeof(TBatch).Name} with SDB ID {record.ServiceDbId}.", batchInsertException);
							// A failed record does not stop the loop. Every record is tried, so
							// one exception can report all failures at once. Each record can
							// appear only once, because a duplicate reference in the input would
							// make Add throw.
							batchInsertExceptions.Add(record, batchInsertException);
						}
					}

					//if there are no warnings, attempt to validate batch against viewpoint server.
					if (!batchInsertExceptions.Any())
					{
						await PostBatchAsync("bsp" + TableName + "Val", "bsp" + TableName + "Post", BatchMonth, batchId, trans, autoPost);

						//This unlocks the batch, unnecessary if we call the stored procedures.
						if (!autoPost)
						{
							// Without auto-post the batch stays in the system, so it is released
							// here by clearing InUseBy and resetting Status to 0. This lets a user
							// open it. The posting procedures release it themselves.
							conn.Execute("UPDATE bHQBC SET InUseBy = null, Status = 0 WHERE Co = @Company AND BatchId = @batchId AND Mth = @BatchMonth",
								new { Company, batchId, BatchMonth }, trans);
						}

						//Commit Transaction
						trans.Commit();

						//map keyIds back to sdbIds.
						return await FindKeyIdsAsync(records, batchId, conn);
					}
					else
					{
						//throw exception with line item details.
						throw new MultipleBatchInsertException("One or more batch records failed to insert.", batchInsertExceptions);
					}
				}
			}
		}

		#region Abstract Methods

		/// <summary>
		/// Insert the batch record into Viewpoint
		/// </summary>
		/// <param name="batchRecord"></param>
		/// <param name="sequenceNumber"></param>
		/// <param name="batchId"></param>
		/// <param name="trans"></param>
		/// <returns></returns>
		protected abstract Task InsertBatchRecordAsync(TBatch batchRecord, int sequenceNumber, int batchId, IDbTransaction trans);

		/// <summary>
		/// Finds keyIds for the given batch records based on their key fields.
		/// </summary>
		/// <param name="batchRecords"></param>
		/// <param name="batchId"></param>
		/// <param name="conn"></param>
		/// <returns></returns>
		protected abstract Task<IEnumerable<KeyIdContainer>> FindKeyIdsAsync(
			IEnumerable<TBatch> batchRecords,
			int batchId,
			IDbConnection conn);
		#endregion

		#region Viewpoint Helpers
		/// <summary>
		/// Returns the identifier for a newly created batch
		/// </summary>
		/// <param name="batchMonth"></param>
		/// <param name="trans"></param>
		/// <returns></returns>
		protected int InsertNewBatch(DateTime batchMonth, IDbTransaction trans)
		{
			// The batch is opened in the form's name for the configured company and month. The id
			// comes back through the return value, not a result set.
			var parameters = new DynamicParameters(new { Company, Mth = batchMonth, Module = FormName, TableName, InUseBy = "N", OpenBatch = "N" });
			parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			//Insert the batch and grab the inserted id.
			trans.Connection.Execute("bspHQBCInsert", parameters, trans, commandType: CommandType.StoredProcedure);
			// The stored procedure's return value does two jobs here. Any nonzero value is taken
			// as the new batch id, and zero means creation failed, with the reason in @errmsg.
			int rCode = parameters.Get<int>("@rcode");
			if (rCode != 0)
			{
				return rCode;
			}
			else
			{
				string errMsg = parameters.Get<string>("@errmsg");
				string exMessage = $"Error Creating Batch: {errMsg}";
				Log.Error(exMessage);
				throw new BatchInsertException(exMessage);
			}
		}

		protected int GetNextBatchedItemSequenceNumber(IDbTransaction trans, DateTime batchMonth, int batchNumber)
		{
			return trans.Connection.ExecuteScalar<int?>(
				@"SELECT Seq = isnull(max(BatchSeq),0)+1 
                                        FROM " + TableName + @" 
                                        WHERE Co = @Company
                                        AND Mth = @batchMonth 
                                        AND BatchId = @batchNumber", new { Company, batchMonth, batchNumber }, trans) ?? 1;
		}

		/// <summary>
		/// Locks the batch for the specified user at the form module level
		/// </summary>
		/// <param name="trans"></param>
		/// <param name="batchMonth"></param>
		/// <param name="batchNumber"></param>
		protected void LockBatch(IDbTransaction trans, DateTime batchMonth, int batchNumber)
		{
			var parameters = new DynamicParameters(new { Company, Mth = batchMonth, batchNumber, Module = ModuleAbbreviation });
			parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			trans.Connection.Execute("bspHQBatchProcessLock", parameters, trans, commandType: CommandType.StoredProcedure);
			int rCode = parameters.Get<int>("@rcode");
			// A lock failure is only logged. It does not stop the caller.
			if (rCode != 0)
			{
				string errMsg = parameters.Get<string>("@errmsg");
				Log.Error("Error Locking Batch: " + errMsg);
			}
		}

		/// <summary>
		/// Returns the specified subordinate's vendor number. (For invoice line items, use invoice.)
		/// </summary>
		/// <param name="trans"></param>
		/// <param name="keyId"></param>
		/// <returns></returns>
		protected int GetVendorNumberByKeyId(IDbTransaction trans, Int64 keyId)
		{
			return trans.Connection.ExecuteScalar<int>(@"SELECT Vendor FROM bAPVM WHERE KeyID = @keyId", new { keyId }, trans);
		}

        /// <summary>
        /// Gets the Pay Method for the vendor associated from the <see cref="bAPVM"/> table.
        /// </summary>
        /// <param name="trans">The Viewpoint database transaction context.</param>
        /// <param name="keyId">The keyId of the vendor.</param>
        /// <returns>One character representing the accepted methods of payment the vendor will accept.</returns>
        protected char GetPayMethodFromVendorByKeyId(IDbTransaction trans, Int64 keyId)
        {   
            return trans.Connection.ExecuteScalar<char>(@"SELECT PayMethod FROM bAPVM WHERE KeyID = @keyId", new { keyId }, trans);
        }

		/// <summary>
		/// Gets the gl account associated with the specified job, cost type, and phase.
		/// </summary>
		/// <param name="jobNumber"></param>
		/// <param name="jobCompany"></param>
		/// <param name="phaseNumber"></param>
		/// <param name="phaseGroup"></param>
		/// <param name="costType"></param>
		/// <param name="trans"></param>
		/// <returns></returns>
		protected string GetDefaultGlAccount(string jobNumber, int jobCompany, string phaseNumber, int phaseGroup, int costType, IDbTransaction trans)
		{
			// This overload takes the phase group from the company config, not from the phaseGroup
			// argument.
			var parameters = new DynamicParameters(new
			{
				JCCo = jobCompany,
				Job = jobNumber,
				PhaseGroup = CompanyConfig.PhaseGroup,
				Phase = phaseNumber,
				PhaseCostType = costType.ToString(),
				InUseBy = "N"
			});
			parameters.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			trans.Connection.Execute("bspJCCAGlacctDflt", parameters, trans, commandType: CommandType.StoredProcedure);

			int rCode = parameters.Get<int>("@rcode");
			// A zero return code with a blank account still counts as a failure, so the caller
			// never receives an empty GL account.
			if (rCode == 0)
			{
				string glAcct = parameters.Get<string>("@glacct");
				if (string.IsNullOrEmpty(glAcct))
				{
					throw new BatchInsertException($"Unable to find a GL Account for Job {jobNumber}, Phase {phaseNumber}, cost type {costType}.");
				}
				else
				{
					return glAcct;
				}
			}
			else
			{
				string errMsg = parameters.Get<string>("@msg");
				throw new BatchInsertException($"Error Getting Default GL Account For Job: {jobNumber} Phase:{phaseNumber} Cost Type: {costType} Exists. {errMsg}");
			}
		}

		/// <summary>
		/// Gets the default glAccount for the given key fields.
		/// </summary>
		/// <param name="jobNumber"></param>
		/// <param name="jobCompany"></param>
		/// <param name="phaseNumber"></param>
		/// <param name="phaseGroup"></param>
		/// <param name="costType"></param>
		/// <param name="trans"></param>
		/// <returns></returns>
		protected string GetDefaultGlAccountForJobAndPhase(string jobNumber, int jobCompany, string phaseNumber, int phaseGroup, int costType, IDbTransaction trans)
		{
			// Unlike the overload above, this one passes the caller's phaseGroup.
			DynamicParameters parameters = new DynamicParameters(new
			{
				JCCo = jobCompany,
				Job = jobNumber,
				PhaseGroup = phaseGroup,
				Phase = phaseNumber,
				PhaseCostType = costType.ToString(),
				InUseBy = "N"
			});
			parameters.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			trans.Connection.Execute("bspJCCAGlacctDflt", parameters, trans, commandType: CommandType.StoredProcedure);
			int rCode = parameters.Get<int>("@rcode");
			if (rCode == 0)
			{
				string glAcct = parameters.Get<string>("@glacct");
				if (string.IsNullOrEmpty(glAcct))
				{
					throw new BatchInsertException($"Unable to find a GL Account for Job {jobNumber}, Phase {phaseNumber}, cost type {costType}.");
				}
				else
				{
					return glAcct;
				}
			}
			else
			{
				string errMsg = parameters.Get<string>("@msg");
				string exMessage = $"Error Getting Default GL Account For Job: {jobNumber} Phase:{phaseNumber} Cost Type: {costType}: {errMsg}";
				Log.Error(exMessage);
				throw new BatchInsertException(exMessage);
			}
		}

		/// <summary>
		/// Gets the default glAccount for the given key fields.
		/// </summary>
		protected string GetDefaultGlAccountForEquipment(int emco, int emgroup, int? costtype, string costcode, string equipment, IDbTransaction trans)
		{
			DynamicParameters parameters = new DynamicParameters(new
			{
				EMCo = emco,
				EMGroup = emgroup,
				CostType = costtype,
				CostCode = costcode,
				Equipment = equipment,
				InUseBy = "N"
			});
			parameters.Add("@gltransacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			trans.Connection.Execute("bspEMGlacctDflt", parameters, trans, commandType: CommandType.StoredProcedure);
			int rCode = parameters.Get<int>("@rcode");
			if (rCode == 0)
			{
				string glAcct = parameters.Get<string>("@gltransacct");
				if (string.IsNullOrEmpty(glAcct))
				{
					throw new BatchInsertException($"Unable to find a GL Account for EMCo {emco}, EMGroup {emgroup}, CostType {costtype}, CostCode {costcode}, Equipment {equipment}.");
				}
				else
				{
					return glAcct;
				}
			}
			else
			{
				string errMsg = parameters.Get<string>("@msg");
				string exMessage = $"Error Getting Default GL Account for EMCo {emco}, EMGroup {emgroup}, CostType {costtype}, CostCode {costcode}, Equipment {equipment}: {errMsg}";
				Log.Error(exMessage);
				throw new BatchInsertException(exMessage);
			}
		}

		/// <summary>
		/// Gets the default glAccount for the given key fields.
		/// </summary>
		protected string GetDefaultGlAccountForInventory(int inCo, string location, string material, int matlgroup, IDbTransaction trans)
		{
			DynamicParameters parameters = new DynamicParameters(new
			{
				INCo = inCo,
				Loc = location,
				Material = material,
				MatlGroup = matlgroup,
				InUseBy = "N"
			});
			parameters.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			trans.Connection.Execute("bspINGlacctDflt", parameters, trans, commandType: CommandType.StoredProcedure);
			int rCode = parameters.Get<int>("@rcode");
			if (rCode == 0)
			{
				string glAcct = parameters.Get<string>("@glacct");
				if (string.IsNullOrEmpty(glAcct))
				{
					throw new BatchInsertException($"Unable to find a GL Account for Location {location}, Material {material}, MaterialGroup {matlgroup}.");
				}
				else
				{
					return glAcct;
				}
			}
			else
			{
				string errMsg = parameters.Get<string>("@msg");
				string exMessage = $"Error Getting Default GL Account for Location {location}, Material {material}, MaterialGroup {matlgroup}.: {errMsg}";
				Log.Error(exMessage);
				throw new BatchInsertException(exMessage);
			}
		}

		/// <summary>
		/// Gets the gl accounts associated with the specified sm work order line item.
		/// </summary>
		/// <param name="smWorkOrder"></param>
		/// <param name="smCo"></param>
		/// <param name="smScope"></param>
		/// <param name="smCostType"></param>
		/// <param name="trans"></param>
		/// <param name="smGlCo">For Ap invoice line items, this is always the invoice HQCo.</param>
		/// <returns></returns>
		protected string GetDefaultGlAccountForSmWorkOrder(string smWorkOrder, int smCo, int? smScope, int? smCostType, IDbTransaction trans, int smGlCo)
		{
			var parameters = new DynamicParameters(new
			{
				APGLCo = Company,
				SMWorkOrder = Convert.ToInt32(smWorkOrder),
				SMCo = smCo,
				SMScope = smScope,
				SMCostType = smCostType.ToString(),
				SMGLCo = smGlCo,
				VendorGroup = ""
			});
			parameters.Add("@glacct", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);
			trans.Connection.Execute("vspAPGLAcctDefaultGet", parameters, trans, commandType: CommandType.StoredProcedure);

			int rCode = parameters.Get<int>("@rcode");
			if (rCode == 0)
			{
				string glAcct = parameters.Get<string>("@glacct");
				if (string.IsNullOrEmpty(glAcct))
				{
					throw new BatchInsertException($"Unable to find a GL Account for SMWO {smWorkOrder}, SMCompany {smCo}, SMScope{smScope}, SM cost type {smCostType}.");
				}
				else
				{
					return glAcct;
				}
			}
			else
			{
				string errMsg = parameters.Get<string>("@msg");
				string exMessage = $"Error Getting Default GL Account For SMWO {smWorkOrder}, SMCompany {smCo}, SMScope{smScope}, SM cost type {smCostType}: {errMsg}";
				Log.Error(exMessage);
				throw new BatchInsertException(exMessage);
			}
		}

		protected async Task PostBatchAsync(string validationProcedureName, string postProcedureName, DateTime batchMonth, int batchId, SqlTransaction transaction, bool autoPost)
		{
			//Validate Batch
			ValidateBatch(transaction, validationProcedureName, batchMonth, batchId);

			//Pause until validation completes.
			BatchStatus batchStatus = GetBatchStatus(transaction, batchMonth, batchId);
			// Validation may finish after the call returns, so the status in bHQBC is polled every
			// ten seconds until it is Validated or ValidatedWithWarnings. Only Canceled or Errors
			// ends the wait early, by throwing. Any other status keeps it waiting.
			while (batchStatus != BatchStatus.Validated && batchStatus != BatchStatus.ValidatedWithWarnings)
			{
				if (batchStatus == BatchStatus.Canceled)
				{
					string msg = $"Batch {batchId} was unexpectedly canceled by a Viewpoint User during validation.";
					Log.Error(msg);
					throw new BatchInsertException(msg);
				}
				else if (batchStatus == BatchStatus.Errors)
				{
					// The error texts for this batch are read from bHQBE before throwing, so the
					// exception and the log carry the reasons validation failed.
					string[] batchErrors = GetBatchErrors(transaction, batchMonth, batchId);
					string msg = $"Batch {batchId} was validated unsucessfully and will be reversed. Errors:" + Environment.NewLine + string.Join(Environment.NewLine, batchErrors);
					Log.Error(msg);
					throw new BatchInsertException(msg);
				}
				await Task.Delay(TimeSpan.FromSeconds(10));
				batchStatus = GetBatchStatus(transaction, batchMonth, batchId);
			}
			if (autoPost)
			{
				//Post the batch
				PostBatch(transaction, postProcedureName, batchMonth, batchId);

				batchStatus = GetBatchStatus(transaction, batchMonth, batchId);
				// Posting is polled the same way. It succeeds only when the status reaches
				// Updated. Canceled or Errors throws, which leaves the transaction uncommitted.
				while (batchStatus != BatchStatus.Updated)
				{
					if (batchStatus == BatchStatus.Canceled)
					{
						string msg = $"Batch {batchId} was unexpectedly canceled by a Viewpoint User during posting.";
						Log.Error(msg);
						throw new BatchInsertException(msg);
					}
					else if (batchStatus == BatchStatus.Errors)
					{
						string msg = $"Batch {batchId} was posted unsucessfully and will be reversed.";
						Log.Error(msg);
						throw new BatchInsertException(msg);
					}
					await Task.Delay(TimeSpan.FromSeconds(10));
					batchStatus = GetBatchStatus(transaction, batchMonth, batchId);
				}

				Log.Info($"Batch {batchId} was Processed Successfully.");
			}
		}

		protected void ValidateBatch(IDbTransaction trans, string validationProcedureName, DateTime batchMonth, int batchNumber)
		{
			var parameters = new DynamicParameters(new { Company, Mth = batchMonth, batchNumber });
			// The APHB procedures are called without a @source parameter. All other tables pass
			// the form name as the source.
			if (TableName != "APHB")
			{
				parameters.Add("@source", FormName);
			}
			parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			//Validate Batch
			trans.Connection.Execute(validationProcedureName, parameters, trans, commandType: CommandType.StoredProcedure);

			int rCode = parameters.Get<int>("@rcode");
			// Only a zero return code means validation was accepted. Any other code throws with
			// the procedure's message.
			if (rCode == 0)
			{
				return;
			}
			else
			{
				string errMsg = parameters.Get<string>("@errmsg");
				string exMessage = $"Error validating batch: {errMsg}";
				Log.Error(exMessage);
				throw new BatchInsertException(exMessage);
			}
		}

		protected string[] GetBatchErrors(IDbTransaction trans, DateTime batchMonth, int batchNumber)
		{
			return trans.Connection.Query<string>(@"SELECT ErrorText 
FROM [bHQBE] WITH (NOLOCK) 
WHERE Co = @Company 
AND Mth = @batchMonth
AND BatchId = @batchNumber", new { batchMonth, Company, batchNumber }, trans).ToArray();
		}

		protected void PostBatch(IDbTransaction trans, string postProcedureName, DateTime batchMonth, int batchNumber)
		{
			var parameters = new DynamicParameters(new { Company, Mth = batchMonth, batchNumber, DateCloseBatch = DateTime.Today });
			// The same @source rule applies here as in validation.
			if (TableName != "APHB")
			{
				parameters.Add("@source", FormName);
			}
			parameters.Add("@errmsg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

			//Post Batch
			trans.Connection.Execute(postProcedureName, parameters, trans, commandType: CommandType.StoredProcedure, commandTimeout: 300);

			int rCode = parameters.Get<int>("@rcode");
			// Only a zero return code means the post was accepted.
			if (rCode == 0)
			{
				return;
			}
			else
			{
				string errMsg = parameters.Get<string>("@errmsg");
				string exMessage = $"Error posting Batch: {errMsg}";
				Log.Error(exMessage);
				throw new BatchInsertException(exMessage);
			}
		}

		protected BatchStatus GetBatchStatus(IDbTransaction trans, DateTime batchMonth, int batchNumber)
		{
			// NOLOCK is used so the status read does not wait behind locks held on bHQBC while the
			// batch is being processed.
			return trans.Connection.ExecuteScalar<BatchStatus>(@"SELECT [Status] 
FROM [bHQBC] WITH (NOLOCK) 
WHERE Co = @Company 
AND Mth = @batchMonth
AND BatchId = @batchNumber", new { batchMonth, Company, batchNumber }, trans);
		}

		protected CommitmentTaxInfo GetTaxInfo(string job, int company, int vendor, int vendorGroup, int taxGroup, bool isSubcontract = false)
		{
			CommitmentTaxInfo retVal = new CommitmentTaxInfo();

			const string GET_TAXCODE_FROM_VENDOR_SP = @"declare @basetaxon varchar(1),@taxcode varchar(100),@useDefaultTaxCode varchar(1);
	
	                        select @basetaxon=BaseTaxOn, @taxcode=TaxCode, @useDefaultTaxCode = UseTaxYN
	                        from bJCJM with (nolock) where JCCo=@company and Job=@job
	                        if @basetaxon = 'V'
		                        begin
			                        select @taxcode=TaxCode
			                        from bAPVM with (nolock) where VendorGroup=@vendorGroup and Vendor=@vendor
		                        end
  
	                        if @basetaxon = 'O'
		                        begin
			                        select @taxcode=isnull(TaxCode, @taxcode)
			                        from bAPVM with (nolock) where VendorGroup=@vendorGroup and Vendor=@vendor
		                        end
	                        if (@useDefaultTaxCode = 'N' AND @isSubcontract = 1)
		                        begin
			                        select @taxcode = null
		                        end
                        select @taxcode;";

			// These tax lookups open their own connections, outside any batch transaction, so they
			// do not see rows still uncommitted in a batch.
			using (SqlConnection conn = CreateOpenConnection())
			{
				retVal.TaxCode = conn.ExecuteScalar<string>(new CommandDefinition(
					GET_TAXCODE_FROM_VENDOR_SP,
					new { job, company, vendor, vendorGroup, isSubcontract }));
			}

			// With no tax code, rates are zero and TaxType stays null, and no tax code validation
			// is attempted.
			if (string.IsNullOrWhiteSpace(retVal.TaxCode))
			{
				retVal.GstTaxRate = 0;
				retVal.TaxRate = 0;
				retVal.TaxType = null;
				return retVal; //Return Default Valeus
			}

			using (SqlConnection conn = CreateOpenConnection())
			{
				// TaxType is 1 for companies whose default country is US, and 3 otherwise. It is
				// passed on to the tax code validation.
				retVal.TaxType = (int?)conn.ExecuteScalar<int>("SELECT TaxType = CASE WHEN DefaultCountry = 'US' THEN 1 ELSE 3 END FROM bHQCO WHERE HQCo = @company", new { company });
			}

			DynamicParameters parameters = new DynamicParameters(new { TaxGroup = taxGroup, TaxCode = retVal.TaxCode, TaxType = retVal.TaxType });
			parameters.Add("@gstrate", dbType: DbType.Double, direction: ParameterDirection.Output);
			parameters.Add("@taxrate", dbType: DbType.Double, direction: ParameterDirection.Output);
			parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 60);
			parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);


			using (SqlConnection conn = CreateOpenConnection())
			{
				conn.Execute("vspHQTaxCodeVal", parameters, commandType: CommandType.StoredProcedure);

				// Rates are read only on success. On failure, the procedure's message is logged
				// and thrown.
				if (parameters.Get<int>("@rcode") == 0)
				{
					// Rates come back as doubles and are converted to decimal for the caller.
					retVal.GstTaxRate = (decimal)parameters.Get<double>("@gstrate");
					retVal.TaxRate = (decimal)parameters.Get<double>("@taxrate");

					return retVal;
				}
				else
				{
					string errMsg = parameters.Get<string>("@msg");
					Log.Error("Error getting Tax Rates: " + errMsg);
					throw new BatchInsertException("Error getting default tax information: " + errMsg);
				}

			}
		}

		protected VendorTaxDetails GetTaxDetailsFromVendor(int vendor, int vendorGroup)
		{
			string sqlCommand = "select TaxCode,TaxGroup from bAPVM with (nolock) where VendorGroup=@vendorGroup and Vendor=@vendor";

			using (SqlConnection conn = CreateOpenConnection())
			{
				// QuerySingle throws unless exactly one vendor row matches the group and number.
				return conn.QuerySingle<VendorTaxDetails>(sqlCommand, new { vendor, vendorGroup });
			}
		}

		protected SqlConnection CreateOpenConnection()
		{
			SqlConnection conn = new SqlConnection(ConnectionString);
			conn.Open();
			return conn;
		}

		protected string ValidateUnitOfMeasure(string unitOfMeasure, IDbTransaction trans)
		{
			//We're given a unit of measure. Validate it. If it's not valid, we'll report the similar ones we can find.

			//Prevent premature null reference exceptions later on.
			if (string.IsNullOrWhiteSpace(unitOfMeasure))
			{
				throw new BatchInsertException("Unit of Measure must be present on line items.");
			}

			string[] allUoms = trans.Connection.Query<string>(@"SELECT UM FROM [bHQUM]", transaction: trans).ToArray();

			//1: if the record has been sent a clean unit of measure, take the exact match.
			string result = allUoms.SingleOrDefault(x => unitOfMeasure.Equals(x, StringComparison.Ordinal));

			if (result != null) //They gave us something good. Return it.
			{
				return result;
			}

			//2: if we can match while ignoring capitalization take that.
			string[] matchingUoms = allUoms.Where(x => unitOfMeasure.Equals(x, StringComparison.OrdinalIgnoreCase)).ToArray();

			// A single case-insensitive match is accepted and returned with the stored casing. For
			// example, "ea" returns "EA".
			if (matchingUoms.Length == 1) //The unit of measure is matching on case insensitive, there is a single match.
			{
				return matchingUoms.Single();
			}
			else if (matchingUoms.Length > 1)
			{
				//If they give us a unit of measure, we expect you to give us the proper amount of capitalization.
				throw new BatchInsertException($"We found more than one Unit of Measure matching {unitOfMeasure} in Viewpoint: {string.Join(", ", matchingUoms)}");
			}

			//3: They didn't give us a clean uom. Report the ones starting with the same letter.
			string[] startsWithMatchingUoms = allUoms.Where(x => x.StartsWith(unitOfMeasure.ToCharArray().First().ToString(), StringComparison.OrdinalIgnoreCase)).ToArray();

			string resultString = string.Join(", ", startsWithMatchingUoms);

			// An empty joined string means no code starts with that letter.
			if (!resultString.Any())
			{
				throw new BatchInsertException($"We found no Unit of Measures matching {unitOfMeasure} in Viewpoint.");
			}

			throw new BatchInsertException($"We found no Unit of Measures matching {unitOfMeasure} in Viewpoint but we have identified the following which are similar: {resultString}");
		}
		#endregion
	}
}
