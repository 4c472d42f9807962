/*
 * Records an accounts-payable invoice in one database transaction and returns the stored invoice
 * as JSON. CreateInvoice first reads settings and vendor data and checks the request. It then
 * writes a posted ledger transaction with debit lines per account and subaccount and a payables
 * credit, job costs, the invoice header and its lines, vendor balance and year-to-date activity,
 * and equipment costs. The same connection and transaction are passed to the ledger-balance and
 * job-cost writers, so their writes commit or roll back with the invoice. Header rows must be
 * inserted before their lines, because each line stores the header's generated recnum.
 * GetInvoiceHeader is a separate read of one stored header.
 */
using Dapper;
using GnetLogger;
using PriviNia.Core.Extensions;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.ConfigModels;
using Velrilin.Attachments.Sage100.Extensions;
using Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices.add;
using Velrilin.Attachments.Sage100.SystemInterfaces.gl._2.ledger_balances;
using Velrilin.Attachments.Sage100.SystemInterfaces.pm._2.job_costs;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using static Velrilin.Attachments.Sage100.Extensions.DecimalExtensions;

namespace Velrilin.Attachments.Sage100.SystemInterfaces.ap._2.invoices
{
    /// <summary>
    /// The base class supplies GetNewIdNum, GetCurrentUser and CalculateDate, which CreateInvoice
    /// uses for row ids, the entering user and derived due and discount dates.
    /// </summary>
    public class InvoicesDataWriter : DataWriterBase, IInvoicesDataWriter
    {
        /// <summary>
        /// Opens every connection used here, both the write transaction and the read-back queries.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;
        /// <summary>
        /// Updates general-ledger balances inside the caller's transaction, once for each debit
        /// account and subaccount and once for the payables credit.
        /// </summary>
        private ILedgerBalancesDataWriter _glV2LedgerBalanceDataWriter { get; }
        /// <summary>
        /// Writes each requested job cost inside the same transaction as the invoice.
        /// </summary>
        private Velrilin.Attachments.Sage100.pm.v2.job_costs.IJobCostsDataWriter _pmV2JobCostDataWriter { get; }

        public InvoicesDataWriter(
            Sage100SystemConfig systemConfig,
            ILogger logger,
            ILedgerBalancesDataWriter glV2LedgerBalanceDataWriter,
            Velrilin.Attachments.Sage100.pm.v2.job_costs.IJobCostsDataWriter pmV2JobCostDataWriter
            ) : base(systemConfig, logger)
        {
            _glV2LedgerBalanceDataWriter = glV2LedgerBalanceDataWriter;
            _pmV2JobCostDataWriter = pmV2JobCostDataWriter;
            _systemConfig = systemConfig;
        }

        /// <summary>
        /// The insert does not supply recnum, so the statement reads it back by the _idnum just
        /// inserted; the result becomes the recnum of every ledger line.
        /// </summary>
        private const string CreateHeaderTransactionSql = @"Insert Into lgrtrn (_idnum, trnnum, trndte, pchord, dscrpt, status, srcnum, actprd, entdte, usrnme, lgrrec, ntetxt, postyr) 
                values(@lgrtrn__idnum,@lgrtrn_trnnum,@lgrtrn_trndte,@lgrtrn_pchord,@lgrtrn_dscrpt,@lgrtrn_status,@lgrtrn_srcnum,@lgrtrn_actprd,@lgrtrn_entdte,@lgrtrn_usrnme,@lgrtrn_lgrrec,@lgrtrn_ntetxt,@lgrtrn_postyr); 
                SELECT CAST([recnum] as bigint) FROM [lgrtrn] WHERE [_idnum] = @lgrtrn__idnum;";

        /// <summary>
        /// One ledger line. Each line carries both _idref (the header's _idnum) and recnum (the
        /// header's generated recnum), so both header values must be known before any line is
        /// written.
        /// </summary>
        private const string CreateLineTransactionSql = @"Insert Into lgtnln (_idnum,_idref,recnum,linnum,dscrpt,lgract,subact,dbtamt,crdamt,usrdf1) 
	          values(@lgtnln__idnum,@lgtnln__idref,@lgtnln_recnum,@lgtnln_linnum,@lgtnln_dscrpt,@lgtnln_lgract,@lgtnln_subact,@lgtnln_dbtamt,@lgtnln_crdamt,@lgtnln_usrdf1)";

