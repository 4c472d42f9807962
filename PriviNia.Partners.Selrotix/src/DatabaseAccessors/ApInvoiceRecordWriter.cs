/*
 * Writes one AP invoice, header and lines, into the batch tables bAPHB and bAPLB, using the
 * caller's connection and transaction for every query. InsertBatchRecordAsync resolves the vendor
 * number, pay method and pay-term dates, then inserts the header. It builds and runs one line
 * insert per invoice line, and finally recomputes the header total and writes it back. Each line
 * command first dispatches on LineType to a per-type processor. The processor fills company, GL
 * account and tax fields on the line and on a shared ApInvoiceLineTaxRateDetails, using queries
 * and stored procedures. Many lookup failures are only logged, while PO and SL failures and a
 * missing HQ company row abort with BatchInsertException.
 */
using Dapper;
using PriviNia.Partners.Selrotix.ApInvoicing.Extentions;
using PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters;
using PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchModels;
using PriviNia.Partners.Selrotix.DatabaseAccessors.VPClasses;
using PriviNia.Partners.Selrotix.Extensions;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.SqlHelper;
using GnetLogger;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using BatchInsertException = PriviNia.Partners.Selrotix.DatabaseAccessors.BatchedRecordInserters.BatchInsertException;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    /// <summary>
    /// Derives from AccountingInserterBase&lt;ApInvoiceVp&gt;, which receives the log, connection
    /// string, company record, the name "APHB" and the batch month. The class is not partial, so
    /// members used here but not declared, such as Log, CompanyConfig, BatchMonth and the vendor,
    /// tax and GL lookup helpers, are inherited from that base.
    /// </summary>
    public class ApInvoiceRecordWriter : BatchedRecordInserters.AccountingInserterBase<ApInvoiceVp>
    {
        public ViewpointDatabaseMutator DatabaseMutator { get; }
        /// <summary>
        /// Built from the writer's connection string. The four formatters created in the
        /// constructor all share this one instance.
        /// </summary>
        public ViewpointSqlHelper SqlHelper { get; }

        /// <summary>
        /// Used only on GL lines, and only when the account text is not blank after trimming.
        /// </summary>
        public ViewpointFormatter AccountFormatter { get; }

        /// <summary>
        /// Reformats JobCode on job lines. A KeyNotFoundException from it is logged and the code
        /// stays as given.
        /// </summary>
        public ViewpointFormatter JobFormatter { get; }
        /// <summary>
        /// Called right after JobFormatter inside the same try block, so when job formatting
        /// throws, the phase code is left unformatted as well.
        /// </summary>
        public ViewpointFormatter PhaseFormatter { get; }


        /// <summary>
        /// Applied to the Equip value of every line before the line-type switch runs. It is called
        /// with a null connection and a null transaction rather than the current ones.
        /// </summary>
        public ViewpointFormatter EquipmentFormatter { get; }


        /// <summary>
        /// Compared with apLine.UM by exact, case-sensitive string equality. A match zeroes the
        /// units and the unit cost of the inserted line, while the gross amount still comes from
        /// TotalCost.
        /// </summary>
        private readonly string _lumpSumUnitOfMeasure = "LS";

        /// <summary>
        /// Class constructor for the Ap Invoice Record Writer class.
        /// </summary>
        /// <param name="log">Logs messages to data dog for analytics and metrics of the API. Also logs to the
        /// users console if connected in local development.</param>
        /// <param name="companyConfig">Viewpoint DTO class object that handles the company seeded in the API configuration
        /// endpont for the company. This object is used for writing data to the database.</param>
        /// <param name="connectionString">The connection string needed to connect to the database to write a record.</param>
        /// <param name="databaseMutator">Used to write data to the Viewpoint Database.</param>
        /// <param name="batchMonth">The batch month that will be assigned to the record.</param>
        public ApInvoiceRecordWriter(
            ILogger log,
            HQCoRecord companyConfig,
            string connectionString,
            ViewpointDatabaseMutator databaseMutator,
            DateTime batchMonth) : base(log, connectionString, companyConfig, "APHB", batchMonth)
        {
            DatabaseMutator = databaseMutator;
            // One helper per writer, built from connectionString. The four formatters below each
            // receive this same instance together with their type name.
            SqlHelper = new ViewpointSqlHelper(connectionString, log);
            AccountFormatter = new ViewpointFormatter("bGLAcct", SqlHelper, log);
            JobFormatter = new ViewpointFormatter("bJob", SqlHelper, log);
            PhaseFormatter = new ViewpointFormatter("bPhase", SqlHelper, log);
            EquipmentFormatter = new ViewpointFormatter("bEquip", SqlHelper, log);
        }

        /// <summary>
        /// Method that takes an Ap Invoice Record Object and trasnaction with an
        /// existing Db Connection to write the record to Viewpoint.
        /// </summary>
        /// <param name="ap">The Ap Invoice Record Object that will have data
        ///  pulled from it to write to the database.</param>
        /// <param name="batchId">The batch ID of the batch record.</param>
        /// <param name="seq">The sequence number from the batch table $ sp used to get the seq.</param>
        /// <param name="trans">The database transaction object the record will be executed in.</param>
        /// <returns>A The key id of the Ap Invoice Header written to the database.</returns>
        public async Task<KeyIdContainer> InsertBatchRecordAsync(ApInvoiceVp ap, int batchId, int seq, IDbTransaction trans)
        {
            var conn = trans.Connection;
            // Vendor.KeyId must hold a value, because .Value on a null KeyId throws before
            // anything is written. The resolved vendor number, not the key id, is what the
            // pay-terms query, the header and the lines use.
            var vendorNumber = GetVendorNumberByKeyId(trans, ap.Vendor.KeyId.Value);
            var vendorGroup = ap.Vendor.Group;
            // Stored on the invoice here because GetInvoiceTotal later reads Company, BatchMonth
            // and BatchId from the invoice object when it calls the totals procedure.
            ap.BatchMonth = BatchMonth;
            ap.BatchId = batchId;

            // A pay method set on the invoice wins. Otherwise the vendor's own pay method is
            // looked up by key id, and the result is later sent as text to the header insert.
            var payMethod = ap.PayMethod ?? GetPayMethodFromVendorByKeyId(trans, ap.Vendor.KeyId.Value);

            // ExecuteScalar yields null both when no vendor row matches and when PayTerms is null.
            // Either way the else branch below runs.
            var payTerms = conn.ExecuteScalar<string>(
                "SELECT PayTerms FROM bAPVM WHERE Vendor = @vendor AND VendorGroup = @vendorGroup",
                new { vendor = vendorNumber, vendorGroup }, trans);
            // Defaults used when there are no pay terms: no discount date and a zero rate. A line
            // with no Discount of its own then gets 0 × TotalCost = 0.
            var discountRate = 0.0m;
            DateTime? discountDate = null;
            if (payTerms != null)
            {
                // The vendor's pay terms are turned into a due date, a discount date and a
                // discount rate relative to the invoice date, inside the same transaction.
                var payTermDates =
                    new ApVendorInvoiceVal { payterms = payTerms }.CalculateHqPayTermDates(
                        ap.InvoiceDate, trans, trans.Connection);

                // A due date already on the invoice is kept. A missing one is taken from the
                // computed due date, and from the invoice date when that is null.
                if (!ap.DueDate.HasValue)
                    ap.DueDate = payTermDates.duedate ?? ap.InvoiceDate;

                discountDate = payTermDates.discdate;
                // This rate is passed to every line command and applies to lines without an
                // explicit Discount. For example, a rate of 0.02 on a 500.00 line gives a discount
                // of 10.00.
                discountRate = payTermDates.discrate;
            }
            else
            {
                //Set to invoice date if no value exists
                if (!ap.DueDate.HasValue)
                    ap.DueDate = ap.InvoiceDate;
            }

            // The header goes in before any line. Lines are tied to it through company, month,
            // batch id and sequence, not through the returned key id.
            var apInvoiceId = InsertApInvoiceHeader(ap, batchId, seq, vendorGroup, vendorNumber, discountDate,
                payMethod.ToString(), trans);

            // Carries the header key id back to the caller, and below it collects each inserted
            // line's key id paired with its source line object.
            var containerObject = new KeyIdContainer(ap, apInvoiceId);
            // Materialized so IndexOf can give each line its 1-based position in list order; for
            // example, the third line becomes APLine 3.
            var apLines = ap.ApInvoiceLines.ToList();
            foreach (var apLine in apLines)
            {
                // The index is needed to identify a new line item in vpsp upat otherwise an exception.
                var lineCmd = GetApInvoiceLineVpInsertCommand(ap, apLine, ap.InvoiceDate, BatchMonth, batchId, seq,
                    apLines.IndexOf(apLine) + 1, vendorGroup, vendorNumber, discountRate, trans);

                try
                {
                    // The line command ends with SELECT SCOPE_IDENTITY(), so the scalar read here
                    // is the new bAPLB key id.
                    var lineId = conn.ExecuteScalar<long>(lineCmd);
                    containerObject.AddChildObject(apLine, lineId);
                }
                catch (Exception ex)
                {
                    // The parameter object is the anonymous type built in
                    // GetApInvoiceLineVpInsertCommand. Its public properties are read by
                    // reflection to dump every bound value into the error message.
                    var lineCmdParameters = lineCmd.Parameters;
                    var type = lineCmdParameters.GetType();

                    var query = lineCmd.CommandText;
                    var values = string.Join(Environment.NewLine,
                        type.GetProperties().Select(p =>
                        {
                            var value = p.GetValue(lineCmdParameters);
                            // Strings are wrapped in quotes so empty or padded text stays visible.
                            // For example, a job of "1001 " prints as @job - "1001 ".
                            if (value is string)
                                value = "\"" + value + "\"";
                            return $"@{p.Name} - {value}";
                        }));
                    // Only the caught message travels on, inside a new Exception together with the
                    // SQL and the parameter dump, so the original stack trace is not kept.
                    // Throwing here stops the loop, and the remaining lines are not attempted.
                    throw new BatchInsertException("An error occurred when trying to insert a Ap Invoice line item.",
                        new Exception(ex.Message + " SQL: " + query + " " + Environment.NewLine +
                                      " Parameters: " + values));
                }
            }

            // Runs after the line loop, so the totals procedure is called with every line of this
            // sequence already written.
            var invTotal = GetInvoiceTotal(ap, seq, trans);
            const string updateAphb = "UPDATE bAPHB SET InvTotal = @invTotal WHERE KeyID = @keyId";
            // A total supplied on the invoice overrides the computed one. The header was first
            // inserted with InvTotal ?? 0 and is set to its final value here.
            var updApHb = new CommandDefinition(updateAphb,
                new
                {
                    invTotal = ap.InvTotal ?? invTotal,
                    keyid = apInvoiceId
                }, trans);
            conn.Execute(updApHb);
            return containerObject;
        }

        /// <summary>
        /// Builds but does not run the insert for one line. Along the way it mutates apLine:
        /// company, line number, formatted codes, GL fields, TaxBasis and TaxAmount. All lookups go
        /// through trans, so the returned CommandDefinition must run on the same connection and
        /// transaction.
        /// </summary>
        private CommandDefinition GetApInvoiceLineVpInsertCommand(ApInvoiceVp apInvoice, ApInvoiceLineVp apLine,
            DateTime invDate, DateTime monthField, int batchId,
            int batchSequence, int lineNumber, int vendorGroup, int vendor, decimal discountrate, IDbTransaction trans)
        {
            // Set before the type processors run, so their fallbacks such as apLine.INCo ??
            // apLine.Company resolve to CompanyConfig.HQCo.
            apLine.Company = CompanyConfig.HQCo;
            apLine.ApLine = lineNumber;

            // Starts as non-taxable with the line's own tax code and type. The type processors or
            // ApplyCommonTaxLogic may switch Taxable on and fill in the group and rate.
            var taxRateDetails = new ApInvoiceLineTaxRateDetails
            {
                Taxable = false,
                TaxCode = apLine.TaxCode,
                TaxType = apLine.TaxType
            };

            // Each case below either sets this or throws. The parameter object reads PhaseGroup,
            // MatlGroup and EMGroup from it, and TaxGroup when the line is taxable and no group
            // was found.
            HqCompanyConfiguration hqCompany = null;

            // Set the formatted value for the Equipment
            try
            {
                // A null or whitespace Equip is left as is. Any other value is replaced by its
                // formatted form.
                apLine.Equip = string.IsNullOrWhiteSpace(apLine.Equip)
                    ? apLine.Equip
                    : EquipmentFormatter.GetFormattedValue(apLine.Equip, null, null);
            }
            catch (KeyNotFoundException ex)
            {
                // Only logged: the unformatted equipment value stays on the line and is inserted.
                Log.Warn(ex);
            }
            // Every case looks up the HQ company for the module company on the line, falling back
            // to apLine.Company, which is the header company.
            switch (apLine.LineType)
            {
                case 1: //Job Line
                    // Job lines resolve the HQ company through JCCo before the job processor needs
                    // its PhaseGroup and TaxGroup.
                    hqCompany = GetHqCompanyInformation(apLine.JCCo ?? apLine.Company, trans);
                    if (hqCompany == null)
                        throw new BatchInsertException(
                            $"Error Getting HQ Company Configuration for AP Invoice Line Insert using JCCo {apLine.JCCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                    ProcessJobLineType(apLine, hqCompany, taxRateDetails, vendor, vendorGroup, invDate, trans);
                    break;

                case 2: //Inventory Line
                    // Inventory lines resolve the HQ company through INCo, and the inventory
                    // processor reads its MatlGroup and TaxGroup.
                    hqCompany = GetHqCompanyInformation(apLine.INCo ?? apLine.Company, trans);
                    if (hqCompany == null)
                        throw new BatchInsertException(
                            $"Error Getting HQ Company Configuration for AP Invoice Line Insert using INCo {apLine.INCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                    ProcessInventoryLineType(apLine, hqCompany, taxRateDetails, invDate, trans);
                    break;

                case 3: //GL Line

                    //Format the account if it needs it.
                    if (!string.IsNullOrEmpty(apLine.GlAccount?.Trim()))
                        apLine.GlAccount = AccountFormatter.GetFormattedValue(apLine.GlAccount,
                            trans.Connection as SqlConnection,
                            trans as SqlTransaction);

                    // GL lines take their tax from the vendor. A TaxCode already on the line is
                    // kept over the vendor's code.
                    ApplyCommonTaxLogic(taxRateDetails, vendor, vendorGroup, invDate, trans);
                    // Fetched after the tax logic because, for GL lines, it is only needed by the
                    // parameter object below.
                    hqCompany = GetHqCompanyInformation(apLine.GLCo ?? apLine.Company, trans);
                    if (hqCompany == null)
                        throw new BatchInsertException(
                            $"Error Getting HQ Company Configuration for AP Invoice Line Insert using GLCo {apLine.GLCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                    break;

                case 4: //EM Distribution

                    // For EM distribution lines, a failed GL lookup is only logged, and the line
                    // still goes on to be inserted. A missing HQ company is logged and rethrown.
                    try
                    {
                        // If this throws, the catch below rethrows it, because hqCompany is still
                        // null at that point.
                        hqCompany = GetHqCompanyInformation(apLine.EMCo ?? apLine.Company, trans);
                        if (hqCompany == null)
                            throw new BatchInsertException(
                                $"Error Getting HQ Company Configuration for AP Invoice Line Insert using EMCo {apLine.EMCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                        //Apply the common tax logic as there no tax configuration on the mapping.
                        ApplyCommonTaxLogic(taxRateDetails, vendor, vendorGroup, invDate, trans);

                        // If the GL Co is not set then set the GL Co then default the Gl Account.
                        if (apLine.GLCo == null)
                            apLine.GLCo = GetGlCompanyByModule("bEMCO", "EMCo", apLine.EMCo ?? apLine.Company, trans);
                        // The equipment default overwrites any GL account the caller supplied. If
                        // the lookup fails, the logged error leaves the earlier value in place.
                        apLine.GlAccount = GetDefaultGlAccountForEquipment(apLine.EMCo ?? apLine.Company, hqCompany.EMGroup,
                            apLine.EMCType, apLine.CostCode, apLine.Equip, trans);
                    }
                    catch (BatchInsertException bex)
                    {
                        Log.Error(bex);
                        if (hqCompany == null)
                            throw;
                    }

                    break;

                case 5: //EM Work Order

                    hqCompany = GetHqCompanyInformation(apLine.EMCo ?? apLine.Company, trans);
                    if (hqCompany == null)
                        throw new BatchInsertException(
                            $"Error Getting HQ Company Configuration for AP Invoice Line Insert using EMCo {apLine.EMCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                    // Tax comes from the vendor, because the EM work order processor below touches
                    // only company, work order details and GL fields.
                    ApplyCommonTaxLogic(taxRateDetails, vendor, vendorGroup, invDate, trans);
                    ProcessEMWorkOrderLineType(apLine, hqCompany, trans);

                    break;

                case 6: //Po Line

                    hqCompany = GetHqCompanyInformation(apLine.POCo ?? apLine.Company, trans);
                    if (hqCompany == null)
                        throw new BatchInsertException(
                            $"Error Getting HQ Company Configuration for AP Invoice Line Insert using POCo {apLine.POCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                    // Failures inside the PO processor are rethrown, so a PO line that cannot be
                    // resolved stops the whole invoice.
                    ProcessPurchaseOrderLineType(apInvoice, apLine, hqCompany, taxRateDetails, invDate, batchId, trans);
                    break;

                case 7: //SL Line

                    hqCompany = GetHqCompanyInformation(apLine.JCCo ?? apLine.Company, trans);
                    if (hqCompany == null)
                        throw new BatchInsertException(
                            $"Error Getting HQ Company Configuration for AP Invoice Line Insert using JCCo {apLine.JCCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                    // Like the PO path, a failed subcontract item lookup or in-use check ends the
                    // invoice, while a missing GL account is only logged.
                    ProcessSubcontractLineType(apLine, hqCompany, taxRateDetails, invDate, batchId, trans);

                    break;

                case 8: //SM Work Order Line
                    hqCompany = GetHqCompanyInformation(apLine.SMCo ?? apLine.Company, trans);
                    if (hqCompany == null)
                        throw new BatchInsertException(
                            $"Error Getting HQ Company Configuration for AP Invoice Line Insert using SMCo {apLine.SMCo ?? apLine.Company} on APLine ServiceDbId {apLine.ServiceDbId}");

                    // SM work order lines pick up tax from the work order scope, or from a tax
                    // code on the line.
                    ProcessSMWorkOrderLineType(apLine, hqCompany, taxRateDetails, invDate, trans);
                    break;
            }

            // A single statement covers every line type. Columns that a type does not use are
            // bound to whatever the line holds, often null, and SELECT SCOPE_IDENTITY() returns
            // the new row's key.
            const string job = @"INSERT bAPLB (Co, Mth, BatchId, BatchSeq, APLine, BatchTransType, LineType, CostCode, GLCo, GLAcct,
                Description, Units, UnitCost, GrossAmt, PayType, MiscAmt, MiscYN, TaxBasis, TaxAmt,TaxCode,TaxType,TaxGroup,Supplier,Retainage,
                Discount, BurUnitCost, SMChange, PaidYN, POPayTypeYN, SubjToOnCostYN, Notes, UM, JCCo, Job, Phase, JCCType, PhaseGroup, VendorGroup,
                INCo, Loc, Material, MatlGroup, ECM, EMCo, EMGroup, Equip, EMCType, WO, WOItem, PO, POItem, ItemType, POItemLine,
                SMCo, SMWorkOrder, SMCostType, Scope, Component, CompType, SL, SLItem, SMPhase, SMPhaseGroup, SMJCCostType)
                VALUES (@companyNumber, @monthField, @batchId, @batchSequence, @ApLine, @batchTransType, @lineType, @costCode, @glCo, @glAccount,
                @Description, @units, @unitCost, @grossAmt, @payType, @miscAmt, @miscYN, @taxBasis, @taxAmt, @taxCode, @taxType, @taxGroup, @supplier, @retainage,
                @discount, @burUnitCost, @smChange, @paidYN, @poPayTypeYN, @subjToOnCostYN, @notes, @um, @jcco, @job, @phase, @jCCType, @phaseGroup, @vendorGroup,
                @inCo, @loc, @material, @matlGroup,@ECM, @emCo, @emGroup, @equip, @emCType, @wO, @wOItem, @po, @poItem, @itemType, @poItemLine,
                @smCo, @smWorkOrder, @smCostType, @scope, @component, @compType, @sl, @slItem, @smPhase, @smPhaseGroup, @smJCCostType)
                SELECT SCOPE_IDENTITY()";

            // Set the tax value to no taxes if excludetaxes is true
            if (apLine.ExcludeTaxes)
                taxRateDetails.Taxable = false;

            // Members are evaluated in order, which matters: taxBasis writes apLine.TaxBasis
            // before taxAmt reads it. When Taxable is false, as forced by ExcludeTaxes, taxAmt is
            // zero and the tax code, type and group are null. A TaxBasis already on the line is
            // still sent.
            var parameters = new
            {
                companyNumber = CompanyConfig.HQCo,
                monthField,
                batchId,
                batchSequence,
                apLine.ApLine,
                batchTransType = (char)65, //<- This is equal to an A
                lineType = apLine.LineType,
                costCode = apLine.CostCode,
                glCo = apLine.GLCo,
                glAccount = apLine.GlAccount ?? string.Empty,

                apLine.Description,
                //If lumpsum is provided, explicitly set UM and Units and unit cost because that is the intended logic for Viewpoint.
                units = apLine.UM == _lumpSumUnitOfMeasure ? decimal.Zero : apLine.Units ?? 0,
                unitCost = apLine.UM == _lumpSumUnitOfMeasure ? decimal.Zero : (apLine.UnitPrice ?? 0),
                grossAmt = apLine.TotalCost,
                payType = apLine.PayType,
                miscAmt = apLine.MiscAmount ?? 0,
                miscYN = apLine.MiscYN ?? "N",
                taxBasis = apLine.TaxBasis = apLine.TaxBasis ?? (taxRateDetails.Taxable
                    ? UseTaxDiscount(CompanyConfig.HQCo, trans)
                        ? apLine.TotalCost - (apLine.Discount ?? (discountrate * apLine.TotalCost))
                        : apLine.TotalCost
                    : 0),
                taxAmt = apLine.TaxAmount = taxRateDetails.Taxable
                    ? apLine.TaxAmount ?? apLine.TaxBasis * taxRateDetails.TaxRate
                    : decimal.Zero,
                taxCode = taxRateDetails.Taxable ? taxRateDetails.TaxCode : null,
                taxType = taxRateDetails.Taxable ? taxRateDetails.TaxType : null,
                taxGroup = taxRateDetails.Taxable ? taxRateDetails.TaxGroup ?? hqCompany.TaxGroup : (int?)null,
                supplier = apLine.Supplier,
                retainage = apLine.Retainage ?? 0,
                discount = apLine.Discount ?? (discountrate * apLine.TotalCost),
                burUnitCost = 0d,
                smChange = 0d,
                paidYN = 'N',
                poPayTypeYN = 'N',
                subjToOnCostYN = 'N',
                notes = apLine.Notes,
                um = apLine.UM,

                job = apLine.JobCode,
                apLine.JCCo,
                phase = apLine.PhaseCode ?? string.Empty,
                apLine.JCCType,
                phaseGroup = hqCompany.PhaseGroup,

                vendorGroup,

                apLine.INCo,
                apLine.Loc,
                material = apLine.Material,
                matlGroup = hqCompany.MatlGroup,
                Ecm = apLine.Ecm,

                apLine.EMCo,
                apLine.Equip,
                apLine.EMCType,
                emGroup = hqCompany.EMGroup,

                apLine.WO,
                apLine.WOItem,

                apLine.Po,
                apLine.PoItem,

                apLine.ItemType,
                apLine.PoItemLine,

                apLine.SMCo,
                apLine.SMWorkOrder,
                apLine.SMCostType,

                apLine.Scope,
                apLine.Component,
                apLine.CompType,

                apLine.Sl,
                apLine.SlItem,

                apLine.SMPhase,
                apLine.SMPhaseGroup,
                apLine.SMJCCostType
            };
            // Worked tax case: TotalCost 1000, no line Discount, discount rate 0.02,
            // UseTaxDiscountYN "Y" and a tax rate of 0.08. That gives taxBasis 1000 − 20 = 980,
            // taxAmt 980 × 0.08 = 78.40 and discount 20. With UseTaxDiscountYN not "Y", taxBasis
            // is 1000 and taxAmt is 80.
            return new CommandDefinition(job, parameters, trans);
        }

        /// <summary>
        /// Fills a job line's company and job code from its attached Job object, then formats the
        /// job and phase codes. It resolves GLCo and the default GL account, then asks GetTaxInfo
        /// for tax. Failures are logged as warnings, and the line is inserted with whatever was set
        /// so far.
        /// </summary>
        private void ProcessJobLineType(
            ApInvoiceLineVp apLine,
            HqCompanyConfiguration hqCompany,
            ApInvoiceLineTaxRateDetails invoiceTaxRateDetails,
            int vendor,
            int vendorGroup,
            DateTime invDate,
            IDbTransaction trans)
        {
            // A JCCo of null or 0 counts as missing. It is taken from the Job object only when one
            // is attached.
            if (apLine.JCCo == null || apLine.JCCo == 0)
            {
                if (apLine.Job != null)
                    apLine.JCCo = apLine.Job.Company;
            }

            if (string.IsNullOrWhiteSpace(apLine.JobCode))
            {
                if (apLine.Job != null)
                    apLine.JobCode = apLine.Job.JobCode;
            }

            try
            {
                // Both codes are formatted with the current connection and transaction. A failure
                // keeps the values already on the line.
                apLine.JobCode = JobFormatter.GetFormattedValue(apLine.JobCode,
                    trans.Connection as SqlConnection,
                    trans as SqlTransaction);
                apLine.PhaseCode = PhaseFormatter.GetFormattedValue(apLine.PhaseCode,
                    trans.Connection as SqlConnection,
                    trans as SqlTransaction);
            }
            catch (KeyNotFoundException ex)
            {
                Log.Warn(ex);
            }


            // Cost types outside 0 to 255 become null, and a null JCCType skips the default GL
            // lookup below. For example, 300 leaves GlAccount as the caller sent it.
            if (apLine.JCCType > 255 || apLine.JCCType < 0)
                apLine.JCCType = null; //Tells viewpoint to use the cost type of the phase.

            try
            {
                // GLCo is read from bJCCO for the job company, and only when the line does not
                // already have one.
                if (apLine.GLCo == null)
                    apLine.GLCo = GetGlCompanyByModule("bJCCO", "JCCo", apLine.JCCo ?? apLine.Company, trans);

                if (apLine.JCCType.HasValue)
                    apLine.GlAccount = GetDefaultGlAccountForJobAndPhase(apLine.JobCode, apLine.JCCo ??
                                                                                          CompanyConfig.HQCo,
                        apLine.PhaseCode, hqCompany.PhaseGroup, (int)apLine.JCCType, trans);
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve GL Account for a job line.", bex);
            }

            // Set before GetTaxInfo because it is passed in with an int cast, which requires a
            // value.
            invoiceTaxRateDetails.TaxGroup = hqCompany.TaxGroup;
            try
            {
                var taxInfo = GetTaxInfo(apLine.JobCode, apLine.JCCo ?? CompanyConfig.HQCo, vendor, vendorGroup,
                    (int)invoiceTaxRateDetails.TaxGroup, trans, false, invoiceTaxRateDetails.TaxType); //This mimics viewpoint behavior

                // A tax code on the line replaces the one found for the job, and taxability then
                // follows whichever code remains.
                if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
                    taxInfo.TaxCode = apLine.TaxCode;

                invoiceTaxRateDetails.Taxable = !string.IsNullOrWhiteSpace(taxInfo.TaxCode);
                if (apLine.TaxType != null)
                    taxInfo.TaxType = apLine.TaxType;

                if (invoiceTaxRateDetails.Taxable)
                {
                    invoiceTaxRateDetails.TaxCode = taxInfo.TaxCode;
                    // When neither the line nor the job supplies a tax type, 1 is used before the
                    // rate lookup.
                    invoiceTaxRateDetails.TaxType = taxInfo.TaxType ?? 1;
                    invoiceTaxRateDetails.TaxRate = (decimal)GetTaxRate(invoiceTaxRateDetails.TaxCode, invDate,
                        (int)invoiceTaxRateDetails.TaxGroup,
                        (int)invoiceTaxRateDetails.TaxType, trans);
                }
            }
            catch (BatchInsertException ex)
            {
                Log.Warn("Could not retrieve tax details for a job line.", ex);
            }
        }

        /// <summary>
        /// Resolves GLCo and the inventory default GL account for location and material. It then
        /// reads material details to decide taxability and the tax group, code and rate. Each block
        /// logs its own BatchInsertException and continues.
        /// </summary>
        private void ProcessInventoryLineType(ApInvoiceLineVp apLine, HqCompanyConfiguration hqCompany,
            ApInvoiceLineTaxRateDetails invoiceTaxRateDetails, DateTime invDate, IDbTransaction trans)
        {
            // Falls back to CompanyConfig.HQCo. Since apLine.Company was set to the same value,
            // the GLCo lookup below resolves the same company.
            var inCo = apLine.INCo ?? CompanyConfig.HQCo;
            try
            {
                if (apLine.GLCo == null)
                    apLine.GLCo = GetGlCompanyByModule("bINCO", "INCo", apLine.INCo ?? apLine.Company, trans);

                // The GL account is overwritten with the inventory default. If the lookup fails,
                // the earlier value stays.
                apLine.GlAccount =
                    GetDefaultGlAccountForInventory(inCo, apLine.Loc, apLine.Material, hqCompany.MatlGroup,
                        trans);
            }
            catch (BatchInsertException ex)
            {
                Log.Warn("Could not retrieve GL Account for Inventory Line.", ex);
            }

            try
            {
                var materialDetail =
                    FindMaterialDetailsForInventoryLine(inCo, apLine.Material, apLine.Loc, hqCompany.MatlGroup,
                        trans);

                // The ECM sent with the line is the material's LastECM, converted to text.
                apLine.Ecm = materialDetail.LastECM.ToString();

                // The line is taxable when the material is flagged "Y" or the line brings its own
                // tax code. A line tax code replaces the location's code.
                invoiceTaxRateDetails.Taxable = materialDetail.Taxable == "Y" ||
                                                !string.IsNullOrWhiteSpace(apLine.TaxCode);

                if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
                    materialDetail.TaxCode = apLine.TaxCode;

                if (invoiceTaxRateDetails.Taxable)
                {
                    invoiceTaxRateDetails.TaxType = apLine.TaxType ?? 1;
                    invoiceTaxRateDetails.TaxCode = materialDetail.TaxCode;
                    // The location's tax group is used when present, otherwise the HQ company's.
                    invoiceTaxRateDetails.TaxGroup = materialDetail.TaxGroup ?? hqCompany.TaxGroup;
                    invoiceTaxRateDetails.TaxRate = (decimal)GetTaxRate(invoiceTaxRateDetails.TaxCode, invDate,
                        (int)invoiceTaxRateDetails.TaxGroup, (int)invoiceTaxRateDetails.TaxType, trans);
                }
            }
            catch (BatchInsertException ex)
            {
                Log.Warn("Could not retrieve tax details for Inventory Line.", ex);
            }
        }

        /// <summary>
        /// Defaults EMCo and lets the line's extension method fill missing work order details. It
        /// then resolves GLCo and the equipment default GL account, and GL failures are only
        /// logged.
        /// </summary>
        private void ProcessEMWorkOrderLineType(ApInvoiceLineVp apLine, HqCompanyConfiguration hqCompany,
            IDbTransaction trans)
        {
            // Defaulted first because the GL account lookup below casts EMCo to int.
            apLine.EMCo = apLine.EMCo ?? CompanyConfig.HQCo;

            var validateWorkOrder = apLine.SetEmWorkOrderDetailsIfNotProvided(trans);
            if (string.IsNullOrWhiteSpace(validateWorkOrder))
                Log.Error(validateWorkOrder);

            try
            {
                if (apLine.GLCo == null)
                    apLine.GLCo = GetGlCompanyByModule("bEMCO", "EMCo", apLine.EMCo ?? apLine.Company, trans);

                apLine.GlAccount = GetDefaultGlAccountForEquipment((int)apLine.EMCo, hqCompany.EMGroup, apLine.EMCType,
                    apLine.CostCode, apLine.Equip, trans);
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve GL Account for EM Work Order Line.", bex);
            }
        }


        /// <summary>
        /// Resolves the PO item line and rejects PO lines already on another batch. It then copies
        /// the PO item's coding onto the AP line, overwriting what the caller sent. A
        /// BatchInsertException in the second block is logged and replaced by one that stops the
        /// insert.
        /// </summary>
        private void ProcessPurchaseOrderLineType(ApInvoiceVp apInvoice, ApInvoiceLineVp apLine,
            HqCompanyConfiguration hqCompany,
            ApInvoiceLineTaxRateDetails invoiceTaxRateDetails, DateTime invDate, int batchId, IDbTransaction trans)
        {
            try
            {
                // Only a missing PoItemLine is looked up. A failed lookup is logged and leaves it
                // null for the item query below.
                apLine.PoItemLine = apLine.PoItemLine ?? GetItemLineIfNotProvided(apLine, trans);
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve Item Line for PO Line.", bex);
            }

            try
            {
                var poItemDetails = GetPurchaseOrderItem(apLine, trans);

                // Runs after the item query, so a missing PO item is reported before any in-use
                // conflict.
                CheckIfPoLineInUse(apInvoice, apLine, batchId, trans);

                // These fields, including UM, GLCo and GlAccount, are replaced unconditionally
                // from the PO item line. Values sent with the AP line for them are discarded.
                apLine.JCCo = poItemDetails.JCCo;
                apLine.JobCode = poItemDetails.Job;
                apLine.PhaseCode = poItemDetails.Phase;
                apLine.JCCType = poItemDetails.JCCType;
                apLine.ItemType = poItemDetails.ItemType;
                apLine.Ecm = poItemDetails.CurECM?.ToString();
                apLine.CostCode = poItemDetails.CostCode;
                apLine.SMCo = poItemDetails.SMCo;
                apLine.EMCo = poItemDetails.EMCo;
                apLine.INCo = poItemDetails.INCo;
                apLine.GLCo = poItemDetails.GLCo;
                apLine.Material = poItemDetails.Material;
                apLine.UM = poItemDetails.UM;
                apLine.Loc = poItemDetails.Loc;
                apLine.Equip = poItemDetails.Equip;
                apLine.CostCode = poItemDetails.CostCode;
                apLine.EMCType = poItemDetails.EMCType;
                apLine.CompType = poItemDetails.CompType;
                apLine.Component = poItemDetails.Component;
                apLine.WO = poItemDetails.WO;
                apLine.WOItem = poItemDetails.WOItem;
                apLine.SMWorkOrder = poItemDetails.SMWorkOrder;
                apLine.Scope = poItemDetails.SMScope;
                apLine.GlAccount = poItemDetails.GLAcct;

                // The line is taxable when either the PO item line or the AP line has a tax code.
                // A code on the AP line wins.
                invoiceTaxRateDetails.Taxable = !string.IsNullOrWhiteSpace(poItemDetails.TaxCode) ||
                                                !string.IsNullOrWhiteSpace(apLine.TaxCode);

                if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
                    poItemDetails.TaxCode = apLine.TaxCode;

                if (apLine.TaxType != null)
                    poItemDetails.TaxType = apLine.TaxType;

                if (invoiceTaxRateDetails.Taxable)
                {
                    invoiceTaxRateDetails.TaxGroup = poItemDetails.TaxGroup ?? hqCompany.TaxGroup;
                    invoiceTaxRateDetails.TaxCode = poItemDetails.TaxCode;
                    invoiceTaxRateDetails.TaxType = poItemDetails.TaxType ?? 1;
                    invoiceTaxRateDetails.TaxRate = (decimal)GetTaxRate(invoiceTaxRateDetails.TaxCode, invDate,
                        (int)invoiceTaxRateDetails.TaxGroup, (int)invoiceTaxRateDetails.TaxType, trans);
                }

                // Pay terms from the PO header drive the line's discount through the extension
                // method, in the same transaction.
                apLine.SetDiscountByPayTermsOrDefault(poItemDetails.PayTerms, trans);
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve PO Item Details for PO Line.", bex);
                // The replacement exception is built without bex as its inner exception. The
                // warning logged just before keeps the original detail.
                throw new BatchInsertException(
                    $"Incomplete PO Lines can not be inserted. Ap Line ServiceDbId: {apLine.ServiceDbId} requires manual review.");
            }
        }

        /// <summary>
        /// Fills only the job coding the caller left empty from the subcontract item, unlike the PO
        /// path, which overwrites. It then sets tax and the discount, then GLCo and the default GL
        /// account.
        /// </summary>
        private void ProcessSubcontractLineType(
            ApInvoiceLineVp apLine,
            HqCompanyConfiguration hqCompany,
            ApInvoiceLineTaxRateDetails invoiceTaxRateDetails,
            DateTime invDate,
            int batchId,
            IDbTransaction trans)
        {
            try
            {
                var subcontractItemDetails = GetSubcontractItem(apLine, trans);

                // Called after the item lookup. It throws when this subcontract already appears on
                // another batch, which ends the line through the catch below.
                CheckIfSlLineInUse(apLine, batchId, trans);

                // A JCCo of null or 0 counts as missing here.
                if ((apLine.JCCo ?? 0) == 0)
                    apLine.JCCo = subcontractItemDetails.JCCo;

                if (string.IsNullOrWhiteSpace(apLine.JobCode))
                    apLine.JobCode = subcontractItemDetails.Job;

                if (string.IsNullOrWhiteSpace(apLine.PhaseCode))
                    apLine.PhaseCode = subcontractItemDetails.Phase;

                if (apLine.JCCType == null)
                    apLine.JCCType = subcontractItemDetails.JCCType;

                invoiceTaxRateDetails.Taxable = !string.IsNullOrWhiteSpace(subcontractItemDetails.TaxCode) ||
                                                !string.IsNullOrWhiteSpace(apLine.TaxCode);

                if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
                    subcontractItemDetails.TaxCode = apLine.TaxCode;

                if (apLine.TaxType != null)
                    subcontractItemDetails.TaxType = apLine.TaxType;

                if (invoiceTaxRateDetails.Taxable)
                {
                    invoiceTaxRateDetails.TaxGroup = subcontractItemDetails.TaxGroup ?? hqCompany.TaxGroup;
                    invoiceTaxRateDetails.TaxCode = subcontractItemDetails.TaxCode;
                    invoiceTaxRateDetails.TaxType = subcontractItemDetails.TaxType ?? 1;
                    invoiceTaxRateDetails.TaxRate = (decimal)GetTaxRate(invoiceTaxRateDetails.TaxCode, invDate,
                        (int)invoiceTaxRateDetails.TaxGroup,
                        (int)invoiceTaxRateDetails.TaxType, trans);
                }

                apLine.SetDiscountByPayTermsOrDefault(subcontractItemDetails.PayTerms, trans);
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve Item Line or Tax Details for SL Line.", bex);
                // Unlike the PO path, the original exception is kept as the inner exception.
                throw new BatchInsertException(
                    $"Incomplete SL Lines can not be inserted. Ap Line ServiceDbId: {apLine.ServiceDbId} requires manual review.",
                    bex);
            }

            try
            {
                if (apLine.GLCo == null)
                    apLine.GLCo = GetGlCompanyByModule("bJCCO", "JCCo", apLine.JCCo ?? apLine.Company, trans);

                // A missing cost type is thrown only so that the catch below logs it. The line is
                // still inserted without a default GL account.
                if (apLine.JCCType == null)
                    throw new BatchInsertException(
                        $"AP Line Service DB ID {apLine.ServiceDbId} is missing the JC Cost Type (field JCCType). Please ensure that the AP Line has a Cost Type associated to the record.");
                // The phase group comes from CompanyConfig, not from the HQ company row fetched
                // for JCCo.
                apLine.GlAccount = GetDefaultGlAccountForJobAndPhase(apLine.JobCode, (int)apLine.JCCo,
                    apLine.PhaseCode,
                    CompanyConfig.PhaseGroup, (int)apLine.JCCType, trans);
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve GL Account for SL Line.", bex);
            }
        }

        /// <summary>
        /// Resolves GLCo from vSMCO and, when work order and scope are both present, the SM default
        /// GL account. It then reads the work order scope for tax. Both blocks log failures and
        /// continue.
        /// </summary>
        private void ProcessSMWorkOrderLineType(ApInvoiceLineVp apLine, HqCompanyConfiguration hqCompany,
            ApInvoiceLineTaxRateDetails invoiceTaxRateDetails, DateTime invDate, IDbTransaction trans)
        {
            // Falls back to the header company, and the same value drives the GL and scope lookups
            // below.
            var smCo = apLine.SMCo ?? CompanyConfig.HQCo;
            try
            {
                if (apLine.GLCo == null)
                    apLine.GLCo = GetGlCompanyByModule("vSMCO", "SMCo", smCo, trans);

                // Needs both work order and scope. GLCo is cast to int here; a company with no
                // vSMCO row yields 0 from GetGlCompanyByModule rather than null.
                if (apLine.SMWorkOrder != null && apLine.Scope != null)
                    apLine.GlAccount = GetDefaultGlAccountForSmWorkOrder(apLine.SMWorkOrder.ToString(), smCo,
                        apLine.Scope, apLine.SMCostType, trans, (int)apLine.GLCo);
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve GL Account for SM Work Order Line.", bex);
            }

            try
            {
                // Taxable when the scope or the line has a tax code. A line code and type replace
                // the scope's values.
                var smScopeSel = GetSmWorkOrderScope(apLine, trans);
                invoiceTaxRateDetails.Taxable = !string.IsNullOrWhiteSpace(smScopeSel.TaxCode) ||
                                                !string.IsNullOrWhiteSpace(apLine.TaxCode);
                if (!string.IsNullOrWhiteSpace(apLine.TaxCode))
                    smScopeSel.TaxCode = apLine.TaxCode;
                if (apLine.TaxType != null)
                    smScopeSel.TaxType = apLine.TaxType;

                if (invoiceTaxRateDetails.Taxable)
                {
                    invoiceTaxRateDetails.TaxGroup = smScopeSel.TaxGroup ?? hqCompany.TaxGroup;
                    invoiceTaxRateDetails.TaxCode = smScopeSel.TaxCode;
                    invoiceTaxRateDetails.TaxType = smScopeSel.TaxType ?? 1;
                    invoiceTaxRateDetails.TaxRate = (decimal)GetTaxRate(invoiceTaxRateDetails.TaxCode,
                        invDate,
                        (int)invoiceTaxRateDetails.TaxGroup, (int)invoiceTaxRateDetails.TaxType, trans);
                }
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve SM Work Order Scope or Tax Details for SM Work Order Line.",
                    bex);
            }
        }

        /// <summary>
        /// Takes tax from the vendor record for line types that have no tax source of their own. A
        /// tax code already on the details wins, and the rate is looked up with the vendor's tax
        /// group.
        /// </summary>
        private void ApplyCommonTaxLogic(ApInvoiceLineTaxRateDetails invoiceTaxRateDetails, int vendor,
            int vendorGroup,
            DateTime invDate, IDbTransaction trans)
        {
            try
            {
                var vendorTaxDetails = GetTaxDetailsFromVendor(vendor, vendorGroup, trans);

                // For example, a line code "X1" over a vendor code "V1" keeps "X1", while a null
                // line code adopts "V1".
                vendorTaxDetails.TaxCode = invoiceTaxRateDetails.TaxCode ?? vendorTaxDetails.TaxCode;
                invoiceTaxRateDetails.Taxable = !string.IsNullOrWhiteSpace(vendorTaxDetails.TaxCode);
                // Defaulted to 1 before the rate lookup when no type was set.
                invoiceTaxRateDetails.TaxType = invoiceTaxRateDetails.TaxType ?? 1;

                if (invoiceTaxRateDetails.Taxable)
                {
                    var taxrate = GetTaxRate(vendorTaxDetails.TaxCode, invDate,
                        vendorTaxDetails.TaxGroup,
                        (int)invoiceTaxRateDetails.TaxType,
                        trans);
                    // The vendor's tax group replaces any group set earlier, and it is only stored
                    // when the code is taxable.
                    invoiceTaxRateDetails.TaxGroup = vendorTaxDetails.TaxGroup;
                    invoiceTaxRateDetails.TaxCode = vendorTaxDetails.TaxCode;
                    invoiceTaxRateDetails.TaxRate = (decimal)taxrate;
                }
            }
            catch (BatchInsertException bex)
            {
                Log.Warn("Could not retrieve Common Tax Logic.", bex);
            }
        }

        /// <summary>
        /// Validates the tax code through vspAPHQTaxCodeVal and returns its rate. A nonzero return
        /// code becomes a BatchInsertException carrying the procedure's message, so callers cast
        /// the result straight to decimal.
        /// </summary>
        private decimal? GetTaxRate(string taxcode, DateTime compdate, int taxgroup, int taxtype, IDbTransaction trans)
        {
            var parameters = new DynamicParameters(new
            {
                taxtype,
                taxgroup,
                compdate,
                taxcode
            });
            // The rate comes back as a double output and is converted to decimal on success.
            parameters.Add("@taxrate", null, DbType.Double,
                ParameterDirection.Output);
            parameters.Add("@msg", null, DbType.String,
                ParameterDirection.Output, 255);
            // The procedure's return value lands in @rcode, and 0 is treated as success.
            parameters.Add("@rcode", null,
                DbType.Int32,
                ParameterDirection.ReturnValue);
            trans.Connection.Execute("vspAPHQTaxCodeVal", parameters, trans, null,
                CommandType.StoredProcedure);
            var returnCode = parameters.Get<int>("@rcode");
            if (returnCode == 0)
                return (decimal)parameters.Get<double>("@taxrate");

            var errorMessage = parameters.Get<string>("@msg");
            throw new BatchInsertException($"Error getting Tax Rate: {errorMessage}");
        }

        /// <summary>
        /// Joins the material-at-location row to its location and to the HQ material to get the
        /// last ECM, the tax group and code and the taxable flag. QuerySingle fails on zero or
        /// several rows. Any error becomes a BatchInsertException naming the keys, without the
        /// original exception.
        /// </summary>
        private InventoryLineMaterialDetail FindMaterialDetailsForInventoryLine(
            int inCo,
            string material,
            string location,
            int matlGroup,
            IDbTransaction trans)
        {
            try
            {
                const string materialDetailsSql = @"SELECT bINMT.LastECM,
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
                return trans.Connection.QuerySingle<InventoryLineMaterialDetail>(materialDetailsSql,
                    new
                    {
                        inCo,
                        location,
                        matlGroup,
                        material
                    }, trans);
            }
            catch (Exception)
            {
                throw new BatchInsertException(
                    $"Error when attempting to retrieve the Inventory Material Details INCo: {inCo} " +
                    $"Location: {location} MaterialGroup: {matlGroup} Material: {material}."
                );
            }
        }

        private int GetItemLineIfNotProvided(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            var parameters = new DynamicParameters(new
            {
                Poitem = apLine.PoItem,
                Pocontrol = apLine.Po,
                Poco = apLine.POCo ?? apLine.Company
            });
            parameters.Add("@POItemLineOut", null, DbType.Int32,
                ParameterDirection.Output);
            parameters.Add("@msg", null, DbType.String,
                ParameterDirection.Output, 255);
            parameters.Add("@rcode", null,
                DbType.Int32,
                ParameterDirection.ReturnValue);
            trans.Connection.Execute("bspPOItemValAP", parameters, trans, null,
                CommandType.StoredProcedure);
            var returnCode = parameters.Get<int>("@rcode");
            if (returnCode == 0)
                return parameters.Get<int>("@POItemLineOut");

            var errorMessage = parameters.Get<string>("@msg");
            throw new BatchInsertException($"Error getting Tax Rate: {errorMessage}");
        }

        /// <summary>
        /// Reads one PO item line with its item and header, including PayTerms. Zero or several
        /// rows, or any other error, become a BatchInsertException that wraps the cause.
        /// </summary>
        private PurchaseOrderItemDetail GetPurchaseOrderItem(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            try
            {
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
                // The PO number is trimmed on both sides, so padding in either the line or the
                // table does not prevent a match.
                return trans.Connection.QuerySingle<PurchaseOrderItemDetail>(
                    sql,
                    new
                    {
                        poco = apLine.POCo ?? (apLine.JCCo ?? CompanyConfig.HQCo),
                        po = apLine.Po.Trim(),
                        apLine.PoItem,
                        apLine.PoItemLine
                    }, trans);
            }
            catch (Exception ex)
            {
                throw new BatchInsertException(
                    $"Error when attempting to retrieve the Purchase Order Item POCo: {apLine.JCCo ?? apLine.Job?.Company ?? CompanyConfig.HQCo} " +
                    $"PO: {apLine.Po.Trim()} POItem: {apLine.PoItem} POItemLine: {apLine.PoItemLine} related to the Invoice Item ServiceDbId: {apLine.ServiceDbId}",
                    ex
                );
            }
        }

        /// <summary>
        /// Looks for bAPLB rows joined to this PO's item lines whose month or batch id differs from
        /// the current ones. Any hit throws PoLineInUseException, and rows in the current batch are
        /// excluded by that condition.
        /// </summary>
        private void CheckIfPoLineInUse(ApInvoiceVp apInvoice, ApInvoiceLineVp apLine, int batchId, IDbTransaction trans)
        {
            const string sql = @"SELECT 
                        line.POCo
                        FROM vPOItemLine line
                        INNER JOIN bAPLB item
                        ON item.PO = line.PO AND item.POItem = line.POItem AND line.POItemLine = item.POItemLine
                        WHERE 
                        line.POCo = @poco and LTRIM(RTRIM(line.PO)) = @po AND (item.Mth != @BatchMonth OR item.BatchId != @batchId)";

            // The query is buffered, so all rows are read before Any() is checked.
            var poLineExistingOnOpenBatches = trans.Connection.Query<int>(sql,
                new
                {
                    poco = apLine.POCo ?? (apLine.JCCo ?? apLine.Job?.Company ?? CompanyConfig.HQCo),
                    po = apLine.Po.Trim(),
                    apLine.PoItem,
                    apLine.PoItemLine,
                    batchId,
                    BatchMonth
                }, trans, true
            );

            if (poLineExistingOnOpenBatches.Any())
                throw new PoLineInUseException(apInvoice, apLine);
        }

        /// <summary>
        /// Reads one subcontract item with its header PayTerms. The subcontract company falls back
        /// from JCCo to the Job's company and then to the header company.
        /// </summary>
        private SubcontractItemDetail GetSubcontractItem(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            try
            {
                const string sql = @"SELECT item.SL, item.SLItem, item.JCCo, item.Job, item.Phase, item.JCCType,item.TaxGroup,item.TaxType,item.TaxCode,item.TaxRate,head.PayTerms FROM bSLIT item INNER JOIN bSLHD head ON item.SL = head.SL AND item.SLCo = head.SLCo WHERE item.SLCo = @Slco AND LTRIM(RTRIM(item.SL)) = @Sl AND item.SLItem = @SlItem";
                return trans.Connection.QuerySingle<SubcontractItemDetail>(sql, new
                {
                    Slco = apLine.JCCo ?? (apLine.Job?.Company ?? CompanyConfig.HQCo),
                    Sl = apLine.Sl.Trim(),
                    apLine.SlItem
                }, trans);
            }
            catch (Exception)
            {
                throw new BatchInsertException(
                    $"Error when attempting to retrieve the Subcontract Item SLCo: {apLine.JCCo ?? (apLine.Job?.Company ?? CompanyConfig.HQCo)} " +
                    $"SL: {apLine.Sl.Trim()} SLItem: {apLine.SlItem} related to the Invoice Item ServiceDbId: {apLine.ServiceDbId}"
                );
            }
        }

        /// <summary>
        /// Runs two checks against other batches, each keyed by subcontract company and trimmed
        /// subcontract number. The first checks AP batch lines (bAPLB), and the second checks
        /// subcontract batch rows (bSLHB). A row with a different month or batch id in either one
        /// fails the line.
        /// </summary>
        private void CheckIfSlLineInUse(ApInvoiceLineVp apLine, int batchId, IDbTransaction trans)
        {
            const string sql = @"SELECT 
                        line.SLCo
                        FROM bSLIT line
                        INNER JOIN bAPLB item
                        ON item.SL = line.SL AND item.SLItem = line.SLItem AND item.JCCo = line.SLCo
                        WHERE line.SLCo = @Slco AND LTRIM(RTRIM(line.SL)) = @Sl AND (item.Mth != @BatchMonth OR item.BatchId != @batchId)";

            var slLineExistingOnOpenBatches = trans.Connection.Query<int>(sql,
                new
                {
                    Slco = apLine.JCCo ?? (apLine.Job?.Company ?? CompanyConfig.HQCo),
                    Sl = apLine.Sl.Trim(),
                    apLine.SlItem,
                    BatchMonth,
                    batchId
                }, trans, true
            );
            if (slLineExistingOnOpenBatches.Any())
                throw new BatchInsertException("!!!!Error SL Line is in use by another open batch!!!!!");

            const string postgreSql = @"SELECT 
                       line.SLCo
                       FROM bSLIT line
                       INNER JOIN bSLHB item
                       ON item.SL = line.SL AND item.JCCo = line.SLCo
                       WHERE line.SLCo = @Slco AND LTRIM(RTRIM(line.SL)) = @Sl AND (item.Mth != @BatchMonth OR item.BatchId != @batchId)";
            var slExistingOnOpenBatches = trans.Connection.Query<int>(postgreSql,
                new
                {
                    Slco = apLine.JCCo ?? (apLine.Job?.Company ?? CompanyConfig.HQCo),
                    Sl = apLine.Sl.Trim(),
                    BatchMonth,
                    batchId
                }, trans, true
            );
            if (slExistingOnOpenBatches.Any())
                throw new BatchInsertException("!!!!Error SL is in use by another open batch!!!!!");
        }

        /// <summary>
        /// Reads one SM work order scope for tax data. Zero or several rows, or any other error,
        /// become a BatchInsertException without the original exception.
        /// </summary>
        private SmWorkOrderScopeDetail GetSmWorkOrderScope(ApInvoiceLineVp apLine, IDbTransaction trans)
        {
            try
            {
                const string sql =
                    @"SELECT SMCo, WorkOrder, Scope, TaxType, TaxGroup, TaxRate,TaxCode FROM vSMWorkOrderScope WHERE SMCo = @smco AND WorkOrder = @smWorkOrder AND Scope = @scope";
                return trans.Connection.QuerySingle<SmWorkOrderScopeDetail>(sql, new
                {
                    smco = apLine.SMCo ?? CompanyConfig.HQCo,
                    smWorkOrder = apLine.SMWorkOrder,
                    Scope = apLine.Scope
                }, trans);
            }
            catch (Exception)
            {
                throw new BatchInsertException(
                    $"Error when attempting to retrieve the SM Work Order Scope Detail SMCo: {apLine.SMCo ?? CompanyConfig.HQCo} " +
                    $"SM Work Order: {apLine.SMWorkOrder} Scope: {apLine.Scope} related to the Invoice Item ServiceDbId: {apLine.ServiceDbId}"
                );
            }
        }

        /// <summary>
        /// Only the exact value "Y" enables it, so a missing APCo row or a null column reads as
        /// false. When true, the line discount is subtracted from the tax basis.
        /// </summary>
        private bool UseTaxDiscount(int apco, IDbTransaction trans)
        {
            const string sql = @"SELECT UseTaxDiscountYN FROM bAPCO WHERE APCo = @apco";
            var results = trans.Connection.ExecuteScalar<string>(sql, new
            {
                apco
            }, trans);
            return results == "Y";
        }

        /// <summary>
        /// Relies on invoice.Company, BatchMonth and BatchId already being set, by
        /// InsertApInvoiceHeader and at the top of InsertBatchRecordAsync. APTrans is sent as null.
        /// </summary>
        private decimal GetInvoiceTotal(ApInvoiceVp invoice, int sequence, IDbTransaction trans)
        {
            var parameters = new DynamicParameters(new
            {
                apco = invoice.Company,
                Mth = invoice.BatchMonth,
                BatchId = invoice.BatchId,
                BatchSeq = sequence,
                APTrans = (int?)null
            });

            // Outputs are declared as decimal(12,2). Only @total is read back on success.
            parameters.Add("@gross", null, DbType.Decimal, ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@freight", null, DbType.Decimal, ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@retainage", null, DbType.Decimal, ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@discount", null, DbType.Decimal, ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@salestax", null, DbType.Decimal, ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@total", null, DbType.Decimal, ParameterDirection.Output, precision: 12, scale: 2);
            parameters.Add("@msg", null, DbType.String, ParameterDirection.Output, size: 255);
            parameters.Add("@rcode", null, DbType.Int32, ParameterDirection.ReturnValue);
            trans.Connection.Execute("bspAPTHTotalGet", parameters, trans, null,
                CommandType.StoredProcedure);

            var returnCode = parameters.Get<int>("@rcode");

            if (returnCode == 0)
                return parameters.Get<decimal>("@total");

            var errorMessage = parameters.Get<string>("@msg");
            throw new BatchInsertException("Error Getting Invoice Total : " + errorMessage);
        }

        /// <summary>
        /// Returns null when no bHQCO row matches, and every switch case checks for that before
        /// going on.
        /// </summary>
        private HqCompanyConfiguration GetHqCompanyInformation(int apco, IDbTransaction trans)
        {
            const string sql =
                @"SELECT VendorGroup,MatlGroup,PhaseGroup,CustGroup,TaxGroup,EMGroup FROM bHQCO WHERE HQCo = @apco";
            return trans.Connection.QuerySingleOrDefault<HqCompanyConfiguration>(
                sql, new { apco }, trans);
        }

        /// <summary>
        /// Class that holds the HQ Co default values needed for the ap import.
        /// Values need to be selected from the bHQCo table.
        /// </summary>
        private class HqCompanyConfiguration
        {
            /// <summary>
            /// Groups read from bHQCO. PhaseGroup, MatlGroup, EMGroup and TaxGroup feed the line
            /// parameters and the GL and tax lookups.
            /// </summary>
            public int VendorGroup { get; set; }
            public int MatlGroup { get; set; }
            public int PhaseGroup { get; set; }
            public int CustGroup { get; set; }
            public int TaxGroup { get; set; }
            public int EMGroup { get; set; }
        }

        /// <summary>
        /// Returns null when no bAPCO row matches, and InsertApInvoiceHeader throws in that case.
        /// </summary>
        private ApCompanyConfiguration GetApCompanyInformation(int apco, IDbTransaction trans)
        {
            const string sql =
                @"SELECT GLCo, JCCo, INCo, EMCo, CMCo,CMAcct,CSCMCo,CSCMAcct FROM bAPCO WHERE APCo = @apco";
            return trans.Connection.QuerySingleOrDefault<ApCompanyConfiguration>(
                sql, new { apco }, trans);
        }

        private class ApCompanyConfiguration
        {
            /// <summary>
            /// CMCo with CMAcct, and CSCMCo with CSCMAcct, are the two cash company/account pairs
            /// the header insert chooses between by pay method.
            /// </summary>
            public int JCCo { get; set; }
            public int INCo { get; set; }
            public int EMCo { get; set; }
            public int GLCo { get; set; }
            public int CMCo { get; set; }
            public int CMAcct { get; set; }
            public int CSCMCo { get; set; }
            public int CSCMAcct { get; set; }
        }


        /// <summary>
        /// Returns the GLCo column of the module's company row. QuerySingleOrDefault&lt;int&gt;
        /// gives 0 when no row matches. Several rows or a SQL error are wrapped in a
        /// BatchInsertException.
        /// </summary>
        private int GetGlCompanyByModule(string tableName, string companyFieldName, int company, IDbTransaction trans)
        {
            var connection = trans.Connection;
            try
            {
                // The table and column names are placed into the SQL text rather than bound.
                // Callers in this class pass fixed literal names, and only the company value is a
                // parameter.
                var sql = $"SELECT GLCo FROM {tableName} WHERE {companyFieldName} = @company";
                return connection.QuerySingleOrDefault<int>(
                    sql,
                    new
                    {
                        company
                    }, trans);
            }
            catch (Exception e)
            {
                throw new BatchInsertException(
                    $"Error Getting GL Company for AP Invoice Line Insert using from Table : {tableName} where {companyFieldName} is equal to Company : {company}.",
                    e);
            }
        }

        /// <summary>
        /// Loads the AP company configuration and validates the vendor for 1099 data, then inserts
        /// the bAPHB row with batch transaction type 'A'. Fixed flags such as PaidYN and ChkRev go
        /// in as 'N', and the new key id is returned.
        /// </summary>
        private int InsertApInvoiceHeader(
            ApInvoiceVp ap,
            int batchId,
            int seq,
            int vendorGroup,
            int vendor,
            DateTime? discountDate,
            string payMethod,
            IDbTransaction trans)
        {
            var conn = trans.Connection;
            const string header = @"INSERT bAPHB (Co, Mth, BatchId, BatchSeq, BatchTransType, APRef, Description, VendorGroup, Vendor, InvDate, DueDate,DiscDate, InvTotal, PayControl, PayMethod, CMCo, CMAcct, PrePaidYN,PrePaidMth,PrePaidDate,PrePaidChk,PrePaidSeq, PrePaidProcYN, HoldCode, V1099YN, V1099Type, V1099Box, PayOverrideYN, SeparatePayYN,ChkRev, PaidYN, AddendaTypeId,Notes) VALUES (@Company, @BatchMonth, @batchId, @seq, 'A', @InvoiceNumber, @Description, @VendorGroup, @Vendor,@InvDate, @DueDate,@DiscDate, @InvTotal, @PayControl, @PayMethod, @CMCo,@CMAcct, @PrePaidYN,@PrePaidMth,@PrePaidDate,@PrePaidChk,@PrePaidSeq, @PrePaidProcYN, @HoldCode, @V1099YN, @V1099Type, @V1099Box, @PayOverrideYN, @SeparatePayYN,@ChkRev, @PaidYN, @AddendaTypeId,@Notes) SELECT SCOPE_IDENTITY()";
            // The header company is assigned to ap.Company inside the call argument, so the
            // invoice carries it from here on, including into GetInvoiceTotal.
            var apCompany = GetApCompanyInformation(ap.Company = CompanyConfig.HQCo, trans);
            if (apCompany == null)
                throw new BatchInsertException(
                    $"Error Getting Ap Company Configuration for AP Invoice Header Insert using APCO {ap.Company}");

            // The vendor is passed as text. A rejection by the procedure throws before anything is
            // inserted.
            var apInfo =
                GetVendorValuesForApUi(ap.Company, vendorGroup, vendor.ToString(), ap.InvoiceDate, trans);
            // Company, BatchMonth and BatchId are written to ap again inside the initializer. For
            // pay method "S" with no CMCo or CMAcct on the invoice, the header takes CSCMCo and
            // CSCMAcct; any other method takes CMCo and CMAcct.
            var parameters = new
            {
                Company = ap.Company = CompanyConfig.HQCo,
                BatchMonth = ap.BatchMonth = BatchMonth,
                BatchId = ap.BatchId = batchId,
                seq,
                InvoiceNumber = ap.InvoiceNumber,
                Description = ap.Description,
                VendorGroup = vendorGroup,
                Vendor = vendor,
                InvDate = ap.InvoiceDate,
                DueDate = ap.DueDate,
                DiscDate = discountDate,
                InvTotal = ap.InvTotal ?? 0,
                CMCo = ap.CMCo ?? (payMethod == "S" ? apCompany.CSCMCo : apCompany.CMCo),
                CMAcct = ap.CMAcct ?? (payMethod == "S" ? apCompany.CSCMAcct : apCompany.CMAcct),
                PayControl = ap.PayControl,
                PayMethod = payMethod,
                PrePaidYN = ap.PrePaidYN ?? "N",
                PrePaidMth = ap.PrePaidMonth,
                PrePaidDate = ap.PrePaidDate,
                PrePaidChk = ap.PrePaidCheck,
                PrePaidSeq = ap.PrePaidSequence,
                PrePaidProcYN = 'N',
                HoldCode = ap.HoldCode,
                V1099YN = apInfo.v1099yn,
                V1099Type = apInfo.v1099Type,
                V1099Box = apInfo.v1099Box,
                PayOverrideYN = 'N',
                SeparatePayYN = ap.SeparatePay ? 'Y' : 'N',
                ChkRev = 'N',
                PaidYN = 'N',
                ap.AddendaTypeId,
                ap.Notes
            };
            var apHeaderCommand = new CommandDefinition(header, parameters, trans);
            // The identity from SELECT SCOPE_IDENTITY() is read back as an int.
            return conn.ExecuteScalar<int>(apHeaderCommand);
        }

        /// <summary>
        /// Calls bspAPVendorValForAPUI and copies all of its outputs into an ApVendorInvoiceVal. A
        /// nonzero return code throws with the procedure's message instead.
        /// </summary>
        private ApVendorInvoiceVal GetVendorValuesForApUi(int apco, int vendorGroup, string vendor, DateTime invdate,
            IDbTransaction trans)
        {
            var conn = trans.Connection;
            var returnValues = new ApVendorInvoiceVal();
            var parameters = new DynamicParameters(new
            {
                apco,
                invdate,
                vendorGroup,
                vendor,
                dontallowinterco = "X",
                ckeycodefokyn = "Y"
            });
            // String outputs carry sizes that bound how much text is read back for each value.
            parameters.Add("@vendorout", null, DbType.Int32,
                ParameterDirection.Output);
            parameters.Add("@payterms", null, DbType.String,
                ParameterDirection.Output, 10);
            parameters.Add("@eft", null, DbType.String,
                ParameterDirection.Output, 1);
            parameters.Add("@v1099yn", null, DbType.String,
                ParameterDirection.Output, 1);
            parameters.Add("@v1099Type", null, DbType.String,
                ParameterDirection.Output, 10);
            parameters.Add("@v1099Box", null, DbType.Int32,
                ParameterDirection.Output);
            parameters.Add("@holdyn", null, DbType.String,
                ParameterDirection.Output, 1);
            parameters.Add("@addnlinfo", null, DbType.String,
                ParameterDirection.Output, 60);
            parameters.Add("@address", null, DbType.String,
                ParameterDirection.Output, 60);
            parameters.Add("@city", null, DbType.String,
                ParameterDirection.Output, 30);
            parameters.Add("@state", null, DbType.String,
                ParameterDirection.Output, 4);
            parameters.Add("@zip", null, DbType.String,
                ParameterDirection.Output, 12);
            parameters.Add("@country", null, DbType.String,
                ParameterDirection.Output, 2);
            parameters.Add("@taxid", null, DbType.String,
                ParameterDirection.Output, 12);
            parameters.Add("@taxcode", null, DbType.String,
                ParameterDirection.Output, 10);
            parameters.Add("@apvmrefunqovr", null, DbType.Int32,
                ParameterDirection.Output);
            parameters.Add("@SeparatePayInvYN", null, DbType.String,
                ParameterDirection.Output, 1);
            parameters.Add("@complied", null, DbType.String,
                ParameterDirection.Output, 1);
            parameters.Add("@cmacct", null, DbType.Int32,
                ParameterDirection.Output);
            parameters.Add("@paycontrol", null, DbType.String,
                ParameterDirection.Output, 10);
            parameters.Add("@VendorABN", null, DbType.String,
                ParameterDirection.Output, 20);
            parameters.Add("@paymethod", null, DbType.String,
                ParameterDirection.Output, 1);
            parameters.Add("@msg", null, DbType.String,
                ParameterDirection.Output, 60);
            parameters.Add("@rcode", null, DbType.Int32,
                ParameterDirection.ReturnValue);
            conn.Execute("bspAPVendorValForAPUI", parameters, trans, null,
                CommandType.StoredProcedure);
            // Outputs are read only on success. The 1099 box and the cash account are read as
            // nullable because they may come back empty.
            if (parameters.Get<int>("@rcode") == 0)
            {
                returnValues.vendorout = parameters.Get<int>("@vendorout");
                returnValues.payterms = parameters.Get<string>("@payterms");
                returnValues.eft = parameters.Get<string>("@eft");
                returnValues.v1099yn = parameters.Get<string>("@v1099yn");
                returnValues.v1099Type = parameters.Get<string>("@v1099Type");
                returnValues.v1099Box = parameters.Get<int?>("@v1099Box");
                returnValues.holdyn = parameters.Get<string>("@holdyn");
                returnValues.addnlinfo = parameters.Get<string>("@addnlinfo");
                returnValues.address = parameters.Get<string>("@address");
                returnValues.city = parameters.Get<string>("@city");
                returnValues.state = parameters.Get<string>("@state");
                returnValues.zip = parameters.Get<string>("@zip");
                returnValues.country = parameters.Get<string>("@country");
                returnValues.taxid = parameters.Get<string>("@taxid");
                returnValues.taxcode = parameters.Get<string>("@taxcode");
                returnValues.apvmrefunqovr = parameters.Get<int>("@apvmrefunqovr");
                returnValues.SeparatePayInvYN = parameters.Get<string>("@SeparatePayInvYN");
                returnValues.complied = parameters.Get<string>("@complied");
                returnValues.cmacct = parameters.Get<int?>("@cmacct");
                returnValues.paycontrol = parameters.Get<string>("@paycontrol");
                returnValues.VendorABN = parameters.Get<string>("@VendorABN");
                returnValues.paymethod = parameters.Get<string>("@paymethod");
                returnValues.msg = parameters.Get<string>("@msg");
                return returnValues;
            }

            // Reached only when the return code is nonzero, and the procedure's @msg is appended
            // to the thrown message.
            var message = parameters.Get<string>("@msg");
            throw new BatchInsertException(
                "Error Getting Next UnApproved Invoice Sequence Number. " + message);
        }
    }
}
