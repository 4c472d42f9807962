/*
 * Loads purchase orders into the PO entry batch tables and separately reads back the key IDs of
 * posted purchase orders and their lines. For each order, InsertBatchRecordAsync rejects
 * duplicates and vendors without a key, adds one header row to bPOHB at the next batch sequence,
 * and then adds one bPOIB row per item built by GetPurchaseOrderLineInsertCommand, all on the
 * caller's transaction. The base class supplies Company, BatchMonth, CompanyConfig and the lookups
 * for tax, GL account, vendor number and unit of measure. Batch control rows in bHQBC are found or
 * created by the two batch helpers. FindKeyIdsAsync matches bPOHD by PO number and bPOIT by
 * one-based item number.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core;
using PriviNia.Core.Integrations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
    public class PurchaseOrderWriter : BatchInserterBase<PurchaseOrder>
    {
        /// <summary>
        /// Holds the job and phase formatters that turn raw job and phase codes into the form
        /// stored in the header and line rows.
        /// </summary>
        public ViewpointDatabaseMutator DatabaseMutator { get; }

        /// <summary>
        /// Passes the base class the fixed source "PO Entry", batch table "POHB" and the given
        /// batch month.
        /// </summary>
        public PurchaseOrderWriter(ILogger log, HQCoRecord companyConfig, string connectionString, ViewpointDatabaseMutator databaseMutator, DateTime batchMonth) : 
            base(log, connectionString, companyConfig, "PO Entry", "PO", "POHB", batchMonth)
        {
            DatabaseMutator = databaseMutator;
        }

        protected int CreatePurchaseOrderBatch(int month, int year)
        {
            using (var conn = CreateOpenConnection())
            {
                // The stored procedure creates the batch control row; the month is always the
                // first day of the given month and year.
                conn.Execute("bspHQBCInsert", new
                {
                    Company = Company,
                    Mth = new DateTime(year, month, 1),
                    Source = "PO Entry",
                    InUseBatchId = "POHB",
                    adjust = "N",
                    restrict = "N",
                    errmsg = (string)null,
                    InUseBy = (string)null,
                    Notes = (string)null
                }, commandType: CommandType.StoredProcedure);

                // @@IDENTITY gives the last identity value generated on this connection, which is
                // why the same open connection must be used for the lookup that follows.
                var keyId = conn.ExecuteScalar<int>("SELECT @@IDENTITY");

                // Turns the control row's KeyID into the BatchId that the header and line rows are
                // keyed by.
                return conn.ExecuteScalar<int>("SELECT BatchId FROM bHQBC WHERE KeyID = @keyId", new { keyId = keyId });
            }
        }

        protected int? FindOpenPurchaseOrderBatch(int month, int year)
        {
            // Matches only unlocked, open PO Entry batches for this company in the given month;
            // RTRIM allows for trailing padding in Source. ExecuteScalar takes the first row's
            // BatchId, or null when none match.
            const string sql = @"SELECT BatchId 
FROM bHQBC
WHERE Co = @Company
AND MONTH(Mth) = @month 
AND YEAR(Mth) = @year 
AND RTRIM(Source) = 'PO Entry' 
AND Status = 0
AND InUseBy IS NULL";

            return CreateOpenConnection().QueryThenClose(conn => conn.ExecuteScalar<int?>(sql, new { month, year, Company }));
        }
        
        /// <summary>
        /// Looks in the unposted batch headers first and then in the posted headers, so a PO number
        /// counts as taken in either place; the result is the KeyID found or null.
        /// </summary>
        protected int? PurchaseOrderExists(string number, IDbTransaction trans)
        {
            var parameters = new
            {
                Company = Company,
                Number = number
            };

            var keyId = trans.Connection.ExecuteScalar<int?>("SELECT KeyID FROM bPOHB WHERE Co = @Company AND PO = @number", parameters, trans);
            
            if (keyId == null)
                keyId = trans.Connection.ExecuteScalar<int?>("SELECT KeyID FROM bPOHD WHERE POCo = @Company AND PO = @number", parameters, trans);

            return keyId;
        }


        private CommandDefinition GetPurchaseOrderLineInsertCommand(
            PurchaseOrderItem poLine, 
            int companyNumber, 
            DateTime monthField, 
            int batchId, 
            int batchSequence,
            int lineItemNumber, 
            int materialGroup,
            string materialNumber, 
            string unitsOfMeasure, 
            int? jobCompany, 
            string jobNumber, 
            int phaseGroup, 
            string phaseNumber, 
            int costType,
            CommitmentTaxInfo taxInfo,
            IDbTransaction trans)
        {
            // The GL account falls back to the writer's Company when no job company is given.
            var glAccount = GetDefaultGlAccountForJobAndPhase(jobNumber, jobCompany ?? Company, phaseNumber, phaseGroup, costType, trans);

            // Fixed values: 'A' as the batch transaction type, item type 1, 'N' for receiving, and
            // zeros for all the committed and old tax columns; PostToCo and GLCo both take
            // companyNumber.
            const string poLineInsertSql = @"INSERT bPOIB (
                Co, 
                Mth, 
                JCCType, 
                BatchId, 
                BatchSeq, 
                POItem, 
                Description, 
                BatchTransType, 
                ItemType, 
                MatlGroup, 
                Material, 
                UM, 
                RecvYN, 
                PostToCo, 
                Job, 
                PhaseGroup, 
                OrigECM, 
                Phase, 
                GLCo, 
                OrigUnits, 
                OrigUnitCost, 
                OrigCost, 
                OrigTax, 
                JCCo, 
                JCCmtdTax, 
                OldJCCmtdTax, 
                JCRemCmtdTax, 
                OldJCRemCmtdTax, 
                OldTaxRate, 
                OldGSTRate, 
                TaxGroup, 
                TaxType, 
                TaxCode, 
                TaxRate, 
                GSTRate, 
                GLAcct
                ) VALUES (
                @companyNumber, 
                @monthField, 
                @costType, 
                @batchId, 
                @batchSequence, 
                @lineItemNumber, 
                @Description, 
                'A', 
                1, 
                @materialGroup, 
                @materialNumber, 
                @unitsOfMeasure, 
                'N', 
                @companyNumber, 
                @jobNumber, 
                @phaseGroup, 
                @ecm, 
                @phaseNumber, 
                @companyNumber, 
                @originalUnits, 
                @originalUnitCost, 
                @originalCost, 
                @origTax, 
                @jobCompany, 
                0, 
                0, 
                0, 
                0, 
                0, 
                0, 
                @taxGroup, 
                @taxType, 
                @taxCode, 
                @taxRate, 
                @gstRate, 
                @glAccount)";

            var poLineInsertCmdParameters = new
            {
                companyNumber = companyNumber,
                monthField = monthField,
                batchId = batchId,
                batchSequence = batchSequence,
                lineItemNumber = lineItemNumber,
                Description = poLine.Description?.Substring(0, poLine.Description.Length > 60 ? 60 : poLine.Description.Length),
                materialGroup = materialGroup,
                materialNumber = materialNumber,
                unitsOfMeasure = unitsOfMeasure,
                jobCompany = jobCompany,
                jobNumber = jobNumber,
                phaseGroup = phaseGroup,
                phaseNumber = phaseNumber,
                originalUnits = poLine.OriginalUnits,
                originalUnitCost = poLine.OriginalUnitCost,
                originalCost = poLine.OriginalCost,
                costType = costType,
                glAccount = glAccount,
                ecm = unitsOfMeasure == "LS" ? null : "E",

                origTax = poLine.OriginalCost * taxInfo.TaxRate,
                gstRate = taxInfo.GstTaxRate,
                taxRate = taxInfo.TaxRate,
                taxType = taxInfo.TaxType,
                taxCode = taxInfo.TaxCode,
                taxGroup = CompanyConfig.TaxGroup
            };

            // The command carries the transaction so the line joins the same unit of work as its
            // header.
            return new CommandDefinition(poLineInsertSql, poLineInsertCmdParameters, trans);
        }


        protected override async Task InsertBatchRecordAsync(PurchaseOrder po, int sequenceNumber, int batchId, IDbTransaction trans)
        {
            var conn = trans.Connection;

            // Check Purchase Order does not already exist in Viewpoint.
            var poExists = PurchaseOrderExists(po.PurchaseOrderNumber, trans) != null;

            if (poExists)
                throw new BatchInsertException("Purchase Order already exists in Viewpoint, so it will not be inserted.", DownloadErrorCode.DuplicateCode);

            if (po.Vendor?.KeyId == null)
            {
                const string message = "Purchase order cannot be downloaded - vendor has not been downloaded to Viewpoint.";
                Log.Error(message);
                throw new BatchInsertException(message);
            }

            // ISNULL turns an empty batch into 1 before adding 1, so the first header gets
            // sequence 2; with an existing maximum of 3 the next header gets 4. The trailing ?? 1
            // covers a null scalar.
            var seq = conn.ExecuteScalar<int?>(@"SELECT ISNULL(MAX(BatchSeq), 1) 
                                                FROM bPOHB 
                                                WHERE Co = @Company
                                                AND Mth = @monthField 
                                                AND BatchId = @batchId", new { Company, monthField = BatchMonth, batchId }, trans) + 1 ?? 1;


            // The header's job comes from the order's job; if it formats blank, the line loop
            // fills it from the lines.
            var jobNumber = DatabaseMutator.JobFormatter.GetFormattedValue(po.Job.JobCode);

            var vendorNumber = GetVendorNumberByKeyId(trans, po.Vendor.KeyId.Value);
            var group = po.Vendor.Group;

            const string poHeaderInsertSql = @"INSERT bPOHB (
                Co, 
                Mth, 
                BatchId, 
                BatchSeq, 
                BatchTransType, 
                PO, 
                VendorGroup, 
                Vendor, 
                Description, 
                OrderDate, 
                Status,
                JCCo,
                Job,
                CompGroup
                )
                VALUES (
                @Company, 
                @BatchMonth, 
                @batchId, 
                @seq, 
                'A', 
                @PurchaseOrderNumber, 
                @VendorGroup, 
                @Vendor, 
                @Description, 
                @OrderDate, 
                0,
                @JCCo,
                @Job,
                @CompGroup)
                SELECT SCOPE_IDENTITY()";


            // Passed as object so it can be handed to CommandDefinition; the header's description
            // uses the same 60-character cut as the lines.
            object headerCmdParameters = new
            {
                OrderDate = po.OrderDate,
                Description = po.Description?.Substring(0, po.Description.Length > 60 ? 60 : po.Description.Length),
                PurchaseOrderNumber = po.PurchaseOrderNumber,
                Company = Company,
                BatchMonth = BatchMonth,
                batchId = batchId,
                seq = seq,
                VendorGroup = group,
                Vendor = vendorNumber,
                JCCo = Company,
                Job = jobNumber,
                CompGroup = po.ComplianceGroup
            };

            // SCOPE_IDENTITY is returned but discarded; the call is only needed for the insert.
            conn.ExecuteScalar<int>(new CommandDefinition(poHeaderInsertSql, headerCmdParameters, trans));


            // Tax info is worked out once from the header's job and vendor and shared by every
            // line of this order.
            var taxInfo = GetTaxInfo(jobNumber, Company, vendorNumber, group, CompanyConfig.TaxGroup, false);
            var lineItems = po.PurchaseOrderItems.ToList();

            // Lines are written in InsertOrder sequence, while each line's item number comes from
            // its position in the unsorted list.
            foreach (var poLine in lineItems.OrderBy(x => x.InsertOrder))
            {
                // Only a blank job is replaced, so the first line that yields a job fixes it for
                // every later line of this order.
                jobNumber = string.IsNullOrWhiteSpace(jobNumber) ? DatabaseMutator.JobFormatter.GetFormattedValue(poLine.JobCode ?? poLine.JobPhase?.JobCode ?? poLine.JobPhase?.Job?.JobCode, null, null) : jobNumber;

                var companyForLineItems = Company;
                var phaseNumberForLineItems = DatabaseMutator.PhaseFormatter.GetFormattedValue(poLine.PhaseCode ?? poLine.JobPhase?.PhaseCode, null, null);
                var phaseGroupForLineItems = poLine.PhaseGroup ?? CompanyConfig.PhaseGroup;
                // An explicit cost type code wins; otherwise the reference id is parsed, and an
                // empty or missing id gives 0. A non-numeric id makes int.Parse throw a
                // FormatException.
                var costTypeForLineItems = poLine.CostTypeCode ?? (String.IsNullOrEmpty(poLine.CostType?.CostTypeReferenceId) ? 0 : int.Parse(poLine.CostType?.CostTypeReferenceId));
                var uomForLineItems = ValidateUnitOfMeasure(poLine.UnitOfMeasureAbbrev, trans);

                var cmd = GetPurchaseOrderLineInsertCommand(
                    poLine, 
                    Company, 
                    BatchMonth, 
                    batchId, 
                    seq, 
                    lineItems.IndexOf(poLine) + 1,
                    poLine.MatlGroup, 
                    poLine.MaterialCode, 
                    uomForLineItems, 
                    companyForLineItems, 
                    jobNumber, 
                    phaseGroupForLineItems, 
                    phaseNumberForLineItems, 
                    costTypeForLineItems, 
                    taxInfo,
                    trans);

                try
                {
                    conn.Execute(cmd);
                }
                catch (Exception e)
                {
                    // Reflects over the anonymous parameter object so the error lists every value,
                    // one per line, as in @batchId - 5 or @Description - "Pipe".
                    object lineCmdParameters = cmd.Parameters;
                    Type type = lineCmdParameters.GetType();
                    string commandText = cmd.CommandText;

                    var sqlParameters = string.Join(System.Environment.NewLine, type.GetProperties().Select(p =>
                    {
                        var val = p.GetValue(lineCmdParameters);
                        if (val is string) val = "\"" + val + "\"";
                        return $"@{p.Name} - {val}";
                    }));

                    // The original exception's message, the SQL and the parameter dump are wrapped
                    // in a new inner exception.
                    throw new BatchInsertException("An error occurred when trying to insert a Purchase Order line item.",
                        new Exception(e.Message + " SQL: " + commandText + " " + Environment.NewLine + " Parameters: " + sqlParameters));
                }
            }
        }


        /// <summary>
        /// Runs on a plain connection without a transaction and reads the posted tables, not the
        /// batch tables.
        /// </summary>
        protected override Task<IEnumerable<KeyIdContainer>> FindKeyIdsAsync(IEnumerable<PurchaseOrder> batchRecords, int batchId, IDbConnection conn)
        {
            var returnList = new List<KeyIdContainer>();

            foreach (var purchaseOrder in batchRecords)
            {
                var poKeyId = conn.ExecuteScalar<long>("SELECT KeyID FROM bPOHD WHERE PO = @PurchaseOrderNumber AND POCo = @Company", new { PurchaseOrderNumber = purchaseOrder.PurchaseOrderNumber, Company = Company });
                var lineItems = purchaseOrder.PurchaseOrderItems.ToList();

                // Item numbers are recomputed as the one-based position in InsertOrder sequence,
                // and each line's KeyID is fetched with its own query.
                var lineItemKeys = lineItems
                    .OrderBy(x => x.InsertOrder)
                    .Select((item, index) => conn.ExecuteScalar<long>("SELECT KeyID FROM bPOIT WHERE PO = @PurchaseOrderNumber AND POCo = @Company AND POItem = @Index", new { PurchaseOrderNumber = purchaseOrder.PurchaseOrderNumber, Company = Company, Index = index + 1 }))
                    .ToList();

                returnList.Add(new KeyIdContainer(purchaseOrder, poKeyId, lineItems, lineItemKeys));
            }

            // The work is done synchronously and the result is wrapped in a completed task.
            return Task.FromResult(returnList.AsReadOnly().AsEnumerable());
        }


    }
}