        /// <summary>
        /// The trailing SELECT returns the generated recnum. It is stored on invoice lines and used
        /// as the transaction number of equipment costs.
        /// </summary>
        private const string CreateInvoiceHeaderSql = @"Insert Into acpinv 
              (_idnum,invnum,pchord,ctcnum,vndnum,jobnum,phsnum,dscrpt,invdte,duedte,refnum,dscdte,invtyp,status,usrdf1,usrdf2,dscavl,retain,setpay,amtpad,dsctkn,invttl,adjust,freigh,ttlpad,invbal,invnet,actper,entdte,lgrrec,usrnme,btcnum,hotlst,shpnum,cmpamt,usetax,ntetxt,vodrec,subttl,hldamt,hldbll,hldrem,pstamt,qstamt,gstamt,hstamt,invamt,slstax,postyr,taxcde,rcpamt) 
              values(@_idnum,@invnum,@pchord,@ctcnum,@vndnum,@jobnum,@phsnum,@dscrpt,@invdte,@duedte,@refnum,@dscdte,@invtyp,@status,@usrdf1,@usrdf2,@dscavl,@retain,@setpay,@amtpad,@dsctkn,@invttl,@adjust,@freigh,@ttlpad,@invbal,@invnet,@actper,@entdte,@lgrrec,@usrnme,@btcnum,@hotlst,@shpnum,@cmpamt,@usetax,@ntetxt,@vodrec,@subttl,@hldamt,@hldbll,@hldrem,@pstamt,@qstamt,@gstamt,@hstamt,@invamt,@slstax,@postyr,@taxcde,@rcpamt);
              SELECT CAST([recnum] as bigint) FROM [acpinv] WHERE [_idnum] = @_idnum;";

        /// <summary>
        /// Each invoice line refers to its header in two ways: _idref is the header's _idnum and
        /// recnum is the header's generated recnum.
        /// </summary>
        private const string CreateInvoiceLineItemSql = @"Insert Into apivln (_idnum,_idref,recnum,linnum,prtnum,prtdsc,alpnum,untdsc,linqty,linprc,extttl,hldamt,invamt,taxcde,gstamt,pstamt,hstamt,actnum,subact,invloc,sernum,usrdf1,gstsbj,gstovr,pstsbj,pstovr,hstsbj,hstovr,hldovr,linref,invrec) 
              values(@_idnum,@_idref,@recnum,@linnum,@prtnum,@prtdsc,@alpnum,@untdsc,@linqty,@linprc,@extttl,@hldamt,@invamt,@taxcde,@gstamt,@pstamt,@hstamt,@actnum,@subact,@invloc,@sernum,@usrdf1,@gstsbj,@gstovr,@pstsbj,@pstovr,@hstsbj,@hstovr,@hldovr,@linref,@invrec)";

        /// <summary>
        /// Creates the vendor's activity row for a fiscal year when none exists yet; later invoices
        /// in that year add to ytdact instead.
        /// </summary>
        private const string CreateVendorActivityRecord = @"Insert Into vndytd (_idnum,_idref,vndnum,fscyer,ytdact) 
              values(@_idnum,@_idref,@vndnum,@fscyer,@ytdact)";

        /// <summary>
        /// One equipment cost row. Its lgrrec is the same link number used by the ledger header and
        /// the invoice.
        /// </summary>
        private const string CreateEquipmentCost = @"Insert Into EqpCst (_idnum,eqpnum,trnnum,dscrpt,trndte,entdte,actprd,srcnum,status,cstcde,csttyp,vndnum,cstamt,usrnme,lgrrec,ntetxt,postyr) 
            values(@_idnum,@eqpnum,@trnnum,@dscrpt,@trndte,@entdte,@actprd,@srcnum,@status,@cstcde,@csttyp,@vndnum,@cstamt,@usrnme,@lgrrec,@ntetxt,@postyr)";

