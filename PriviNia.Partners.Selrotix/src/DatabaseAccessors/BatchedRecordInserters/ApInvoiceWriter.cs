/*
 * Writes accounts-payable invoices and their lines into a Viewpoint AP Entry batch.
 * InsertBatchRecordAsync receives an open transaction and inserts a bAPHB header with a zero
 * total. It then builds and runs one bAPLB insert per line, reads the computed total back through
 * a stored procedure, and updates the header with it. GetApInvoiceLineVpInsertCommand branches on
 * LineType 1 to 8 to fill in job, inventory, equipment, purchase order, subcontract or service
 * fields, derive a GL account and work out tax, changing the line object as it goes. The vendor's
 * pay-terms discount rate, found for the header, flows into every line's discount and tax basis.
 * Header key ids collect in KeyIds and are returned by FindKeyIdsAsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Dapper;
using GnetLogger;
using GnetLogger.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;
using PriviNia.Partners.Selrotix.SqlHelper;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters
{
    /// <summary>
    /// Inserts AP Invoices and AP Invoice Line Items into the AP Entry batch source.
    /// </summary>
    public class ApInvoiceWriter : BatchInserterBase<ApInvoiceVp>
    {
        /// <summary>
        /// The mutator class that handles database operations.
        /// </summary>
        public ViewpointDatabaseMutator DatabaseMutator { get; }
        /// <summary>
        /// A handler for performing special SQL queries.
        /// </summary>
        public ViewpointSqlHelper SqlHelper { get; }
        /// <summary>
        /// Formats GL account strings against the bGLAcct type; only miscellaneous lines (LineType
        /// 3) that already carry an account are passed through it.
        /// </summary>
        public ViewpointFormatter AccountFormatter { get; }

        /// <summary>
        /// Collects one entry per inserted invoice header, pairing the invoice with the KeyID from
        /// SCOPE_IDENTITY. Nothing in this class removes entries, so the list grows for as long as
        /// this writer instance is used.
        /// </summary>
        public List<KeyIdContainer> KeyIds { get; }

        /// <param name="databaseMutator">An instance of database mutator class.</param>
        public ApInvoiceWriter(
            ILogger log,
            HQCoRecord companyConfig,
            string connectionString,
            ViewpointDatabaseMutator databaseMutator,
            DateTime batchMonth)
            : base(log, 
                  connectionString, 
                  companyConfig, 
                  "AP Entry", 
                  "AP",
                  "APHB",
                  batchMonth)
        {
            // Kept for callers; no method shown here uses it.
            DatabaseMutator = databaseMutator;

            // The helper shares the writer's connection string and logger; its connections are
            // used for GL account formatting on miscellaneous lines.
            SqlHelper = new ViewpointSqlHelper(connectionString, log);

            // Built once and reused for every line, so all formatted accounts go through the same
            // helper instance.
            AccountFormatter = new ViewpointFormatter("bGLAcct", SqlHelper, log);

            // Starts empty; InsertBatchRecordAsync appends to it and FindKeyIdsAsync hands it
            // back.
            KeyIds = new List<KeyIdContainer>();
        }

        /// <summary>
        /// Creates a new AP Invoice batch using the Viewpoint stored procedures.
        /// </summary>
        protected int CreateApInvoiceBatch(int month, int year)
        {
            // The connection is disposed at the end of the using block, so the identity read and
            // the BatchId lookup must run on this same connection, right after the procedure.
            using (var conn = CreateOpenConnection())
            {
                // The procedure creates the batch control row in bHQBC for the first day of the
                // given month. Adjust and OnCostYN are fixed at "N", and no user is marked as
                // holding the batch.
                conn.Execute("bspHQBCInsert", new
                {
                    Co = Company,
                    Mth = new DateTime(year, month, 1),
                    Source = "AP Entry",
                    TableName = "APHB",
                    Adjust = "N",
                    OnCostYN = "N",
                    InUseBy = (string)null,
                    Notes = (string)null,
                    Status = (string)null
                }, commandType: CommandType.StoredProcedure);

                // Reads the identity value produced by the insert on this connection. It is then
                // used only to find the row's BatchId.
                int keyId = conn.ExecuteScalar<int>("SELECT @@IDENTITY");

                // Returns the BatchId of the row just created. For example, a KeyID of 5120 leads
                // to a BatchId such as 37, which later inserts must use.
                return conn.ExecuteScalar<int>("SELECT BatchId FROM bHQBC WHERE KeyID = @keyId", new
                {
                    keyId,
                });
            }
        }

        /// <summary>
        /// Finds an AP Invoice batch to see if any exist and are available for insertion.
        /// </summary>
        /// <returns>Null or a id of an available batch.</returns>
        protected int? FindOpenApInvoiceBatch(int month, int year)
        {
            //Find a batch that has no errors.
            const string sql = @"SELECT BatchId 
FROM bHQBC
WHERE Co = @Company
AND MONTH(Mth) = @month 
AND YEAR(Mth) = @year 
AND RTRIM(Source) = 'AP Entry' 
AND Status = 0
AND InUseBy IS NULL";
            // Runs on its own connection and returns the first BatchId that matches: same company,
            // month and year, source "AP Entry" after trimming, Status 0, and not held by any
            // user. With no ORDER BY, which batch wins among several matches is not fixed.
            // ExecuteScalar returns null when no row matches, which callers read as "no open
            // batch".
            return CreateOpenConnection().QueryThenClose(c => c.ExecuteScalar<int?>(
                sql,
                new
                {
                    month,
                    year,
                    Company,
                }));
        }

        /// <summary>
        /// Uses material, location, company and group to read the inventory material's last ECM,
        /// the location's tax group and code, and the HQ material's Taxable flag. Only the LineType
        /// 2 branch calls it.
        /// </summary>
        private InventoryLineMaterialDetail FindMaterialDetailsForInventoryLine(int inCo, string material, string location, int matlGroup)
        {
            // Joins inventory material (bINMT) to its location (bINLM) on Loc and INCo, and to the
            // HQ material master (bHQMT) on Material and MatlGroup, so a material missing from any
            // of the three tables returns no row.
            const string sql = @"SELECT bINMT.LastECM,
 bINLM.TaxGroup,
 bINLM.TaxCode,
 bHQMT.Taxable
FROM bINMT 
INNER JOIN bINLM ON
bINMT.Loc = bINLM.Loc
AND bINMT.INCo = bINLM.INCo
INNER JOIN bHQMT ON
bINMT.Material = bHQMT.Material
AND bINMT.MatlGroup = bHQMT.MatlGroup
WHERE bINMT.INCo = @inCo
AND bINMT.Loc = @location 
AND bINMT.MatlGroup = @matlGroup 
AND bINMT.Material = @material";
            // QuerySingle throws InvalidOperationException when there are zero rows or more than
            // one row, so an inventory line whose material is not set up at that location stops
            // the line build.
            return CreateOpenConnection().QueryThenClose(c => c.QuerySingle<InventoryLineMaterialDetail>(sql, new
            {
                inCo,
                location,
                material,
                matlGroup,
            }));
        }

        /// <summary>
        /// Finds the equipment and cost code for an equipment work order item. LineType 5 calls it
        /// only when the line lacks either value.
        /// </summary>
        private EquipmentWorkOrderItemDetail FindEMWIData(int emCo, string wo, int? woItem)
        {
            // WorkOrder is trimmed on both sides in SQL and the argument is trimmed in C#, so
            // padded work order codes still match.
            const string sql = @"SELECT Equipment, CostCode
FROM bEMWI
WHERE EMCo = @emCo
AND LTRIM(RTRIM(WorkOrder)) = @wo 
AND WOItem = @woItem";

            // Opens its own connection, so this lookup does not run inside the invoice
            // transaction.
            using (var conn = CreateOpenConnection())
            {
                // Both "no row" and "several rows" end up as one InvalidOperationException
                // carrying the company, work order and item. The original message is not kept.
                try
                {
                    // QuerySingleOrDefault gives null on no rows and throws on more than one. The
                    // null case is turned into an exception below so it is caught with the other
                    // case.
                    var eqwi = conn.QuerySingleOrDefault<EquipmentWorkOrderItemDetail>(sql, new
                    {
                        emCo,
                        wo = wo.Trim(),
                        woItem,
                    });

                    // A null result must not reach the caller, because LineType 5 reads Equipment
                    // and CostCode straight from it.
                    if (eqwi == null)
                    {
                        throw new InvalidOperationException(
                            "Could not find a Equipment Work Order Item.");
                    }

                    // At this point the item exists and is unique for the company, work order and
                    // item.
                    return eqwi;
                }
                catch (InvalidOperationException)
                {
                    // Rethrows with the identifying fields so a failed line can be traced back to
                    // its work order item.
                    throw new InvalidOperationException(
                        $"Error when attempting to retrieve the Equipment WorkOrder Item Details " +
                        $"EMCo: {emCo} WorkOrder: {wo} WorkOrderItem: {woItem}.");
                }
            }
        }

        /// <summary>
        ///  Define vAPCO.UseTaxDiscountYN
        /// </summary>
        /// <param name="apco">AP Company</param>
        /// <returns>Boolean</returns>
        protected bool UseTaxDiscount(int apco)
        {
            // Reads the AP company's UseTaxDiscountYN flag on a separate connection.
            const string sql = @"SELECT UseTaxDiscountYN FROM bAPCO WHERE APCo = @apco";
            // True only when the stored value is exactly "Y"; a missing row or any other value
            // gives false. The line builder calls this once per taxable line.
            return CreateOpenConnection().QueryThenClose(c => c.ExecuteScalar<string>(sql, new
            {
                apco = apco
            })) == "Y";
        }

        /// <summary>
        /// Builds the parameterised bAPLB insert for one invoice line. It resolves the GL account
        /// and tax by LineType and writes the resolved values back into apLine, because later steps
        /// read them from there. Each type branch adds its own extra column and value lists.
        /// LineTypes 3, 4 and 5 then share a vendor-based tax step. Lines of any other type get
        /// only the base columns.
        /// </summary>
        private CommandDefinition GetApInvoiceLineVpInsertCommand(ApInvoiceLineVp apLine, int companyNumber,
            DateTime invDate,  DateTime monthField, int batchId, int batchSequence, int lineNumber, int vendorGroup, int vendor, decimal discountrate, IDbTransaction trans)
        {
            // These two strings must list columns and parameters in the same order. Each type
            // branch replaces them with a matching pair that is appended to the base insert.
            var columnsAdditions = "";
            var valuesAdditions = "";
            // Holds the ECM unit-of-measure code. It is replaced only by inventory lines (LastECM)
            // and purchase-order lines (CurECM); every other type sends the '\0' character.
            char? emecm = '\0';


            // Starting tax state: taxable when the line brings its own tax code, with the tax type
            // defaulting to 1. Each branch below may widen or replace this state using job,
            // material, vendor, PO, subcontract or scope data.
            ApInvoiceLineTaxRateDetails taxRateDetails = new ApInvoiceLineTaxRateDetails
            {
                Taxable = !string.IsNullOrWhiteSpace(apLine.TaxCode),
                TaxCode = apLine.TaxCode,
                TaxType = apLine.TaxType ?? 1,
            };

            //Get GL account for expense (line type 1)
            if (apLine.LineType == 1)
            {
                //JCCo on AP data exports is often Null so we will set 
                //it to the Company number of the Job referenced in the line.
                if (apLine.Job == null)
                {
                    // An expense line cannot proceed without a Job, because both JCCo and JobCode
                    // fall back to the job's values.
                    throw new InvalidOperationException(
                        $"AP Line Service DB ID {apLine.ServiceDbId} is missing the Job. Please ensure that the AP Line has a Job associated to the record.");
                }

                // Treats 0 the same as null, so a line exported with JCCo 0 takes the job's
                // company instead.
                if (!apLine.JCCo.HasValue || apLine.JCCo == 0)
                    apLine.JCCo = apLine.Job?.Company;

                //PhaseCode cannot be null for expenses.
                if (string.IsNullOrWhiteSpace(apLine.JobCode))
                    apLine.JobCode = apLine.Job?.JobCode;

                //Retrieve the default GL account for the job and phase that's in the Viewpoint database.
                apLine.GlAccount =
#pragma warning disable 618
                    GetDefaultGlAccountForJobAndPhase(
                        apLine.JobCode,
                        apLine.JCCo.Value,
                        apLine.PhaseCode,
                        apLine.PhaseGroup ?? CompanyConfig.PhaseGroup,
                        apLine.JCCType ?? throw new InvalidOperationException(
                            $"AP Line Service DB ID {apLine.ServiceDbId} is missing the JC Cost Type (field JCCType). Please ensure that the AP Line has a Cost Type associated to the record."),                        
                        trans);

                //The above method will only grab the values if the job currently exists inside Viewpoint.
                //This means we must find the tax information against the job and the AP Invoice total (assuming the tax code being supplied is not null).
                taxRateDetails.TaxGroup = CompanyConfig.TaxGroup;
                // Looks up job- and vendor-level tax info. It passes the company tax group set
                // just above, so CompanyConfig.TaxGroup must have a value here, otherwise .Value
                // throws.
                var taxDetails = GetTaxInfo(apLine.JobCode, apLine.JCCo.Value, vendor, vendorGroup, taxRateDetails.TaxGroup.Value, false);
                // The line becomes taxable if either the line itself or the job/vendor lookup
                // gives a tax code.
                taxRateDetails.Taxable = taxRateDetails.Taxable || !string.IsNullOrWhiteSpace(taxDetails.TaxCode);
                if (taxRateDetails.Taxable)
                {
                    // The line's own tax code and type win over the lookup, and the type falls
                    // back to 1. A null rate from GetTaxRate is stored as 0.
                    taxRateDetails.TaxRate = GetTaxRate(taxRateDetails.TaxCode ?? taxDetails.TaxCode, invDate,
                    taxRateDetails.TaxGroup.Value, taxRateDetails.TaxType ?? taxDetails.TaxType ?? 1, trans) ?? 0;
                    // The chosen code and type are written back so the insert uses the same values
                    // the rate was computed with.
                    taxRateDetails.TaxCode = taxRateDetails.TaxCode ?? taxDetails.TaxCode;
                    taxRateDetails.TaxType = taxRateDetails.TaxType ?? taxDetails.TaxType;
                }

                // Expense lines add the job-cost columns. VendorGroup comes from the invoice
                // header, not from the line.
                columnsAdditions = ", JCCo, Job, Phase, JCCType, PhaseGroup, VendorGroup";
                valuesAdditions = ", @jcco, @job, @phase, @jCCType, @phaseGroup, @vendorGroup";
            }
            // Inventory lines take their company from the line, or else from the batch company
            // passed in. The same company is used for the GL lookup, the material lookup and the
            // INCo column.
            if (apLine.LineType == 2)
            {
                //Grab the INCo and Loc from the parent AP Invoice
                //INCo cannot be NULL for inventory.
                var inventoryCompanyNumber = apLine.INCo ?? companyNumber;

                //Attempt to use that value to pull the default Material GL Account to be used.
                apLine.GlAccount =
#pragma warning disable 618
                    GetDefaultGlAccountForInventory(inventoryCompanyNumber, apLine.Loc, apLine.Material,
                        apLine.MaterialGroup ?? CompanyConfig.MatlGroup, trans);

                //By using the values given we can determine the tax applicability by checking the material.
                var materialDetails =
#pragma warning disable 618
                    FindMaterialDetailsForInventoryLine(inventoryCompanyNumber, apLine.Material, apLine.Loc,
                        apLine.MaterialGroup ?? CompanyConfig.MatlGroup);

                //Because of the foreign keys in Viewpoint (found by poking around in the DB) we typically will only get here if the taxable value is N.
                taxRateDetails.Taxable = materialDetails.Taxable == "Y" || !string.IsNullOrWhiteSpace(taxRateDetails.TaxCode);
                // Taxable here if the HQ material is flagged "Y" or the line already has a code.
                // In that case the line's code wins over the location's code, and the location's
                // tax group wins over the company's.
                if (taxRateDetails.Taxable)
                {
                    // Sales tax type 1 is the default when the line gives no type.
                    taxRateDetails.TaxType = taxRateDetails.TaxType ?? 1; //Indicate sales tax is being used
                    // If the line had no code and the location has none either, TaxCode stays null
                    // and is passed to GetTaxRate that way.
                    taxRateDetails.TaxCode = taxRateDetails.TaxCode ?? materialDetails.TaxCode;
                    // Overrides any earlier group because the material's location decides the
                    // group for inventory lines.
                    taxRateDetails.TaxGroup = materialDetails.TaxGroup ?? CompanyConfig.TaxGroup;
                    // Rates come from the tax code validation procedure as of the invoice date; a
                    // null result is stored as 0.
                    taxRateDetails.TaxRate = GetTaxRate(taxRateDetails.TaxCode, invDate,
                        taxRateDetails.TaxGroup.Value, taxRateDetails.TaxType.Value, trans) ?? 0;
                }
                // The material's last ECM becomes the ECM column for this inventory line.
                emecm = materialDetails.LastECM;
                // Written back so the INCo parameter matches the company the lookups used.
                apLine.INCo = inventoryCompanyNumber;

                // Inventory lines add the inventory columns, including the ECM value taken above.
                columnsAdditions = ", INCo, Loc, Material, MatlGroup, ECM";
                valuesAdditions = ", @inCo, @loc, @material, @matlGroup, @ecm";
            }

            // Miscellaneous lines keep their own GL account and only have it reformatted; a blank
            // or whitespace account is left as it is.
            if (apLine.LineType == 3) //Miscellaneous
            {
                // A new connection from the helper is used only for formatting and is disposed
                // right away. It is not part of the invoice transaction.
                using (var conn = SqlHelper.CreateNewConnection())
                {
                    // The null-conditional Trim means a null account skips formatting instead of
                    // throwing.
                    if (!string.IsNullOrEmpty(apLine.GlAccount?.Trim()))
                    {
                        // Replaces the raw account with the formatted value returned by the
                        // bGLAcct formatter.
                        apLine.GlAccount = AccountFormatter.GetFormattedValue(apLine.GlAccount, conn);
                    }
                }
            }

            // Equipment lines take their company from the line or from the batch company, and
            // derive the GL account from equipment, cost type and cost code.
            if (apLine.LineType == 4) //Equipment
            {
                // The line's EMCo wins; otherwise the company number passed in is used.
                var equipmentCompanyNumber = apLine.EMCo ?? companyNumber;

#pragma warning disable 618
                // The company's EM group is always used here; the line has no group of its own.
                apLine.GlAccount = GetDefaultGlAccountForEquipment(equipmentCompanyNumber, CompanyConfig.EMGroup,
                    apLine.EMCType, apLine.CostCode, apLine.Equip, trans);

                // Written back so the emCo parameter matches the company used for the GL lookup.
                apLine.EMCo = equipmentCompanyNumber;

                // Equipment lines add the EM columns; EMGroup is filled from company config.
                columnsAdditions = ", EMCo, EMGroup, Equip, EMCType";
                valuesAdditions = ", @emCo, @emGroup, @equip, @emCType";
            }

            // Work order lines fill a missing Equip or CostCode from the work order item before
            // the GL account is derived.
            if (apLine.LineType == 5) //Equipment Work Order
            {
                // The line's EMCo wins; otherwise the company number passed in is used.
                var emCo = apLine.EMCo ?? companyNumber;

                // The lookup runs only when Equip or CostCode is blank, and throws if the item is
                // missing. The next two lines read emWoItemData only in those same blank cases, so
                // they never touch the null result.
                var emWoItemData = (string.IsNullOrWhiteSpace(apLine.Equip) || string.IsNullOrWhiteSpace(apLine.CostCode)) ? FindEMWIData(emCo, apLine.WO, apLine.WOItem) : null;
                // A value supplied on the line is kept as it is. For example, a line with Equip
                // "E-12" and no CostCode keeps "E-12" and takes only the cost code from the work
                // order item.
                apLine.Equip = !string.IsNullOrWhiteSpace(apLine.Equip) ? apLine.Equip : emWoItemData.Equipment;
                apLine.CostCode = !string.IsNullOrWhiteSpace(apLine.CostCode) ? apLine.CostCode : emWoItemData.CostCode;

                // The GL account needs the filled-in equipment and cost code, so this call has to
                // come after the two lines above.
                apLine.GlAccount = GetDefaultGlAccountForEquipment(emCo, CompanyConfig.EMGroup, apLine.EMCType,
                    apLine.CostCode, apLine.Equip, trans);

                // Written back so the emCo parameter matches the company used for the lookups.
                apLine.EMCo = emCo;

                // Work order lines add the work order columns together with the equipment columns.
                columnsAdditions = ", EMCo, WO, WOItem, EMCType,EMGroup, Equip";
                valuesAdditions = ", @emCo, @wO, @wOItem, @emCType,@emGroup, @equip";
            }

            // Miscellaneous, equipment and work order lines take their tax default from the vendor
            // instead of from a job or material. Taxable is recomputed here from the vendor's code
            // and the line's own code.
            if (new List<int> { 3, 4, 5 }.Contains(apLine.LineType.GetValueOrDefault()))
            {
                // Uses the vendor and vendor group from the invoice header.
                var miscInfo = GetTaxDetailsFromVendor(vendor, vendorGroup);
                // The line is taxable if either the vendor or the line supplies a tax code.
                taxRateDetails.Taxable = !string.IsNullOrWhiteSpace(miscInfo.TaxCode) || !string.IsNullOrWhiteSpace(taxRateDetails.TaxCode);
                // TaxType already has a value from the initial default of 1, so .Value is safe.
                // The vendor's TaxGroup must be set, though, or .Value throws.
                if (taxRateDetails.Taxable)
                {
                    // The vendor's tax group replaces any earlier group for these line types.
                    taxRateDetails.TaxGroup = miscInfo.TaxGroup;
                    // The line's own code wins over the vendor's.
                    taxRateDetails.TaxCode = taxRateDetails.TaxCode ?? miscInfo.TaxCode;
                    // A null rate from the procedure is stored as 0.
                    taxRateDetails.TaxRate = GetTaxRate(taxRateDetails.TaxCode, invDate,
                        taxRateDetails.TaxGroup.Value, taxRateDetails.TaxType.Value, trans) ?? 0;
                }
            }

            // Purchase-order lines copy nearly all coding from the matching PO item line. This
            // includes job, equipment, inventory, service, GL and tax fields, so values the line
            // carried for those fields are overwritten.
            if (apLine.LineType == 6)
            {
#pragma warning disable 618
                // Both the PO number and the PO item are needed; the PO item line can be looked up
                // if it is missing.
                if (string.IsNullOrWhiteSpace(apLine.Po) || apLine.PoItem == null)
                {
                    // The message includes the PO fields, with NULL shown for missing ones, so the
                    // failing export record can be found.
                    string msg = $"AP Line Service DB ID {apLine.ServiceDbId} with LineType 6 (Purchase Order) is missing the PurchaseOrder Details. ";
                    msg += $"Please ensure that the AP Line has a Purchase Order associated to the record. PO: {apLine.Po ?? "NULL"} PoItem: {apLine.PoItem} PoItemLine: {apLine.PoItemLine?.ToString() ?? "NULL"}";
                    throw new InvalidOperationException(msg);
                }
#pragma warning restore 618

                // The item line must be filled in before GetPurchaseOrderItem, because that query
                // filters on POItemLine.
                apLine.PoItemLine = apLine.PoItemLine ??
                                    GetItemLineIfNotProvided(apLine, trans);

                //Execute a query to grab all the information we need from the PO Line and throw it into the fields.
                var purchaseOrderItemDetail = GetPurchaseOrderItem(apLine, trans);
                // These assignments replace the line's values with the PO's, including nulls. A
                // field empty on the PO line is sent as null.
                apLine.JCCo = purchaseOrderItemDetail.JCCo; //Set JCCo
                apLine.JobCode = purchaseOrderItemDetail.Job; //Set Job
                apLine.PhaseCode = purchaseOrderItemDetail.Phase; //Set Phase
                apLine.JCCType = purchaseOrderItemDetail.JCCType; //Set JC Cost Type
                apLine.ItemType = purchaseOrderItemDetail.ItemType; //Set Item Type
                // The PO item's current ECM becomes the ECM column for this line.
                emecm = purchaseOrderItemDetail.CurECM;
                apLine.CostCode = purchaseOrderItemDetail.CostCode;
                apLine.SMCo = purchaseOrderItemDetail.SMCo;
                apLine.EMCo = purchaseOrderItemDetail.EMCo;
                apLine.INCo = purchaseOrderItemDetail.INCo;
                apLine.GLCo = purchaseOrderItemDetail.GLCo;
                apLine.Material = purchaseOrderItemDetail.Material;
                apLine.UM = purchaseOrderItemDetail.UM;
                apLine.Loc = purchaseOrderItemDetail.Loc;
                apLine.Equip = purchaseOrderItemDetail.Equip;
                apLine.CostCode = purchaseOrderItemDetail.CostCode;
                apLine.EMCType = purchaseOrderItemDetail.EMCType;
                apLine.CompType = purchaseOrderItemDetail.CompType;
                apLine.Component = purchaseOrderItemDetail.Component;
                apLine.WO = purchaseOrderItemDetail.WO;
                apLine.WOItem = purchaseOrderItemDetail.WOItem;
                apLine.SMWorkOrder = purchaseOrderItemDetail.SMWorkOrder;
                apLine.Scope = purchaseOrderItemDetail.SMScope;

                // The PO line's GL account is used directly; no default-account lookup runs for
                // this type.
                apLine.GlAccount = purchaseOrderItemDetail.GLAcct;
                // Taxable when either the line or the PO line has a code. The PO's group wins over
                // the company's, the line's code and type win over the PO's, and the type falls
                // back to 1.
                taxRateDetails.Taxable = !string.IsNullOrWhiteSpace(taxRateDetails.TaxCode) || !string.IsNullOrWhiteSpace(purchaseOrderItemDetail.TaxCode);
                if (taxRateDetails.Taxable)
                {
                    //Tax Things
                    taxRateDetails.TaxGroup = purchaseOrderItemDetail.TaxGroup ?? CompanyConfig.TaxGroup;
                    // The line's own code wins over the PO line's.
                    taxRateDetails.TaxCode = taxRateDetails.TaxCode ?? purchaseOrderItemDetail.TaxCode;
                    // Type precedence is line, then PO line, then 1.
                    taxRateDetails.TaxType = taxRateDetails.TaxType ?? purchaseOrderItemDetail.TaxType ?? 1;
                    // A null rate from the procedure is stored as 0.
                    taxRateDetails.TaxRate = GetTaxRate(taxRateDetails.TaxCode, invDate,
                        taxRateDetails.TaxGroup.Value, taxRateDetails.TaxType.Value, trans) ?? 0;
                }

                // Passes the PO header's pay terms, with the transaction, to the line's own
                // discount method, so the line's Discount may be set before the insert reads it.
                apLine.SetDiscountByPayTermsOrDefault(purchaseOrderItemDetail.PayTerms, trans);

                // Purchase-order lines send the widest set of extra columns, covering job, PO,
                // service, equipment and inventory fields. The parameter list below must keep the
                // same order.
                columnsAdditions = ", JCCo, Job, Phase, JCCType, PhaseGroup, VendorGroup, PO, POItem, ItemType, POItemLine, SMCo, SMWorkOrder, SMCostType, Scope, EMCo, WO, WOItem, EMCType,EMGroup, Equip, INCo, Loc, Material, MatlGroup, ECM,Component, CompType";
                // Keep this list in the same order as the column list on the line above.
                valuesAdditions = ", @jcco, @job, @phase, @jCCType, @phaseGroup, @vendorGroup, @po, @poItem, @itemType, @poItemLine, @smCo, @smWorkOrder, @smCostType, @scope, @emCo, @wO, @wOItem, @emCType,@emGroup, @equip, @inCo, @loc, @material, @matlGroup, @ecm,@component, @compType";
            }

            // Subcontract lines fill missing job-cost fields from the subcontract item. Unlike PO
            // lines, values already on the line are kept.
            if (apLine.LineType == 7)
            {
                // Both the subcontract and the item number are needed to find the subcontract
                // item.
                if (string.IsNullOrWhiteSpace(apLine.Sl) || apLine.SlItem == null)
                {
                    // The message includes the subcontract fields, with NULL shown for a missing
                    // SL, so the export record can be found.
                    throw new InvalidOperationException(
                        $"AP Line Service DB ID {apLine.ServiceDbId} with LineType 7 (Subcontract) is missing the Subcontract. Please ensure that the AP Line has a Subcontract associated to the record. " +
                        $"SL: {apLine.Sl ?? "NULL"} SlItem: {apLine.SlItem}");
                }

                //Execute a query to grab all the information we need from the Subcontract Item and throw it into the fields.
                var subcontractItemDetail = GetSubcontractItem(apLine, trans);
                // A JCCo of 0 counts as missing. The job's company is tried before the subcontract
                // item's JCCo.
                if (apLine.JCCo == null || apLine.JCCo == 0)
                    apLine.JCCo = apLine.Job?.Company ?? subcontractItemDetail.JCCo;
                // The job's code is tried before the subcontract item's job.
                if (string.IsNullOrWhiteSpace(apLine.JobCode))
                    apLine.JobCode = apLine.Job?.JobCode ?? subcontractItemDetail.Job;

                // A phase or cost type already on the line is kept; otherwise the subcontract
                // item's value is used.
                if (string.IsNullOrWhiteSpace(apLine.PhaseCode))
                    apLine.PhaseCode = subcontractItemDetail.Phase;
                // A line cost type of null takes the subcontract item's cost type.
                if (apLine.JCCType == null)
                    apLine.JCCType = subcontractItemDetail.JCCType;


                // Same precedence as PO lines. The item's group wins over the company's, the
                // line's code and type win over the item's, and the type falls back to 1.
                taxRateDetails.Taxable = !string.IsNullOrWhiteSpace(taxRateDetails.TaxCode) || !string.IsNullOrWhiteSpace(subcontractItemDetail.TaxCode);
                if (taxRateDetails.Taxable)
                {
                    //Tax Things
                    taxRateDetails.TaxGroup = subcontractItemDetail.TaxGroup ?? CompanyConfig.TaxGroup;
                    // The line's own code wins over the subcontract item's.
                    taxRateDetails.TaxCode = taxRateDetails.TaxCode ?? subcontractItemDetail.TaxCode;
                    // Type precedence is line, then subcontract item, then 1.
                    taxRateDetails.TaxType = taxRateDetails.TaxType ?? subcontractItemDetail.TaxType ?? 1;
                    // A null rate from the procedure is stored as 0.
                    taxRateDetails.TaxRate = GetTaxRate(taxRateDetails.TaxCode, invDate,
                        taxRateDetails.TaxGroup.Value, taxRateDetails.TaxType.Value, trans) ?? 0;
                }

                // Passes the subcontract header's pay terms to the line's discount method before
                // the insert reads Discount.
                apLine.SetDiscountByPayTermsOrDefault(subcontractItemDetail.PayTerms, trans);


#pragma warning disable 618
                // The default GL account is looked up after the job fields are filled from the
                // subcontract item, so it reflects those values. A cost type still null at this
                // point throws with the ServiceDbId.
                apLine.GlAccount = GetDefaultGlAccountForJobAndPhase(apLine.JobCode, apLine.JCCo.Value, apLine.PhaseCode,
                    apLine.PhaseGroup ?? CompanyConfig.PhaseGroup, apLine.JCCType ?? throw new InvalidOperationException(
                        $"AP Line Service DB ID {apLine.ServiceDbId} is missing the JC Cost Type (field JCCType). Please ensure that the AP Line has a Cost Type associated to the record."), trans);

                // Subcontract lines add the job-cost columns plus SL and SLItem.
                columnsAdditions = ", JCCo, Job, Phase, JCCType, PhaseGroup, VendorGroup, SL, SLItem";
                valuesAdditions = ", @jcco, @job, @phase, @jCCType, @phaseGroup, @vendorGroup, @sl, @slItem";
            }

            // Service work order lines take the GL account from the work order, scope and cost
            // type, and take tax defaults from the work order scope.
            if (apLine.LineType == 8)
            {
                // The line's SMCo wins; otherwise the company number passed in is used.
                var smCompanyNumber = apLine.SMCo ?? companyNumber;

#pragma warning disable 618
                // The work order number is converted to a string for the GL lookup, and the batch
                // company is also passed in.
                apLine.GlAccount = GetDefaultGlAccountForSmWorkOrder(
                    Convert.ToString(apLine.SMWorkOrder),
                    smCompanyNumber, apLine.Scope, apLine.SMCostType,
                    trans, companyNumber);

                //DEFINE VALUES FOR WorkOrderScope to be inserted.
                var smWorkOrderScopeDetail = GetSmWorkOrderScope(apLine, trans);
                // Same precedence as PO and subcontract lines: scope group over company group,
                // line code and type over the scope's, and type 1 as the last fallback.
                taxRateDetails.Taxable = !string.IsNullOrWhiteSpace(taxRateDetails.TaxCode) || !string.IsNullOrWhiteSpace(smWorkOrderScopeDetail.TaxCode);
                if (taxRateDetails.Taxable)
                {
                    //Tax Things
                    taxRateDetails.TaxGroup = smWorkOrderScopeDetail.TaxGroup ?? CompanyConfig.TaxGroup;
                    // The line's own code wins over the scope's.
                    taxRateDetails.TaxCode = taxRateDetails.TaxCode ?? smWorkOrderScopeDetail.TaxCode;
                    // Type precedence is line, then scope, then 1.
                    taxRateDetails.TaxType = taxRateDetails.TaxType ?? smWorkOrderScopeDetail.TaxType ?? 1;
                    // A null rate from the procedure is stored as 0.
                    taxRateDetails.TaxRate = GetTaxRate(taxRateDetails.TaxCode, invDate,
                        taxRateDetails.TaxGroup.Value, taxRateDetails.TaxType.Value, trans) ?? 0;
                }
                // Written back after the scope lookup. GetSmWorkOrderScope has already used the
                // line's SMCo, or the batch company, for its own query.
                apLine.SMCo = smCompanyNumber;

                // Service lines add the service columns, including the SM phase and its JC cost
                // type.
                columnsAdditions = ", SMCo, SMWorkOrder, SMCostType, Scope, SMPhase, SMPhaseGroup, SMJCCostType";
                valuesAdditions = ", @smCo, @smWorkOrder, @smCostType, @scope, @smPhase, @smPhaseGroup, @smJCCostType";
            }

            // The base column and value lists are fixed. The type-specific pairs are appended
            // before the closing parentheses, so each type's extra columns must line up with its
            // extra parameters.
            var lineSql = @"INSERT bAPLB (Co, Mth, BatchId, BatchSeq, APLine, BatchTransType, LineType, CostCode, GLCo, GLAcct,
Description, Units, UnitCost, GrossAmt, PayType, MiscAmt, MiscYN, TaxBasis, TaxAmt,
TaxCode,TaxType,TaxGroup,Supplier,Retainage,Discount, BurUnitCost, SMChange,
PaidYN, POPayTypeYN, SubjToOnCostYN, Notes, UM " + columnsAdditions +
    @")VALUES (@companyNumber, @monthField, @batchId, @batchSequence, @lineNumber, @batchTransType, @lineType, @costCode, @glCo, @glAccount,
@Description, @units, @unitCost, @grossAmt, @payType, @miscAmt, @miscYN, @taxBasis, @taxAmt, @taxCode, @taxType, @taxGroup, @supplier, @retainage,
@discount, @burUnitCost, @smChange, @paidYN, @poPayTypeYN, @subjToOnCostYN,
@notes, @um" + valuesAdditions + ")";
            // One parameter object serves every line type, so it holds values for all optional
            // columns; only those named in the final SQL are used by the insert. Tax example:
            // TotalCost 1000, a discountrate of 0.02 and UseTaxDiscountYN "Y" give a taxBasis of
            // 980. A rate of 0.07 then gives a taxAmt of 68.6 unless the line has its own
            // TaxAmount. Discount defaults to 20. A non-taxable line sends basis 0, amount 0, and
            // null code and type.
            var lineCmdParameters = new
            {
                companyNumber,
                monthField,
                batchId,
                batchSequence,
                lineNumber,
                batchTransType = 'A',
                lineType = apLine.LineType,
                costCode = apLine.CostCode,
                glCo = apLine.GLCo ?? companyNumber,
                glAccount = apLine.GlAccount ?? String.Empty,
                Description = apLine.Description,
                units = apLine.Units ?? 0m,
                unitCost = apLine.UnitPrice ?? 0m,
                apLine.PayType,
                grossAmt = apLine.TotalCost,
                miscAmt = apLine.MiscAmount ?? 0m,
                miscYN = apLine.MiscYN ?? "N",
                taxBasis = apLine.TaxBasis = taxRateDetails.Taxable ? (UseTaxDiscount(companyNumber) ? apLine.TotalCost - (discountrate * apLine.TotalCost) : apLine.TotalCost) : 0m,
                taxAmt = apLine.TaxAmount ?? (!taxRateDetails.Taxable ? 0m : (apLine.TaxBasis ?? 0) * taxRateDetails.TaxRate),
                taxCode = taxRateDetails.Taxable ? taxRateDetails.TaxCode : null,
                taxGroup = taxRateDetails.TaxGroup ?? CompanyConfig.TaxGroup,
                taxType = !taxRateDetails.Taxable ? (int?)null : taxRateDetails.TaxType,
                supplier = apLine.Supplier,
                retainage = 0d,
                discount = apLine.Discount ?? (discountrate * apLine.TotalCost),
                burUnitCost = 0d,
                smChange = 0d,
                paidYN = 'N',
                poPayTypeYN = 'N',
                subjToOnCostYN = 'N',
                Notes = apLine.Notes,
                um = apLine.UM,

                jcco = apLine.JCCo,
                job = apLine.JobCode,
                phase = apLine.PhaseCode ?? string.Empty,
                jCCType = apLine.JCCType,
                phaseGroup = apLine.PhaseGroup ?? CompanyConfig.PhaseGroup,
                vendorGroup,

                inCo = apLine.INCo,
                loc = apLine.Loc,
                material = apLine.Material,
                matlGroup = apLine.MaterialGroup ?? CompanyConfig.MatlGroup,
                ecm = emecm,

                emCo = apLine.EMCo,
                equip = apLine.Equip,
                emCType = apLine.EMCType,
                emGroup = CompanyConfig.EMGroup,

                wO = apLine.WO,
                wOItem = apLine.WOItem,

                po = apLine.Po,
                poItem = apLine.PoItem,
                itemType = apLine.ItemType,
                poItemLine = apLine.PoItemLine,

                sl = apLine.Sl,
                slItem = apLine.SlItem,

                smCo = apLine.SMCo,
                smWorkOrder = apLine.SMWorkOrder,
                smCostType = apLine.SMCostType,
                scope = apLine.Scope,
                smPhase = apLine.SMPhase,
                smPhaseGroup = apLine.SMPhaseGroup,
                smJCCostType = apLine.SMJCCostType,
                component = apLine.Component,
                compType = apLine.CompType
            };

            // The command carries the transaction, so the insert is committed or rolled back
            // together with the header.
            return new CommandDefinition(lineSql, lineCmdParameters, transaction: trans);
        }

        /// <summary>
        /// For inserting a line with a purchase order the PO Line is not always provided.
        /// This retrieves it through the Viewpoint PO item validation procedure.
        /// </summary>
        private int GetItemLineIfNotProvided(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            // Uses the invoice transaction's connection, so the procedure sees the uncommitted
            // rows of this batch.
            var conn = trans.Connection;

            // The JC company falls back from the line to its job's company and then to the batch
            // company.
            var parameters = new DynamicParameters(new
            {
                PO = apLine.PoItem,
                POCo = apLine.Po,
                JCCO = apLine.JCCo ?? (apLine.Job?.Company ?? Company)
            });
            // The procedure returns the resolved item line through this output parameter when it
            // succeeds.
            parameters.Add("@POItemLineOut", dbType: DbType.Int32, direction: ParameterDirection.Output);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            // The procedure's return code: 0 means success; any other value means @msg holds the
            // reason.
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // Runs inside the invoice transaction.
            conn.Execute("bspPOItemValAP", parameters, commandType: CommandType.StoredProcedure, transaction: trans);

            // Only a return code of 0 yields the output line; the output is not read on failure.
            if (parameters.Get<int>("@rcode") == 0)
            {
                return parameters.Get<int>("@POItemLineOut");
            }

            // The procedure's message is added to the exception so the cause reaches the log.
            var msg = parameters.Get<string>("@msg");
            throw new InvalidOperationException("Error getting Tax Rate: " + msg);
        }

        /// <summary>
        /// Is used to grab all the necessary columns for the AP Line Item to pull from the PO's.
        /// </summary>
        private PurchaseOrderItemDetail GetPurchaseOrderItem(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            // Joins the PO item line to its item and header to get coding, tax, unit and ECM data
            // plus the header's pay terms. The PO is compared after trimming because the stored
            // value is a padded fixed-length string.
            const string sql = @"SELECT 
                        line.POCo,line.PO,line.POItem,line.POItemLine,
                        line.ItemType,line.JCCo,line.Job,line.Phase,line.JCCType,
                        line.TaxGroup,line.TaxType,line.TaxCode,line.TaxRate,line.Loc,item.EMGroup,
                        line.Equip,line.CostCode,line.EMCType,line.CompType,line.Component,
                        line.WO,line.WOItem,line.SMCo,line.SMWorkOrder,line.SMScope,
                        line.EMCo, line.INCo, line.GLCo,line.GLAcct,
                        item.UM, item.Material,item.MatlGroup,item.CurUnits,item.CurUnitCost,item.CurECM,head.PayTerms
                        FROM vPOItemLine line
                        INNER JOIN bPOIT item
                        ON item.PO = line.PO AND item.POItem = line.POItem AND item.POCo = line.POCo
                        INNER JOIN bPOHD head
                        ON head.PO = item.PO AND head.POCo = item.POCo
                        WHERE 
                        line.POCo = @poco and LTRIM(RTRIM(line.PO)) = @po and line.POItem = @PoItem AND line.POItemLine = @PoItemLine";
            // Converts any "no row" or "several rows" failure into one message naming the PO keys
            // and ServiceDbId. The original exception is kept as the inner exception.
            try
            {
                // QuerySingle throws InvalidOperationException unless exactly one PO item line
                // matches. The company falls back from the line to its job's company and then to
                // the batch company.
                return trans.Connection.QuerySingle<PurchaseOrderItemDetail>(sql, new
                {
                    poco = apLine.JCCo ?? (apLine.Job?.Company ?? Company),
                    po = apLine.Po.Trim(), //POItem is char(30) in SQL
                    apLine.PoItem,
                    apLine.PoItemLine
                }, transaction: trans);
            }
            catch (InvalidOperationException ex)
            {
                // Names the PO company, trimmed PO, item, item line and ServiceDbId so the failing
                // export record can be found.
                throw new InvalidOperationException(
                    $"Error when attempting to retrieve the Purchase Order Item POCo: {apLine.JCCo ?? (apLine.Job?.Company ?? Company)} " +
                    $"PO: {apLine.Po.Trim()} POItem: {apLine.PoItem} POItemLine: {apLine.PoItemLine} related to the Invoice Item ServiceDbId: {apLine.ServiceDbId}",
                    ex);
            }
        }

        /// <summary>
        /// Reads the subcontract item's job-cost and tax fields, plus the header's pay terms, for a
        /// subcontract line. It runs on the invoice transaction's connection.
        /// </summary>
        private SubcontractItemDetail GetSubcontractItem(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            // The SL is compared after trimming on both sides, and the company falls back in the
            // same order as for purchase orders.
            const string sql = @"SELECT item.SL, item.SLItem, item.JCCo, item.Job, item.Phase, item.JCCType,item.TaxGroup,item.TaxType,item.TaxCode,item.TaxRate,head.PayTerms" +
                               @" FROM bSLIT item INNER JOIN bSLHD head ON item.SL = head.SL AND item.SLCo = head.SLCo WHERE item.SLCo = @Slco AND LTRIM(RTRIM(item.SL)) = @Sl AND item.SLItem = @SlItem";

            // No row or several rows become one InvalidOperationException naming the subcontract
            // keys; the original exception is not attached.
            try
            {
                var conn = trans.Connection;
                {
                    // QuerySingle requires exactly one matching subcontract item.
                    return conn.QuerySingle<SubcontractItemDetail>(sql, new
                    {
                        Slco = apLine.JCCo ?? (apLine.Job?.Company ?? Company),
                        Sl = apLine.Sl.Trim(),
                        SlItem = apLine.SlItem
                    }, transaction: trans);
                }
            }
            catch (InvalidOperationException)
            {
                // The subcontract is trimmed here as well, so the message matches the value that
                // was searched for.
                throw new InvalidOperationException(
                    $"Error when attempting to retrieve the Subcontract Item SLCo: {apLine.JCCo ?? (apLine.Job?.Company ?? Company)} " +
                    $"SL: {apLine.Sl.Trim()} SLItem: {apLine.SlItem} related to the Invoice Item ServiceDbId: {apLine.ServiceDbId}");
            }
        }

        /// <summary>
        /// Reads the service work order scope's tax fields for a LineType 8 line, inside the
        /// invoice transaction.
        /// </summary>
        private SmWorkOrderScopeDetail GetSmWorkOrderScope(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            // The work order and scope are matched exactly, without trimming.
            const string sql = @"SELECT SMCo, WorkOrder, Scope, TaxType, TaxGroup, TaxRate,TaxCode"
                            + " FROM vSMWorkOrderScope WHERE SMCo = @smco AND WorkOrder = @smWorkOrder AND Scope = @scope";

            // Any failure to find exactly one scope row is rethrown with identifying fields from
            // the line and its ServiceDbId.
            try
            {
                var conn = trans.Connection;
                {
                    // The SM company falls back from the line to the batch company only, with no
                    // job fallback.
                    return conn.QuerySingle<SmWorkOrderScopeDetail>(sql, new
                    {
                        smco = apLine.SMCo ?? Company,
                        apLine.SMWorkOrder,
                        apLine.Scope
                    }, transaction: trans);
                }
            }
            catch (InvalidOperationException)
            {
                // The null-conditional Trim keeps this message from throwing when the service line
                // has no SL value.
                throw new InvalidOperationException(
                    $"Error when attempting to retrieve the Subcontract Item SLCo: {apLine.JCCo ?? (apLine.Job?.Company ?? Company)} " +
                    $"SL: {apLine.Sl?.Trim()} SLItem: {apLine.SlItem} related to the Invoice Item ServiceDbId: {apLine.ServiceDbId}");
            }
        }

        /// <summary>
        /// Checks the material to see if it's taxable. Returns true or false.
        /// </summary>
        /// <param name="apLine">The AP line holding the material and material group.</param>
        public bool MaterialIsTaxableCheck(ApInvoiceLineVp apLine)
        {
            // Opens its own connection and returns true only when the HQ material's Taxable column
            // is exactly "Y". A missing or duplicate material row becomes an
            // InvalidOperationException naming the material and line.
            try
            {
                // Runs outside any transaction.
                using (var conn = CreateOpenConnection())
                {
                    // The material is trimmed on the database side only, so the value passed in
                    // must match the trimmed stored code.
                    const string sql =
                            @"SELECT Taxable FROM [bHQMT] WHERE [MatlGroup] = @materialGroup AND LTRIM(RTRIM(Material)) = @material";

                    // QuerySingle requires exactly one row for the material group and material.
                    return conn.QuerySingle<string>(sql, new
                    {
                        apLine.MaterialGroup,
                        apLine.Material
                    }) == "Y";
                }
            }
            catch (InvalidOperationException)
            {
                // Names the material, its group and the ServiceDbId so the line can be traced.
                throw new InvalidOperationException(
                    "Error when attempting to retrieve the Taxable State of a Material: " + apLine.Material + " " +
                    $"Material Group: {apLine.MaterialGroup} related to the Invoice Item ServiceDbId: {apLine.ServiceDbId}");
            }
        }

        /// <summary>
        /// This is the way sage does taxrate lookups in the lines and on the invoice.
        /// If I use vHQTC instead then I am not guaranteed results due to timeline limitations.
        /// </summary>
        public decimal? GetTaxRate(string taxcode, DateTime compdate, int taxgroup, int taxtype, IDbTransaction trans)
        {
            // Runs the tax code validation procedure on the transaction's connection, so rates are
            // resolved as of the date passed in, which callers set to the invoice date.
            var conn = trans.Connection;
            // The procedure's inputs are the tax type, group, date and code; the output rate is
            // added below.
            var parameters = new DynamicParameters(new
            {
                taxtype,
                taxgroup,
                compdate,
                taxcode,
            });
            // The rate comes back as a double and is converted to decimal on success.
            parameters.Add("@taxrate", dbType: DbType.Double, direction: ParameterDirection.Output);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("vspAPHQTaxCodeVal", parameters, commandType: CommandType.StoredProcedure, transaction: trans);

            // On success the rate is always returned, even when it is 0.
            if (parameters.Get<int>("@rcode") == 0)
            {
                // Double-to-decimal conversion of the procedure's output rate.
                return (decimal)parameters.Get<double>("@taxrate");
            }

            // Any non-zero return code throws with the procedure's message, which stops the
            // current line build.
            var msg = parameters.Get<string>("@msg");
            throw new InvalidOperationException("Error getting Tax Rate: " + msg);
        }

        /// <summary>
        /// Determines if an invoice exists already in Viewpoint.
        /// </summary>
        /// <returns>Returns true if the record exists.</returns>
        protected bool InvoiceExists(int batchId, string invoiceNumber,  int vendor, int sequence, int vendorGroup, IDbTransaction trans)
        {
            // Checks uniqueness of an invoice reference on its own connection, outside the
            // transaction it is given. The check therefore cannot see headers that are still
            // uncommitted in that transaction.
            using (var conn = CreateOpenConnection())
            {
                // The month is normalised to the first day of the batch month, so the day part of
                // BatchMonth has no effect.
                var parameters = new DynamicParameters(new
                {
                    Co = Company,
                    Mth = new DateTime(BatchMonth.Year, BatchMonth.Month, 1),
                    APRef = invoiceNumber,
                    seq = sequence,
                    Vendor = vendor,
                    batchId,
                    vendorGroup

                });
                parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
                parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

                // The reference-uniqueness procedure sets the return code read below.
                conn.Execute("bspAPHDRefUnique",
                    parameters,
                    commandType: CommandType.StoredProcedure);

                // A return code of 0 means the reference is unique, so the method answers false.
                var resultCode = parameters.Get<int?>("@rcode");
                if (resultCode == 0)
                {
                    // No existing invoice was reported for this vendor and reference.
                    return false;
                }

                // The message is read but not used; the result depends only on the return code.
                var msg = parameters.Get<string>("@msg");

                // Any return code other than 0, including null, is treated as "invoice exists".
                return true;
            }
        }

        /// <summary>
        /// Insert the master record
        /// </summary>
        protected override async Task InsertBatchRecordAsync(ApInvoiceVp ap, int sequenceNumber, int batchId, IDbTransaction trans)
        {
            //Pull the connection from the transaction.
            var conn = trans.Connection;

            // The vendor must already be in Viewpoint with a KeyId, because the vendor number and
            // the default pay method are both resolved through that KeyId.
            var vendor = ap.Vendor;
            if (vendor == null || !vendor.KeyId.HasValue)
            {
                // Logged before throwing so the reason is recorded even if the caller only catches
                // BatchInsertException.
                var msg = "ApInvoice cannot be downloaded - vendor has not been downloaded to Viewpoint.";
                Log.Error(msg, null);
                throw new BatchInsertException(msg);
            }

            // Inserts the header with InvTotal 0. The real total is only known after the lines are
            // inserted and is written by the update at the end. SCOPE_IDENTITY returns the new
            // header's KeyID.
            const string sql = @"INSERT bAPHB (Co, Mth, BatchId, BatchSeq, BatchTransType, APRef, Description,
VendorGroup, Vendor, InvDate, DueDate,DiscDate, InvTotal, PayControl, PayMethod, CMCo,
PrePaidYN, PrePaidProcYN, V1099YN, PayOverrideYN, SeparatePayYN,ChkRev, PaidYN, AddendaTypeId,Notes)
VALUES (@Company, @BatchMonth, @batchId, @seq, 'A', @InvoiceNumber, @Description,
 @VendorGroup, @Vendor,@InvDate, @DueDate,@DiscDate, @InvTotal, @PayControl, @PayMethod, @CMCo,
@PrePaidYN, @PrePaidProcYN, @V1099YN, @PayOverrideYN, @SeparatePayYN,@ChkRev, @PaidYN, @AddendaTypeId,@Notes)
SELECT SCOPE_IDENTITY()";

            //get start sequence
            var sequence = await conn.ExecuteScalarAsync<int?>(
                @"SELECT ISNULL(MAX(BatchSeq), 0) 
                                                FROM bAPHB 
                                                WHERE Co = @Company
                                                AND Mth = @monthField 
                                                AND BatchId = @batchId",
                new
                {
                    Company,
                    monthField = BatchMonth,
                    batchId,
                },
                trans);

            // The next sequence is one past the highest BatchSeq already in this company, month
            // and batch. For example, existing sequences 1 to 3 give 4. An empty batch gives
            // ISNULL 0 and so 1, and the null fallback also gives 1.
            var seq = (sequence + 1) ?? 1; //If null TIL returns 0 + 1.

            // The vendor number stored on the header is read by KeyId inside the transaction.
            var Vendor = GetVendorNumberByKeyId(trans, vendor.KeyId.Value);

            // The vendor group is taken from the invoice's vendor object; it is used for the
            // pay-terms lookup, the header and every line.
            var VendorGroup = ap.Vendor.Group;
            ap.BatchMonth = BatchMonth;
            ap.BatchId = batchId;
            // The invoice's own pay method wins; otherwise the vendor's default is read by KeyId.
            var PayMethod = ap.PayMethod ?? GetPayMethodFromVendorByKeyId(trans, vendor.KeyId.Value);

            // Reads the vendor's pay terms code in the same transaction; a null result means the
            // vendor has no pay terms.
            var payTerms = conn.ExecuteScalar<string>("SELECT PayTerms FROM bAPVM WHERE Vendor = @vendor AND VendorGroup = @vendorGroup", new
            {
                Vendor,
                VendorGroup
            }, transaction: trans);

            // The discount rate stays 0 unless the vendor's pay terms supply one. It is later
            // multiplied into each line's discount and, when the tax-discount flag is set, into
            // its tax basis.
            decimal discountrate = 0;
            DateTime? discountDate = null;
            // Pay terms decide the due date, discount date and discount rate. A due date already
            // on the invoice still wins.
            if (payTerms != null)
            {
                // Dates are calculated from the invoice date within the transaction.
                var payTermsInfo = GetDueDateAndDiscountInfoByPayTerms(payTerms, ap.InvoiceDate, trans);
                // Due date precedence is the invoice's own value, then the pay-terms date, then
                // the invoice date.
                ap.DueDate = ap.DueDate ?? payTermsInfo.DueDate ?? ap.InvoiceDate;
                discountDate = payTermsInfo.DiscountDate;
                // A null rate from the pay-terms calculation becomes 0.
                discountrate = payTermsInfo.DiscountRate ?? 0;
            }
            else
            {
                // Without pay terms the invoice date is the due date unless the invoice already
                // has one, and DiscDate stays null.
                ap.DueDate = ap.DueDate ?? ap.InvoiceDate;
            }

            // These are set on the invoice object because GetInvoiceTotal later reads Company,
            // BatchMonth and BatchId from it.
            ap.Company = Company;
            ap.BatchMonth = BatchMonth;
            ap.BatchId = batchId;
            // The cash management company is set to the batch company, and the flag columns are
            // all fixed at "N".
            var command = new CommandDefinition(sql, new 
            {
                Company,
                ap.BatchMonth,
                batchId,
                seq,
                ap.InvoiceNumber,
                ap.Description,
                VendorGroup,
                Vendor,
                ap.InvoiceDate,
                ap.DueDate,
                DiscDate = discountDate,
                InvTotal = 0m,
                PayControl =  ap.PayControl,
                PayMethod,
                CMCo = Company,
                PrePaidYN = 'N',
                PrePaidProcYN = 'N',
                V1099YN = 'N',
                PayOverrideYN = 'N',
                SeparatePayYN = "N",
                ChkRev = 'N',
                PaidYN = 'N',
                ap.AddendaTypeId,
                ap.Notes
            }, transaction: trans);

            // The KeyID returned by SCOPE_IDENTITY identifies this header for the total update and
            // the key id list.
            var keyId = await conn.ExecuteScalarAsync<int>(command);
            var container = new KeyIdContainer(ap, keyId);

            // Recorded before the lines are inserted, so a header whose lines fail is still in the
            // list.
            KeyIds.Add(container);

            //Insert the line information
            var lines = ap.ApInvoiceLines.ToList();

            // Each line is numbered by its 1-based position: the third line in the list becomes
            // APLine 3 under the header's BatchSeq. Lines are processed in order, and the header's
            // discount rate is passed to each one.
            foreach (var apLine in lines)
            {
                // Building the command can run lookups and change apLine, and it throws before any
                // SQL runs if required line data is missing. Those exceptions are not caught by
                // the block below.
                var lineCommand = GetApInvoiceLineVpInsertCommand(apLine, Company,
                    ap.InvoiceDate, BatchMonth, batchId, seq, lines.IndexOf(apLine) + 1, VendorGroup, Vendor, discountrate, trans);
                try
                {
                    // Runs the line insert inside the invoice transaction.
                    await conn.ExecuteAsync(lineCommand);
                }
                catch (Exception e)
                {
                    //Only occur if an exception actually happens so it's only called once.
                    var lineCmdParameters = lineCommand.Parameters;
                    // Reflection over the anonymous parameter object lists every parameter and its
                    // value. String values are wrapped in quotes so empty or padded strings show
                    // up in the dump.
                    var parameterType = lineCmdParameters.GetType();
                    // The full SQL text, including the type-specific columns, is added to the
                    // error.
                    var sqlCommand = lineCommand.CommandText;
                    var parameterDump = string.Join(Environment.NewLine,
                        parameterType.GetProperties().Select(p =>
                        $"@{p.Name} - {(p.GetValue(lineCmdParameters) is string ? $"\"{p.GetValue(lineCmdParameters)}\"" : p.GetValue(lineCmdParameters))}"));
                    // The original exception is kept as the inner exception's inner exception,
                    // under a message that carries the SQL and the parameter dump.
                    throw new BatchInsertException("An error occurred when trying to insert a Ap Invoice line item.", 
                        new Exception($"{e.Message} SQL: {sqlCommand} {Environment.NewLine} Parameters: {parameterDump}", e));
                }
            }

            //Get the invoice total
            var invTotal = GetInvoiceTotal(ap, seq, trans);

            // Replaces the placeholder 0 total on the header identified by its KeyID.
            const string updateTotalSql = "UPDATE bAPHB SET InvTotal = @invTotal WHERE KeyID = @keyId";
            var updateCommand = new CommandDefinition(updateTotalSql, new {invTotal, keyId}, transaction: trans);

            await conn.ExecuteAsync(updateCommand);
        }

        /// <summary>
        /// Gets the invoice total after the lines have been inserted.
        /// </summary>
        private decimal GetInvoiceTotal(ApInvoiceVp invoice, int sequence, IDbTransaction trans)
        {
            // Asks the total procedure to compute the header's totals from the lines already
            // inserted in this transaction, and returns only the overall total.
            var conn = trans.Connection;
            var parameters = new DynamicParameters(new
            {
                invoice.Company,
                invoice.BatchMonth,
                BatchId = invoice.BatchId,
                seq = sequence,
                invTotal = (int?) null //We're using the total in the database, not the one passed in since discount is calculated.
            });
            // Each amount comes back as decimal(12,2); gross, freight, retainage, discount and
            // sales tax are requested but not read.
            parameters.Add("@gross", dbType: DbType.Decimal, precision: 12, scale: 2, direction: ParameterDirection.Output);
            parameters.Add("@freight", dbType: DbType.Decimal, precision: 12, scale: 2, direction: ParameterDirection.Output);
            parameters.Add("@retainage", dbType: DbType.Decimal, precision: 12, scale: 2, direction: ParameterDirection.Output);
            parameters.Add("@discount", dbType: DbType.Decimal, precision: 12, scale: 2, direction: ParameterDirection.Output);
            parameters.Add("@salestax", dbType: DbType.Decimal, precision: 12, scale: 2, direction: ParameterDirection.Output);
            parameters.Add("@total", dbType: DbType.Decimal, precision: 12, scale: 2, direction: ParameterDirection.Output);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            // Runs inside the transaction so the new, uncommitted lines are counted.
            conn.Execute("bspAPTHTotalGet", parameters, commandType: CommandType.StoredProcedure, transaction: trans);

            // Only a return code of 0 yields the total; otherwise the procedure's message is
            // thrown as a BatchInsertException.
            if (parameters.Get<int>("@rcode") == 0)
            {
                return parameters.Get<decimal>("@total");
            }

            var msg = parameters.Get<string>("@msg");
            throw new BatchInsertException("Error Getting Invoice Total : " + msg);
        }

        /// <summary>
        /// Gets the database required due date and discount related info given a accounting "Pay Terms" description.
        /// </summary>
        private PayTermsDateCalculation GetDueDateAndDiscountInfoByPayTerms(string payTerms, DateTime invoiceDate, IDbTransaction trans)
        {
            // Runs the pay-terms calculation procedure on the transaction's connection for the
            // given terms and invoice date.
            var conn = trans.Connection;
            var parameters = new DynamicParameters(new
            {
                payTerms,
                invoiceDate
            });
            parameters.Add("@discdate", dbType: DbType.DateTime, direction: ParameterDirection.Output);
            parameters.Add("@duedate", dbType: DbType.DateTime, direction: ParameterDirection.Output);
            // The rate is returned as decimal(6,4), so a 2% discount comes back as 0.0200.
            parameters.Add("@discrate", dbType: DbType.Decimal, direction: ParameterDirection.Output, precision: 6, scale: 4);
            parameters.Add("@msg", dbType: DbType.String, direction: ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", dbType: DbType.Int32, direction: ParameterDirection.ReturnValue);

            conn.Execute("bspHQPayTermsDateCalc", parameters, commandType: CommandType.StoredProcedure, transaction: trans);

            // On success each output may still be null, and callers fall back field by field.
            if (parameters.Get<int>("@rcode") == 0)
            {
                var dueDate = parameters.Get<DateTime?>("@duedate");
                var discDate = parameters.Get<DateTime?>("@discdate");
                var discRate = parameters.Get<decimal?>("@discrate");

                return new PayTermsDateCalculation
                {
                    DueDate = dueDate,
                    DiscountDate = discDate,
                    DiscountRate = discRate
                };
            }

            // A non-zero return code throws with the terms, the invoice date and the procedure's
            // message.
            var msg = parameters.Get<string>("@msg");
            throw new BatchInsertException($"Error Getting Due date for payTerms {payTerms}, invoice date {invoiceDate} : {msg}");
        }

        /// <summary>
        /// Gets the added key ids from the batch insert.
        /// </summary>
        protected override Task<IEnumerable<KeyIdContainer>> FindKeyIdsAsync(IEnumerable<ApInvoiceVp> batchRecords, int batchId, IDbConnection conn)
        {
            // Ignores its arguments and returns the entries gathered by InsertBatchRecordAsync,
            // wrapped as read-only.
            return Task.FromResult(KeyIds.AsReadOnly().AsEnumerable());
        }

        /// <summary>
        /// Holds the info required for payment term date calculation.
        /// </summary>
        private class PayTermsDateCalculation
        {
            /// <summary>
            /// Any of the three values may be null when the pay-terms procedure leaves an output
            /// unset.
            /// </summary>
            public DateTime? DueDate { get; set; }
            public DateTime? DiscountDate { get; set; }
            public decimal? DiscountRate { get; set; }
        }
    }
}
