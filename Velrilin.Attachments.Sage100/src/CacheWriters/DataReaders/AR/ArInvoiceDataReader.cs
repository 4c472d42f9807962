/*
 * Reads accounts-receivable invoices from the acrinv table and their line items from arivln
 * through Dapper, and hands each invoice to the base class as a JSON token with its lines
 * attached. GetSage100Objects gets one two-statement batch from GetSqlString, which joins
 * SqlString and InvoiceLineItemSqlString and adds filters only when Idnum is non-blank. The second
 * constructor sets Idnum so that only one invoice and its lines are read. Both result sets come
 * back in statement order and are buffered. The lines are then grouped under their invoices in
 * memory by matching each line's Idref to the invoice's Idnum. The SQL builders are public static
 * and need no instance.
 */
using GnetLogger;
using PriviNia.Core;
using Newtonsoft.Json.Linq;
using Velrilin.Attachments.Sage100.CacheWriters.Models.AR;
using Velrilin.Attachments.Sage100.ConfigModels;
using System.Collections.Generic;
using Velrilin.Attachments.Sage100.Extensions;
using Dapper;
using System.Linq;

namespace Velrilin.Attachments.Sage100.CacheWriters.DataReaders.AR
{
    public class ArInvoiceDataReader : Sage100DataReaderBase
    {

        /// <summary>
        /// Source of the database connection that GetSage100Objects opens; both constructors set
        /// it.
        /// </summary>
        private readonly Sage100SystemConfig _systemConfig;

        /// <summary>
        /// Does not assign Idnum. When Idnum is null, empty or whitespace, GetSqlString adds no
        /// WHERE clauses, so every invoice row and every line row is read.
        /// </summary>
        public ArInvoiceDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
        }

        public ArInvoiceDataReader(Sage100CacheWriterConfig config, Sage100SystemConfig systemConfig, IOrganizationContext organizationContext, ILogger logger, string idnum) : base(config, systemConfig, organizationContext, logger)
        {
            _systemConfig = systemConfig;
            Idnum = idnum;
        }

        public override string DataObjectCacheEndpoint => "sage100/ar/1/arinvoice";

        protected override IEnumerable<string> UniqueProperties => new[]
        {
            "_idnum"
        };

        /// <summary>
        /// Runs lazily as an iterator: no connection opens until the caller first enumerates.
        /// Because the yield sits inside both using blocks, the connection and the multi-result
        /// reader stay open until enumeration finishes or the enumerator is disposed.
        /// </summary>
        protected override IEnumerable<JToken> GetSage100Objects()
        {
            using (var conn = _systemConfig.GetOpenConnection())
            {
                // One round trip carries both SELECT statements. The anonymous object's idnum
                // member binds to @idnum in either WHERE clause, and it is still passed when
                // GetSqlString adds no clauses.
                using (var multi = conn.QueryMultiple(GetSqlString(Idnum), new { idnum = Idnum }))
                {
                    // Result sets must be read in the order their statements appear, so invoices
                    // come first. Passing true buffers each set into a list, which lets the line
                    // items below be scanned again for every invoice; an unbuffered set could be
                    // walked only once.
                    var invoices = multi.Read<ArInvoice>(true);
                    var invoiceLineItems = multi.Read<InvoiceLineItem>(true);
                    foreach (var invoice in invoices)
                    {
                        // Attaches lines by Guid equality of Idref to the invoice's Idnum,
                        // checking every line for every invoice. For example, 2 invoices and 5
                        // lines cost 10 comparisons. An invoice with no matching lines gets an
                        // empty array, not null.
                        invoice.InvoiceLineItems = invoiceLineItems.Where(x => x.Idref.Equals(invoice.Idnum)).ToArray();
                        // JToken.FromObject serializes with the models' JsonProperty names, so on
                        // each line item Idnum is written as _idnum and Subject_To_Gst as
                        // Subject_to_GST.
                        yield return JToken.FromObject(invoice);
                    }
                }
            }
        }

        public static string GetSqlString(string idnum = "") =>
            string.IsNullOrWhiteSpace(idnum) ? SqlString + @";
                    " + InvoiceLineItemSqlString + ";" :
            SqlString + @"
                    WHERE _idnum = @idnum;
                    " + InvoiceLineItemSqlString + @"
                    WHERE _idref = @idnum;";