        /// <summary>
        /// Column aliases give the read-back invoice its output field names. It is keyed by _idnum
        /// and read without locks after the commit.
        /// </summary>
        private const string InvoiceSelectSql = @"SELECT
  [_idnum] [idnum],
  [recnum] [invoice_id],
  [invnum] [invoice_num],
  [pchord] [purchase_order_num],
  [ctcnum] [subcontract_num],
  [vndnum] [vendor_id],
  [jobnum] [job_id],
  [phsnum] [phase_id],
  [dscrpt] [description],
  [invdte] [invoice_date],
  [duedte] [due_date],
  [refnum] [reference_num],
  [dscdte] [discount_date],
  [invtyp] [invoice_type_id],
  [status] [status],
  [payee2] [2nd_payee],
  [usrdf1] [user_def1],
  [usrdf2] [user_def2],
  [dscavl] [discount],
  [retain] [retention],
  [setpay] [set_to_pay],
  [amtpad] [paid],
  [dsctkn] [disc_credit],
  [invttl] [invoice_total],
  [adjust] [variance],
  [freigh] [freight],
  [ttlpad] [total_paid],
  [invbal] [balance],
  [invnet] [net_due],
  [actper] [period],
  [entdte] [entered],
  [lgrrec] [link_num],
  [usrnme] [user],
  [btcnum] [batch_num],
  [hotlst] [hot_list],
  [shpnum] [shipping_num],
  [cmpamt] [work_comp],
  [usetax] [use_tax_rate],
  [ntetxt] [notes],
  [vodrec] [edit_void_ref],
  [subttl] [total],
  [hldamt] [holdback],
  [hldbll] [hb_billed],
  [hldrem] [hb_remain],
  [pstamt] [pst],
  [qstamt] [qst],
  [gstamt] [gst],
  [hstamt] [hst],
  [invamt] [invoice_amount],
  [slstax] [gst_hst],
  [postyr] [posting_year],
  [taxcde] [tax_code],
  [rcpamt] [ritc],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [acpinv] WITH (NOLOCK)
WHERE [_idnum] = @invoiceIdNum";

        /// <summary>
        /// Reads every line whose _idref is the given header _idnum. These rows become the
        /// line_items array of the returned invoice.
        /// </summary>
        private const string LineItemSelectSql = @"SELECT
  [_idnum] [idnum],
  [_idref] [invoice_idnum],
  [recnum] [invoice_id],
  [linnum] [line_num],
  [prtnum] [part_id],
  [prtdsc] [description],
  [alpnum] [alpha_part_num],
  [untdsc] [unit],
  [linqty] [quantity],
  [linprc] [price],
  [extttl] [total],
  [hldamt] [holdback],
  [invamt] [invoice_amount],
  [taxcde] [tax_code],
  [gstamt] [gst_amount],
  [pstamt] [pst_amount],
  [hstamt] [hst_amount],
  [actnum] [account_id],
  [subact] [subaccount_id],
  [invloc] [location],
  [sernum] [part_serial_num],
  [usrdf1] [user_defined],
  [gstsbj] [subject_to_gst],
  [gstovr] [gst_amount_overriden],
  [pstsbj] [subject_to_pst],
  [pstovr] [pst_amount_overriden],
  [hstsbj] [subject_to_hst],
  [hstovr] [hst_amount_overriden],
  [hldovr] [holdback_overriden],
  [linref] [subcontract_line_reference__num],
  [invrec] [related_invoice_record_id],
  [insdte] [insdte],
  [insusr] [insusr],
  [upddte] [upddte],
  [updusr] [updusr]
FROM [apivln] WITH (NOLOCK)
WHERE [_idref] = @invoiceIdNum";

