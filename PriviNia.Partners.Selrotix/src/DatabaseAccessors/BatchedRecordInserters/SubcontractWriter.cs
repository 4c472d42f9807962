/*
 * Writes subcontracts and their items into Viewpoint's SL batch tables (bSLHB, bSLIB) inside the
 * caller's transaction, then reads back the KeyIDs of the posted rows from bSLHD and bSLIT.
 * InsertBatchRecordAsync rejects duplicates and subcontracts whose vendor or job cannot be
 * resolved. It inserts the header, then the items in InsertOrder, all sharing one batch sequence
 * number and one tax lookup. The batch helpers open their own connections, apart from any
 * transaction, so creating or finding a batch is not rolled back with the records.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using PriviNia.Core.Integrations;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Models;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
	public class SubcontractWriter : BatchInserterBase<Subcontract>
	{
		/// <summary>
		/// Supplies the job and phase formatters that turn raw codes into the Viewpoint job and
		/// phase values stored in the batch rows.
		/// </summary>
		public ViewpointDatabaseMutator DatabaseMutator { get; }

		protected override async Task InsertBatchRecordAsync(Subcontract subcontract, int sequenceNumber, int batchId, IDbTransaction trans)
		{
			IDbConnection conn = trans.Connection;
			// Runs before any insert, so a duplicate leaves the transaction untouched; a number
			// already in the batch or already posted counts as a duplicate.
			int? existingKeyId = SubcontractExists(subcontract.SubcontractNumber, trans);
			if (existingKeyId.HasValue)
			{
				string duplicateMessage = "Subcontract already exists in Viewpoint, so it will not be inserted.";
				base.Log.Warn(duplicateMessage, null, null);
				// The DuplicateCode tells callers this failure is a duplicate, unlike the other
				// failures here, which carry no code.
				throw new BatchInsertException(duplicateMessage, DownloadErrorCode.DuplicateCode);
			}
			Vendor vendor = subcontract.Vendor;
			if (vendor == null || !vendor.KeyId.HasValue)
			{
				string missingVendorMessage = "Subcontract cannot be downloaded - vendor has not been downloaded to Viewpoint.";
				base.Log.Error(missingVendorMessage, null, null);
				throw new BatchInsertException(missingVendorMessage);
			}
			// Viewpoint stores the vendor number, not our KeyId, so the KeyId is mapped to its
			// vendor number first.
			int vendorNumberByKeyId = GetVendorNumberByKeyId(trans, vendor.KeyId.Value);
			// The header and every item row use this one sequence, which ties the items to their
			// header within the batch month and batch.
			int nextBatchedItemSequenceNumber = GetNextBatchedItemSequenceNumber(trans, base.BatchMonth, batchId);
			ViewpointFormatter jobFormatter = DatabaseMutator.JobFormatter;
			string jobCode = subcontract.JobCode;
			if (jobCode == null)
			{
				jobCode = subcontract.Job?.JobCode;
			}
			// The explicit JobCode wins over the linked job's code; a null or unformattable code
			// gives an empty result and stops the insert below.
			string jobNumber = jobFormatter.GetFormattedValue(jobCode);
			if (string.IsNullOrEmpty(jobNumber))
			{
				string missingJobMessage = "Subcontract cannot be downloaded - job number has not been assigned.";
				base.Log.Error(missingJobMessage, null, null);
				throw new BatchInsertException(missingJobMessage);
			}
			// A job company of 0 is treated as unset and replaced by this writer's company; for
			// example, JobCompany 0 with no Job gives Company.
			int receivingCompany = subcontract.Job?.Company ?? subcontract.JobCompany;
			if (receivingCompany == 0)
			{
				receivingCompany = Company;
			}
			InsertSubcontract(conn, trans, BatchMonth, batchId, Company, nextBatchedItemSequenceNumber, subcontract.SubcontractNumber, receivingCompany, jobNumber, subcontract.Description, vendor.Group, vendorNumberByKeyId, subcontract.Notes, subcontract.MaxRetainagePercent, subcontract.MaxRetainageAmount, subcontract.StartDate, subcontract.ComplianceGroup);
			List<SubcontractItem> items = subcontract.SubcontractItems.ToList();
			decimal maxRetainagePercent = subcontract.MaxRetainagePercent;
			// Tax info is looked up once from the header's job and vendor and reused for every
			// item, so all items get the same tax code and rate.
			CommitmentTaxInfo taxInfo = GetTaxInfo(jobNumber, Company, vendorNumberByKeyId, vendor.Group, CompanyConfig.TaxGroup, true);
			{
				IEnumerator<SubcontractItem> enumerator = (from x in items
					orderby x.InsertOrder
					select x).GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						SubcontractItem current = enumerator.Current;
						// SLItem is the item's 1-based position in the unsorted list, although
						// items are written in InsertOrder; IndexOf returns the first equal item.
						int subcontractItemPosition = items.IndexOf(current) + 1;
						InsertSubcontractItem(conn, trans, BatchMonth, batchId, Company, nextBatchedItemSequenceNumber, subcontractItemPosition, current, maxRetainagePercent, taxInfo);
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
			}
		}

		protected override async Task<IEnumerable<KeyIdContainer>> FindKeyIdsAsync(IEnumerable<Subcontract> batchRecords, int batchId, IDbConnection conn)
		{
			List<KeyIdContainer> keyIds = new List<KeyIdContainer>();
			using IEnumerator<Subcontract> enumerator = batchRecords.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Subcontract rec = enumerator.Current;
				// Reads from the posted header table bSLHD, not the batch table, so it finds rows
				// only after the batch has been posted.
				long subcontractKeyId = conn.ExecuteScalar<long>("SELECT KeyID FROM bSLHD WHERE SL = @SubcontractNumber AND SLCo = @Company", new
				{
					SubcontractNumber = rec.SubcontractNumber,
					Company = Company
				});
				List<SubcontractItem> items = rec.SubcontractItems.ToList();
				// Each item KeyID is looked up by the 1-based rank of the item after sorting by
				// InsertOrder, and the list keeps that sorted order.
				List<long> itemKeyIds = items.OrderBy((SubcontractItem x) => x.InsertOrder).Select((SubcontractItem i, int index) => conn.ExecuteScalar<long>("SELECT KeyID FROM bSLIT WHERE SL = @SubcontractNumber AND SLCo = @Company AND SLItem = @Index", new
				{
					SubcontractNumber = rec.SubcontractNumber,
					Company = Company,
					Index = index + 1
				})).ToList();
				keyIds.Add(new KeyIdContainer(rec, subcontractKeyId, items, itemKeyIds));
			}
			return keyIds;
		}

		/// <summary>
		/// The source "SL Entry" and table "SLHB" are the same values CreateSubcontractBatch passes
		/// to bspHQBCInsert.
		/// </summary>
		public SubcontractWriter(ILogger logger, string connectionString, HQCoRecord companyConfig, ViewpointDatabaseMutator databaseMutator, DateTime batchMonth)
			: base(logger, connectionString, companyConfig, "SL Entry", "SL", "SLHB", batchMonth)
		{
			DatabaseMutator = databaseMutator;
		}

		protected int? FindOpenSubcontractBatch(int month, int year)
		{
			// Matches month and year separately, so any day within the month matches; Source is
			// right-trimmed before the comparison.
			string sql = "SELECT BatchId \r\n                            FROM bHQBC WHERE Co = @Company\r\n                            AND MONTH(Mth) = @month \r\n                            AND YEAR(Mth) = @year \r\n                            AND RTRIM(Source) = 'SL Entry' \r\n                            AND Status = 0";
			// ExecuteScalar gives null when no batch matches, and the first row's BatchId when
			// several do.
			return CreateOpenConnection().QueryThenClose((IDbConnection c) => c.ExecuteScalar<int?>(sql, new
			{
				month = month,
				year = year,
				Company = Company
			}));
		}

		protected int CreateSubcontractBatch(int month, int year)
		{
			using SqlConnection sqlConnection = CreateOpenConnection();
			string sql = "bspHQBCInsert";
			var param = new
			{
				Co = Company,
				Month = new DateTime(year, month, 1),
				Source = "SL Entry",
				TableName = "SLHB",
				adjust = "N",
				BatchIdOut = "N",
				PrGroup = (string)null,
				PrEndDate = (string)null,
				ErrMsg = (string)null
			};
			CommandType? commandType = CommandType.StoredProcedure;
			// The stored procedure adds the batch row, and the new KeyID is read with @@IDENTITY
			// on this same connection right after, before any other statement.
			sqlConnection.Execute(sql, param, null, null, commandType);
			string identitySql = "SELECT @@IDENTITY";
			int? identityCommandTimeout = null;
			commandType = null;
			// @@IDENTITY is the last identity created on this connection in any scope, so it is
			// the KeyID only if the procedure's last identity insert is the batch row.
			int batchKeyId = sqlConnection.ExecuteScalar<int>(identitySql, null, null, identityCommandTimeout, commandType);
			string batchIdSql = "SELECT BatchId FROM bHQBC WHERE KeyID = @keyId";
			var batchIdParam = new
			{
				keyId = batchKeyId
			};
			int? batchIdCommandTimeout = null;
			commandType = null;
			// Turns the bHQBC KeyID into the BatchId that the batch tables use.
			return sqlConnection.ExecuteScalar<int>(batchIdSql, batchIdParam, null, batchIdCommandTimeout, commandType);
		}

		protected int? SubcontractExists(string number, IDbTransaction trans)
		{
			var param = new
			{
				Company = Company,
				number = number
			};
			// The posted table bSLHD is queried only when the batch table bSLHB has no row for the
			// number; the result is whichever KeyID is found first, or null.
			return trans.Connection.ExecuteScalar<int?>("SELECT KeyID FROM bSLHB WHERE Co = @Company AND SL = @number", param, trans, null, null) ?? trans.Connection.ExecuteScalar<int?>("SELECT KeyID FROM bSLHD WHERE SLCo = @Company AND SL = @number", param, trans, null, null);
		}

		private void InsertSubcontract(IDbConnection connection, IDbTransaction transaction, DateTime month, int batchId, int company, int batchSeq, string subcontractNumber, int jobCompany, string jobNumber, string description, int vendorGroup, int vendorNumber, string notes, decimal retainagePercent, decimal retainageAmount, DateTime? startDate, string compGroup)
		{
			// Adds the header row with BatchTransType 'A', Status 0, ApprovalRequired 'N' and
			// MaxRetgAmt 0; startDate becomes OrigDate.
			CommandDefinition command = new CommandDefinition("insert bSLHB ( Mth, BatchId, [Co],[BatchSeq],\r\n[BatchTransType],[SL],[JCCo],[Job],[Description],\r\n[VendorGroup],[Vendor],[Status],[OrigDate],\r\n[ApprovalRequired],[MaxRetgPct],[MaxRetgAmt],[InclACOinMaxYN],[MaxRetgDistStyle],[Notes],[CompGroup]) \r\nvalues (@month, @batchId,@company,@batchSeq,\r\n'A',@subcontractNumber,@jobCompany,@jobNumber,@description,\r\n@vendorGroup,@vendorNumber,\r\n0,@startDate,'N',@retainagePercent,0,'Y','C',@notes,@compGroup)\r\nSELECT SCOPE_IDENTITY()", new
			{
				month = month,
				batchId = batchId,
				company = company,
				batchSeq = batchSeq,
				subcontractNumber = subcontractNumber,
				jobCompany = jobCompany,
				jobNumber = jobNumber,
				description = description?.Substring(0, (description.Length <= 60) ? description.Length : 60),
				vendorGroup = vendorGroup,
				vendorNumber = vendorNumber,
				startDate = startDate,
				notes = notes,
				retainagePercent = retainagePercent,
				compGroup = compGroup
			}, transaction, null, null, CommandFlags.Buffered);
			connection.Execute(command);
		}

		private void InsertSubcontractItem(IDbConnection connection, IDbTransaction trans, DateTime month, int batchId, int company, int batchSeq, int subcontractItemPosition, SubcontractItem item, decimal defaultRetainage, CommitmentTaxInfo taxInfo)
		{
			string sql = "insert bSLIB (Co, Mth, BatchId, BatchSeq, SLItem,\r\nBatchTransType, ItemType, AddonPct, JCCo, Job, PhaseGroup, Phase, JCCType, Description,\r\nUM, GLCo, GLAcct, WCRetPct, SMRetPct, VendorGroup, OrigUnits, OrigUnitCost,\r\nOrigCost, Notes, JCCmtdTax, OldJCCmtdTax, OldTaxRate, OldGSTRate,\r\nJCRemCmtdTax, OldJCRemCmtdTax,TaxGroup,TaxType,TaxCode, TaxRate, GSTRate,OrigTax)\r\nvalues (@Co, @Mth, @BatchId, @BatchSeq, @SLItem,\r\n'A', 1, 0, @JCCo, @Job, @PhaseGroup, @Phase, @JCCType, @Description,\r\n@UM, @GLCo, @GLAcct, @Retainage, 0, @VendorGroup, @OrigUnits, @OrigUnitCost,\r\n@OrigCost, @Notes, 0, 0, 0, 0, \r\n0, 0,@taxGroup,@taxType, @taxCode, @taxRate, @gstRate,@origTax)";
			// The job code is tried from the item, then from its phase, then from the phase's job,
			// then from the item's job; the first non-null one is formatted.
			string jobNumber = DatabaseMutator.JobFormatter.GetFormattedValue(item.JobCode ?? item.JobPhase?.JobCode ?? item.JobPhase?.Job?.JobCode ?? item.JobCode ?? item.Job?.JobCode);
			// As with the header, a resolved company of 0 falls back to the header's company.
			int jobCompany = item.JobPhase?.Job?.Company ?? item.JobPhase?.JCCo ?? item.JobCompany;
			if (jobCompany == 0)
			{
				jobCompany = company;
			}
			string compPhaseCode = item.PhaseCode ?? item.JobPhase?.PhaseCode;
			string phase = DatabaseMutator.PhaseFormatter.GetFormattedValue(compPhaseCode);
			int phaseGroup = item.JobPhase?.Group ?? item.PhaseGroup;
			// A non-empty CostTypeReferenceId is parsed as the cost type, e.g. "3" gives 3, and it
			// overrides CostTypeCode; non-numeric text makes int.Parse throw a FormatException.
			int? costTypeReference = string.IsNullOrEmpty(item.CostType?.CostTypeReferenceId) ? ((int?)null) : new int?(int.Parse(item.CostType.CostTypeReferenceId));
			int costType = costTypeReference ?? item.CostTypeCode;
			string unitOfMeasure = ValidateUnitOfMeasure(item.UnitOfMeasureAbbrev, trans);
			// The GL account is looked up with the writer's company and the company's configured
			// phase group, not the item's job company or phase group.
			string defaultGlAccount = GetDefaultGlAccount(jobNumber, Company, phase, CompanyConfig.PhaseGroup, costType, trans);
			// GLCo is set to the job company. WCRetPct gets the header's MaxRetainagePercent for
			// every item.
			connection.Execute(sql, new
			{
				Co = company,
				Mth = month,
				BatchId = batchId,
				BatchSeq = batchSeq,
				SLItem = subcontractItemPosition,
				JCCo = jobCompany,
				Job = jobNumber,
				PhaseGroup = phaseGroup,
				Phase = phase,
				JCCType = costType,
				Description = item.Description?.Substring(0, (item.Description.Length <= 60) ? item.Description.Length : 60),
				UM = unitOfMeasure,
				GLCo = jobCompany,
				GLAcct = defaultGlAccount,
				VendorGroup = item.VendorGroup,
				OrigUnits = item.OriginalUnits,
				OrigUnitCost = item.OriginalUnitCost,
				OrigCost = item.OriginalCost,
				Notes = item.Notes,
				Retainage = defaultRetainage,
				origTax = item.OriginalCost * taxInfo.TaxRate,
				gstRate = taxInfo.GstTaxRate,
				taxRate = taxInfo.TaxRate,
				taxCode = taxInfo.TaxCode,
				taxType = taxInfo.TaxType,
				taxGroup = CompanyConfig.TaxGroup
			}, trans, null, null);
		}
	}
}