        /// <summary>
        /// Each alias is the name Dapper uses to find the matching ArInvoice property for that
        /// acrinv column, so changing an alias alone leaves that property at its default. WITH
        /// (NOLOCK) reads without shared locks, so rows of uncommitted transactions can appear. The
        /// trailing space keeps appended text apart from the hint.
        /// </summary>
        public static string SqlString =>
              @"SELECT [_idnum] [Idnum],
                                                    [recnum] [RecordId],
                                                    [invnum] [InvoiceId],
                                                    [invdte] [Invoice_Date],
                                                    [jobnum] [Job],
                                                    [phsnum] [Phase],
                                                    [dscrpt] [Description],
                                                    [taxdst] [Tax_District],
                                                    [pchord] [Client_PoId],
                                                    [duedte] [Due_Date],
                                                    [refnum] [ReferenceId],
                                                    [dscdte] [Discount_Date],
                                                    [invtyp] [Type],
                                                    [status] [Status],
                                                    [usrdf1] [User_Def1],
                                                    [usrdf2] [User_Def2],
                                                    [dscavl] [Disc_Avail],
                                                    [retain] [Retention],
                                                    [slstax] [Sales_Tax],
                                                    [amtpad] [Paid],
                                                    [dsctkn] [Disc_Credit],
                                                    [invttl] [Invoice_Total],
                                                    [invbal] [Balance],
                                                    [invnet] [Net_Due],
                                                    [taxabl] [Taxable],
                                                    [actper] [Period],
                                                    [lgrrec] [LinkId],
                                                    [nontax] [Non_Tax],
                                                    [entdte] [Entered],
                                                    [ttlpad] [Total_Paid],
                                                    [usrnme] [User],
                                                    [hotlst] [Hot_List],
                                                    [ntetxt] [Notes],
                                                    [imgfle] [Image_File],
                                                    [vodrec] [Edit_Void_Ref],
                                                    [subttl] [Total],
                                                    [hldamt] [Holdback],
                                                    [hldbll] [Hb_Billed],
                                                    [hldrem] [Hb_Remain],
                                                    [pstsbj] [Pst_Taxable],
                                                    [pstamt] [Pst],
                                                    [gstsbj] [Gst_Taxable],
                                                    [gstamt] [Gst],
                                                    [hstsbj] [Hst_Taxable],
                                                    [hstamt] [Hst],
                                                    [invamt] [Invoice_Amount],
                                                    [postyr] [Posting_Year],
                                                    [insdte] [Insdte],
                                                    [insusr] [Insusr],
                                                    [upddte] [Upddte],
                                                    [updusr] [Updusr]
                                               FROM [acrinv] WITH (NOLOCK) ";

        public static string InvoiceLineItemSqlString => @"SELECT [_idnum] [Idnum],
                                                                   [_idref] [Idref],
                                                                   [recnum] [RecordId],
                                                                   [linnum] [LineId],
                                                                   [prtnum] [PartId],
                                                                   [dscrpt] [Description],
                                                                   [alpnum] [Alpha_PartId],
                                                                   [untdsc] [Unit],
                                                                   [linqty] [Quantity],
                                                                   [linprc] [Price],
                                                                   [extprc] [Total],
                                                                   [taxabl] [Taxable],
                                                                   [hldrte] [Holdback_Rate],
                                                                   [hldamt] [Holdback_Amount],
                                                                   [bllamt] [Invoice_Amount],
                                                                   [gstsbj] [Subject_To_Gst],
                                                                   [gstamt] [Gst_Amount],
                                                                   [pstsbj] [Subject_To_Pst],
                                                                   [pstamt] [Pst_Amount],
                                                                   [hstsbj] [Subject_To_Hst],
                                                                   [hstamt] [Hst_Amount],
                                                                   [lgract] [Account],
                                                                   [subact] [Subaccount],
                                                                   [cstcde] [Cost_Code],
                                                                   [usrdf1] [User_Defined],
                                                                   [ntetxt] [Notes],
                                                                   [invrec] [Related_Invoice_RecordId],
                                                                   [insdte] [Insdte],
                                                                   [insusr] [Insusr],
                                                                   [upddte] [Upddte],
                                                                   [updusr] [Updusr]
                                                              FROM [arivln] WITH (NOLOCK) ";

    }
}