        /// <summary>
        /// Validation errors and exceptions are returned in result.Errors and are not thrown.
        /// ResultObject is set only after a successful commit.
        /// </summary>
        public DataWriterResult CreateInvoice(AddInvoiceActionRequest invoice)
        {
            // Errors is set up front so every check below can append to it. Callers can look at
            // the list without a null check.
            var result = new DataWriterResult();
            result.Errors = new List<string>();

            try
            {
                // Every read and write up to the commit passes this transaction, so a rollback or
                // an early return leaves none of the invoice's rows committed.
                using (var conn = _systemConfig.GetOpenConnection())
                using (var transaction = conn.BeginTransaction())
                {
                    var lineItems = invoice.line_items;
                    // The year of this date is the default posting year and the lower bound for a
                    // requested posting year.
                    var fiscalYearStart = conn.ExecuteScalar<DateTime>("SELECT fscyrd FROM lgrset", transaction: transaction);
                    // Materialised once so the totals, the part lookup loop and the line inserts
                    // all walk the same line objects.
                    var debitLineItems = lineItems as line_item[] ?? lineItems.ToArray();
                    // The invoice total is the sum of each line's quantity times price after
                    // RoundTwoScaleAwayFromZero. The debit lines, the payables credit, the header
                    // amounts and the vendor updates all use it.
                    var equipmentInvTotal = debitLineItems.Sum(line => (line.quantity * line.price).RoundTwoScaleAwayFromZero());
                    // A blank purchase order number skips the lookup. A number that matches no
                    // pchord row also leaves purchaseOrder null, so the request's own vendor, job
                    // and phase are used.
                    var purchaseOrder = string.IsNullOrWhiteSpace(invoice.ap_reference.purchase_order_num) ? null : conn.QuerySingleOrDefault(@"SELECT * FROM pchord WITH (NOLOCK) WHERE ordnum = @purchaseOrderId", new { purchaseOrderId = invoice.ap_reference.purchase_order_num }, transaction);
                    var subContractNum = purchaseOrder == null ? String.Empty : purchaseOrder.ordnum.ToString();
                    // When a purchase order is found, its vendor, job and phase override the
                    // request's values.
                    long? vendorId = purchaseOrder == null ? invoice.ap_reference.vendor_id : (long)purchaseOrder.vndnum;
                    long? jobId = purchaseOrder == null ? invoice.job_id : (long?)purchaseOrder.jobnum;
                    long? phaseId = purchaseOrder == null ? invoice.phase_id : (long?)purchaseOrder.phsnum;
                    // The vendor's payables record supplies the discount rate, default due and
                    // discount terms, and the _idnum used as the year-to-date row's _idref.
                    var apAccount = conn.QuerySingleOrDefault(@"SELECT * FROM actpay WHERE recnum = @recnum", new { recnum = vendorId }, transaction);
                    var glAcctId = apAccount._idnum.ToString();
                    var rate = (decimal)apAccount.dscrte;
                    // Discount available is a percentage of the total; for example, a total of
                    // 1000.00 with dscrte 2 gives 1000.00 × 0.02 = 20.00.
                    var grossNetAmount = equipmentInvTotal * (rate / 100.00M);
                    grossNetAmount = grossNetAmount.RoundTwoScaleAwayFromZero();

                    int postingPeriod;
                    int postingYear;
                    // A requested period is used as given, and only its year is checked. A year
                    // before the fiscal year start adds an error, and processing goes on so other
                    // checks can add theirs.
                    if (invoice.posting_period != null)
                    {
                        postingYear = invoice.posting_period.year;
                        postingPeriod = invoice.posting_period.period;

                        if (postingYear < fiscalYearStart.Year)
                            result.Errors.Add("Provided posting_year is before the current financial year.");
                    }
                    else
                    {
                        // With no requested period, the ledger's current period and the fiscal
                        // start year are used.
                        postingPeriod =
                            conn.ExecuteScalar<int>("SELECT curprd FROM lgrset", transaction: transaction); // Set to Current Open Period
                        postingYear = fiscalYearStart.Year;
                    }

                    // If invoice_date does not parse, TryParse leaves DateTime.MinValue, and that
                    // value feeds the derived dates and the job cost dates.
                    var invoiceDate = new DateTime();
                    DateTime.TryParse(invoice.invoice_date, out invoiceDate);
                    string discountDate = null;
                    // A request value is kept as given. Otherwise the vendor's dscdte term is
                    // applied to the invoice date through CalculateDate, and when the vendor has
                    // no term the invoice date string itself is used.
                    if (!string.IsNullOrWhiteSpace(invoice.discount_date))
                    {
                        discountDate = invoice.discount_date;
                    }
                    else
                    {
                        var discountDays = apAccount.dscdte?.ToString();
                        discountDate = !string.IsNullOrWhiteSpace(discountDays) ? (string)CalculateDate(discountDays, invoiceDate).ToString("yyyy-MM-dd") : invoice.invoice_date;
                    }

                    string dueDate = null;
                    // Due date follows the same fallback order as the discount date, using the
                    // vendor's duedte term.
                    if (!string.IsNullOrWhiteSpace(invoice.due_date))
                    {
                        dueDate = invoice.due_date;
                    }
                    else
                    {
                        var dueDays = apAccount.duedte?.ToString();
                        dueDate = !string.IsNullOrWhiteSpace(dueDays) ? (string)CalculateDate(dueDays, invoiceDate).ToString("yyyy-MM-dd") : invoice.invoice_date;
                    }

                    // The duplicate check is per vendor, so the same invoice number is allowed for
                    // different vendors. The vendor here is the one resolved from the purchase
                    // order when there is one.
                    var existingInvoicesCount = conn.ExecuteScalar<int>(
                        @"SELECT COUNT(*) FROM acpinv WHERE vndnum = @vendorId AND invnum = @invoiceNumber",
                        new
                        {
                            vendorId,
                            invoiceNumber = invoice.invoice_num
                        },
                        transaction);
                    if (existingInvoicesCount > 0)
                    {
                        result.Errors.Add(
                            $"Invoice with number {invoice.invoice_num} already exists for Vendor with Id {vendorId}");
                    }

                    // Fills in missing part data from the part record. A null unit takes the
                    // part's unit while an empty one is kept. A null or blank description takes
                    // the part's name.
                    foreach (var line in debitLineItems)
                    {
                        var glUOM = line.unit;
                        var glDescription = line.description;
                        var partId = line.part_id;

                        if (partId != null)
                        {
                            var part = conn.QuerySingleOrDefault(@"SELECT * FROM tkfprt WHERE recnum = @partId",
                            new { partId = line.part_id },
                            transaction);

                            if (glUOM == null)
                            {
                                line.unit = (string)part.prtunt.ToString();
                            }

                            if (string.IsNullOrWhiteSpace(glDescription))
                            {
                                line.description = (string)part.prtnme.ToString();
                            }
                        }

                        // Lines without a part, or whose part had no unit, are stored with an
                        // empty unit rather than null.
                        if (line.unit == null) { line.unit = String.Empty; }
                    }

                    // All checks so far only read data, so returning here leaves the database
                    // unchanged and reports every error found.
                    if (result.Errors.IsAny())
                    {
                        return result;
                    }

                    var user = GetCurrentUser(conn, transaction);
                    // The link number shared by the ledger header, job costs, invoice and
                    // equipment costs comes from a database sequence when one exists; otherwise it
                    // is the highest ledger link plus one, read under a lock held until the
                    // transaction ends.
                    var ledgerRecord = conn.ExecuteScalar<int>(
                        @"
                            IF EXISTS  (SELECT [current_value] FROM [sys].[sequences] WHERE [name] = N'LedgerRefSequence')
                            BEGIN
                                SELECT NEXT VALUE FOR[dbo].[LedgerRefSequence] AS Sequence
                            END ELSE BEGIN
                                SELECT MAX([lgrrec]) + 1  FROM[dbo].[lgrtrn] WITH (UPDLOCK, HOLDLOCK)
                            END",
                            commandType: CommandType.Text, transaction: transaction);
                    // Each inserted row gets its own _idnum from GetNewIdNum. The header's value
                    // is kept because the ledger lines refer to it.
                    var headerIdNum = GetNewIdNum(conn, transaction);
                    // The ledger header is stored as already posted, with the entered date set to
                    // today.
                    var inserted = conn.ExecuteScalar<long>(
                        CreateHeaderTransactionSql,
                        new
                        {
                            lgrtrn__idnum = headerIdNum,
                            lgrtrn_trnnum = invoice.invoice_num,
                            lgrtrn_trndte = invoice.invoice_date,
                            lgrtrn_pchord = subContractNum,
                            lgrtrn_dscrpt = invoice.description,
                            lgrtrn_status = (int)Sage100Statuses.GlTransactionStatus.Posted,
                            lgrtrn_srcnum = Sage100Sources.ApInvoice,
                            lgrtrn_actprd = postingPeriod,
                            lgrtrn_entdte = DateTime.Now.ToString("yyyy-MM-dd"),
                            lgrtrn_usrnme = user,
                            lgrtrn_lgrrec = ledgerRecord,
                            lgrtrn_ntetxt = "",
                            lgrtrn_postyr = postingYear,
                        },
                        transaction);

                    var equipmentLineGroups = lineItems.GroupBy(line => (line.account_id));

                    // Runs across every group and is then reused for the credit line, so ledger
                    // line numbers have no gaps.
                    var ledgerNumeration = 1;
                    foreach (var equipmentLineGroup in equipmentLineGroups)
                    {
                        //Equipment GL Line
                        var equipmentLineTotal = equipmentLineGroup.Sum(line => (line.quantity * line.price).RoundTwoScaleAwayFromZero());
                        foreach (var subgroup in equipmentLineGroup.GroupBy(line => line.subaccount_id))
                        {
                            // Each subgroup sums the same rounded per-line amounts as the invoice
                            // total, so total debits always equal the payables credit.
                            var subaccountEquipLineTotal = subgroup.Sum(line => (line.quantity * line.price).RoundTwoScaleAwayFromZero());
                            var equipmentLineIdNum = GetNewIdNum(conn, transaction);
                            conn.Execute(
                               CreateLineTransactionSql,
                               new
                               {
                                   lgtnln__idnum = equipmentLineIdNum,
                                   lgtnln__idref = headerIdNum,
                                   lgtnln_recnum = inserted,
                                   lgtnln_linnum = ledgerNumeration,
                                   lgtnln_dscrpt = subgroup.Count() > 1 ? "Consolidated" : subgroup.First().description,
                                   lgtnln_lgract = equipmentLineGroup.Key,
                                   lgtnln_subact = subgroup.Key,
                                   lgtnln_dbtamt = subaccountEquipLineTotal,
                                   lgtnln_crdamt = 0.00M,
                                   lgtnln_usrdf1 = "",
                               }, transaction);

                            // Subaccount balances are settled only for groups with a subaccount;
                            // the account-level balance below is settled once per account for its
                            // full total.
                            if (subgroup.Key != null)
                                _glV2LedgerBalanceDataWriter.SettleSubaccountLedgerBalancesSinglePeriod(conn, transaction, postingYear, postingPeriod, equipmentLineGroup.Key, (long)subgroup.Key, subaccountEquipLineTotal);

                            ledgerNumeration++;
                        }
                        _glV2LedgerBalanceDataWriter.SettleLedgerBalancesSinglePeriod(conn, transaction, postingYear, postingPeriod, equipmentLineGroup.Key, equipmentLineTotal);
                    }

                    //A/P Credit for Vendor Balance
                    var payablesAccount = conn.ExecuteScalar<long>("SELECT ded_ap FROM lgrset", transaction: transaction);
                    var equipmentLineIdNumA = GetNewIdNum(conn, transaction);
                    conn.Execute(
                       CreateLineTransactionSql,
                       new
                       {
                           lgtnln__idnum = equipmentLineIdNumA,
                           lgtnln__idref = headerIdNum,
                           lgtnln_recnum = inserted,
                           lgtnln_linnum = ledgerNumeration,
                           lgtnln_dscrpt = "A/P Invoice",
                           lgtnln_lgract = payablesAccount,
                           lgtnln_subact = vendorId,
                           lgtnln_dbtamt = 0.00M,
                           lgtnln_crdamt = equipmentInvTotal,
                           lgtnln_usrdf1 = "",
                       }, transaction);
                    // The payables account is settled through SettleLedgerBalances, while each
                    // debit account goes through the single-period variants.
                    _glV2LedgerBalanceDataWriter.SettleLedgerBalances(conn, transaction, postingYear, postingPeriod, payablesAccount, equipmentInvTotal);

                    //Job Costing 
                    if (invoice.job_costs.IsAny())
                    {
                        foreach (var job_cost in invoice.job_costs)
                        {
                            var jobCostRecord = new InvoiceJobCostAddRequest
                            {
                                job_id = job_cost.job_id,
                                transaction_num = invoice.invoice_num,
                                description = job_cost.description ?? invoice.description,
                                date = invoiceDate.ToString("yyyy-MM-dd"),
                                status = Sage100Statuses.JobCostStatus.Open,
                                billing_status = Sage100Statuses.JobCostBillingStatus.Open,
                                cost_code = job_cost.cost_code,
                                cost_type = job_cost.cost_type,
                                vendor_id = vendorId,
                                cost_amount = job_cost.cost_amount,
                                billing_amount = job_cost.cost_amount,
                                link_id = ledgerRecord,
                                posting_period = postingPeriod,
                                posting_year = postingYear,
                                phase_id = job_cost.phase_id ?? 0,
                                notes = job_cost.notes ?? string.Empty
                            };
                            _pmV2JobCostDataWriter.CreateJobCostForApInvoiceTransaction(conn, transaction, jobCostRecord);
                        }
                    };

                    // The header's _idnum is kept to link lines and to read the invoice back. The
                    // recnum returned by the insert is kept for the line and equipment cost rows.
                    var invoiceHeaderId = GetNewIdNum(conn, transaction);
                    var invoiceHeaderRecord = conn.ExecuteScalar<long>(
                    CreateInvoiceHeaderSql,
                   new
                   {
                       _idnum = invoiceHeaderId,
                       invnum = invoice.invoice_num,
                       pchord = subContractNum,
                       ctcnum = "",
                       vndnum = vendorId,
                       jobnum = jobId,
                       phsnum = phaseId,
                       dscrpt = invoice.description,
                       invdte = invoice.invoice_date,
                       duedte = dueDate,
                       refnum = "",
                       dscdte = discountDate,
                       invtyp = ApInvoiceType.Contract,
                       status = Sage100Statuses.ApInvoiceStatus.Open,
                       usrdf1 = invoice.user_def1 ?? "",
                       usrdf2 = invoice.user_def2 ?? "",
                       dscavl = invoice.discount ?? grossNetAmount,
                       retain = 0.00M,
                       setpay = 0.00M,
                       amtpad = 0.00M,
                       dsctkn = 0.00M,
                       invttl = equipmentInvTotal,
                       adjust = 0.00M,
                       freigh = 0.00M,
                       ttlpad = 0.00M,
                       invbal = equipmentInvTotal,
                       invnet = equipmentInvTotal,
                       actper = postingPeriod,
                       entdte = DateTime.Now.ToString("yyyy-MM-dd"),
                       lgrrec = ledgerRecord,
                       usrnme = user,
                       btcnum = 0,
                       hotlst = 0,
                       shpnum = "",
                       cmpamt = 0.00M,
                       usetax = 0.00M,
                       ntetxt = "",
                       vodrec = 0,
                       subttl = 0.00M,
                       hldamt = 0.00M,
                       hldbll = 0.00M,
                       hldrem = 0.00M,
                       pstamt = 0.00M,
                       qstamt = 0.00M,
                       gstamt = 0.00M,
                       hstamt = 0.00M,
                       invamt = equipmentInvTotal,
                       slstax = 0.00M,
                       postyr = postingYear,
                       taxcde = (string)null,
                       rcpamt = 0.00M,
                   }, transaction);

                    //Inventory Lines Set
                    var lineNum = 1;
                    foreach (var debitLine in debitLineItems)
                    {
                        var invoiceLineIdNum = GetNewIdNum(conn, transaction);
                        var extended = (debitLine.quantity * debitLine.price).RoundTwoScaleAwayFromZero();
                        conn.Execute(
                           CreateInvoiceLineItemSql,
                           new
                           {
                               _idnum = invoiceLineIdNum,
                               _idref = invoiceHeaderId,
                               recnum = invoiceHeaderRecord,
                               linnum = lineNum,
                               prtnum = debitLine.part_id,
                               prtdsc = debitLine.description,
                               alpnum = "",
                               untdsc = debitLine.unit,
                               linqty = debitLine.quantity,
                               linprc = debitLine.price,
                               extttl = extended,
                               hldamt = 0.00M,
                               invamt = 0.00M,
                               taxcde = (int?)null,
                               gstamt = 0.00M,
                               pstamt = 0.00M,
                               hstamt = 0.00M,
                               actnum = debitLine.account_id,
                               subact = debitLine.subaccount_id,
                               invloc = (int?)null,
                               sernum = "",
                               usrdf1 = "",
                               gstsbj = "",
                               gstovr = "",
                               pstsbj = "",
                               pstovr = "",
                               hstsbj = "",
                               hstovr = "",
                               hldovr = "",
                               linref = (string)null,
                               invrec = 0L,
                           },
                           transaction);
                        lineNum++;
                    }

                    // The vendor's ending balance is raised by the invoice total in a single
                    // update against the stored value.
                    conn.Execute("UPDATE actpay SET endbal = endbal + @endbal WHERE (recnum = @vendorId)", new { endbal = equipmentInvTotal, vendorId = vendorId }, transaction);


                    // The update lock held until the transaction ends keeps two invoices for the
                    // same vendor and year from both reading the old amount or both inserting a
                    // new row.
                    var vendorYtdActivity = conn.QuerySingleOrDefault(@"SELECT * FROM vndytd WITH (UPDLOCK, HOLDLOCK) WHERE vndnum = @vendorId AND fscyer = @postingYear", new { vendorId, postingYear }, transaction);

                    // The first invoice for a vendor in a posting year creates the row with the
                    // full total as its activity.
                    if (vendorYtdActivity == null)
                    {
                        var vendorYtdActivityId = GetNewIdNum(conn, transaction);
                        conn.Execute(
                        CreateVendorActivityRecord,
                       new
                       {
                           _idnum = vendorYtdActivityId,
                           _idref = glAcctId,
                           vndnum = vendorId,
                           fscyer = postingYear,
                           ytdact = equipmentInvTotal,
                       }, transaction);
                    }
                    else
                    {
                        // Adds to the stored amount; for example, ytdact 1500.00 plus a 250.00
                        // invoice becomes 1750.00.
                        var newVendorActivityAmount = decimal.Parse(vendorYtdActivity.ytdact.ToString()) + equipmentInvTotal;
                        conn.Execute("UPDATE vndytd SET ytdact = @vendorYtd WHERE vndnum = @vendorId AND fscyer = @postingYear", new { vendorYtd = newVendorActivityAmount, vendorId = vendorId, postingYear }, transaction);
                    }

                    // The ledger settings define an inclusive range of account numbers that count
                    // as equipment or shop expense.
                    var equipRanges = conn.QueryFirst(@"Select loweqp, hgheqp From lgrset WITH (NOLOCK)", null, transaction);
                    var lowEquipRange = (long)equipRanges.loweqp;
                    var highEquipRange = (long)equipRanges.hgheqp;

                    // Only lines whose account falls in the range count; for example, lines of
                    // 300.00 in range and 200.00 outside it need equipment costs totalling exactly
                    // 300.00. A null equipment_costs list counts as 0.
                    var equipIncomingInvoiceTotal = debitLineItems.Where(o => o.account_id >= lowEquipRange && o.account_id <= highEquipRange).Sum(o => (o.quantity * o.price).RoundTwoScaleAwayFromZero());
                    var equipmentCostsTotal = invoice.equipment_costs?.Sum(o => (o.cost_amount).RoundTwoScaleAwayFromZero()) ?? 0M;

                    // The mismatch is found only after every other row has been written, so it is
                    // reported through the rollback below.
                    if (equipIncomingInvoiceTotal != equipmentCostsTotal)
                    {
                        result.Errors.Add(($"'Equipment/shop Expense' invoice items must match 'Equipment costs' total. [EquipInvItemsTotal:  {equipIncomingInvoiceTotal}. EquipCostsTotal: {equipmentCostsTotal}]"));
                    }

                    if (invoice.equipment_costs != null)
                    {
                        foreach (var cost in invoice.equipment_costs)
                        {
                            // Each equipment cost uses the invoice's generated recnum as its
                            // transaction number. Only a null or empty description falls back to
                            // the invoice description.
                            var equipmentCostId = GetNewIdNum(conn, transaction);
                            conn.Execute(
                            CreateEquipmentCost,
                           new
                           {
                               _idnum = equipmentCostId,
                               eqpnum = cost.equipment,
                               trnnum = invoiceHeaderRecord,
                               dscrpt = string.IsNullOrEmpty(cost.description) ? invoice.description : cost.description,
                               trndte = invoice.invoice_date,
                               entdte = DateTime.Now.ToString("yyyy-MM-dd"),
                               actprd = postingPeriod,
                               srcnum = Sage100Sources.ApInvoice,
                               status = (int)Sage100Statuses.EquipmentCostStatus.Active,
                               cstcde = cost.cost_code,
                               csttyp = cost.cost_type,
                               vndnum = vendorId,
                               cstamt = cost.cost_amount,
                               usrnme = user,
                               lgrrec = ledgerRecord,
                               ntetxt = cost.notes,
                               postyr = postingYear,
                           },
                           transaction);
                        }
                    }


                    // Errors found after the writes began make this roll back every row written
                    // above, including those from the ledger-balance and job-cost writers.
                    if (result.Errors.IsAny())
                    {
                        transaction.Rollback();
                        return result;
                    }

                    transaction.Commit();
                    // The read-back runs after the commit, outside the transaction, and uses the
                    // header's _idnum. First() needs the just-committed row to be found.
                    var retrieveInsertedInvoice = conn.QueryForJObjectWithCustomFields(InvoiceSelectSql, new Dictionary<string, dynamic> { { "invoiceIdNum", invoiceHeaderId } }).First();

                    var retrieveInsertedInvoiceLineItems = JArray.FromObject(conn.QueryForJObjectWithCustomFields(
                        LineItemSelectSql,
                        new Dictionary<string, dynamic> { { "invoiceIdNum", invoiceHeaderId } }));

                    // The read-back lines are attached under line_items so the caller gets the
                    // header and its lines in one object.
                    retrieveInsertedInvoice["line_items"] = retrieveInsertedInvoiceLineItems;
                    result.ResultObject = retrieveInsertedInvoice;
                    return result;
                }
            }
            catch (Exception ex)
            {
                result.Errors.Add(
                    $"Unexpected error occured during invoice creation. {ex.Message} {ex.StackTrace}");
                return result;
            }
        }
        
        /// <summary>
        /// Reads all columns of one header by _idnum on its own connection. It returns null when no
        /// row matches and otherwise a JObject keyed by the raw column names, unlike the aliased
        /// read-back in CreateInvoice.
        /// </summary>
        public JObject GetInvoiceHeader(string idNum)
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                var invoice = conn.QuerySingleOrDefault("SELECT * FROM acpinv WHERE [_idnum] = @idnum", new { idnum = idNum });
                return invoice == null ? null : JObject.FromObject(invoice);
            }
        }
    }
}
